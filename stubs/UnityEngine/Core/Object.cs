// Stand-in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour, ScriptableObject).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of every engine object; once destroyed it compares equal to null and converts to false.</summary>
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool Destroyed;
        internal virtual string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an || bn)
            {
                return an && bn || an && b.Destroyed || bn && a.Destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return (object)o != null && !o.Destroyed; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || other == null && Destroyed; }

        public override int GetHashCode() { return id; }

        /// <summary>
        /// Only GameObjects and components can be cloned here: Clone takes a ScriptableObject as
        /// neither and fails on a null reference, while Unity copies it.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, false, Vector3.zero, Quaternion.identity, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, true, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Clone(original, true, position, rotation, parent);
        }

        /// <summary>Destroys the object (a GameObject with its children) at the end of the frame.</summary>
        public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }

        /// <summary>First component of type T on an active GameObject (disabled Behaviours included).</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            // Only components in Engine.All are searched, so a GameObject or ScriptableObject type
            // yields an empty array here, while Unity also finds loaded objects of those types.
            foreach (Component c in Engine.All)
            {
                if (c is T t && !c.Destroyed && c.go.activeInHierarchy)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>First GameObject with this name, active or not; scene objects before prefabs.</summary>
        internal static GameObject FindByName(string name)
        {
            GameObject prefab = null;
            foreach (GameObject g in Engine.Objects)
            {
                if (!g.Destroyed && g.name == name)
                {
                    if (!g.transform.root.go.prefab)
                    {
                        return g;
                    }
                    prefab = prefab ?? g;
                }
            }
            return prefab;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        internal override string name { get { return go.name; } set { go.name = value; } }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        internal T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        /// <summary>Calls the named method on every MonoBehaviour of this GameObject; an error line if none has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool any = false;
            foreach (Component c in go.comps.ToArray())
            {
                if (c is MonoBehaviour && Engine.Find(c.GetType(), methodName, value != null) != null)
                {
                    any = true;
                    Engine.Send(c, methodName, value);
                }
            }
            if (!any)
            {
                Engine.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true, awoken, started, live;

        /// <summary>Enabling/disabling sends OnEnable/OnDisable while the GameObject is active.</summary>
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    Engine.Refresh(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        /// <summary>Starts a (private) parameterless IEnumerator method by name; only these stop by name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.Find(GetType(), methodName, false);
            if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
            }
            Engine.Log("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Engine.Log("Error: StopCoroutine: routine is null");
                return;
            }
            Engine.StopCoroutines(c => c.owner == this && c.routine == routine);
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.owner == this && c.method == methodName); }

        public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>A new instance with Unity's serializer defaults; Awake and OnEnable run at once.</summary>
        internal static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)System.Activator.CreateInstance(typeof(T), true);
            Engine.Defaults(o, 0);
            Engine.Send(o, "Awake", null);
            Engine.Send(o, "OnEnable", null);
            return o;
        }
    }
}
