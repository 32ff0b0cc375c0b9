using UnityEngine;
using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
	public class GUIHierarchy : GUIScrollWindowBase
	{
		/// <summary>
		/// The key code to toggle the view.
		/// </summary>
		[SerializeField]
		private KeyCode toggle = KeyCode.F2;

		/// <summary>
		/// The skin to use to draw this element.
		/// </summary>
		[SerializeField]
		private GUISkin _skin = null;
		
		/// <summary>
		/// The refresh rate (in seconds).
		/// </summary>
		[SerializeField]
		private float _refreshInterval = 1f;

		/// <summary>
		/// The _last refresh.
		/// </summary>
		private float _lastRefresh = 0f;

		/// <summary>
		/// List of transforms that are expanded.
		/// </summary>
		private List<Transform> _expanded = new List<Transform>();

		/// <summary>
		/// All the root objects in the scene that are loaded.
		/// </summary>
		private List<Transform> _rootObjects = new List<Transform>();

		/// <summary>
		/// On awake.
		/// </summary>
		private void Awake()
		{
			RegisterWithSharedGUI();

			if (null == _skin)
				_skin = GetSharedSkin();
		}

		/// <summary>
		/// On destroyed.
		/// </summary>
		private void OnDestroy()
		{
			UnregisterFromSharedGUI();
		}

		/// <summary>
		/// Refreshs all loaded objects into the tree view.
		/// </summary>
		private void RefreshObjects()
		{
			_lastRefresh = Time.realtimeSinceStartup;
			
			// This finds only active objects, so inactive roots disappear after a refresh.
			// Inactive children still show up, greyed out, under expanded parents.
			Transform[] allObjects = GameObject.FindObjectsOfType<Transform>();
			_rootObjects = new List<Transform>();
			for (int i = 0, k = allObjects.Length; i < k; ++i)
				if (null == allObjects[i].parent)
					_rootObjects.Add(allObjects[i]);
			
			// The roots are sorted by name so the list order stays stable between refreshes.
			_rootObjects.Sort(
				(Transform lhs, Transform rhs) => 
				{
					return string.Compare(lhs.name, rhs.name);
				}
			);
		}

		/// <summary>
		/// Draw the GUI
		/// </summary>
		private void OnGUI()
		{
			if (null == _skin)
				_skin = GUI.skin;

			if (_visible)
			{
				GUI.skin = _skin;

				if (Event.current.button == 0 && Event.current.type == EventType.mouseDown)
					_focused = _windowRect.Contains(DebuggerSharedGUI.MousePosition);

				// The refresh is skipped on Repaint so the list never changes between the Layout
				// and Repaint passes of one frame. Changing it there would break IMGUI's layout
				// matching.
				if (Event.current.type != EventType.Repaint && Time.realtimeSinceStartup > _lastRefresh + _refreshInterval)
					RefreshObjects();

				// A destroyed Unity object compares equal to null, so this removes objects
				// destroyed since the last refresh before they are drawn.
				while (_rootObjects.Contains(null))
					_rootObjects.Remove(null);

				while (_expanded.Contains(null))
					_expanded.Remove(null);

				DrawRuntimeGUI();
			}
			else
				_focused = false;

			// Toggle
			if (Event.current.type == EventType.keyDown && Event.current.keyCode == toggle)
				SetVisible(!_visible);
		}


		/// <summary>
		/// Draw the GUI for the list of loaded objects.
		/// </summary>
		private void DrawRuntimeGUI()
		{
			// Window id 101 must stay different from the inspector's id 100, or IMGUI would mix up
			// the two windows.
			_windowRect = GUILayout.Window(101, new Rect(0f, 0f, Screen.width / 2, Screen.height), (int id) =>
			{
				_scroll = GUILayout.BeginScrollView(_scroll, GUILayout.MaxWidth(Screen.width / 2));
				ViewScroll();

				// The box style is reused as a button and given the label text colour. The
				// original colour is restored afterwards because the skin may be shared.
				Color oldColor = GUI.skin.box.normal.textColor;
				GUI.skin.box.normal.textColor = GUI.skin.label.normal.textColor;

				for (int i = 0, k = _rootObjects.Count; i < k; ++i)
					DrawObjectRecursively(_rootObjects[i]);

				GUI.skin.box.normal.textColor = oldColor;
				GUILayout.EndScrollView();
			}, "Hierarchy");

		}

		/// <summary>
		/// Draws the object recursively.
		/// </summary>
		/// <param name="tr">Tr.</param>
		private void DrawObjectRecursively(Transform tr, int indent = 0)
		{
			bool expanded = _expanded.Contains(tr);
			GUIStyle style = GUI.skin.FindStyle("Foldout");
			
			GUILayout.BeginHorizontal();
			if (tr.childCount == 0)
			{
				if (null != style)
					GUILayout.Space(style.CalcSize(GUIContent.none).x * (indent + 1));
			}
			else
			{
				if (null != style)
				{
					// A parent draws one indent step fewer than a leaf because the foldout toggle
					// itself fills the missing step, which lines up names at the same depth.
					GUILayout.Space(style.CalcSize(GUIContent.none).x * indent);
					bool newValue = GUILayout.Toggle(expanded, string.Empty, style);
					if (newValue != expanded)
					{
						if (newValue) _expanded.Add(tr);
						else _expanded.Remove(tr);
					}
				}
				else
				{
					// Without a Foldout style, a 24-pixel +/- button stands in for the toggle, and
					// the indent uses the same 24-pixel step.
					GUILayout.Space(24 * indent);
					if (expanded)
					{
						if (GUILayout.Button("-", GUILayout.Width(24)))
							_expanded.Remove(tr);
					}
					else
					{
						if (GUILayout.Button("+", GUILayout.Width(24)))
							_expanded.Add(tr);
					}
				}
			}

			if (!tr.gameObject.activeInHierarchy)
				GUI.color = Color.gray;
			else
				GUI.color = Color.white;

			if (GUILayout.Button(tr.name, "box"))
			{
				// The selection goes through a static field that the inspector window reads, so
				// both windows share a single selected object.
				GUIInspector.inspectedObject = new InspectableElement(tr);
			}
			GUI.color = Color.white;

			GUILayout.EndHorizontal();

			if (expanded)
				for (int i = 0, k = tr.childCount; i < k; ++i)
					DrawObjectRecursively(tr.GetChild(i), indent + 1);
		}
	}
}
