// Stands in for UnityEngine.Color (RGBA in 0..1; the members the game uses).
namespace UnityEngine
{
    public struct Color
    {
        /// <summary>
        /// r, g and b are internal here, and so is the constructor below; Unity's Color makes all
        /// of them public.
        /// </summary>
        internal float r;
        internal float g;
        internal float b;
        public float a;

        internal Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
