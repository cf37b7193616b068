// Part of the stand-in for the Unity engine: AudioClip and AudioSource (no sound here; play state is kept).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }

        public void Play()
        {
            m_Playing = clip != null && isActiveAndEnabled;
        }

        public void PlayOneShot(AudioClip clip) { }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
