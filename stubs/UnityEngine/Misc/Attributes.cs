// Stands in for Unity's inspector attributes (Header, Space, HideInInspector, CreateAssetMenu) and UnityEngine.Serialization.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : System.Attribute
    {
        public readonly float height;

        public SpaceAttribute(float height) { this.height = height; }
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
    /// <summary>Marks a field as renamed from an older serialized name.</summary>
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }

        public string oldName { get; }
    }
}
