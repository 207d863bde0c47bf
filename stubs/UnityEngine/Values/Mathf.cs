// Stands in for UnityEngine.Mathf (the functions the game uses, with Unity's rounding and clamping).
namespace UnityEngine
{
    public static class Mathf
    {
        internal const float Deg2Rad = (float)(System.Math.PI / 180.0);

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        internal static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        /// <summary>Interpolates with t clamped to [0,1].</summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        /// <summary>Moves at most maxDelta toward target, landing exactly on it.</summary>
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (System.Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + System.Math.Sign(target - current) * maxDelta;
        }

        public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }

        /// <summary>Rounds to the nearest int, halves to even (as Unity does).</summary>
        public static int RoundToInt(float f) { return (int)System.Math.Round(f, System.MidpointRounding.ToEven); }

        /// <summary>Loops t so it is never larger than length and never smaller than 0.</summary>
        public static float Repeat(float t, float length)
        {
            return Clamp(t - (float)System.Math.Floor(t / length) * length, 0f, length);
        }
    }
}
