// Stand-in for Unity's PlayableDirector, TimelineAsset, VideoPlayer and VideoClip: they play
// their asset's length on the frame clock and raise stopped / loopPointReached at the end.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public enum DirectorWrapMode
    {
        Hold,
        Loop,
        None
    }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration
        {
            get { return 0; }
        }
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        public bool playOnAwake { get; set; } = true;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public double time { get; set; }
        public PlayState state { get; private set; }

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public double duration
        {
            get { return playableAsset == null ? 0 : playableAsset.duration; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled || playableAsset == null)
                return;
            state = PlayState.Playing;
            if (played != null)
                played(this);
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            Play();
        }

        public void Pause()
        {
            if (state != PlayState.Playing)
                return;
            state = PlayState.Paused;
            if (paused != null)
                paused(this);
        }

        public void Resume()
        {
            if (isActiveAndEnabled && playableAsset != null)
                state = PlayState.Playing;
        }

        public void Stop()
        {
            state = PlayState.Paused;
            time = 0;
            if (stopped != null)
                stopped(this);
        }

        internal override void EngineEnable()
        {
            if (playOnAwake)
                Play();
        }

        internal override void EngineDisable()
        {
            if (state == PlayState.Playing)
                Stop();
        }

        internal override void EngineTick()
        {
            if (state != PlayState.Playing)
                return;
            time += Time.deltaTime;
            if (time < duration)
                return;
            if (extrapolationMode == DirectorWrapMode.Loop && duration > 0)
                time %= duration;
            else if (extrapolationMode == DirectorWrapMode.Hold)
                time = duration;
            else
                Stop();
        }
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : UnityEngine.Playables.PlayableAsset
    {
        public double fixedDuration { get; set; }

        /// <summary>
        /// Always the fixed length here, whereas Unity's TimelineAsset uses fixedDuration only in
        /// fixed-length duration mode and otherwise the end of its clips.
        /// </summary>
        public override double duration
        {
            get { return fixedDuration; }
        }
    }
}

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        /// <summary>Stand-in only: a clip of a length, in seconds.</summary>
        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }

        public double length { get; private set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public double time { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPrepared { get; private set; }

        public double length
        {
            get { return clip == null ? 0 : clip.length; }
        }

        public void Prepare()
        {
            // Ready at once whenever a clip is set, where Unity's Prepare works asynchronously and
            // sets isPrepared later.
            isPrepared = clip != null;
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            isPrepared = true;
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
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

        internal override void EngineTick()
        {
            if (!isPlaying)
                return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length)
                return;
            if (isLooping)
                time -= clip.length;
            else
            {
                time = clip.length;
                isPlaying = false;
            }
            if (loopPointReached != null)
                loopPointReached(this);
        }
    }
}
