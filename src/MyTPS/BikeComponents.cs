using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A bike's one seat; the rider is its first child.
    /// </summary>
    public class BikeComponents : MonoBehaviour
    {
        public Transform sitPoint;
    }
}
