namespace Lorrorio.Unity.Debugger
{
    using UnityEngine;

    public class GUIConsole : GUIScrollWindowBase
    {
        public const int kConsoleWindowID = 0;

        [SerializeField]
        private GUISkin _skin;

        [SerializeField, Tooltip("Only use on mobile platforms")]
        private bool _multiTouch;

        public KeyCode toggle = KeyCode.F1;

        private readonly GUILayoutOption[] _emptyOptions = new GUILayoutOption[0];

        private int _historyIndex;

        private bool _autocomplete;

        private bool _snapToEndOfInput;

        private GUI.WindowFunction _windowFunction;

        private Vector2 _layoutScroll;

        private float _scrollHeight;

        private bool _touchInputConsumed;

        private float _touchTime;

        private IConsole _console;

        private ICommandLine _commandLine;

        private bool _snapToLatest = true;

        private string _input = string.Empty;

        private bool _wrapContent = true;

        public bool isVisible
        {
            get { return _visible; }
        }

        public bool SnapToLatest
        {
            get { return _snapToLatest; }
            set { _snapToLatest = value; }
        }

        [CLISetProperty("Console.WrapContent", "Toggle the wrapping of text")]
        public bool WrapContent
        {
            get { return _wrapContent; }
            set { _wrapContent = value; }
        }

        public void SetInput(string str)
        {
            _input = str;
            _autocomplete = false;
            _snapToLatest = true;
        }

        #region Unity methods

        private void Awake()
        {
            CommandPanel.RegisterButton("Clear", "console.clear");
            CommandPanel.RegisterButton("Filter/Info", "toggle.info");
            CommandPanel.RegisterButton("Filter/Warning", "toggle.warning");
            CommandPanel.RegisterButton("Filter/Error", "toggle.error");
            CommandPanel.RegisterButton("Filter/Exception", "toggle.exception");

            CLI.RegisterCommand("console.close", (argv) =>
            {
                SetVisible(false);

                GUIButtons btns = FindObjectOfType<GUIButtons>();
                if (null != btns)
                {
                    btns.SetVisible(false);
                }

                return "Closed GUIs";
            }, "Closes the console GUI");

            CommandPanel.RegisterButton("close", "console.close");

            RegisterWithSharedGUI();

            if (null == _skin)
            {
                _skin = GetSharedSkin();
            }

            _commandLine = new LocalCommandLine();
            _console = CreateConsole();
            _windowFunction = WindowCallback;
        }

        private void OnDestroy()
        {
            CommandPanel.UnregisterButton("Clear");

            UnregisterFromSharedGUI();
        }

        private void Start()
        {
            if (null == _skin)
            {
                _skin = Resources.Load<GUISkin>("Skin_Console");
            }
        }

        private void Update()
        {
            if (!_touchInputConsumed)
            {
#if UNITY_IOS || UNITY_ANDROID
                if (_multiTouch)
                {
                    if (GUIInput.GetCornerTouch(Corners.All))
                    {
                        SetVisible(!_visible);
                        _touchInputConsumed = true;
                    }
                }
                else
                {
                    if (GUIInput.GetCornerTouch(Corners.BottomRight))
                    {
                        _touchTime += Time.unscaledDeltaTime;

                        if (_touchTime > 2f)
                        {
                            SetVisible(!_visible);
                            _touchInputConsumed = true;
                            _touchTime = 0f;
                        }
                    }
                    else
                    {
                        _touchTime = 0f;
                    }
                }
#endif
            }
            else
            {
                if (_multiTouch)
                {
                    if (Input.touchCount < 4)
                    {
                        _touchInputConsumed = false;
                    }
                }
                else
                {
                    if (Input.touchCount < 1)
                    {
                        _touchInputConsumed = false;
                        _touchTime = 0f;
                    }
                }
            }
        }

        private void OnGUI()
        {
            if (!_skin)
            {
                _skin = GUI.skin;
            }

            _skin.label.wordWrap = _wrapContent;

            GUI.skin = _skin;
            if (_visible)
            {
                if (Event.current.button == 0 && Event.current.type == EventType.MouseDown)
                {
                    _focused = _windowRect.Contains(DebuggerSharedGUI.MousePosition);
                }

                DrawGUIConsoleWindow();
            }
            else
            {
                _focused = false;
            }

            if (Event.current.type == EventType.KeyDown && Event.current.keyCode == toggle)
            {
                SetVisible(!_visible);
                _layoutScroll = _scroll;
            }
        }
        #endregion

        private void DrawGUIConsoleWindow()
        {
            // Calculate the default console rendering area
            if (Screen.width < Screen.height)
            {
                var y = Screen.height * 0.35f;
                _windowRect = new Rect(0f, y, Screen.width, Screen.height - y);
            }
            else
            {
                _windowRect = new Rect(0f, 0f, Screen.width - 284, Screen.height);
            }

            _windowRect = GUILayout.Window(kConsoleWindowID, _windowRect, _windowFunction, name, _emptyOptions);
        }

        private void WindowCallback(int id)
        {
            var current = Event.current;

            // When dragging the content stop auto scrolling
            if (current.type == EventType.MouseDrag)
            {
                _snapToLatest = false;
            }

            _scroll = GUILayout.BeginScrollView(_scroll, _emptyOptions);

            ViewScroll();
            if (_scrolling)
            {
                _snapToLatest = false;
            }

            if (current.type == EventType.Layout)
            {
                _layoutScroll = _scroll;
            }

            ConsoleDrawer.Draw(_console, _skin.label, _layoutScroll, _windowRect, out _scrollHeight);

            if (_snapToLatest && current.type == EventType.Layout)
            {
                _scroll.y = _windowRect.height + _scrollHeight;
            }

            GUILayout.EndScrollView();

            if (current.type == EventType.KeyDown && current.keyCode == toggle)
            {
                _focused = false;
                GUI.FocusControl(string.Empty);
            }

            var newInput = CommandLineDrawer.Draw(_commandLine, _input, ref _historyIndex, ref _autocomplete, ref _snapToEndOfInput);
            if (!string.Equals(newInput, _input))
            {
                _input = newInput;
                _snapToLatest = true;
            }

            if (_focused && _windowRect.Contains(DebuggerSharedGUI.MousePosition))
            {
                CommandLineDrawer.Focus();
            }
        }

        private IConsole CreateConsole()
        {
            Console console = new Console();
            UnityConsoleAppender.SetConsole(console);
            return console;
        }

        #region Commands
        [CLICommand("console.clear", "Clear the console GUI")]
        private string CommandClear(string[] argv)
        {
            _console.Clear();

            return "Cleared console GUI";
        }

        [CLICommand("toggle.info", "Toggles info logs visibility")]
        [CommandButton("info", "toggle.info")]
        private string CommandToggleInfo(string[] argv)
        {
            _console.EventTypeFilter ^= ConsoleEventType.Info;

            return string.Empty;
        }

        [CLICommand("toggle.warning", "Toggles warning logs visibility")]
        private string CommandToggleWarning(string[] argv)
        {
            _console.EventTypeFilter ^= ConsoleEventType.Warning;

            return string.Empty;
        }

        [CLICommand("toggle.error", "Toggles error logs visibility")]
        private string CommandToggleError(string[] argv)
        {
            _console.EventTypeFilter ^= ConsoleEventType.Error;

            return string.Empty;
        }

        [CLICommand("toggle.exception", "Toggles info logs visibility")]
        private string CommandToggleException(string[] argv)
        {
            _console.EventTypeFilter ^= ConsoleEventType.Exception;

            return string.Empty;
        }
        #endregion
    }
}
