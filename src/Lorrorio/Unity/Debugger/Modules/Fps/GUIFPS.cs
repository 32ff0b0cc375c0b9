/*
 * Draws the FPS module's latest reading as a bold, centred label in a 75 by 30 pixel box at the
 * top right of the screen, tinted by two thresholds. The module is looked up once per enable.
 * Nothing is drawn if the module was not registered when this component was enabled, or if the
 * module has since been unloaded.
 */
namespace Lorrorio.Unity.Debugger.Modules.Fps
{
    using UnityEngine;

    public class GUIFPS : MonoBehaviour
    {
        [SerializeField]
        private GUISkin _skin;

        private FPS _fpsModule;

        private GUIStyle _style;

        private int _midFPS = 20;

        private int _lowFPS = 10;

        private Color _midFPSColor = Color.yellow;

        private Color _lowFPSColor = Color.red;

        /// <summary>
        /// Created on first access and reused on every later frame.
        /// </summary>
        private GUIStyle style
        {
            get
            {
                if (null == _style)
                {
                    _style = new GUIStyle();
                    _style.alignment = TextAnchor.MiddleCenter;
                    _style.fontStyle = FontStyle.Bold;
                    _style.normal.textColor = Color.white;
                }

                return _style;
            }
        }

        [CLICommand("fps.gui", "Enables/Disables the fps counter. [show/hide]")]
        private static string CommandGUI(string[] argv)
        {
            // Show and hide handling is delegated to the shared GUI helper for this component
            // type.
            return DebuggerSharedGUI.CommandShowHide<GUIFPS>(argv);
        }

        private void Start()
        {
            if (null == _skin)
            {
                _skin = Resources.Load<GUISkin>("Skin_Console");
            }
        }

        private void OnEnable()
        {
            _fpsModule = ModuleManager.GetModule<FPS>();
        }

        private void OnGUI()
        {
            if (_fpsModule == null || !_fpsModule.Loaded)
            {
                return;
            }

            if (_skin)
            {
                GUI.skin = _skin;
            }

            var fps = _fpsModule.Fps;
            var bounds = new Rect(Screen.width - 75, 0f, 75f, 30f);

            // Below 10 the label is red; from 10 up to just under 20 it is yellow, so 15 FPS shows
            // yellow. At 20 or above, GUI.color is left as it was.
            if (fps < _lowFPS)
            {
                GUI.color = _lowFPSColor;
            }
            else if (fps < _midFPS)
            {
                GUI.color = _midFPSColor;
            }

            GUI.Label(bounds, string.Format("{0:F0} FPS", fps), style);
            // Resetting to white keeps the tint off any GUI drawn after this.
            GUI.color = Color.white;
        }
    }
}
