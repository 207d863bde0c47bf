/*
 * Points an arrow at a target and shows the distance to it in metres. Awake stores the single
 * instance in inst. RotateOnOff starts tracking a transform and shows the arrow and text, or stops
 * and hides both. Update turns the arrow only while tracking is on.
 */
using UnityEngine.UI;
using UnityEngine;

namespace MyTPS
{
    public class NavigationArrow : MonoBehaviour
    {
        public static NavigationArrow inst;
        public Transform arrow;
        public Transform target;
        public GameObject meter;
        public bool rotate;
        private Text textMeters;

        void Awake()
        {
            textMeters = meter.GetComponent<Text>();
            inst = this;
        }

        // Update is called once per frame
        void Update()
        {
            if (rotate)
            {
                arrow.rotation = Quaternion.LookRotation(target.position - arrow.position);
                // The "00" format rounds and pads to two digits: 7.6 gives "08 m", and 1234 gives
                // "1234 m".
                textMeters.text = Vector3.Distance(target.position, arrow.position).ToString("00") + " m";
            }
        }

        public void RotateOnOff(Transform t, bool on)
        {
            if (on)
            {
                rotate = true;
                target = t;
                arrow.gameObject.SetActive(true);
                // The text is blank until the next Update fills in the distance.
                textMeters.text = string.Empty;
                meter.SetActive(true);
            }
            else
            {
                rotate = false;
                arrow.gameObject.SetActive(false);
                meter.SetActive(false);
            }
        }
    }
}
