using UnityEngine;

namespace MyTPS
{
    public static class Ballistics
    {
        /// <summary>
        /// didHit is only ever set to true, never reset, so the caller must clear it before the call.
        /// When nothing is hit, the returned hit is default.
        /// </summary>
        public static RaycastHit RaycastShoot(Vector3 origin, Vector3 direction, float range, ref bool didHit, LayerMask layerMask)
        {
            Debug.DrawRay(origin, direction, Color.red, range);
            RaycastHit hit;
            if (Physics.Raycast(origin, direction, out hit, range, layerMask, QueryTriggerInteraction.Ignore)) didHit = true;
            return hit;
        }
    }
}
