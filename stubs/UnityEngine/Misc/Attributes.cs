// Stands in for Unity's inspector attributes (Header, Space, HideInInspector, CreateAssetMenu) and UnityEngine.Serialization.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : System.Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspectorAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Unused; it only makes the namespace exist for the `using` in AnalyticsEvent.cs.</summary>
    internal class FormerlySerializedAsAttribute : System.Attribute
    {
    }
}
