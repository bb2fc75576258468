// Stand-in for Unity's audio types (AudioSource play state, AudioClip, and the UnityEngine.Audio mixer snapshot).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time { get; set; }
        internal static readonly HashSet<AudioSource> s_Playing = new HashSet<AudioSource>();
        internal bool m_Playing;
        internal readonly List<float> m_OneShots = new List<float>();
        internal readonly List<AudioClip> m_OneShotClips = new List<AudioClip>();

        // The clip plays for its length in real time (times pitch), unless it loops; so do one-shots.
        public bool isPlaying { get { return m_Playing || m_OneShots.Count > 0; } }

        internal override void EngineEnable() { if (playOnAwake) Play(); }
        internal override void EngineDisable() { Stop(); }

        public void Play()
        {
            if ((object)clip == null || !isActiveAndEnabled) return;
            time = 0f; m_Playing = true;
            s_Playing.Add(this);
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// volumeScale is ignored in this stub, while Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if ((object)clip == null || !isActiveAndEnabled) return;
            m_OneShots.Add(clip.length);
            m_OneShotClips.Add(clip);
            s_Playing.Add(this);
        }
        public void Stop() { m_Playing = false; time = 0f; m_OneShots.Clear(); m_OneShotClips.Clear(); }
        public void Pause() { m_Playing = false; }

        internal static void Advance(float dt)
        {
            foreach (var a in new List<AudioSource>(s_Playing))
            {
                float step = dt * Mathf.Abs(a.pitch);
                for (int i = a.m_OneShots.Count - 1; i >= 0; i--) if ((a.m_OneShots[i] -= step) <= 0f) { a.m_OneShots.RemoveAt(i); a.m_OneShotClips.RemoveAt(i); }
                if (a.m_Playing)
                {
                    float length = (object)a.clip == null ? 0f : a.clip.length;
                    a.time += step;
                    if (a.time >= length) { if (a.loop && length > 0f) a.time %= length; else { a.m_Playing = false; a.time = 0f; } }
                }
                if (!Object.IsAlive(a) || !a.isPlaying) s_Playing.Remove(a);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// The body is empty in this stub, while Unity moves the mixer to this snapshot over
        /// timeToReach seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }
}
