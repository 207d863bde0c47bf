/*
 * An empty component: it has no fields and no behaviour.
 */
using UnityEngine;

namespace MyTPS
{
    public class VehicleControl : MonoBehaviour
    {
    }
}
