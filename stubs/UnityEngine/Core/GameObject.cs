// Stand-in for the Unity engine: GameObject (activation, components, tags, lookups).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal string tag = "Untagged";
        internal bool activeSelf = true;
        /// <summary>Set on the root of a prefab: it and its children stay out of the scene (inactive, not found).</summary>
        internal bool prefab;
        internal readonly List<Component> comps = new List<Component>();
        Transform tr;

        public int layer;

        /// <summary>A new active object at the scene root.</summary>
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            Engine.All.Add(tr);
            Engine.Objects.Add(this);
        }

        public Transform transform { get { return tr; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; ; t = t.parentT)
                {
                    if (!t.go.activeSelf)
                    {
                        return false;
                    }
                    if ((object)t.parentT == null)
                    {
                        return !t.go.prefab;
                    }
                }
            }
        }

        /// <summary>Activates/deactivates: Awake/OnEnable or OnDisable on this and its children's Behaviours; deactivation stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Engine.Refresh(this);
            }
        }

        /// <summary>Adds a component with Unity's serializer defaults; Awake/OnEnable run before it returns when active.</summary>
        public T AddComponent<T>() where T : Component
        {
            Component c = Engine.Add(this, typeof(T));
            if (c is Behaviour b)
            {
                Engine.Refresh(b);
            }
            return (T)(object)c;
        }

        /// <summary>Turns the Transform into a RectTransform, as Unity does on AddComponent&lt;RectTransform&gt;.</summary>
        internal RectTransform MakeRect()
        {
            if (tr is RectTransform done)
            {
                return done;
            }
            var r = new RectTransform { go = this, parentT = tr.parentT, lp = tr.lp, lr = tr.lr, ls = tr.ls };
            r.kids.AddRange(tr.kids);
            foreach (Transform k in r.kids)
            {
                k.parentT = r;
            }
            if ((object)tr.parentT != null)
            {
                tr.parentT.kids[tr.parentT.kids.IndexOf(tr)] = r;
            }
            comps[0] = r;
            Engine.All[Engine.All.IndexOf(tr)] = r;
            tr.Destroyed = true;
            tr = r;
            return r;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        internal T[] GetComponents<T>() { return comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        internal Component GetComponent(System.Type type) { return comps.Find(type.IsInstanceOfType); }

        /// <summary>Self first (always), then active descendants depth-first.</summary>
        public T GetComponentInChildren<T>()
        {
            var all = new List<T>();
            Collect(tr, all, true);
            return all.Count > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var all = new List<T>();
            Collect(tr, all, false);
            return all.ToArray();
        }

        static bool Collect<T>(Transform t, List<T> all, bool one)
        {
            foreach (Component c in t.go.comps)
            {
                if (c is T x)
                {
                    all.Add(x);
                    if (one)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform k in t.kids)
            {
                if (k.go.activeInHierarchy && Collect(k, all, one))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Self, then ancestors.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; (object)t != null; t = t.parentT)
            {
                T c = t.go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        /// <summary>
        /// A plain string comparison here: an undefined tag just gives false, while Unity logs an
        /// error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>First active GameObject with this name.</summary>
        public static GameObject Find(string name)
        {
            // Only an exact name matches here; Unity's Find also reads '/' in the name as a path
            // through the hierarchy.
            return Engine.Objects.Find(g => !g.Destroyed && g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects.Find(g => !g.Destroyed && g.tag == tag && g.activeInHierarchy);
        }
    }
}
