using UnityEngine;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
	public class GUIInspector : GUIScrollWindowBase
	{
		/// <summary>
		/// The inspected element.
		/// </summary>
		public static InspectableElement inspectedObject = null;

		/// <summary>
		/// The key code to toggle the view.
		/// </summary>
		[SerializeField]
		private KeyCode toggle = KeyCode.F2;

		/// <summary>
		/// The refresh rate.
		/// </summary>
		[SerializeField]
		private float _refreshInterval = 1f;

		/// <summary>
		/// The skin.
		/// </summary>
		[SerializeField]
		private GUISkin _skin = null;

		/// <summary>
		/// The _last refresh.
		/// </summary>
		private float _lastRefresh = 0f;

		/// <summary>
		/// On awake.
		/// </summary>
		private void Awake()
		{
			RegisterWithSharedGUI();

			if (null == _skin)
			{
				_skin = GetSharedSkin();
				// This changes the shared skin object itself, so any other user of that skin also
				// loses word wrap.
				_skin.label.wordWrap = false;
			}
		}

		/// <summary>
		/// On destroyed.
		/// </summary>
		private void OnDestroy()
		{
			UnregisterFromSharedGUI();
		}

		/// <summary>
		/// On GUI.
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

				// Components are rescanned once per interval. GetObjectInspectors only adds new
				// components and does not drop removed ones.
				if (null != inspectedObject && Time.realtimeSinceStartup > _lastRefresh + _refreshInterval)
				{
					_lastRefresh = Time.realtimeSinceStartup;
					inspectedObject.GetObjectInspectors();
				}

				DrawRuntimeGUI();
			}
			else
				_focused = false;

			// Toggle
			if (Event.current.type == EventType.keyDown && Event.current.keyCode == toggle)
				SetVisible(!_visible);
		}

		/// <summary>
		/// Draws the runtime GUI.
		/// </summary>
		private void DrawRuntimeGUI()
		{
			// Id 100 is kept apart from the hierarchy window's 101. This window fills the right
			// half of the screen next to the hierarchy.
			_windowRect = GUILayout.Window(100, new Rect(Screen.width / 2, 0f, Screen.width / 2, Screen.height), (int id) =>
			{
				_scroll = GUILayout.BeginScrollView(_scroll, GUILayout.MaxWidth(Screen.width / 2));
				ViewScroll();
				if (null != inspectedObject && inspectedObject.inspectedExists)
				{
					inspectedObject.DrawObjectInspected(_windowRect);
				}
				else inspectedObject = null;

				GUILayout.EndScrollView();
			}, "Inspector" + (null == inspectedObject ? string.Empty : " - " + inspectedObject.name));
		}
	}
}
