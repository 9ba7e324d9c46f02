// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The Mecanim animator. Its controller is given as plain data in <see cref="states"/> (filled by the player from
    /// its tables): each state has a length, maybe loops, may lead on to a next state, and has events. Play(name) and
    /// SetTrigger enter a state (a trigger leads to the state that lists it, else to the state of its own name); the
    /// state runs for its length in game time at <see cref="speed"/>, fires its events at their time through
    /// SendMessage on the GameObject, then enters its next state or stays at its end. A name the table lacks is a
    /// state of no length. Becoming active and enabled (the first time too) enters the default state from its start,
    /// as Unity resets an animator on enable; an inactive or disabled animator ignores Play and triggers and stands
    /// still. Nothing moves: the states' curves are not kept.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>Most cycles of a looping state in one frame.</summary>
        private const int MaxWrapsPerFrame = 1000;

        /// <summary>The controller's states.</summary>
        public List<AnimatorState> states = new List<AnimatorState>();

        /// <summary>The state entered on activation; null takes the first of <see cref="states"/>.</summary>
        public string defaultState;

        private string _currentName;
        private AnimatorState _current;
        private float _time;
        private int _version;
        private bool _wasActive;
        private int _stateOf;

        public Animator()
        {
            speed = 1f;
            _stateOf = GetInstanceID();
            PlayerLoop.Ticked -= TickAll;
            PlayerLoop.Ticked += TickAll;
        }

        /// <summary>Multiplies the time of every state.</summary>
        public float speed { get; set; }

        public void Play(string stateName)
        {
            Refresh();
            if (!isActiveAndEnabled)
            {
                return;
            }
            Enter(stateName);
        }

        /// <summary>Hash 0 is the current state, which starts again; state hashes are not kept, so any other hash is not found.</summary>
        public void Play(int stateNameHash)
        {
            Refresh();
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (stateNameHash != 0)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            Enter(_currentName);
        }

        public void SetTrigger(string name)
        {
            Refresh();
            if (!isActiveAndEnabled)
            {
                return;
            }
            foreach (AnimatorState state in states)
            {
                if (state != null && state.triggers != null && state.triggers.Contains(name))
                {
                    Enter(state.name);
                    return;
                }
            }
            Enter(name);
        }

        /// <summary>Ends the recorder's playback mode, which the stand-in never enters.</summary>
        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Refresh();
            float length = _current != null ? _current.length : 0f;
            float normalizedTime;
            if (length > 0f)
            {
                normalizedTime = _time / length;
            }
            else
            {
                normalizedTime = _currentName != null && _time > 0f ? 1f : 0f;
            }
            return new AnimatorStateInfo(_currentName, normalizedTime, length, _current != null && _current.loop);
        }

        #region Player loop

        private AnimatorState FindState(string name)
        {
            foreach (AnimatorState state in states)
            {
                if (state != null && state.name == name)
                {
                    return state;
                }
            }
            return null;
        }

        private void Enter(string name)
        {
            _currentName = name;
            _current = name != null ? FindState(name) : null;
            _time = 0f;
            _version++;
        }

        /// <summary>Enters the default state on activation (and in a copy made by Instantiate, which starts afresh).</summary>
        private void Refresh()
        {
            if (_stateOf != GetInstanceID())
            {
                _stateOf = GetInstanceID();
                _wasActive = false;
            }
            bool active = IsAlive && isActiveAndEnabled;
            if (active == _wasActive)
            {
                return;
            }
            _wasActive = active;
            if (active)
            {
                string start = defaultState;
                if (start == null && states.Count > 0 && states[0] != null)
                {
                    start = states[0].name;
                }
                if (start != null)
                {
                    Enter(start);
                }
            }
        }

        private static void TickAll()
        {
            float deltaTime = Time.deltaTime;
            List<Animator> animators = new List<Animator>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                foreach (Component component in go.m_Components)
                {
                    Animator animator = component as Animator;
                    if (animator != null)
                    {
                        animators.Add(animator);
                    }
                }
            }
            foreach (Animator animator in animators)
            {
                animator.Tick(deltaTime);
            }
        }

        /// <summary>Moves the current state on by one frame, firing the events it passes; at its end it loops, leads on or stays.</summary>
        private void Tick(float deltaTime)
        {
            Refresh();
            if (!_wasActive || _currentName == null)
            {
                return;
            }
            int version = _version;
            float length = _current != null ? _current.length : 0f;
            float from = _time;
            float to = from + deltaTime * speed;
            if (to <= from)
            {
                return;
            }
            if (length <= 0f)
            {
                if (from <= 0f && !Fire(float.NegativeInfinity, float.PositiveInfinity, true, version))
                {
                    return;
                }
                _time = to;
                LeadOn(version);
                return;
            }
            for (int wraps = 0; ; wraps++)
            {
                if (to < length)
                {
                    if (Fire(from, to, false, version))
                    {
                        _time = to;
                    }
                    return;
                }
                if (from < length && !Fire(from, length, true, version))
                {
                    return;
                }
                if (!_current.loop)
                {
                    _time = to;
                    LeadOn(version);
                    return;
                }
                to = wraps < MaxWrapsPerFrame ? to - length : to - (float)System.Math.Floor(to / length) * length;
                from = 0f;
            }
        }

        private void LeadOn(int version)
        {
            if (version == _version && _current != null && !string.IsNullOrEmpty(_current.next))
            {
                Enter(_current.next);
            }
        }

        /// <summary>Fires the current state's events in [low, high) ([low, high] when closed); false when an event changed the state or switched the animator off.</summary>
        private bool Fire(float low, float high, bool closed, int version)
        {
            if (_current == null || _current.events == null || _current.events.Count == 0)
            {
                return true;
            }
            AnimationEvent[] events = _current.events.ToArray();
            System.Array.Sort(events, (a, b) => a.time.CompareTo(b.time));
            foreach (AnimationEvent evt in events)
            {
                if (evt.time < low || evt.time > high || (!closed && evt.time >= high))
                {
                    continue;
                }
                evt.Fire(gameObject);
                if (version != _version || !IsAlive || !isActiveAndEnabled)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
