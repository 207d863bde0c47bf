// Stands in for UnityEngine.Audio.AudioMixer: keeps exposed parameters (volumes in dB).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        internal AudioMixer()
        {
        }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            // True for any name; Unity gives false if unexposed.
            return true;
        }

        internal bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
