// Stand-in for Unity's audio: AudioClip (name, length), AudioSource (clip, play state that ends with the clip,
// volume, pitch, loop, PlayOneShot, PlayDelayed, Pause), AudioListener.volume, AudioSettings and AudioMixer parameters.
// Nothing sounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; a placeholder clip lasts one second.</summary>
        public float length { get; set; } = 1f;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        float startedAt = -1f;
        float delay;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        internal override void EngineEnable()
        {
            if (playOnAwake && m_Clip != null) Play();
        }

        internal override void EngineDisable() { Stop(); }

        public bool isPlaying
        {
            get
            {
                if (startedAt < 0f || m_Clip == null) return false;
                return loop || Time.time < startedAt + delay + m_Clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
            }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get { return isPlaying ? Mathf.Max(0f, (Time.time - startedAt - delay) * pitch) % Mathf.Max(m_Clip.length, 0.01f) : 0f; }
            set { if (startedAt >= 0f) startedAt = Time.time - delay - value / Mathf.Max(Mathf.Abs(pitch), 0.01f); }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float seconds)
        {
            startedAt = Time.time;
            delay = seconds;
        }

        public void Stop() { startedAt = -1f; }

        float pausedAt = -1f;

        public void Pause()
        {
            pausedAt = isPlaying ? time : -1f;
            Stop();
        }

        /// <summary>Plays on from where Pause stopped.</summary>
        public void UnPause()
        {
            if (pausedAt < 0f) return;
            Play();
            time = pausedAt;
            pausedAt = -1f;
        }

        /// <summary>
        /// Does nothing in this stub; Unity plays the clip once over whatever the source is already
        /// playing, without changing clip, isPlaying or time.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        /// <summary>Silence: nothing is mixed here.</summary>
        public void GetOutputData(float[] samples, int channel) { System.Array.Clear(samples, 0, samples.Length); }
    }
}

namespace UnityEngine
{
    public static class AudioSettings
    {
        /// <summary>
        /// Fixed here; Unity reports the output device's actual rate.
        /// </summary>
        public static int outputSampleRate { get { return 48000; } }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Stores any name and returns true; Unity returns false for a name the mixer does not
        /// expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
