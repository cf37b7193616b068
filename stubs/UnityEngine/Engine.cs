// Part of the stand-in for the Unity engine: the engine's own loop and tables, driven by the host (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static readonly Dictionary<string, string[]> SpriteFolders = new Dictionary<string, string[]>();
        public static readonly Dictionary<string, float> ClipLengths = new Dictionary<string, float>();
        public static string PersistentDataPath = "save", StreamingAssetsPath = "StreamingAssets";
        public static Action<string> Log = Console.WriteLine;
        public static bool QuitRequested;

        internal const float FrameTime = 0.02f;
        const double Eps = 1e-5;

        internal enum Phase { None, Start, Fixed, Update, Normal, Late, EndOfFrame }

        internal class InvokeEntry
        {
            public MonoBehaviour b;
            public string name;
            public double due, rate;
            public bool removed;
        }

        // every GameObject (scene objects and assets), in creation order
        internal static List<GameObject> objects = new List<GameObject>();
        // woken MonoBehaviours, in wake order
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        // components the loop itself looks at: colliders, renderers, cameras, Animation, Animator
        internal static List<Component> special = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static List<Component> pendingWake;
        static Stack<bool> building = new Stack<bool>();   // true: a prefab builder runs, false: a scene builder
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
        static HashSet<long> touching = new HashSet<long>();
        static string sceneToLoad;
        static int lastId;

        internal static int frame;
        internal static double time, realtime;
        internal static float timeScale = 1f, deltaTime = FrameTime;
        internal static Phase phase;
        internal static string activeScene;

        internal static int NextId() { return ++lastId; }
        internal static bool BuildingPrefab { get { return building.Count > 0 && building.Peek(); } }
        internal static bool BuildingScene { get { return building.Count > 0 && !building.Peek(); } }
        internal static bool InFrame { get { return phase != Phase.None; } }

        public static void Reset()
        {
            // The old game ends as when the player quits: its live objects get OnDisable and OnDestroy (unhooking static events).
            foreach (GameObject go in objects.Where(o => !o.m_Destroyed && !o.IsAsset && o.m_Transform.m_Parent == null).ToList())
                DestroyNow(go);
            foreach (GameObject go in objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
            }
            foreach (Object o in resources.Values)
                o.m_Destroyed = true;
            objects.Clear(); behaviours.Clear(); special.Clear(); coroutines.Clear(); invokes.Clear();
            toDestroy.Clear(); operations.Clear(); resources.Clear(); building.Clear(); keysNext.Clear();
            keysNow.Clear(); touching.Clear();
            pendingWake = null; sceneToLoad = null; activeScene = null;
            frame = 0; time = 0; realtime = 0; timeScale = 1f; deltaTime = FrameTime; phase = Phase.None;
            QuitRequested = false;
            PlayerPrefs.Reset();
            Random.Reset();
        }

        public static void LoadFirstScene(string name) { LoadNow(name); }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        public static bool IsKeyDown(KeyCode key) { return keysNow.Contains(key); }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => !o.m_Destroyed && !o.IsAsset && o.m_Transform.m_Parent == null).ToList(); }
        }

        /// <summary>
        /// Each call is one frame of fixed length: scaled time moves by 0.02 times timeScale and
        /// real time by exactly 0.02, whatever the wall clock says. Unity's deltaTime and
        /// realtimeSinceStartup follow the real frame time instead.
        /// </summary>
        public static void Step()
        {
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();
            frame++;
            deltaTime = FrameTime * timeScale;
            time += 0.02 * timeScale;
            realtime += 0.02;

            phase = Phase.Start;
            foreach (AsyncOperation op in operations.ToArray())
                op.Tick();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.m_Live && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs exactly once per frame whenever timeScale is above zero. Unity
            // instead runs it zero or more times per frame, once for each fixed step that has
            // elapsed.
            if (timeScale > 0f)
            {
                phase = Phase.Fixed;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.m_Live && b.m_Started && !b.m_Destroyed)
                        Call(b, "FixedUpdate");
                ResumeCoroutines();
            }
            phase = Phase.Update;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.m_Live && b.m_Started && !b.m_Destroyed)
                    Call(b, "Update");
            phase = Phase.Normal;
            RunInvokes();
            ResumeCoroutines();
            // No LateUpdate message is sent in this phase or anywhere else in the loop, unlike
            // Unity, which calls LateUpdate on each active, enabled script after Update.
            phase = Phase.Late;
            foreach (Component c in special.ToArray())
                if (!c.m_Destroyed && !c.m_GameObject.IsAsset)
                {
                    if (c is Animation) ((Animation)c).Tick();
                    else if (c is Animator) ((Animator)c).Tick();
                }
            Triggers();
            Visibility();
            phase = Phase.EndOfFrame;
            ResumeCoroutines();
            DestroyPending();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadNow(name);
            }
            behaviours.RemoveAll(b => b.m_Destroyed);
            special.RemoveAll(c => c.m_Destroyed);
            coroutines.RemoveAll(c => c.m_Done);
            invokes.RemoveAll(i => i.removed);
            keysNow.Clear();
            phase = Phase.None;
        }

        // ---- scenes and prefabs ----

        internal static void LoadScene(string name)
        {
            if (InFrame)
                sceneToLoad = name;
            else
                LoadNow(name);
        }

        internal static void LoadNow(string name)
        {
            foreach (GameObject root in Roots)
                if (!root.m_DontDestroy)
                    DestroyNow(root);
            DestroyPending();
            Action build;
            if (!Scenes.TryGetValue(name, out build))
            {
                Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            activeScene = name;
            List<Component> outer = pendingWake;
            pendingWake = new List<Component>();
            building.Push(false);
            try { build(); }
            catch (Exception e) { LogException(e, "building scene " + name); }
            finally { building.Pop(); }
            List<Component> wake = pendingWake;
            pendingWake = outer;
            foreach (Component c in wake.OrderBy(c => c.m_InstanceID))
                Wake(c);
        }

        internal static GameObject BuildPrefab(string path)
        {
            Func<GameObject> build;
            GameObject go = null;
            building.Push(true);
            try
            {
                if (Prefabs.TryGetValue(path, out build))
                    go = build();
            }
            catch (Exception e) { LogException(e, "building prefab " + path); }
            finally { building.Pop(); }
            if (go == null)
            {
                building.Push(true);
                go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                building.Pop();
            }
            go.m_Asset = true;
            return go;
        }

        // ---- lifecycle ----

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.m_Destroyed || b.m_GameObject.IsAsset || !b.m_GameObject.activeInHierarchy)
                return;
            if (pendingWake != null && building.Count > 0)
            {
                if (!pendingWake.Contains(c))
                    pendingWake.Add(c);
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                behaviours.Add(b);
                Call(b, "Awake");
                if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
                    return;
            }
            if (b.m_Enabled && !b.m_Live)
            {
                b.m_Live = true;
                Call(b, "OnEnable");
            }
        }

        // go has just become active in the hierarchy
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                Wake(c);
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
                    Activate(t.m_GameObject);
        }

        // go has just stopped being active in the hierarchy
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null)
                    continue;
                StopCoroutines(b, null);
                if (b.m_Live)
                {
                    b.m_Live = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf)
                    Deactivate(t.m_GameObject);
        }

        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || !b.m_Awoken || b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
                return;
            if (b.m_Enabled && !b.m_Live)
            {
                b.m_Live = true;
                Call(b, "OnEnable");
            }
            else if (!b.m_Enabled && b.m_Live)
            {
                b.m_Live = false;
                Call(b, "OnDisable");
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object o)
        {
            if (o == null || o.m_DestroyPending)
                return;
            o.m_DestroyPending = true;
            toDestroy.Add(o);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o is GameObject) DestroyNow((GameObject)o);
                else if (o is Component) DestroyNow((Component)o);
                else o.m_Destroyed = true;
            }
            objects.RemoveAll(o => o.m_Destroyed);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            if (go.activeInHierarchy)
                Deactivate(go);
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.m_Awoken && !b.m_Destroyed)
                        Call(b, "OnDestroy");
                }
            Transform p = go.m_Transform.m_Parent;
            if (!ReferenceEquals(p, null))
                p.m_Children.Remove(go.m_Transform);
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                    Forget(c);
            }
        }

        internal static void DestroyNow(Component c)
        {
            if (c.m_Destroyed)
                return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_Live)
                {
                    b.m_Live = false;
                    Call(b, "OnDisable");
                }
                if (b.m_Awoken)
                    Call(b, "OnDestroy");
            }
            c.m_GameObject.m_Components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
                return;
            b.m_Live = false;
            StopCoroutines(b, null);
            foreach (InvokeEntry i in invokes)
                if (i.b == b)
                    i.removed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.m_Transform.m_Children)
                Collect(t.m_GameObject, all);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name, args), out m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == args);
            methods[(type, name, args)] = m;
            return m;
        }

        // Calls a message method (any access level) and returns whether the script has one; an exception is logged.
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = hasArg ? FindMethod(b.GetType(), name, 1) : null;
            if (m != null && arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                m = null;
            object[] args = m != null ? new[] { arg } : null;
            if (m == null)
                m = FindMethod(b.GetType(), name, 0);
            if (m == null)
                return false;
            try
            {
                IEnumerator routine = m.Invoke(b, args) as IEnumerator;
                if (routine != null)
                    b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, b.GetType().Name + "." + name + " on '" + b.m_GameObject.name + "'");
            }
            return true;
        }

        internal static void Send(GameObject go, string name, object arg, bool hasArg)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed)
                    Call((MonoBehaviour)c, name, arg, hasArg);
        }

        internal static void LogException(Exception e, string where)
        {
            string at = "";
            if (e.StackTrace != null)
            {
                string[] frames = e.StackTrace.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
                string first = frames.FirstOrDefault(l => !l.StartsWith("at UnityEngine.") && !l.StartsWith("at System.")) ?? frames.FirstOrDefault();
                if (first != null)
                    at = " (" + first + ")";
            }
            Log("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + at);
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour b, string name, double delay, double rate)
        {
            if (FindMethod(b.GetType(), name, 0) == null)
            {
                Log("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { b = b, name = name, due = time + Math.Max(0, delay), rate = rate });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.removed || i.b.m_Destroyed || time + Eps < i.due)
                    continue;
                if (i.rate > 0)
                    i.due += i.rate;
                else
                    i.removed = true;
                Call(i.b, i.name);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = b, m_Routine = routine };
            co.m_Stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
                if (co.m_Owner == (object)b && !co.m_Done && (which == null || which(co)))
                    Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator e = co.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    LogException(ex, "coroutine " + co.m_Owner.GetType().Name + " on '" + co.m_Owner.m_GameObject.name + "'");
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                    return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        // the coroutines waiting for this one go on at once, as in Unity
                        foreach (Coroutine waiter in coroutines.ToArray())
                            if (!waiter.m_Done && waiter.m_Wait == (object)co)
                            {
                                waiter.m_Wait = null;
                                Advance(waiter);
                            }
                    }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator)
                {
                    co.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                co.m_Wait = y;
                co.m_Frame = frame;
                co.m_Until = y is WaitForSeconds ? time + ((WaitForSeconds)y).m_Seconds
                    : y is WaitForSecondsRealtime ? realtime + ((WaitForSecondsRealtime)y).m_Seconds : 0;
                // the phase this wait ends in: the next one of its kind (in this frame if it is still to come)
                co.m_Phase = y is WaitForEndOfFrame ? Phase.EndOfFrame : y is WaitForFixedUpdate ? Phase.Fixed : Phase.Normal;
                if (co.m_Phase != Phase.Normal && InFrame && phase < co.m_Phase)
                    co.m_Frame = frame - 1;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (phase != co.m_Phase || frame <= co.m_Frame)
                return false;
            object y = co.m_Wait;
            if (y is WaitForSeconds) return time + Eps >= co.m_Until;
            if (y is WaitForSecondsRealtime) return realtime + Eps >= co.m_Until;
            if (y is Coroutine) return ((Coroutine)y).m_Done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is WWW) return ((WWW)y).isDone;
            return true;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.m_Done && Ready(co))
                    Advance(co);
        }

        // ---- 2D triggers and visibility ----

        struct Box
        {
            public Collider2D c;
            public Rigidbody2D rb;
            public float x0, y0, x1, y1;
        }

        /// <summary>
        /// Every enabled collider is treated as an axis-aligned box, with rotation ignored, and any
        /// overlap counts, trigger or not. Only OnTriggerEnter2D is sent, once when a pair starts
        /// touching. Unity sends trigger messages only when one of the colliders is a trigger, also
        /// sends OnTriggerStay2D and OnTriggerExit2D, and sends collision messages for non-trigger
        /// pairs.
        /// </summary>
        static void Triggers()
        {
            List<Box> boxes = new List<Box>();
            foreach (Component c in special)
            {
                Collider2D col = c as Collider2D;
                if (col == null || col.m_Destroyed || !col.m_Enabled || col.m_GameObject.IsAsset || !col.m_GameObject.activeInHierarchy)
                    continue;
                Transform t = col.m_GameObject.m_Transform;
                Vector3 p = t.position, s = t.lossyScale;
                Vector2 size = col.BoxSize, off = col.offset;
                float w = Math.Abs(size.x * s.x) / 2, h = Math.Abs(size.y * s.y) / 2;
                float cx = p.x + off.x * s.x, cy = p.y + off.y * s.y;
                boxes.Add(new Box { c = col, rb = col.attachedRigidbody, x0 = cx - w, x1 = cx + w, y0 = cy - h, y1 = cy + h });
            }
            HashSet<long> now = new HashSet<long>();
            List<Box[]> enter = new List<Box[]>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Box a = boxes[i], b = boxes[j];
                    if ((a.rb == null && b.rb == null) || (a.rb != null && a.rb == b.rb))
                        continue;
                    if (a.x0 > b.x1 || b.x0 > a.x1 || a.y0 > b.y1 || b.y0 > a.y1)
                        continue;
                    int ia = a.c.m_InstanceID, ib = b.c.m_InstanceID;
                    long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
                    now.Add(key);
                    if (!touching.Contains(key))
                        enter.Add(new[] { a, b });
                }
            touching = now;
            foreach (Box[] pair in enter)
            {
                SendTrigger(pair[0], pair[1].c);
                SendTrigger(pair[1], pair[0].c);
            }
        }

        static void SendTrigger(Box self, Collider2D other)
        {
            GameObject go = self.c.m_GameObject;
            if (self.c.m_Destroyed || !go.activeInHierarchy)
                return;
            Send(go, "OnTriggerEnter2D", other, true);
            if (self.rb != null && self.rb.m_GameObject != go && self.rb.m_GameObject.activeInHierarchy)
                Send(self.rb.m_GameObject, "OnTriggerEnter2D", other, true);
        }

        /// <summary>
        /// Only Camera.main counts here, taken as an orthographic rectangle of orthographicSize by
        /// orthographicSize times aspect. Unity sends OnBecameVisible and OnBecameInvisible for any
        /// camera, the Scene view's included, and uses the real view frustum.
        /// </summary>
        static void Visibility()
        {
            Camera cam = Camera.main;
            if (cam == null)
                return;
            Vector3 cp = cam.transform.position;
            float ch = cam.orthographicSize, cw = ch * cam.aspect;
            foreach (Component c in special.ToArray())
            {
                Renderer r = c as Renderer;
                if (r == null || r.m_Destroyed || r.m_GameObject.IsAsset)
                    continue;
                bool active = r.m_GameObject.activeInHierarchy;
                bool visible = false;
                if (active && r.enabled)
                {
                    Vector3 center, half;
                    r.WorldBox(out center, out half);
                    visible = !(center.x - half.x > cp.x + cw || center.x + half.x < cp.x - cw
                        || center.y - half.y > cp.y + ch || center.y + half.y < cp.y - ch);
                }
                if (visible == r.m_Visible)
                    continue;
                r.m_Visible = visible;
                if (active)
                    Send(r.m_GameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null, false);
            }
        }
    }
}
