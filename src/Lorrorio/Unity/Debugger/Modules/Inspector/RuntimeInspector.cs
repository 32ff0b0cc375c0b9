using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
	/// <summary>
	/// Module responsible for storing all the default and custom implemented runtime inspectors.
	/// </summary>
	public class RuntimeInspector : Module
	{
		public delegate void inspectorGUIdelegate();

		/// <summary>
		/// Helper class to store runtime inspector information.
		/// </summary>
		private class CustomInspectorInfo
		{
			/// <summary>
			/// Private field. The inspector type.
			/// </summary>
			private Type _inspectorType;

			/// <summary>
			/// Private field. Whether or not this inspection is inherited from it's declared type.
			/// </summary>
			private bool _inherited;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="inspectorType">Inspector type.</param>
			/// <param name="inherited">If <c>true</c> inherited.</param>
			public CustomInspectorInfo(Type inspectorType, bool inherited)
			{
				_inspectorType = inspectorType;
				_inherited = inherited;
			}

			/// <summary>
			/// Gets the type of the inspector to load.
			/// </summary>
			/// <value>The type of the inspector.</value>
			public Type inspectorType { get { return _inspectorType; } }

			/// <summary>
			/// Gets a value indicating whether this <see cref="Lorrorio.Unity.Debugger.Modules.Inspector.RuntimeInspector+CustomInspectorInfo"/> is inherited.
			/// </summary>
			/// <value><c>true</c> if inherited; otherwise, <c>false</c>.</value>
			public bool inherited { get { return _inherited; } }
		}

		/// <summary>
		/// Dictionary with all the custom inspectors loaded.
		/// The key is the type that the value (<see cref="CustomInspectorInfo" />) inspects.
		/// </summary>
		private Dictionary<Type, CustomInspectorInfo> _customInspectors = new Dictionary<Type, CustomInspectorInfo>();

		/// <summary>
		/// When the module is loaded.
		/// Collects all <see cref="CustomRuntimeInspectorAttribute" /> implementations.
		/// </summary>
		public override void OnLoad()
		{
			// Only types in the default game assembly are scanned. Inspectors defined in other
			// assemblies are never found.
			Assembly asm = Assembly.Load("Assembly-CSharp");
			Type[] types = asm.GetTypes();
			for (int i = 0, imax = types.Length; i < imax; ++i)
			{
				Type type = types[i];
				object[] atts = type.GetCustomAttributes(true);
				CustomRuntimeInspectorAttribute inspAtt = null;
				for (int j = 0, jmax = atts.Length; j < jmax; ++j)
					if (atts[j] is CustomRuntimeInspectorAttribute)
					{
						inspAtt = atts[j] as CustomRuntimeInspectorAttribute;
						break;
					}

				// A class is registered only if it both carries the attribute and derives from
				// CustomRuntimeInspectorBase. A second inspector for the same inspected type makes
				// Add throw.
				if (null != inspAtt && type.IsSubclassOf(typeof(CustomRuntimeInspectorBase)))
					_customInspectors.Add(inspAtt.inspectedType, new CustomInspectorInfo(type, inspAtt.inherited));
			}
		}

		/// <summary>
		/// Gets the inspector object for a given type.
		/// </summary>
		/// <returns>The custom inspector if implemented, otherwise a new instance of the <see cref="DefaultRuntimeInspector" />.</returns>
		/// <param name="type">Type that is requiring an inspector.</param>
		public CustomRuntimeInspectorBase GetInspectorForType(Type type)
		{
			return GetInspectorForType(type, true);
		}

		/// <summary>
		/// Gets the inspector object for a given type.
		/// </summary>
		/// <returns>The inspector for type.</returns>
		/// <param name="type">Type to create a new inspector for.</param>
		/// <param name="entryPoint">If set to <c>true</c> entry point.</param>
		private CustomRuntimeInspectorBase GetInspectorForType(Type type, bool entryPoint)
		{
			// The keys are copied into a list so they can be walked by index. The match found is
			// whichever registration comes first in dictionary order, not the closest base type.
			CustomInspectorInfo exactInfo;
			if (_customInspectors.TryGetValue(type, out exactInfo))
				return Activator.CreateInstance(exactInfo.inspectorType) as CustomRuntimeInspectorBase;
			List<Type> keys = new List<Type>(_customInspectors.Keys);
			for (int i = 0, imax = keys.Count; i < imax; ++i)
			{
				CustomInspectorInfo info = _customInspectors[keys[i]];
				// An exact type match wins right away. Base types are checked only when the
				// registration allows inheritance.
				if (keys[i] == type)					// this is the inspector, so no need for further searching
					return Activator.CreateInstance(info.inspectorType) as CustomRuntimeInspectorBase;
				else if (info.inherited)
				{
					for (Type baseType = type.BaseType; null != baseType; baseType = baseType.BaseType)
					{
						if (keys[i] == baseType)
							return Activator.CreateInstance(info.inspectorType) as CustomRuntimeInspectorBase;
					}
				}
			}

			// There's no custom inspector for this, so it returns a new instance of the default module
			// if this is not a second-test implicit call.
			if (entryPoint)
				return Activator.CreateInstance(typeof(DefaultRuntimeInspector)) as DefaultRuntimeInspector;

			// Otherwise, no inspector.
			return null;
		}
	}
}
