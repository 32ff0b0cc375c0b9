/*
 * Draws a window of buttons on each OnGUI while visible, starting at the CommandPanel root and
 * moving through its groups. The current group is the only navigation state.
 */
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// The debugger's panel of command buttons, beside the console on the right: a button opens a
    /// group of the CommandPanel or runs its command.
    /// </summary>
    public class GUIButtons : GUIScrollWindowBase
    {
        public const int kButtonsWindowID = 1;
        private const float _kWidth = 284f;

        private CommandPanel.Group _group;

        private void OnGUI()
        {
            if (!_visible)
            {
                return;
            }
            if (_group == null)
            {
                _group = CommandPanel.GetRoot();
            }
            // The window is 284 wide, pinned to the right edge at full screen height, and titled
            // with the current group's path.
            _windowRect = GUILayout.Window(kButtonsWindowID, new Rect(Screen.width - _kWidth, 0f, _kWidth, Screen.height), DrawButtons, _group.path);
        }

        private void DrawButtons(int id)
        {
            _scroll = GUILayout.BeginScrollView(_scroll);
            ViewScroll();
            // The parent link appears only below the root.
            if (_group.parent != null && GUILayout.Button(".."))
            {
                _group = _group.parent;
            }
            foreach (var child in _group.children)
            {
                if (GUILayout.Button(child.name))
                {
                    // The loop keeps going over the old group's children; the new group is drawn
                    // on the next pass.
                    _group = child;
                }
            }
            foreach (var command in _group.commands)
            {
                if (GUILayout.Button(command.Key))
                {
                    // The button shows the command's key and runs its value through CLI.Execute.
                    CLI.Execute(command.Value);
                }
            }
            GUILayout.EndScrollView();
        }
    }
}
