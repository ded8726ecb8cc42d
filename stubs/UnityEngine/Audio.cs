// Stand-in for the Unity engine: AudioSource, AudioListener and AudioLowPassFilter (no sound is made).
namespace UnityEngine
{
    /// <summary>
    /// Playback is only timed: after Play, time runs on with the engine's unscaled clock, at the
    /// pitch, until the clip's length is reached; then isPlaying turns false.
    /// </summary>
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Time;
        float m_Pitch = 1f;
        // Engine clock at which m_Time was last brought up to date.
        float m_Anchor;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                UpdatePlayback();
                m_Pitch = value;
            }
        }

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get
            {
                UpdatePlayback();
                return m_Time;
            }
            set
            {
                UpdatePlayback();
                m_Time = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                UpdatePlayback();
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_Time = 0f;
            m_Anchor = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
        }

        void UpdatePlayback()
        {
            float now = Time.realtimeSinceStartup;
            if (m_Playing)
            {
                m_Time += Mathf.Max(now - m_Anchor, 0f) * Mathf.Abs(m_Pitch);
                if (clip == null || m_Time >= clip.length)
                    Stop();
            }
            m_Anchor = now;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }
}
