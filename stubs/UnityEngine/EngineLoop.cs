// Stand-in for Unity's player loop (not the engine): the frame loop the start drives, the object registry and the script lifecycle
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), coroutines, Invoke and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public static class EngineLoop
    {
        // Seconds of game time one frame advances.
        public static float FrameStep = 1f / 30f;
        // Application.dataPath and Application.persistentDataPath (PlayerPrefs live there).
        public static string DataFolder = System.IO.Directory.GetCurrentDirectory();
        // Unless the start sets it: a folder of this run, so each run starts with no saved prefs.
        public static string PersistentFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin-" + System.Environment.ProcessId);
        // Application.platform: the device the host plays; the start may set the build's target.
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        // Set by Application.Quit; the start stops running frames.
        public static bool QuitRequested { get; private set; }

        internal static GameObject s_Attaching;
        internal static SceneData s_ActiveScene = new SceneData("Untitled", -1);
        internal static SceneData s_LoadingScene;
        internal static readonly SceneData s_DontDestroy = new SceneData("DontDestroyOnLoad", -1);
        internal static SceneData CurrentScene { get { return s_LoadingScene ?? s_ActiveScene; } }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Object> s_Assets = new List<Object>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static readonly HashSet<MonoBehaviour> s_Started = new HashSet<MonoBehaviour>();

        sealed class InvokeEntry { public MonoBehaviour target; public string method; public float at, repeat; }

        // One frame: web requests sent before it answer, other real-time work ends, time advances, pending operations finish, Start, Update, Invoke, coroutines, LateUpdate, the layout pass, end-of-frame coroutines, Destroy.
        // As Unity does, an exception of a script's message, a coroutine's step or an operation's callback is logged and the frame goes on.
        public static void RunFrame()
        {
            Networking.UnityWebRequest.AwaitInFlight();
            AwaitRealTimeWork();
            Time.Advance(FrameStep);
            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                try { op.Step(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            RunStarts();
            ForEachBehaviour("Update");
            RunInvokes();
            RunCoroutines(false);
            ForEachBehaviour("LateUpdate");
            UI.LayoutRebuilder.Run();
            RunCoroutines(true);
            // Deferred Destroy runs after the end-of-frame coroutines here. Unity destroys after
            // the Update loop but before rendering, so WaitForEndOfFrame code here can still find
            // objects that Unity would already have removed.
            FlushDestroys();
            Input.EndFrame();
        }

        // Frames here take no real time, so the work that runs in real time beside them ends before the next frame, as it would within
        // a device's frames: HTTP requests of any client (the game's REST calls, bundle downloads), at most 100 s, and the work queued on
        // the thread pool (the game's threaded loads, polled each frame), at most 5 s, until the pool is no busier than a frame before.
        static long s_HttpActive;
        static int s_PoolBusy = int.MaxValue;
        static readonly System.Diagnostics.Metrics.MeterListener s_HttpRequests = ListenToHttpRequests();
        static System.Diagnostics.Metrics.MeterListener ListenToHttpRequests()
        {
            var listener = new System.Diagnostics.Metrics.MeterListener();
            listener.InstrumentPublished = (i, l) => { if (i.Meter.Name == "System.Net.Http" && i.Name == "http.client.active_requests") l.EnableMeasurementEvents(i); };
            listener.SetMeasurementEventCallback<long>((i, change, tags, state) => System.Threading.Interlocked.Add(ref s_HttpActive, change));
            listener.Start();
            return listener;
        }
        static int PoolBusy()
        {
            int max, io, free;
            System.Threading.ThreadPool.GetMaxThreads(out max, out io);
            System.Threading.ThreadPool.GetAvailableThreads(out free, out io);
            return max - free + (int)System.Threading.ThreadPool.PendingWorkItemCount;
        }
        static void AwaitRealTimeWork()
        {
            System.Threading.SpinWait.SpinUntil(() => System.Threading.Interlocked.Read(ref s_HttpActive) <= 0, 100000);
            System.Threading.SpinWait.SpinUntil(() => PoolBusy() <= s_PoolBusy, 5000);
            s_PoolBusy = PoolBusy();
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static void Unregister(GameObject go) { s_Objects.Remove(go); }
        internal static void RegisterAsset(Object o) { s_Assets.Add(o); }
        internal static List<GameObject> AllObjects() { return new List<GameObject>(s_Objects); }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            GameObject before = s_Attaching;
            s_Attaching = go;
            // The serializer leaves no serialized string, list, array or serializable class null (see ContentTable.Fill).
            try { var c = (Component)Activator.CreateInstance(type, true); ContentTable.Fill(c, 0); return c; }
            catch (TargetInvocationException e) { throw e.InnerException; }
            finally { s_Attaching = before; }
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsAbstract) { m = mi; break; }
            s_Methods[key] = m;
            return m;
        }
        static object Call(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        internal static bool CallByName(Object target, string name)
        {
            if (FindMethod(target.GetType(), name) == null) return false;
            object r = Call(target, name);
            if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
            return true;
        }

        // ---- lifecycle ----
        internal static void Awaken(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed) return;
            c.m_Awoken = true;
            if (!(c is MonoBehaviour)) { if (c is Behaviour) ((Behaviour)c).m_OnEnableCalled = ((Behaviour)c).m_Enabled; return; }
            Call(c, "Awake");
            var b = (MonoBehaviour)c;
            if (!b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy) { b.m_OnEnableCalled = true; Call(b, "OnEnable"); }
            if (!b.m_Destroyed) s_StartQueue.Add(b);
        }
        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (value == b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = value;
            if (b is MonoBehaviour) Call(b, value ? "OnEnable" : "OnDisable");
        }
        // go's activeInHierarchy turned to nowActive: its subtree (the parts whose own flags are on) follows.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                if (nowActive)
                {
                    if (!go.activeInHierarchy) return;
                    if (!c.m_Awoken) Awaken(c);
                    else if (c is Behaviour && ((Behaviour)c).m_Enabled) EnabledChanged((Behaviour)c, true);
                }
                else
                {
                    if (c is Behaviour && c.m_Awoken) EnabledChanged((Behaviour)c, false);
                    if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.gameObject.m_ActiveSelf && !t.m_Destroyed) ActiveChanged(t.gameObject, nowActive);
        }
        // A child was added to, removed from or moved away from parent: its active scripts get OnTransformChildrenChanged.
        internal static void ChildrenChanged(Transform parent)
        {
            if (parent == null || parent.m_Destroyed || !parent.gameObject.activeInHierarchy) return;
            foreach (Component c in parent.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed && ((MonoBehaviour)c).isActiveAndEnabled) Call(c, "OnTransformChildrenChanged");
        }
        internal static void Reparented(GameObject go, GameObject parent)
        {
            if (parent == null || parent.m_Scene == go.m_Scene) return;
            SetScene(go, parent.m_Scene);
        }
        static void SetScene(GameObject go, SceneData scene)
        {
            go.m_Scene = scene;
            foreach (Transform t in go.transform.m_Children) SetScene(t.gameObject, scene);
        }
        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject o in s_Objects)
            {
                if (o == go) return i;
                if (o.transform.parent == null && o.m_Scene == go.m_Scene) i++;
            }
            return -1;
        }

        static void RunStarts()
        {
            MonoBehaviour[] queue = s_StartQueue.ToArray();
            s_StartQueue.Clear();
            foreach (MonoBehaviour b in queue)
            {
                if (b.m_Destroyed) continue;
                if (!b.isActiveAndEnabled) { s_StartQueue.Add(b); continue; }
                s_Started.Add(b);
                object r = Call(b, "Start");
                if (r is IEnumerator && !b.m_Destroyed) StartCoroutine(b, (IEnumerator)r);
            }
        }
        static void ForEachBehaviour(string message)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    var b = c as MonoBehaviour;
                    if (b != null && !b.m_Destroyed && b.m_Enabled && s_Started.Contains(b) && go.activeInHierarchy && FindMethod(b.GetType(), message) != null) Call(b, message);
                }
            }
        }

        internal static void Quit()
        {
            QuitRequested = true;
            PlayerPrefs.Save();
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed) Call(c, "OnApplicationQuit");
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object o, float delay) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }
        static void FlushDestroys()
        {
            foreach (var e in s_DestroyQueue.ToArray())
                if (e.Value <= Time.time) { s_DestroyQueue.Remove(e); if (e.Key) DestroyNow(e.Key); }
        }
        internal static void DestroyNow(Object o)
        {
            var go = o as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                DestroyTree(go);
                Transform p = go.transform.m_Parent;
                if (p != null) { p.m_Children.Remove(go.transform); ChildrenChanged(p); }
                return;
            }
            var c = o as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                if (c is Behaviour && c.m_Awoken) EnabledChanged((Behaviour)c, false);
                if (c is MonoBehaviour) { StopAllCoroutines((MonoBehaviour)c); if (c.m_Awoken) Call(c, "OnDestroy"); }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                return;
            }
            if (o is ScriptableObject) { Call(o, "OnDisable"); Call(o, "OnDestroy"); }
            o.m_Destroyed = true;
            s_Assets.Remove(o);
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour) { StopAllCoroutines((MonoBehaviour)c); if (c.m_Awoken) Call(c, "OnDestroy"); }
                c.m_Destroyed = true;
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) DestroyTree(t.gameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            // Any object moves here together with its whole root tree. Unity's DontDestroyOnLoad
            // only acts on root GameObjects or on components of root GameObjects, and for a child
            // it only logs a warning.
            if (go != null) SetScene(go.transform.root.gameObject, s_DontDestroy);
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            if (type == typeof(GameObject)) { foreach (GameObject go in s_Objects) if (includeInactive || go.activeInHierarchy) found.Add(go); return found; }
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
                foreach (GameObject go in s_Objects)
                    if (includeInactive || go.activeInHierarchy)
                        foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Object o in s_Assets) if (!o.m_Destroyed && type.IsInstanceOfType(o)) found.Add(o);
            return found;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (src == null)
            {
                Object copy;
                if (original is ScriptableObject)
                {
                    copy = ScriptableObject.CreateInstance(original.GetType());
                    FieldCopier.CopySerialized(original, copy, new Dictionary<object, object>());
                }
                else { copy = original.ShallowCopy(); copy.m_Destroyed = false; RegisterAsset(copy); }
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, pairs);
            foreach (var p in pairs)
            {
                if (p.Key is ISerializationCallbackReceiver) ((ISerializationCallbackReceiver)p.Key).OnBeforeSerialize();
                FieldCopier.CopySerialized(p.Key, p.Value, map);
                ContentTable.Fill(p.Value, 0);
                if (p.Value is ISerializationCallbackReceiver) ((ISerializationCallbackReceiver)p.Value).OnAfterDeserialize();
            }
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            if (hasPose) { root.transform.position = position; root.transform.rotation = rotation; }
            if (root.activeInHierarchy) ActiveChanged(root, true);
            return original is GameObject ? (Object)root : (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name);
            dst.m_ActiveSelf = src.m_ActiveSelf; dst.layer = src.layer; dst.tag = src.tag;
            map[src] = dst;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component d;
                if (c is Transform) d = c is RectTransform ? dst.AddComponentNoAwake(typeof(RectTransform)) : dst.transform;
                else { d = CreateComponent(c.GetType(), dst); dst.m_Components.Add(d); }
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform t in src.transform.m_Children)
            {
                if (t.m_Destroyed) continue;
                GameObject child = CloneTree(t.gameObject, map, pairs);
                child.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(child.transform);
            }
            return dst;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.ToArray()) if (co.m_Owner == owner && co.m_Routine == routine) Finish(co);
        }
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.m_Owner == owner) Finish(co);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.ToArray()) if (co.m_Owner == owner) Finish(co);
        }
        static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
                co.m_Wait = y;
                co.m_Frame = Time.frameCount;
                if (y is WaitForSeconds) co.m_ResumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (Time.frameCount <= co.m_Frame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_ResumeAt;
            return true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && Ready(co, endOfFrame)) Step(co);
        }

        // ---- Invoke ----
        internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + delay, repeat = repeat });
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!e.target) { s_Invokes.Remove(e); continue; }
                if (Time.time < e.at) continue;
                if (e.repeat > 0f) e.at += e.repeat; else s_Invokes.Remove(e);
                // A method that cannot be found is skipped silently here, where Unity logs that
                // the Invoke couldn't be called.
                CallByName(e.target, e.method);
            }
        }
    }
}
