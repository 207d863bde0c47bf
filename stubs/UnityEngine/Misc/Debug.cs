// Stands in for UnityEngine.Debug (Log prints a line; DrawRay is an editor-only scene-view drawing, so nothing shows here) and UnityEngine.Analytics.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message == null ? "Null" : message.ToString());
        }

        /// <summary>Scene-view debug line: there is no scene view here, so nothing is drawn.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Stands in for Unity Analytics: each custom event prints one line.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Engine.Log("Analytics event: " + customEventName);
        }
    }
}
