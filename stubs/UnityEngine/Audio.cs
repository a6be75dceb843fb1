// Stand-in for Unity's AudioClip, AudioSource, Animator and the AudioMixer. Nothing is heard or
// animated: a source plays its clip's length on the frame clock (unscaled, as audio ignores
// timeScale); an animator and a mixer keep the values set.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>
    /// AudioSource keeps start, pause and one-shot end times on the unscaled clock, with -1 meaning
    /// unset, and works out isPlaying and time from them each time they are read.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private float startedAt = -1f;
        private float pausedTime = -1f;
        private float oneShotEnd = -1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float dopplerLevel { get; set; } = 1f;
        public bool bypassReverbZones { get; set; }
        public bool spatialize { get; set; }
        public bool spatializePostEffects { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        private static float Now
        {
            get { return Time.unscaledTime; }
        }

        public bool isPlaying
        {
            get
            {
                if (Now < oneShotEnd)
                    return true;
                if (startedAt < 0f || pausedTime >= 0f || clip == null)
                    return false;
                return loop || Now - startedAt < clip.length;
            }
        }

        /// <summary>
        /// pitch is stored but never read, so time runs at the same rate for every pitch, unlike
        /// Unity, where a higher pitch plays faster.
        /// </summary>
        public float time
        {
            get
            {
                if (pausedTime >= 0f)
                    return pausedTime;
                if (startedAt < 0f || clip == null || clip.length <= 0f)
                    return 0f;
                float t = Now - startedAt;
                return loop ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set
            {
                if (pausedTime >= 0f)
                    pausedTime = value;
                else
                    startedAt = Now - value;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            startedAt = Now;
            pausedTime = -1f;
        }

        public void Stop()
        {
            startedAt = -1f;
            pausedTime = -1f;
            oneShotEnd = -1f;
        }

        public void Pause()
        {
            if (isPlaying && startedAt >= 0f)
                pausedTime = time;
        }

        public void UnPause()
        {
            if (pausedTime < 0f)
                return;
            startedAt = Now - pausedTime;
            pausedTime = -1f;
        }

        /// <summary>
        /// volumeScale is ignored here, unlike Unity, where it scales the one-shot's volume; a
        /// one-shot only holds isPlaying true for its clip's length.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null && isActiveAndEnabled)
                oneShotEnd = Mathf.Max(oneShotEnd, Now + oneShot.length);
        }

        internal override void EngineEnable()
        {
            if (playOnAwake)
                Play();
        }

        internal override void EngineDisable()
        {
            Stop();
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The parameters of the animator's controller, as the scene gives them.</summary>
        public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
        public int parameterCount { get { return parameters.Length; } }

        public void SetTrigger(string name) { values[name] = true; }
        public void ResetTrigger(string name) { values[name] = false; }
        public void SetBool(string name, bool value) { values[name] = value; }

        /// <summary>Also reads a trigger: set until reset.</summary>
        public bool GetBool(string name)
        {
            object v;
            return values.TryGetValue(name, out v) && v is bool && (bool)v;
        }
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned, unlike Unity, which returns false for a
        /// parameter the mixer does not expose; GetFloat finds only names set here.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return floats.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        /// <summary>Stand-in only: in Unity a group is made in the mixer asset.</summary>
        public AudioMixerGroup(AudioMixer mixer)
        {
            audioMixer = mixer;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
