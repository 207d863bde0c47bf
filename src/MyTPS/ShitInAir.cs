/*
 * Sends decorative objects flying between waypoints. When the timer drops below zero, a random
 * entry from objs is launched from a random point toward the point three or four places further
 * along points, wrapping past the end. If the chosen entry is already flying, the timer is set
 * back to 10 instead. Each flying object moves at speed × 100 units per second and is hidden when
 * it arrives.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class ShitInAir : MonoBehaviour
    {
        [System.Serializable]
        public class FlyObject
        {
            public GameObject obj;
            public Transform point;
            public float speed;
            public bool rotate;
            public bool flying;
        }

        public List<Transform> points;
        public List<FlyObject> objs;

        float timer;

        private void Start()
        {
            // The int overload gives a whole number from 0 to 9.
            timer = Random.Range(0, 10);
        }

        // Update is called once per frame
        void Update()
        {
            if (timer < 0)
            {
                int objID = Random.Range(0, objs.Count);
                if (!objs[objID].flying)
                    StartMove(objs[objID]);
                else
                    timer = 10;
            }
            else
                timer -= Time.deltaTime;

            foreach (FlyObject flyObject in objs)
            {
                if (flyObject.flying)
                {
                    flyObject.obj.transform.position = Vector3.MoveTowards(flyObject.obj.transform.position, flyObject.point.position, Time.deltaTime * flyObject.speed * 100);
                    // Exact equality works because MoveTowards returns the target position itself
                    // once it is within one step.
                    if (flyObject.obj.transform.position == flyObject.point.position)
                    {
                        flyObject.flying = false;
                        flyObject.obj.SetActive(false);
                    }
                }
            }
        }

        void StartMove(FlyObject obj)
        {
            int fID = Random.Range(0, points.Count);
            obj.obj.transform.position = points[fID].position;

            // The upper bound is exclusive, so the offset is 3 or 4: with 10 points and fID 8,
            // nextPoint is 11 or 12, which gives point 1 or 2.
            int nextPoint = Random.Range(fID + 3, fID + 5);
            obj.point = points[nextPoint % points.Count];
            if (obj.rotate)
                obj.obj.transform.LookAt(obj.point);
            obj.flying = true;
            obj.obj.SetActive(true);
        }
    }
}
