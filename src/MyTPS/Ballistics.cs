using UnityEngine;

namespace MyTPS
{
    public static class Ballistics
    {
        /// <summary>
        /// s is only ever set to true, never reset, so the caller must clear it before the call.
        /// When nothing is hit, the returned hit is default.
        /// </summary>
        public static RaycastHit RaycastShoot(Vector3 o, Vector3 d, float r, ref bool s, LayerMask lm)
        {
            Debug.DrawRay(o, d, Color.red, r);
            RaycastHit hit;
            if (Physics.Raycast(o, d, out hit, r, lm, QueryTriggerInteraction.Ignore)) s = true;
            return hit;
        }
    }
}
