/*
 * Builds a tree of named groups from slash-separated paths, where each leaf is a button label
 * mapped to command text. Init scans the static methods and properties of Assembly-CSharp for
 * CommandButtonAttribute and passes each one to RegisterButton. GetRoot exposes the tree for
 * display. The tree is static and shared, and unregistering a button detaches its group once that
 * group has no commands left.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

namespace Lorrorio.Unity.Debugger
{
	/// <summary>
	/// Command panel
	/// </summary>
	public static class CommandPanel
	{
		/// <summary>
		/// Internal helper class to store information about a single group those command(s) live in.
		/// You never need to manage instances of this class
		/// </summary>
	    public class Group
	    {
			public string name;
			public Group parent;
			public List<Group> children = new List<Group>();
			public Dictionary<string, string> commands = new Dictionary<string, string>();

	        public Group(string name) { this.name = name; }

			/// <summary>
			/// Walks up to the root, so a group 'Money' under 'Cheats' gives '/root/Cheats/Money',
			/// and the root itself gives '/root'.
			/// </summary>
			public string path
			{
				get
				{
					string path = string.Empty;
					for (Group temp = this; temp != null; temp = temp.parent)
					{
						path = "/" + temp.name + path;
					}
					return path;
				}
			}

			public Group GetChild(string name)
			{
				for (int i = 0; i < children.Count; i++)
				{
					// Exact, case-sensitive name match; the first match wins.
					if (children[i].name.Equals(name))
						return children[i];
				}
				return null;
			}

			public void AddChild(Group group)
			{
				children.Add(group);
			}
	    }

		private static Group _root = new Group("root");

		public static void Init()
		{
			RegisterCommandButtonAttributes();
		}

		/// <summary>
		/// Registers all static CommandButtonAttributes from the Assembly-CSharp
		/// </summary>
		private static void RegisterCommandButtonAttributes()
		{
			Assembly assembly = Assembly.Load("Assembly-CSharp");

			foreach (Type type in assembly.GetTypes())
			{
				foreach (MethodInfo methodInfo in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var customAtts = methodInfo.GetCustomAttributes(true);
					foreach (var attr in customAtts)
					{
						// No break here: AllowMultiple lets a member carry several buttons, and
						// each one is registered.
						if (attr is CommandButtonAttribute)
						{
							CommandButtonAttribute commandButtonAttribute = attr as CommandButtonAttribute;
							RegisterButton(commandButtonAttribute.Path, commandButtonAttribute.Arguments);
						}
					}
				}

				foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var customAtts = propertyInfo.GetCustomAttributes(true);
					foreach (var attr in customAtts)
					{
						if (attr is CommandButtonAttribute)
						{
							CommandButtonAttribute commandButtonAttribute = attr as CommandButtonAttribute;
							RegisterButton(commandButtonAttribute.Path, commandButtonAttribute.Arguments);
						}
					}
				}
			}
		}

		public static void RegisterButton(string path, string command)
		{
			// 'Cheats/Money/Add' creates the groups Cheats and Money under the root as needed and
			// stores the label 'Add' in Money; a path with no '/' puts the label directly on the
			// root. Registering the same path again replaces its command and logs a warning.
			string[] names = path.Split('/');

			Group current = _root;
			for (int i = 0; i < names.Length; i++)
			{
				if (i == names.Length - 1) // Last name
				{
					if (current.commands.ContainsKey(names[i]))
					{
						Debug.LogWarning(string.Format("There is already a alias '{0}' registered. Updating it.", names[i]));
						current.commands[names[i]] = command;
					}
					else
					{
						current.commands.Add(names[i], command);
					}
				}
				else
				{
					Group next = current.GetChild(names[i]);
					if (next == null)
					{
						next = new Group(names[i]);
						next.parent = current;
						current.AddChild(next);
					}
					current = next;
				}
			}
		}

		public static void UnregisterButton(string path)
		{
			string[] names = path.Split('/');

			Group currentGroup = _root;
			for (int i = 0; i < names.Length; i++)
			{
				if (i == names.Length - 1) // Last name
				{
					// Check for existing aliases
					if (!currentGroup.commands.ContainsKey(names[i]))
					{
						Debug.LogWarning(string.Format("There was no alias '{0}' registered, could not unregister.", path));
						// This is the last iteration, so continue simply ends the loop.
						continue;
					}
					else
					{
						currentGroup.commands.Remove(names[i]);
						// Only this group is detached, and only when its command map is empty; its
						// children and its ancestors are left as they are.
						if (currentGroup.commands.Count <= 0 && currentGroup.parent != null)
						{
							currentGroup.parent.children.Remove(currentGroup);
						}
					}
				}
				else
				{
					Group next = currentGroup.GetChild(names[i]);
					if (next == null)
					{
						Debug.LogWarning(string.Format("There was no alias '{0}' registered, could not unregister.", path));
						return;
					}
					currentGroup = next;
				}
			}
		}

		public static Group GetRoot()
		{
			return _root;
		}
	}
}
