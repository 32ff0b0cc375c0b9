using UnityEngine;
using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
	public class InspectableElement
	{
		/// <summary>
		/// The object that originated the inspector.
		/// </summary>
		private Transform _object = null;

		/// <summary>
		/// The components in this element and their custom inspectors.
		/// </summary>
		private Dictionary<Component, CustomRuntimeInspectorBase> _inspectors = new Dictionary<Component, CustomRuntimeInspectorBase>();

		/// <summary>
		/// Initializes a new instance of the <see cref="InspectableElement"/> class.
		/// </summary>
		/// <param name="newElement">New element.</param>
		public InspectableElement(Transform newElement)
		{
			_object = newElement;
			GetObjectInspectors();
		}

		/// <summary>
		/// Gets the name of the element being inspected.
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get
			{
				if (null == _object)
					return string.Empty;
				return _object.name;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="InspectableElement"/> inspected exists.
		/// </summary>
		/// <value><c>true</c> if inspected exists; otherwise, <c>false</c>.</value>
		public bool inspectedExists
		{
			get
			{
				return null != _object;
			}
		}

		/// <summary>
		/// Gets the object inspectors.
		/// </summary>
		public void GetObjectInspectors()
		{
			// This call throws if the transform has been destroyed. The caller in GUIInspector
			// only checks that the selection is non-null, not that the object is still alive.
			Component[] components = _object.GetComponents<Component>();
			for (int i = 0, k = components.Length; i < k; ++i)
				if(!_inspectors.ContainsKey(components[i]))
					GetComponentInspector(components[i]);
		}

		/// <summary>
		/// Gets the component inspector for a given component, if there's one.
		/// </summary>
		/// <param name="component">Component.</param>
		private void GetComponentInspector(Component component)
		{
			if(_inspectors.ContainsKey(component))
			{
				Debug.LogError(string.Format("The component '{0}' was already registered.", component.name));
				return;
			}

			// The public lookup always returns an inspector, falling back to the default one, so
			// the instance can be used without a null check.
			CustomRuntimeInspectorBase inspector = ModuleManager.GetModule<RuntimeInspector>().GetInspectorForType(component.GetType());
			inspector.target = component;
			inspector.Init();
			_inspectors.Add(component, inspector);
		}

		/// <summary>
		/// Draws the runtime GUI for the object.
		/// </summary>
		public void DrawObjectInspected(Rect windowRect)
		{
			// New inspectors are added only during Layout. Adding them during Repaint would make
			// that pass draw controls the layout pass never measured.
			if (Event.current.type == EventType.Layout)
				CheckForNewComponents();

			Component[] components = _object.GetComponents<Component>();
			for (int i = 0, k = components.Length; i < k; ++i)
			{
				GUILayout.BeginVertical("box");
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();

				Color oldColor = GUI.contentColor;
				GUI.contentColor = Color.green;
				GUILayout.Label(components[i].GetType().ToString());
				GUI.contentColor = oldColor;

				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();

				TextAnchor oldAlign = GUI.skin.label.alignment;
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;

				// The inspector is looked up directly, so a component added after the last Layout
				// would have no entry and make this line throw.
				_inspectors[components[i]].position = windowRect;
				_inspectors[components[i]].OnInspectorGUI();

				GUI.skin.label.alignment = oldAlign;

				GUILayout.EndVertical();
			}
		}

		/// <summary>
		/// Checks the loaded components agaisnt the inspectors to create some on runtime if they were just added.
		/// </summary>
		private void CheckForNewComponents()
		{
			List<Component> inspe = new List<Component>(_inspectors.Keys);
			Component[] comps = _object.GetComponents<Component>();
			for (int i = 0, k = comps.Length; i < k; ++i)
			{
				if (!inspe.Contains(comps[i])) // adds a new inspector for the new component added
					GetComponentInspector(comps[i]);
				// After this loop, inspe holds only components that are no longer on the object.
				inspe.Remove(comps[i]);
			}
			for (int i = 0, k = inspe.Count; i < k; ++i)
				if (null != inspe[i])
					_inspectors.Remove(inspe[i]);
		}
	}
}
