using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// Base of the debugger's scrolling windows: whether it shows and has focus, where it is, and
    /// where its scroll view stands.
    /// </summary>
    public abstract class GUIScrollWindowBase : MonoBehaviour
    {
        protected bool _visible;
        protected bool _focused;
        protected Rect _windowRect;
        protected Vector2 _scroll;
        protected bool _scrolling;

        public void SetVisible(bool visible)
        {
            _visible = visible;
            if (!visible)
            {
                _focused = false;
            }
        }

        protected void RegisterWithSharedGUI()
        {
            DebuggerSharedGUI.Register(this);
        }

        protected void UnregisterFromSharedGUI()
        {
            DebuggerSharedGUI.Unregister(this);
        }

        protected GUISkin GetSharedSkin()
        {
            return DebuggerSharedGUI.GetSharedSkin();
        }

        /// <summary>
        /// Notes whether the pointer is dragging the scroll view inside the window.
        /// </summary>
        protected void ViewScroll()
        {
            _scrolling = Event.current.type == EventType.MouseDrag && _windowRect.Contains(DebuggerSharedGUI.MousePosition);
        }
    }
}
