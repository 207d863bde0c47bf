// Stand-in for the Unity engine: the player loop, lifecycle messages, Unity's serializer, Instantiate, Destroy, Time, Application and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs the scripts as Unity's player loop does, one simulated frame per Step.</summary>
    internal static partial class Engine
    {
        internal const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> All = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> engineFields = new Dictionary<Type, FieldInfo[]>();
        /// <summary>Above 0 while a scene or a clone is assembled: activation messages wait until it is complete.</summary>
        static int hold;
        internal static double clock, fixedClock, realClock, accumulator;
        internal static float delta, unscaledDelta;
        internal static bool inFixed;
        static bool stepping;
        static Action nextScene;
        internal static int frame;

        internal static void Log(string line) { Console.Out.WriteLine(line); }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string[] stack = Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"));
            Log(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack, 0, Math.Min(4, stack.Length)).TrimEnd());
        }

        /// <summary>One frame: Start, fixed steps (FixedUpdate, physics), Update, coroutines, end-of-frame coroutines, Destroy.</summary>
        internal static void Step()
        {
            stepping = true;
            try
            {
                Frame();
            }
            finally
            {
                stepping = false;
            }
            if (nextScene != null)
            {
                Action build = nextScene;
                nextScene = null;
                Load(build);
            }
        }

        static void Frame()
        {
            frame++;
            unscaledDelta = FrameTime;
            delta = FrameTime * Time.timeScale;
            realClock += FrameTime;
            clock += delta;
            RunStarts();
            accumulator += delta;
            while (accumulator >= Time.fixedDeltaTime - 1e-6)
            {
                accumulator -= Time.fixedDeltaTime;
                fixedClock += Time.fixedDeltaTime;
                inFixed = true;
                try
                {
                    Each("FixedUpdate");
                    Physics.Step();
                }
                finally
                {
                    inFixed = false;
                }
            }
            RunStarts();
            Each("Update");
            RunCoroutines(false);
            RunCoroutines(true);
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].Value <= clock + 1e-6)
                {
                    Object o = doomed[i].Key;
                    doomed.RemoveAt(i--);
                    Kill(o);
                }
            }
            Objects.RemoveAll(g => g.Destroyed);
            All.RemoveAll(c => c.Destroyed);
        }

        /// <summary>Steps frames for this many unscaled seconds.</summary>
        internal static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--)
            {
                Step();
            }
        }

        /// <summary>Forgets every object (no messages) and restarts the clock, so a test can build a fresh scene.</summary>
        internal static void Reset()
        {
            Clear();
            clock = fixedClock = realClock = accumulator = 0;
            delta = unscaledDelta = 0f;
            frame = 0;
            hold = 0;
            nextScene = null;
            Time.timeScale = 1f;
            Application.QuitRequested = false;
            SceneManagement.SceneManager.Current = null;
            CnControls.CnInputManager.Clear();
        }

        static void Clear()
        {
            foreach (GameObject g in Objects)
            {
                g.Destroyed = true;
            }
            foreach (Component c in All)
            {
                c.Destroyed = true;
            }
            Objects.Clear();
            All.Clear();
            doomed.Clear();
            routines.Clear();
            Physics.Forget();
        }

        /// <summary>Unloads the scene (OnDisable/OnDestroy), then builds the next one; Awake/OnEnable run once it is complete.
        /// Asked for during a frame, this happens when the frame ends.</summary>
        internal static void Load(Action build)
        {
            // Outside a frame the stub unloads and builds the next scene at once, before LoadScene
            // returns, while Unity's LoadScene finishes loading only in the next frame.
            if (stepping)
            {
                nextScene = build;
                return;
            }
            foreach (GameObject g in Objects.ToArray())
            {
                if ((object)g.transform.parentT == null)
                {
                    Farewell(g.transform);
                }
            }
            Clear();
            hold++;
            try
            {
                build();
            }
            finally
            {
                hold--;
            }
            foreach (Component c in All.ToArray())
            {
                if (c is Behaviour b)
                {
                    Sync(b);
                }
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < All.Count; i++)
            {
                if (All[i] is Behaviour b && b.live && !b.started && !b.Destroyed)
                {
                    b.started = true;
                    Send(b, "Start", null);
                }
            }
        }

        static void Each(string message)
        {
            foreach (Component c in All.ToArray())
            {
                if (c is Behaviour b && b.live && b.started && !b.Destroyed)
                {
                    Send(b, message, null);
                }
            }
        }

        internal static void Refresh(GameObject g)
        {
            if (hold == 0)
            {
                Walk(g.transform);
            }
        }

        internal static void Refresh(Behaviour b)
        {
            if (hold == 0)
            {
                Sync(b);
            }
        }

        static void Walk(Transform t)
        {
            foreach (Component c in t.go.comps.ToArray())
            {
                if (c is Behaviour b)
                {
                    Sync(b);
                }
            }
            if (!t.go.activeInHierarchy)
            {
                StopCoroutines(co => ReferenceEquals(co.owner.go, t.go));
            }
            foreach (Transform k in t.kids.ToArray())
            {
                Walk(k);
            }
        }

        /// <summary>Brings a Behaviour's messages in line with its state: Awake once active, OnEnable/OnDisable on change.</summary>
        static void Sync(Behaviour b)
        {
            if (b.Destroyed || !b.go.activeInHierarchy && !b.live)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake", null);
            }
            bool on = b.on && b.go.activeInHierarchy && !b.Destroyed;
            if (on != b.live)
            {
                b.live = on;
                Send(b, on ? "OnEnable" : "OnDisable", null);
            }
        }

        /// <summary>A message method by name, private ones too, searched up the class chain; one with an argument if wanted.</summary>
        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == (withArg ? 1 : 0));
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a script message if the target has it; an exception is printed and the loop goes on.</summary>
        internal static void Send(object target, string message, object arg)
        {
            MethodInfo m = Find(target.GetType(), message, arg != null);
            if (m == null)
            {
                return;
            }
            try
            {
                object r = m.Invoke(target, arg != null ? new[] { arg } : null);
                if (r is IEnumerator routine && target is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine, null);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void DestroyLater(Object o, float t)
        {
            if ((object)o != null && !o.Destroyed)
            {
                doomed.Add(new KeyValuePair<Object, double>(o, t > 0f ? clock + t : double.MinValue));
            }
        }

        static void Kill(Object o)
        {
            if (o.Destroyed)
            {
                return;
            }
            // A Transform passed to Destroy is passed over here without any message, while Unity
            // refuses to destroy a Transform and logs an error.
            if (o is GameObject g)
            {
                Farewell(g.transform);
                if ((object)g.transform.parentT != null)
                {
                    g.transform.parentT.kids.Remove(g.transform);
                }
                Erase(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b)
                {
                    Farewell(b);
                }
                c.go.comps.Remove(c);
                c.Destroyed = true;
                StopCoroutines(co => ReferenceEquals(co.owner, c));
            }
        }

        static void Farewell(Behaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable", null);
            }
            if (b.awoken)
            {
                Send(b, "OnDestroy", null);
            }
        }

        static void Farewell(Transform t)
        {
            foreach (Component c in t.go.comps.ToArray())
            {
                if (c is Behaviour b && !b.Destroyed)
                {
                    Farewell(b);
                }
            }
            foreach (Transform k in t.kids.ToArray())
            {
                Farewell(k);
            }
        }

        static void Erase(Transform t)
        {
            t.go.Destroyed = true;
            foreach (Component c in t.go.comps)
            {
                c.Destroyed = true;
            }
            StopCoroutines(co => ReferenceEquals(co.owner.go, t.go));
            foreach (Transform k in t.kids)
            {
                Erase(k);
            }
        }

        internal static Component Add(GameObject g, Type type)
        {
            if (type == typeof(RectTransform))
            {
                return g.MakeRect();
            }
            Component c = Make(g, type);
            Defaults(c, 0);
            return c;
        }

        /// <summary>A new component of the type on g, registered with the loop, fields not yet set.</summary>
        static Component Make(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.comps.Add(c);
            All.Add(c);
            return c;
        }

        /// <summary>Unity's serializer defaults: "" for strings, empty lists/arrays, fresh [Serializable] objects (recursively).</summary>
        internal static void Defaults(object o, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo f in Serialized(o.GetType()))
            {
                if (f.GetValue(o) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(o, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t) || IsData(t))
                {
                    object v = Activator.CreateInstance(t, true);
                    Defaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>A plain [Serializable] class of the game or the stand-ins (not a .NET collection, not an engine Object).</summary>
        static bool IsData(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static bool Storable(Type t, bool inner)
        {
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return !inner && (!t.IsArray || t.GetArrayRank() == 1) && Storable(e, true);
            }
            // Any struct counts as storable here, while Unity serializes a custom struct only when
            // it is marked [Serializable].
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsData(t);
        }

        /// <summary>The fields Unity's serializer keeps: public, writable, not [NonSerialized], of a storable type.</summary>
        static FieldInfo[] Serialized(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                // Only public fields are kept here; Unity also serializes private and protected
                // fields marked [SerializeField], which this stub neither gives defaults nor
                // copies on Instantiate.
                fields = Array.FindAll(type.GetFields(BindingFlags.Instance | BindingFlags.Public),
                    f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Storable(f.FieldType, false));
                fieldCache[type] = fields;
            }
            return fields;
        }

        /// <summary>Engine components copy all their own state; script components only what Unity serializes.</summary>
        static FieldInfo[] Copied(Type type)
        {
            if (type.Assembly != typeof(Object).Assembly)
            {
                return Serialized(type);
            }
            if (!engineFields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                engineFields[type] = fields = list.ToArray();
            }
            return fields;
        }

        /// <summary>Deep copy of serialized data; engine Object references are remapped into the clone.</summary>
        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || depth > 10)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object c) ? c : o;
            }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                }
                return r;
            }
            if (v is IList l && IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in l)
                {
                    r.Add(Copy(e, map, depth + 1));
                }
                return r;
            }
            if (v is Events.UnityEventBase ev)
            {
                var r = (Events.UnityEventBase)Activator.CreateInstance(t, true);
                r.persistent.AddRange(ev.persistent);
                return r;
            }
            if (v is IDictionary d)
            {
                var r = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d)
                {
                    r[e.Key] = Copy(e.Value, map, depth + 1);
                }
                return r;
            }
            if (IsData(t))
            {
                object r = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in Serialized(t))
                {
                    f.SetValue(r, Copy(f.GetValue(v), map, depth + 1));
                }
                return r;
            }
            return v;
        }

        /// <summary>Instantiate: clones the whole hierarchy with its field values, remapped inside; Awake/OnEnable run before it returns.</summary>
        internal static T Clone<T>(T original, bool place, Vector3 pos, Quaternion rot, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Transform root;
            hold++;
            try
            {
                root = Dup(src.transform, map);
                root.go.name = src.name + "(Clone)";
                foreach (KeyValuePair<object, object> kv in map)
                {
                    if (kv.Key is Component c && !(c is Transform))
                    {
                        foreach (FieldInfo f in Copied(c.GetType()))
                        {
                            f.SetValue(kv.Value, Copy(f.GetValue(c), map, 0));
                        }
                        if (c is Behaviour b)
                        {
                            ((Behaviour)kv.Value).on = b.on;
                        }
                        Defaults(kv.Value, 0);
                    }
                }
                root.position = place ? pos : src.transform.position;
                root.rotation = place ? rot : src.transform.rotation;
                if ((object)parent != null)
                {
                    root.parent = parent;
                }
            }
            finally
            {
                hold--;
            }
            Refresh(root.go);
            return (T)map[original];
        }

        static Transform Dup(Transform t, Dictionary<object, object> map)
        {
            var g = new GameObject(t.go.name) { tag = t.go.tag, layer = t.go.layer, activeSelf = t.go.activeSelf };
            map[t.go] = g;
            if (t is RectTransform rt)
            {
                RectTransform r = g.MakeRect();
                r.sizeDelta = rt.sizeDelta;
                r.offsetMin = rt.offsetMin;
                r.offsetMax = rt.offsetMax;
            }
            Transform n = g.transform;
            map[t] = n;
            n.lp = t.lp;
            n.lr = t.lr;
            n.ls = t.ls;
            foreach (Component c in t.go.comps)
            {
                if (!(c is Transform))
                {
                    map[c] = Make(g, c.GetType());
                }
            }
            foreach (Transform k in t.kids)
            {
                Transform kc = Dup(k, map);
                kc.parentT = n;
                n.kids.Add(kc);
            }
            return n;
        }
    }

    public static class Time
    {
        /// <summary>Scaled frame time (the fixed step inside FixedUpdate); 0 while timeScale is 0.</summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.delta; } }
        public static float unscaledDeltaTime { get { return Engine.unscaledDelta; } }
        /// <summary>
        /// Fixed at 0.02 and read-only here, while Unity's fixedDeltaTime starts at 0.02 and can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)(Engine.inFixed ? Engine.fixedClock : Engine.clock); } }
        /// <summary>
        /// Advances by FrameTime on each Step rather than by wall-clock time as in Unity, so this
        /// and unscaledDeltaTime follow the simulated frames only.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Engine.realClock; } }
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount { get { return Engine.frame; } }
    }

    public static class Application
    {
        internal static bool QuitRequested;

        /// <summary>
        /// Only raises QuitRequested for the host to read; neither Step nor Run checks it, so
        /// frames keep running, unlike a Unity player, which shuts down.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are built in code by builders the host registers by index and name.</summary>
    public static class SceneManager
    {
        static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();

        internal static string Current { get; set; }

        internal static void Register(int index, string name, Action build)
        {
            scenes.RemoveAll(s => s.index == index || s.name == name);
            scenes.Add((index, name, build));
        }

        public static void LoadScene(int index) { Load(scenes.FindIndex(s => s.index == index), index.ToString()); }

        internal static void LoadScene(string name) { Load(scenes.FindIndex(s => s.name == name), name); }

        static void Load(int i, string what)
        {
            if (i < 0)
            {
                Engine.Log("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Current = scenes[i].name;
            Engine.Load(scenes[i].build);
        }
    }
}
