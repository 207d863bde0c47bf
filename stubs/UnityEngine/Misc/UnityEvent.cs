// Stands in for UnityEngine.Events (UnityEvent, UnityEvent<T>, UnityAction): inspector (persistent) listeners and runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    internal delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<System.Delegate> persistent = new List<System.Delegate>();
        internal readonly List<System.Delegate> runtime = new List<System.Delegate>();

        /// <summary>Counts the inspector-wired listeners only.</summary>
        public int GetPersistentEventCount() { return persistent.Count; }

        /// <summary>Persistent listeners, then runtime ones, as they stood when the call began (a listener may remove itself).</summary>
        internal List<System.Delegate> Calls()
        {
            var all = new List<System.Delegate>(persistent);
            all.AddRange(runtime);
            return all;
        }

        internal void Remove(System.Delegate call) { runtime.RemoveAll(d => d.Equals(call)); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }

        public void RemoveListener(UnityAction call) { Remove(call); }

        /// <summary>Wires a listener as the inspector would (host/scene building).</summary>
        internal void AddPersistent(UnityAction call) { persistent.Add(call); }

        internal void Invoke()
        {
            foreach (System.Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    internal class UnityEvent<T0> : UnityEventBase
    {
        internal void AddPersistent(UnityAction<T0> call) { persistent.Add(call); }

        internal void Invoke(T0 arg0)
        {
            foreach (System.Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
