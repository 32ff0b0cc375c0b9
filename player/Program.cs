using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    // The host's part: sets the table, loads the first scene, runs frames, prints the states entered and takes typed commands:
    //   screen | click NAME[#N] | hold NAME [FRAMES] | drop NAME TARGET | type NAME TEXT | swipe X Y DIR | drag NAME DIR | wait N | quit
    public static class Program
    {
        // The game server's address; the table hands it to the game.
        public static string ServerUrl;
        static readonly Dictionary<Component, string> s_States = new Dictionary<Component, string>();

        public static int Main(string[] args)
        {
            string root = FindRoot();
            int startFrames = 300;
            string scene = null; // --scene NAME: the first scene to load in place of the table's first (scene_splash)
            EngineLoop.DataFolder = Path.Combine(root, "player", "Data");
            EngineLoop.PersistentFolder = Path.Combine(root, ".work", "persistent");
            EngineLoop.Platform = RuntimePlatform.Android; // the build's target (its bundles and version check are Android's)
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") ServerUrl = args[i + 1];
                else if (args[i] == "--frames") startFrames = int.Parse(args[i + 1]);
                else if (args[i] == "--data") EngineLoop.DataFolder = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--persistent") EngineLoop.PersistentFolder = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--scene") scene = args[i + 1];
            }
            Process server = ServerUrl == null ? StartServer(root) : null;
            try
            {
                ContentTable.Report = m => Console.WriteLine("[player] " + m);
                Table.Fill();
                KeyValuePair<string, ObjectSpec[]> firstScene = ContentTable.Scenes.FirstOrDefault(x => scene == null || x.Key == scene);
                if (firstScene.Key == null) { Console.WriteLine("[player] no scene '" + scene + "' in the table"); return 1; }
                string first = firstScene.Key;
                foreach (ObjectSpec spec in firstScene.Value)
                    foreach (string type in spec.Components)
                        if (ContentTable.FindType(type) == null)
                            Console.WriteLine("[player] " + type + " is not in the build yet (build/left-out.txt lists it); scene '" + first + "' loads without it.");
                Console.WriteLine("[player] loading scene " + first);
                SceneManager.LoadScene(first);
                Frames(1);
                RunInitializeOnLoadMethods();
                Frames(startFrames - 1);
                string line;
                while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    if (line == "quit") break;
                    Command(line);
                }
                PlayerPrefs.Save(); // written when the application closes, as the engine writes them
                Console.WriteLine("[player] stopped after frame " + Time.frameCount);
                return 0;
            }
            finally
            {
                if (server != null && !server.HasExited) { server.Kill(true); server.WaitForExit(); }
            }
        }

        static void Command(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "screen": Screen(); break;
                case "wait": Frames(parts.Length > 1 ? int.Parse(parts[1]) : 1); break;
                case "click":
                    if (parts.Length < 2) { Console.WriteLine("[player] click NAME"); break; }
                    Click(line.Substring(line.IndexOf(' ') + 1).Trim());
                    Frames(1);
                    break;
                case "swipe":
                    Swipe(parts.Length > 2 ? (parts[1] + " " + parts[2]).Split(' ') : new string[0]);
                    Frames(1);
                    break;
                case "hold":
                    if (parts.Length < 2) { Console.WriteLine("[player] hold NAME [FRAMES]"); break; }
                    Hold(parts[1], parts.Length > 2 ? int.Parse(parts[2]) : 30);
                    break;
                case "drop":
                    if (parts.Length < 3) { Console.WriteLine("[player] drop NAME TARGET"); break; }
                    DropOn(parts[1], parts[2]);
                    break;
                case "drag":
                    if (parts.Length < 3) { Console.WriteLine("[player] drag NAME left|right|up|down"); break; }
                    Drag(parts[1], parts[2]);
                    break;
                case "type":
                    if (parts.Length < 2) { Console.WriteLine("[player] type NAME TEXT"); break; }
                    TypeInto(parts[1], parts.Length > 2 ? parts[2] : "");
                    Frames(1);
                    break;
                case "key":
                    KeyCode key;
                    if (parts.Length < 2 || !Enum.TryParse(parts[1], out key)) { Console.WriteLine("[player] key NAME (a KeyCode, e.g. Escape)"); break; }
                    Input.PressKey(key);
                    Frames(1);
                    break;
                default: Console.WriteLine("[player] commands: screen | click NAME[#N] | hold NAME [FRAMES] | drop NAME TARGET | type NAME TEXT | swipe X Y DIR | drag NAME DIR | key NAME | wait N | quit"); break;
            }
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n && !EngineLoop.QuitRequested; i++)
            {
                EngineLoop.RunFrame();
                ReportStates();
            }
        }

        // Prints each presentation state entered: the current state of every presentation host (found by type name).
        static void ReportStates()
        {
            foreach (MonoBehaviour host in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (host.GetType().Name != "PresentationHostComponent") continue;
                object presentation = host.GetType().GetProperty("Presentation").GetValue(host, null);
                if (presentation == null) continue;
                MethodInfo m = presentation.GetType().GetMethod("GetCurrentStateName", Type.EmptyTypes);
                string state;
                try { state = m == null ? null : (string)m.Invoke(presentation, null); }
                catch (TargetInvocationException) { state = null; }
                string last;
                s_States.TryGetValue(host, out last);
                if (!string.IsNullOrEmpty(state) && state != last) Console.WriteLine("[state] " + state);
                s_States[host] = state;
            }
        }

        // Unity calls these after the first scene has loaded.
        static void RunInitializeOnLoadMethods()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(x => x.GetName().Name == "Assembly-CSharp"))
                foreach (Type t in a.GetTypes())
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
        }

        static IEnumerable<GameObject> Active()
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>();
        }

        // The active objects with what a player sees: texts, buttons, toggles, input fields.
        static void Screen()
        {
            foreach (GameObject root in Active().Where(g => g.transform.parent == null)) Print(root, 0);
        }
        static void Print(GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            var sb = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Text) sb.Append(" text=\"" + ((Text)c).text + "\"");
                else if (c is TMP_Text) sb.Append(" text=\"" + ((TMP_Text)c).text + "\"");
                else if (c is Button) sb.Append(((Button)c).IsInteractable() ? " [button]" : " [button, disabled]");
                else if (c is Toggle) sb.Append(((Toggle)c).isOn ? " [x]" : " [ ]");
                else if (c is InputField) sb.Append(" [input \"" + ((InputField)c).text + (((InputField)c).IsInteractable() ? "\"]" : "\", disabled]"));
                else if (c is TMP_InputField) sb.Append(" [input \"" + ((TMP_InputField)c).text + (((TMP_InputField)c).IsInteractable() ? "\"]" : "\", disabled]"));
            }
            if (sb.Length > 0 || depth == 0) Console.WriteLine(new string(' ', depth * 2) + go.name + sb);
            Array gems = Gems(go);
            for (int y = 0; gems != null && y < gems.GetLength(1); y++)
            {
                var row = new StringBuilder(new string(' ', depth * 2 + 2) + "row " + y + ":");
                for (int x = 0; x < gems.GetLength(0); x++)
                    row.Append(' ').Append(gems.GetValue(x, y) == null ? "-" : gems.GetValue(x, y).GetType().GetProperty("Type").GetValue(gems.GetValue(x, y), null));
                Console.WriteLine(row);
            }
            foreach (Transform t in go.transform) Print(t.gameObject, depth + 1);
        }

        // The match board's gems (its BoardView's grid, column x, row y from the top), which a player sees and swipes.
        static Array Gems(GameObject go)
        {
            Component board = go.GetComponents<Component>().FirstOrDefault(c => c != null && c.GetType().Name == "BoardView");
            return board == null ? null : board.GetType().GetProperty("GemViews").GetValue(board, null) as Array;
        }

        // A finger put on the board's gem at X, Y and drawn off it towards DIR (left, right, up, down): the touch the board takes
        // as a swap, held down (pointer down, exit while held, up).
        static void Swipe(string[] args)
        {
            Array gems = Active().Select(Gems).FirstOrDefault(g => g != null);
            string[] dirs = { "left", "right", "up", "down" };
            var offsets = new[] { new Vector2(-40, 0), new Vector2(40, 0), new Vector2(0, 40), new Vector2(0, -40) };
            int x, y, d = args.Length == 3 ? Array.IndexOf(dirs, args[2]) : -1;
            if (gems == null || d < 0 || !int.TryParse(args[0], out x) || !int.TryParse(args[1], out y) || x < 0 || y < 0 || x >= gems.GetLength(0) || y >= gems.GetLength(1) || gems.GetValue(x, y) == null)
            {
                Console.WriteLine("[player] swipe X Y left|right|up|down (a gem of the board that screen shows)");
                return;
            }
            GameObject gem = ((Component)gems.GetValue(x, y)).gameObject;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerPress = gem, pressPosition = Vector2.zero, position = offsets[d] };
            Input.SetMouseButton(0, true);
            ExecuteEvents.ExecuteHierarchy(gem, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(gem, data, ExecuteEvents.pointerExitHandler);
            Input.SetMouseButton(0, false);
            ExecuteEvents.ExecuteHierarchy(gem, data, ExecuteEvents.pointerUpHandler);
        }

        // By object name, else by the label a player reads on it (a text on it or its children); NAME#N: the n-th active object
        // named NAME (from 1, in the order screen lists them).
        static GameObject Find(string name, Func<GameObject, bool> fits)
        {
            int hash = name.LastIndexOf('#'), n;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n) && n > 0 && !Active().Any(g => g.name == name))
            {
                List<GameObject> named = Active().Where(g => g.transform.parent == null).SelectMany(Tree).Where(g => g.name == name.Substring(0, hash)).ToList();
                if (n <= named.Count) return named[n - 1];
                Console.WriteLine("[player] no active object " + name + " (" + named.Count + " named '" + name.Substring(0, hash) + "')");
                return null;
            }
            Func<GameObject, bool> labelled = g => g.GetComponentsInChildren<Component>().Any(c => (c is Text && ((Text)c).text == name) || (c is TMP_Text && ((TMP_Text)c).text == name));
            GameObject go = Active().FirstOrDefault(g => g.name == name && fits(g)) ?? Active().FirstOrDefault(g => fits(g) && labelled(g))
                ?? Active().FirstOrDefault(g => g.name == name);
            if (go == null) Console.WriteLine("[player] no active object named '" + name + "'");
            return go;
        }

        // An active object and its active children, depth first.
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            if (!go.activeInHierarchy) return Enumerable.Empty<GameObject>();
            return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
        }

        // A tap: pointer down, up and click go to the object's handlers (or its parents'), as Unity's input module sends them.
        static void Click(string name)
        {
            GameObject go = Find(name, g => g.GetComponent<IPointerClickHandler>() != null);
            if (go == null) return;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1, eligibleForClick = true };
            GameObject down = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = down ?? go;
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            if (ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler) == null)
                Console.WriteLine("[player] '" + name + "' takes no clicks");
        }

        // A press held for some frames, the mouse button down through them: pointer down, the frames, pointer up (a button that acts
        // while it is held, a card lifted while it is held).
        static void Hold(string name, int frames)
        {
            GameObject go = Find(name, g => g.GetComponent<IPointerDownHandler>() != null);
            if (go == null) return;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            Input.SetMouseButton(0, true);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? go;
            Frames(frames);
            Input.SetMouseButton(0, false);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            Frames(1);
        }

        // A held object carried onto another and let go there: pressed and held as hold does (a card lifts), then the finger over TARGET
        // for some frames (the event system's raycasts answer it, the finger at its point on the screen), and released over it.
        static void DropOn(string name, string target)
        {
            GameObject go = Find(name, g => g.GetComponent<IPointerDownHandler>() != null);
            if (go == null) return;
            // The target as screen shows it before the press (one shown only while a card is held, as the trash can, once it is lifted).
            GameObject over = Active().Any(g => g.name == target.Split('#')[0]) ? Find(target, g => true) : null;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = ScreenPoint(go) };
            Input.SetMousePosition(data.position);
            Input.SetMouseButton(0, true);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? go;
            Frames(15);
            if (over == null) over = Find(target, g => true);
            if (over != null)
            {
                EventSystem.SetObjectUnderPointer(over);
                data.position = ScreenPoint(over);
                Input.SetMousePosition(data.position);
                Frames(5);
            }
            Input.SetMouseButton(0, false);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            Frames(1);
            EventSystem.SetObjectUnderPointer(null);
            Input.SetMousePosition(Vector3.zero);
        }

        // An object's point on the screen, through its canvas's camera (an overlay canvas's world point is its screen point).
        static Vector2 ScreenPoint(GameObject go)
        {
            Canvas canvas = go.GetComponentInParent<Canvas>();
            Camera camera = canvas == null ? null : canvas.rootCanvas.worldCamera;
            return camera == null ? go.transform.position : camera.WorldToScreenPoint(go.transform.position);
        }

        // A finger drawn across an object, as the input module sends it: pointer down and the potential drag, then past the
        // threshold the begin drag, a drag each frame while the finger moves a quarter of the screen towards DIR, the end drag
        // and pointer up (no click: a drag is not a tap). The drag goes to the object's handler or the first of its parents'.
        static void Drag(string name, string dir)
        {
            int d = Array.IndexOf(new[] { "left", "right", "up", "down" }, dir);
            if (d < 0) { Console.WriteLine("[player] drag NAME left|right|up|down"); return; }
            GameObject go = Find(name, g => g.GetComponentInParent<IDragHandler>() != null);
            if (go == null) return;
            Vector2 start = go.transform.position;
            Vector2 step = new[] { Vector2.left, Vector2.right, Vector2.up, Vector2.down }[d] * (d < 2 ? UnityEngine.Screen.width : UnityEngine.Screen.height) / 40f;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pressPosition = start, position = start };
            Input.SetMouseButton(0, true);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? go;
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.initializePotentialDrag);
            data.pointerDrag = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.beginDragHandler);
            data.dragging = true;
            for (int i = 0; i < 10 && !EngineLoop.QuitRequested; i++)
            {
                data.delta = step;
                data.position += step;
                ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.dragHandler);
                Frames(1);
            }
            data.dragging = false;
            Input.SetMouseButton(0, false);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            Frames(1);
        }

        // Typing into a field and pressing enter: the text changes, then TMP's submit fires and the edit ends.
        static void TypeInto(string name, string text)
        {
            GameObject go = Find(name, g => g.GetComponent<InputField>() != null || g.GetComponent<TMP_InputField>() != null);
            if (go == null) return;
            var field = go.GetComponent<InputField>();
            var tmp = go.GetComponent<TMP_InputField>();
            // A field that is not interactable takes no typing, as a disabled button takes no click.
            if (!((Selectable)field ?? tmp).IsInteractable()) { Console.WriteLine("[player] '" + name + "' is disabled"); return; }
            // A handler's exception is logged and the frame goes on, as when the input module sends the edit.
            try
            {
                if (field != null) { field.ActivateInputField(); field.text = text; field.DeactivateInputField(); }
                else if (tmp != null) { tmp.ActivateInputField(); tmp.text = text; tmp.onSubmit.Invoke(tmp.text); tmp.DeactivateInputField(); }
                else Console.WriteLine("[player] '" + name + "' is no input field");
            }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        // Starts the game server's stand-in (stubs/GameServer) on a free port of 127.0.0.1 (its --port option).
        static Process StartServer(string root)
        {
            string dir = Path.Combine(root, "stubs", "GameServer");
            string project = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.csproj").FirstOrDefault() : null;
            if (project == null) { Console.WriteLine("[player] no game server stand-in at stubs/GameServer; give --server URL to use one"); return null; }
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ServerUrl = "http://127.0.0.1:" + port + "/";
            var p = Process.Start(new ProcessStartInfo("dotnet", "run --project \"" + project + "\" -- --port " + port) { UseShellExecute = false });
            for (int i = 0; i < 600; i++)
            {
                try { using (var c = new TcpClient()) { c.Connect("127.0.0.1", port); break; } }
                catch (SocketException) { if (p.HasExited) break; System.Threading.Thread.Sleep(100); }
            }
            if (p.HasExited) { Console.WriteLine("[player] the game server stand-in did not start (exit code " + p.ExitCode + ")"); ServerUrl = null; return null; }
            Console.WriteLine("[player] game server at " + ServerUrl);
            return p;
        }

        static string FindRoot()
        {
            for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
                if (File.Exists(Path.Combine(d, "Game.csproj"))) return d;
            return Directory.GetCurrentDirectory();
        }
    }
}
