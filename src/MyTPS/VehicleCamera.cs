using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Vehicle camera rig: while enabled it stands on the driven vehicle and turns with its yaw;
    /// the camera itself is its child, set back behind.
    /// </summary>
    public class VehicleCamera : MonoBehaviour
    {
        public Transform target;

        // Its camera renders only while the rig is on, so it sees nothing from where it was left.
        void OnEnable()
        {
            Show(true);
        }

        void OnDisable()
        {
            Show(false);
        }

        void Show(bool on)
        {
            foreach (Camera c in GetComponentsInChildren<Camera>())
            {
                c.enabled = on;
            }
        }

        void Update()
        {
            if (target == null)
            {
                return;
            }
            transform.position = target.position;
            transform.rotation = Quaternion.Euler(0f, target.eulerAngles.y, 0f);
        }
    }
}
