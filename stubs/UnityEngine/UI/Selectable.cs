// Stands in for UnityEngine.UI.Selectable, Button, Slider and Dropdown: controls that keep their values and fire their events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A tap: fires onClick when the button is active, enabled and interactable; false otherwise.</summary>
        internal bool Press()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        float min;
        float max = 1f;
        float current;

        /// <summary>Fired with the new value whenever value changes (inspector listeners).</summary>
        internal UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Clamped to [minValue, maxValue]; a change fires onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        internal float minValue
        {
            get { return min; }
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float normalizedValue { get { return max == min ? 0f : Mathf.Clamp01((current - min) / (max - min)); } }
    }

    public class Dropdown : Selectable
    {
        int current;

        /// <summary>Option captions; when there are any, value is clamped to their indices.</summary>
        internal List<string> options = new List<string>();

        /// <summary>Fired with the new index whenever value changes (inspector listeners).</summary>
        internal UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return current; }
            set
            {
                int v = options.Count > 0 ? System.Math.Max(0, System.Math.Min(value, options.Count - 1)) : value;
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}
