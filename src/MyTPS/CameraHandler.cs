using System.Collections;
using UnityEngine;
using CnControls;

namespace MyTPS
{
    /// <summary>
    /// Player camera rig: stands on the player, turned to LookAngle (yaw) by the "Mouse X" touch
    /// axis; mainCamera is its child, set back behind the player and tilted by "Mouse Y".
    /// </summary>
    public class CameraHandler : MonoBehaviour
    {
        public Camera mainCamera;
        // Touch sensitivity (Settings "Sens", 0.01 by default).
        public float rotateSpeed;
        public float LookAngle;

        // Degrees a second per unit of axis times rotateSpeed: 180 at full stick and sensitivity 0.01.
        const float TurnRate = 18000f;
        // How far the camera tilts up or down, in degrees.
        const float MaxTilt = 40f;

        bool hold;
        Transform look;
        float tilt;

        void Update()
        {
            if (hold)
            {
                return;
            }
            Transform player = GameManager.instance.player;
            transform.position = player.position;
            if (look != null)
            {
                Vector3 dir = look.position - transform.position;
                dir.y = 0;
                if (dir != Vector3.zero)
                {
                    transform.rotation = Quaternion.LookRotation(dir);
                    LookAngle = transform.eulerAngles.y;
                }
                return;
            }
            LookAngle += CnInputManager.GetAxis("Mouse X") * rotateSpeed * TurnRate * Time.deltaTime;
            transform.rotation = Quaternion.Euler(0f, LookAngle, 0f);
            tilt = Mathf.Clamp(tilt - CnInputManager.GetAxis("Mouse Y") * rotateSpeed * TurnRate * Time.deltaTime, -MaxTilt, MaxTilt);
            mainCamera.transform.localEulerAngles = new Vector3(tilt, 0f, 0f);
        }

        /// <summary>
        /// Back on the player, looking the way the player faces.
        /// </summary>
        public void ReInit()
        {
            StopAllCoroutines();
            hold = false;
            look = null;
            tilt = 0f;
            mainCamera.transform.localEulerAngles = Vector3.zero;
            Transform player = GameManager.instance.player;
            LookAngle = player.eulerAngles.y;
            transform.position = player.position;
            transform.rotation = Quaternion.Euler(0f, LookAngle, 0f);
        }

        /// <summary>
        /// Holds still on the dead player for t seconds.
        /// </summary>
        public void DeathCamera(float t)
        {
            StartCoroutine(Hold(t));
        }

        IEnumerator Hold(float t)
        {
            hold = true;
            yield return new WaitForSeconds(t);
            hold = false;
        }

        /// <summary>
        /// Turns to show target for t seconds, then back to the previous heading.
        /// </summary>
        public void TargetCamera(Transform target, float t)
        {
            StartCoroutine(ShowTarget(target, t));
        }

        IEnumerator ShowTarget(Transform target, float t)
        {
            float angle = LookAngle;
            look = target;
            yield return new WaitForSeconds(t);
            look = null;
            LookAngle = angle;
        }
    }
}
