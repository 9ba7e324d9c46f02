using System;
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    /// <summary>
    /// Builds a legacy animation clip in code and puts it on the target's Animation component
    /// under the name "Scripted Animation" (the component is added when missing). Each animated
    /// property has its own timeline: animations of one property run one after another, from the
    /// value the target has when the pipeline begins, while different properties run side by side.
    /// Usage: CreateAnimHelper().BeginAnimationPipeline(go).Add...().EndAnimationPipeline(), then
    /// PlayAnim() or play "Scripted Animation" on the Animation component.
    /// </summary>
    public class UnityAnimationHelper
    {
        #region Constants

        public const string ScriptedAnimationName = "Scripted Animation";

        private const string ScaleProperty = "localScale";
        private const string PositionProperty = "localPosition";
        private const string ColorProperty = "_Color";
        private const string OrthographicSizeProperty = "orthographic size";

        #endregion

        #region Private Members

        private GameObject _target;
        private AnimationClip _clip;
        private Animation _animation;
        private readonly IList<AnimationEvent> _events = new List<AnimationEvent>();
        private readonly IDictionary<string, PropertyTimeline> _timelines = new Dictionary<string, PropertyTimeline>();

        #endregion

        #region Factory

        public static UnityAnimationHelper CreateAnimHelper()
        {
            return new UnityAnimationHelper();
        }

        #endregion

        #region Pipeline

        public UnityAnimationHelper BeginAnimationPipeline(GameObject target, WrapMode wrapMode = WrapMode.Once)
        {
            _target = target;
            _clip = new AnimationClip();
            _clip.wrapMode = wrapMode;
            _events.Clear();
            _timelines.Clear();
            return this;
        }

        /// <summary>
        /// inTangent and outTangent shape the curve where this step ends; 0 and 0 ease in and
        /// out, a steep tangent overshoots.
        /// </summary>
        public UnityAnimationHelper AddScaleAnimation(Vector3 toScale, float duration, float inTangent = 0f, float outTangent = 0f)
        {
            Vector3 fromScale = _target.transform.localScale;
            GetTimeline(ScaleProperty, typeof(Transform), new[] { "x", "y", "z" }, new[] { fromScale.x, fromScale.y, fromScale.z })
                .AddStep(new[] { toScale.x, toScale.y, toScale.z }, duration, inTangent, outTangent);
            return this;
        }

        public UnityAnimationHelper AddPositionAnimation(Vector3 toPosition, float duration, float inTangent = 0f, float outTangent = 0f)
        {
            Vector3 fromPosition = _target.transform.localPosition;
            GetTimeline(PositionProperty, typeof(Transform), new[] { "x", "y", "z" }, new[] { fromPosition.x, fromPosition.y, fromPosition.z })
                .AddStep(new[] { toPosition.x, toPosition.y, toPosition.z }, duration, inTangent, outTangent);
            return this;
        }

        /// <summary>
        /// Animates the colour of the target's material, starting from the material's colour.
        /// </summary>
        public UnityAnimationHelper AddColorAnimation(Color toColor, float duration, float inTangent = 0f, float outTangent = 0f)
        {
            Color fromColor = _target.GetComponent<Renderer>().material.color;
            GetTimeline(ColorProperty, typeof(Material), new[] { "r", "g", "b", "a" }, new[] { fromColor.r, fromColor.g, fromColor.b, fromColor.a })
                .AddStep(new[] { toColor.r, toColor.g, toColor.b, toColor.a }, duration, inTangent, outTangent);
            return this;
        }

        public UnityAnimationHelper AddOrthographicSizeAnimation(float toSize, float duration, float inTangent = 0f, float outTangent = 0f)
        {
            float fromSize = _target.GetComponent<Camera>().orthographicSize;
            GetTimeline(OrthographicSizeProperty, typeof(Camera), null, new[] { fromSize })
                .AddStep(new[] { toSize }, duration, inTangent, outTangent);
            return this;
        }

        /// <summary>
        /// Calls functionName on the target's components, as SendMessage does, at the given time
        /// from the start of the clip.
        /// </summary>
        public UnityAnimationHelper AddAnimationEvent(string functionName, SendMessageOptions messageOptions, float time)
        {
            var animationEvent = new AnimationEvent();
            animationEvent.functionName = functionName;
            animationEvent.messageOptions = messageOptions;
            animationEvent.time = time;
            _events.Add(animationEvent);
            return this;
        }

        /// <summary>
        /// Writes the curves and events into the clip and puts it on the Animation component,
        /// replacing an earlier scripted clip. The clip does not start here.
        /// </summary>
        public UnityAnimationHelper EndAnimationPipeline()
        {
            foreach (var timeline in _timelines.Values)
            {
                timeline.WriteCurves(_clip);
            }

            foreach (var animationEvent in _events)
            {
                _clip.AddEvent(animationEvent);
            }

            _animation = _target.GetComponent<Animation>();
            if (_animation == null)
            {
                _animation = _target.AddComponent<Animation>();
            }

            _animation.AddClip(_clip, ScriptedAnimationName);
            _animation.clip = _clip;
            return this;
        }

        public void PlayAnim()
        {
            _animation.Play(ScriptedAnimationName);
        }

        #endregion

        #region Private Methods

        private PropertyTimeline GetTimeline(string propertyName, Type componentType, string[] channels, float[] startValues)
        {
            PropertyTimeline timeline;
            if (!_timelines.TryGetValue(propertyName, out timeline))
            {
                timeline = new PropertyTimeline(propertyName, componentType, channels, startValues);
                _timelines.Add(propertyName, timeline);
            }
            return timeline;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// The keys of one property, one curve per channel (x, y, z or r, g, b, a). A step adds a
        /// key at the end of the timeline plus its duration.
        /// </summary>
        private class PropertyTimeline
        {
            private readonly string _propertyName;
            private readonly Type _componentType;
            private readonly string[] _channels;
            private readonly List<Keyframe>[] _keys;
            private float _endTime;

            public PropertyTimeline(string propertyName, Type componentType, string[] channels, float[] startValues)
            {
                _propertyName = propertyName;
                _componentType = componentType;
                _channels = channels;
                _keys = new List<Keyframe>[startValues.Length];
                for (int i = 0; i < startValues.Length; i++)
                {
                    _keys[i] = new List<Keyframe> { new Keyframe(0f, startValues[i], 0f, 0f) };
                }
            }

            public void AddStep(float[] toValues, float duration, float inTangent, float outTangent)
            {
                _endTime += duration;
                for (int i = 0; i < toValues.Length; i++)
                {
                    _keys[i].Add(new Keyframe(_endTime, toValues[i], inTangent, outTangent));
                }
            }

            public void WriteCurves(AnimationClip clip)
            {
                for (int i = 0; i < _keys.Length; i++)
                {
                    string curveProperty = _channels == null ? _propertyName : _propertyName + "." + _channels[i];
                    clip.SetCurve(string.Empty, _componentType, curveProperty, new AnimationCurve(_keys[i].ToArray()));
                }
            }
        }

        #endregion
    }
}
