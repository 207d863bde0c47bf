using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Map icons: one icon object per registered transform, made from the prefab of its kind
    /// (0 enemy, 1 mission point, 2 save, 3 checkpoint, 4 garage, 5 ATM). Icons hover above
    /// their objects for the map camera; on the minimap those farther than radius from the
    /// player wait at the edge, in their direction.
    /// </summary>
    public class Minimap : MonoBehaviour
    {
        public static Minimap inst;
        public GameObject[] icons;
        public float radius = 60f;
        // Icon size on the big map, which shows the whole city.
        public float bigScale = 5f;

        // Height of the icons above their objects, under the map camera.
        const float Height = 30f;

        List<Transform> targets = new List<Transform>();
        List<GameObject> marks = new List<GameObject>();
        bool bigMap;

        void Awake()
        {
            inst = this;
        }

        void OnDestroy()
        {
            inst = null;
        }

        void Update()
        {
            Place();
        }

        /// <summary>
        /// Shows an icon of that kind for t; a transform already shown gets the new kind.
        /// </summary>
        public void AddObject(Transform t, int icon)
        {
            RemoveObject(t);
            targets.Add(t);
            marks.Add(Instantiate(icons[icon], t.position, Quaternion.identity, transform));
            Place();
        }

        public void RemoveObject(Transform t)
        {
            int i = targets.IndexOf(t);
            if (i >= 0)
            {
                Destroy(marks[i]);
                targets.RemoveAt(i);
                marks.RemoveAt(i);
            }
        }

        public void RemoveAll()
        {
            foreach (GameObject m in marks)
            {
                Destroy(m);
            }
            targets.Clear();
            marks.Clear();
        }

        /// <summary>
        /// On: big icons at their objects' true places, for the big map's one-off render.
        /// </summary>
        public void ForBigMap(bool on)
        {
            bigMap = on;
            foreach (GameObject m in marks)
            {
                m.transform.localScale = on ? Vector3.one * bigScale : Vector3.one;
            }
            Place();
        }

        /// <summary>
        /// Puts each icon over its object; icons of destroyed objects go.
        /// </summary>
        void Place()
        {
            Vector3 player = GameManager.instance.player.position;
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                if (targets[i] == null)
                {
                    Destroy(marks[i]);
                    targets.RemoveAt(i);
                    marks.RemoveAt(i);
                    continue;
                }
                Vector3 p = targets[i].position;
                Vector3 d = new Vector3(p.x - player.x, 0f, p.z - player.z);
                if (!bigMap && d.magnitude > radius)
                {
                    d = d.normalized * radius;
                }
                marks[i].transform.position = new Vector3(player.x + d.x, p.y + Height, player.z + d.z);
            }
        }
    }
}
