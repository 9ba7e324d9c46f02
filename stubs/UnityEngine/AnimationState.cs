// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// The playback state of one clip in an <see cref="Animation"/>: whether it plays, its time and speed. Time runs in
    /// game time on each frame of the player loop; a negative speed plays the clip backwards.
    /// </summary>
    public class AnimationState : TrackedReference
    {
        private float _time;

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            Owner = animation;
            this.clip = clip;
            this.name = name;
            speed = 1f;
            wrapMode = WrapMode.Default;
        }

        internal Animation Owner { get; private set; }

        /// <summary>Raised by every change that an advance in progress must not overrule (play, stop, a new time).</summary>
        internal int Version { get; private set; }

        internal bool IsPlaying { get; private set; }

        public string name { get; set; }

        public AnimationClip clip { get; internal set; }

        public float speed { get; set; }

        /// <summary>Default takes the clip's wrap mode, then the Animation's, then Once.</summary>
        public WrapMode wrapMode { get; set; }

        /// <summary>The clip's length in seconds (0 for a clip the Animation does not know).</summary>
        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        public float time
        {
            get { return _time; }
            set
            {
                _time = value;
                Version++;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? _time / length : 0f; }
            set { time = value * length; }
        }

        internal void Start()
        {
            if (!IsPlaying)
            {
                IsPlaying = true;
                Version++;
            }
        }

        /// <summary>Stops the state and rewinds it, as Animation.Stop does.</summary>
        internal void Halt()
        {
            IsPlaying = false;
            _time = 0f;
            Version++;
        }

        /// <summary>The wrap mode in force.</summary>
        internal WrapMode EffectiveWrapMode
        {
            get
            {
                if (wrapMode != WrapMode.Default)
                {
                    return wrapMode;
                }
                if (clip != null && clip.wrapMode != WrapMode.Default)
                {
                    return clip.wrapMode;
                }
                if (Owner != null && Owner.wrapMode != WrapMode.Default)
                {
                    return Owner.wrapMode;
                }
                return WrapMode.Once;
            }
        }

        /// <summary>The same clip, speed and wrap mode for another Animation (a copy made by Instantiate), stopped at its start.</summary>
        internal AnimationState CopyFor(Animation animation)
        {
            AnimationState copy = new AnimationState(animation, clip, name);
            copy.speed = speed;
            copy.wrapMode = wrapMode;
            return copy;
        }

        /// <summary>Moves the time without counting as a change (the advance itself).</summary>
        internal void SetTimeSilently(float value)
        {
            _time = value;
        }
    }
}
