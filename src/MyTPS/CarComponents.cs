using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A car's seats; seat 0 is the driver's, and an occupant is the seat's first child.
    /// </summary>
    public class CarComponents : MonoBehaviour
    {
        public Transform[] sitPoint;
    }
}
