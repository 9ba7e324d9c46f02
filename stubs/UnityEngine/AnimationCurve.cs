// Stand-in for the Unity engine: Unity is not on these machines.
using System;

namespace UnityEngine
{
    /// <summary>A curve through keyframes, evaluated with cubic Hermite segments as in Unity; flat before the first and after the last key.</summary>
    public class AnimationCurve
    {
        private Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
            Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>The keys, ordered by time; reading gives a copy.</summary>
        public Keyframe[] keys
        {
            get { return (Keyframe[])_keys.Clone(); }
        }

        public int length
        {
            get { return _keys.Length; }
        }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            Keyframe last = _keys[_keys.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (_keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = _keys[i - 1];
            Keyframe k1 = _keys[i];
            float span = k1.time - k0.time;
            if (span <= 0f)
            {
                return k1.value;
            }
            float t = (time - k0.time) / span;
            float t2 = t * t;
            float t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value
                + (t3 - 2f * t2 + t) * k0.outTangent * span
                + (t3 - t2) * k1.inTangent * span
                + (-2f * t3 + 3f * t2) * k1.value;
        }
    }
}
