// Stands in for UnityEngine.AudioSource: play state on the real-time clock; a clip stops after its length.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        AudioClip source;
        float volumeValue = 1f;
        bool playing;
        bool paused;
        float playStart;
        float pauseStart;

        public float pitch = 1f;
        public float spatialBlend;
        /// <summary>Starts the clip when the source becomes active (Unity's default is on).</summary>
        internal bool playOnAwake = true;
        internal bool loop;
        /// <summary>The clip given to the last PlayOneShot.</summary>
        internal AudioClip lastOneShot;

        public AudioClip clip { get { return source; } set { source = value; } }

        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }

        /// <summary>True from Play until Stop/Pause or until the clip's length (at this pitch) has passed.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || paused || source == null)
                {
                    return false;
                }
                float elapsed = (Time.realtimeSinceStartup - playStart) * System.Math.Abs(pitch);
                return loop || elapsed < source.length;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            playStart = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                paused = true;
                pauseStart = Time.realtimeSinceStartup;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                playStart += Time.realtimeSinceStartup - pauseStart;
            }
        }

        /// <summary>Plays a clip over the current one; changes neither clip nor isPlaying.</summary>
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }

        void OnEnable()
        {
            if (playOnAwake && source != null)
            {
                Play();
            }
        }

        void OnDisable() { Stop(); }
    }
}
