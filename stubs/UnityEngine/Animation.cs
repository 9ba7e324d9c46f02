// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The legacy animation component. It holds clips by name, each with an <see cref="AnimationState"/>. Playing a clip
    /// runs it for its length in game time (one step on each frame of the player loop, at the state's speed), fires the
    /// clip's events at their time through SendMessage on the GameObject, applies the curves the clip was given in code
    /// (AnimationClip.SetCurve), and then stops it, or wraps it round when it loops (ClampForever holds it at its end,
    /// still playing). A clip the component does not know plays for no time.
    /// The default clip plays by itself each time the component becomes active and enabled (playAutomatically);
    /// becoming inactive stops every clip. Both are seen at the next frame or the next question put to the component.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        /// <summary>Most loops of a clip in one frame (a very fast clip).</summary>
        private const int MaxWrapsPerFrame = 1000;

        private List<AnimationState> _states = new List<AnimationState>();
        private AnimationClip _clip;
        private bool _wasActive;
        private int _stateOf;

        public Animation()
        {
            _stateOf = GetInstanceID();
            PlayerLoop.Ticked -= TickAll;
            PlayerLoop.Ticked += TickAll;
            playAutomatically = true;
            wrapMode = WrapMode.Default;
        }

        /// <summary>The default clip, played by Play() and by playAutomatically.</summary>
        public AnimationClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        public bool playAutomatically { get; set; }

        /// <summary>The wrap mode of the clips whose state and clip leave it at Default.</summary>
        public WrapMode wrapMode { get; set; }

        /// <summary>True while any clip plays.</summary>
        public bool isPlaying
        {
            get
            {
                Refresh();
                foreach (AnimationState state in States)
                {
                    if (state.IsPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The state of the clip of that name; never null (a name without a clip gets an empty state).</summary>
        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        #region Clips

        public void AddClip(AnimationClip clip, string newName)
        {
            foreach (AnimationState state in States)
            {
                if (state.name == newName)
                {
                    state.clip = clip;
                    return;
                }
            }
            States.Add(new AnimationState(this, clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = FindState(name);
            return state != null ? state.clip : null;
        }

        public int GetClipCount()
        {
            return States.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToArray().GetEnumerator();
        }

        #endregion

        #region Playback

        /// <summary>Plays the default clip; false when there is none or the component is not active.</summary>
        public bool Play()
        {
            if (_clip == null)
            {
                return false;
            }
            AnimationState state = null;
            foreach (AnimationState candidate in States)
            {
                if (candidate.clip == _clip)
                {
                    state = candidate;
                    break;
                }
            }
            if (state == null)
            {
                AddClip(_clip, _clip.name);
                state = FindState(_clip.name);
            }
            return Play(state.name);
        }

        /// <summary>
        /// Plays the clip and stops the others. A clip that already plays goes on from where it is; one that does not
        /// starts from its current time (0 unless set). False when the component is not active and enabled.
        /// </summary>
        public bool Play(string animation)
        {
            Refresh();
            if (!isActiveAndEnabled)
            {
                return false;
            }
            AnimationState target = GetState(animation);
            foreach (AnimationState state in States)
            {
                if (state != target && state.IsPlaying)
                {
                    state.Halt();
                }
            }
            target.Start();
            return true;
        }

        /// <summary>Nothing is blended here: plays the clip as Play does.</summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            Refresh();
            AnimationState state = FindState(name);
            return state != null && state.IsPlaying;
        }

        /// <summary>Stops every clip and rewinds it.</summary>
        public void Stop()
        {
            foreach (AnimationState state in States)
            {
                if (state.IsPlaying || state.time != 0f)
                {
                    state.Halt();
                }
            }
        }

        public void Stop(string name)
        {
            AnimationState state = FindState(name);
            if (state != null)
            {
                state.Halt();
            }
        }

        /// <summary>Puts every clip back to its start, playing or not.</summary>
        public void Rewind()
        {
            foreach (AnimationState state in States)
            {
                state.time = 0f;
            }
        }

        #endregion

        #region Player loop

        private List<AnimationState> States
        {
            get
            {
                AdoptCopy();
                return _states;
            }
        }

        /// <summary>
        /// A copy made by Instantiate still lists the original's states: it gets states of its own, with the same
        /// clips, speeds and wrap modes, none playing, and plays its default clip anew, as a new object does.
        /// </summary>
        private void AdoptCopy()
        {
            if (_stateOf == GetInstanceID())
            {
                return;
            }
            List<AnimationState> copies = new List<AnimationState>();
            foreach (AnimationState state in _states)
            {
                copies.Add(state.CopyFor(this));
            }
            _states = copies;
            _wasActive = false;
            _stateOf = GetInstanceID();
        }

        private AnimationState FindState(string name)
        {
            foreach (AnimationState state in States)
            {
                if (state.name == name)
                {
                    return state;
                }
            }
            return null;
        }

        private AnimationState GetState(string name)
        {
            AnimationState state = FindState(name);
            if (state == null)
            {
                state = new AnimationState(this, null, name);
                States.Add(state);
            }
            return state;
        }

        /// <summary>Notices activation (plays the default clip) and deactivation (stops everything).</summary>
        private void Refresh()
        {
            AdoptCopy();
            bool active = IsAlive && isActiveAndEnabled;
            if (active == _wasActive)
            {
                return;
            }
            _wasActive = active;
            if (active)
            {
                if (playAutomatically && _clip != null)
                {
                    Play();
                }
            }
            else
            {
                Stop();
            }
        }

        private static void TickAll()
        {
            float deltaTime = Time.deltaTime;
            List<Animation> animations = new List<Animation>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                foreach (Component component in go.m_Components)
                {
                    Animation animation = component as Animation;
                    if (animation != null)
                    {
                        animations.Add(animation);
                    }
                }
            }
            foreach (Animation animation in animations)
            {
                animation.Tick(deltaTime);
            }
        }

        private void Tick(float deltaTime)
        {
            Refresh();
            if (!_wasActive)
            {
                return;
            }
            List<KeyValuePair<AnimationState, int>> playing = new List<KeyValuePair<AnimationState, int>>();
            foreach (AnimationState state in States)
            {
                if (state.IsPlaying)
                {
                    playing.Add(new KeyValuePair<AnimationState, int>(state, state.Version));
                }
            }
            foreach (KeyValuePair<AnimationState, int> pair in playing)
            {
                // A state stopped, restarted or moved by an event earlier in this frame waits for the next one.
                if (pair.Key.IsPlaying && pair.Key.Version == pair.Value && IsAlive && isActiveAndEnabled)
                {
                    Advance(pair.Key, deltaTime);
                }
            }
        }

        /// <summary>Moves the state on by one frame, firing the events it passes, and ends or wraps it at the clip's ends.</summary>
        private void Advance(AnimationState state, float deltaTime)
        {
            int version = state.Version;
            float length = state.length;
            if (length <= 0f)
            {
                if (Fire(state, float.NegativeInfinity, float.PositiveInfinity, true, version))
                {
                    state.Halt();
                }
                return;
            }
            float delta = deltaTime * state.speed;
            if (delta == 0f)
            {
                return;
            }
            WrapMode mode = state.EffectiveWrapMode;
            bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
            float from = state.time;
            if (loops && (from < 0f || from > length))
            {
                from = Repeat(from, length);
            }
            float to = from + delta;
            for (int wraps = 0; ; wraps++)
            {
                if (delta > 0f)
                {
                    if (to < length)
                    {
                        if (Fire(state, from, to, false, version))
                        {
                            state.SetTimeSilently(to);
                            Sample(state, to);
                        }
                        return;
                    }
                    if (from < length && !Fire(state, from, length, true, version))
                    {
                        return;
                    }
                    if (!loops)
                    {
                        EndOfClip(state, mode, length);
                        return;
                    }
                    to = wraps < MaxWrapsPerFrame ? to - length : Repeat(to, length);
                    from = 0f;
                }
                else
                {
                    if (to > 0f)
                    {
                        if (Fire(state, to, from, false, version))
                        {
                            state.SetTimeSilently(to);
                            Sample(state, to);
                        }
                        return;
                    }
                    if (from > 0f && !Fire(state, 0f, from, true, version))
                    {
                        return;
                    }
                    if (!loops)
                    {
                        EndOfClip(state, mode, 0f);
                        return;
                    }
                    to = wraps < MaxWrapsPerFrame ? to + length : Repeat(to, length);
                    from = length;
                }
            }
        }

        private static float Repeat(float t, float length)
        {
            return t - (float)System.Math.Floor(t / length) * length;
        }

        /// <summary>Leaves the animated properties at the clip's end; the clip stops there, or stays when it clamps forever.</summary>
        private void EndOfClip(AnimationState state, WrapMode mode, float end)
        {
            Sample(state, end);
            if (mode == WrapMode.ClampForever)
            {
                state.SetTimeSilently(end);
            }
            else
            {
                state.Halt();
            }
        }

        private void Sample(AnimationState state, float time)
        {
            if (state.clip != null && state.clip.HasCurves)
            {
                state.clip.Sample(gameObject, time);
            }
        }

        /// <summary>
        /// Fires the events with a time in [low, high) in the direction of play ([low, high] when closed), from the
        /// start of the span. False when an event stopped, restarted or moved the state, or switched the component off.
        /// </summary>
        private bool Fire(AnimationState state, float low, float high, bool closed, int version)
        {
            if (state.clip == null || state.clip.EventList.Count == 0)
            {
                return true;
            }
            AnimationEvent[] events = state.clip.EventList.ToArray();
            bool backwards = state.speed < 0f;
            for (int k = 0; k < events.Length; k++)
            {
                AnimationEvent evt = events[backwards ? events.Length - 1 - k : k];
                bool inside = backwards
                    ? evt.time <= high && (evt.time > low || (closed && evt.time >= low))
                    : evt.time >= low && (evt.time < high || (closed && evt.time <= high));
                if (!inside)
                {
                    continue;
                }
                evt.animationState = state;
                evt.Fire(gameObject);
                if (state.Version != version || !state.IsPlaying || !IsAlive || !isActiveAndEnabled)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
