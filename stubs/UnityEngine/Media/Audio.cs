// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine). No sound is made: an AudioSource
// keeps its settings and plays its clip in time only. Play starts the clip (nothing without a clip);
// isPlaying turns false once the clip's length has passed (time advances by the unscaled frame time
// times pitch), unless it loops. playOnAwake plays on enable; disabling stops, as in Unity.
// AudioClip has no sound data: its length comes from AudioClip.Create (samples / frequency); a blank
// clip (e.g. one loaded as blank art) is 0 s long.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private float m_Delay;
        private bool m_Paused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public float volume { get { return m_Volume; } set { m_Volume = Math.Clamp(value, 0f, 1f); } }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            m_Paused = false;
            time = 0f;
            m_Delay = Math.Max(0f, delay);
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            m_Paused = false;
            time = 0f;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable() { Stop(); }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            float dt = Time.unscaledDeltaTime;
            if (m_Delay > 0f)
            {
                m_Delay -= dt;
                if (m_Delay > 0f)
                {
                    return;
                }
                dt = -m_Delay;
                m_Delay = 0f;
            }
            if (clip == null)
            {
                Stop();
                return;
            }
            time += dt * Math.Abs(pitch);
            float len = clip.length;
            if (time >= len)
            {
                if (loop && len > 0f)
                {
                    time %= len;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
