using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// What the debugger's GUI windows share: the skin, the open windows, and the mouse position in
    /// GUI coordinates.
    /// </summary>
    public static class DebuggerSharedGUI
    {
        private static GUISkin _sharedSkin;
        private static readonly List<GUIScrollWindowBase> _windows = new List<GUIScrollWindowBase>();

        public static void SetSharedSkin(GUISkin skin)
        {
            _sharedSkin = skin;
        }

        public static GUISkin GetSharedSkin()
        {
            return _sharedSkin;
        }

        public static void Register(GUIScrollWindowBase window)
        {
            if (!_windows.Contains(window))
            {
                _windows.Add(window);
            }
        }

        public static void Unregister(GUIScrollWindowBase window)
        {
            _windows.Remove(window);
        }

        /// <summary>
        /// GUI coordinates put the origin at the top left, the input's at the bottom left.
        /// </summary>
        public static Vector2 MousePosition
        {
            get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
        }

        /// <summary>
        /// "show" or "hide" (argv[1]) turns the T in the scene on or off.
        /// </summary>
        public static string CommandShowHide<T>(string[] argv) where T : MonoBehaviour
        {
            if (argv.Length < 2 || (argv[1] != "show" && argv[1] != "hide"))
            {
                return "Expected show or hide";
            }
            var target = Object.FindObjectOfType<T>();
            if (target == null)
            {
                return string.Format("No {0} found", typeof(T).Name);
            }
            target.enabled = argv[1] == "show";
            return string.Format("{0} {1}", typeof(T).Name, target.enabled ? "shown" : "hidden");
        }
    }
}
