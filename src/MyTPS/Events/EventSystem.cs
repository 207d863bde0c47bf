using UnityEngine;

namespace MyTPS.Events
{
    /// <summary>
    /// An event asset run when a dialogue ends or a mission point is entered without one.
    /// </summary>
    public abstract class EventSystem : ScriptableObject
    {
        public abstract void Execute();
    }
}
