// Stands in for UnityEngine.AudioClip: a named placeholder sound with a length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        readonly float clipLength;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        /// <summary>Length in seconds.</summary>
        public float length { get { return clipLength; } }
    }
}
