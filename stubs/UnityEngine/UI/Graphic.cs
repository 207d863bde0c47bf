// Stands in for UnityEngine.UI.Graphic, Text and Image: UI elements that keep what they show.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        string value = "";

        public string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite;

        /// <summary>Filled part of the image, clamped to 0..1.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }
}
