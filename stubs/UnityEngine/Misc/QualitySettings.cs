// Stands in for UnityEngine.QualitySettings (keeps the current quality level) and UnityEngine.Rendering.ShadowCastingMode.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index) { level = index; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }

        internal static int GetQualityLevel() { return level; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
