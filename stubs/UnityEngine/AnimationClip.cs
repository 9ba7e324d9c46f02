// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A clip that an Animation plays: its name, length in seconds, wrap mode and events, as the scene files would hold
    /// them, and the curves written in code with <see cref="SetCurve"/>, which an Animation applies as it plays
    /// (a Transform's localPosition and localScale, a renderer material's colours, a Camera's orthographic size).
    /// </summary>
    public class AnimationClip : Object
    {
        private sealed class Binding
        {
            internal string Path;
            internal Type Type;
            internal string Property;
            internal AnimationCurve Curve;
        }

        private readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        private readonly List<Binding> _bindings = new List<Binding>();

        public AnimationClip()
        {
            wrapMode = WrapMode.Default;
        }

        /// <summary>Length in seconds.</summary>
        public float length { get; set; }

        /// <summary>Default keeps the Animation's own wrap mode (Once unless set).</summary>
        public WrapMode wrapMode { get; set; }

        /// <summary>The events, ordered by time. Reading gives a copy, as in Unity; assign to replace them.</summary>
        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set
            {
                _events.Clear();
                if (value != null)
                {
                    foreach (AnimationEvent evt in value)
                    {
                        AddEvent(evt);
                    }
                }
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            int index = _events.Count;
            while (index > 0 && _events[index - 1].time > evt.time)
            {
                index--;
            }
            _events.Insert(index, evt);
        }

        /// <summary>
        /// Animates a property of the object at <paramref name="relativePath"/> below the animated one ("" for itself);
        /// the clip lasts at least up to the curve's last key. A null curve removes the property's curve.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            _bindings.RemoveAll(b => b.Path == relativePath && b.Type == type && b.Property == propertyName);
            if (curve == null)
            {
                return;
            }
            _bindings.Add(new Binding { Path = relativePath ?? string.Empty, Type = type, Property = propertyName, Curve = curve });
            Keyframe[] keys = curve.keys;
            if (keys.Length > 0 && keys[keys.Length - 1].time > length)
            {
                length = keys[keys.Length - 1].time;
            }
        }

        /// <summary>Puts the animated properties of the GameObject (and the objects below it) at their values at that time.</summary>
        internal void Sample(GameObject root, float time)
        {
            foreach (Binding binding in _bindings)
            {
                Transform target = binding.Path.Length == 0 ? root.transform : root.transform.Find(binding.Path);
                if (target == null)
                {
                    continue;
                }
                float value = binding.Curve.Evaluate(time);
                int dot = binding.Property.LastIndexOf('.');
                string property = dot >= 0 ? binding.Property.Substring(0, dot) : binding.Property;
                string channel = dot >= 0 ? binding.Property.Substring(dot + 1) : string.Empty;
                if (binding.Type == typeof(Transform))
                {
                    if (property == "localPosition")
                    {
                        target.localPosition = WithChannel(target.localPosition, channel, value);
                    }
                    else if (property == "localScale")
                    {
                        target.localScale = WithChannel(target.localScale, channel, value);
                    }
                }
                else if (binding.Type == typeof(Material))
                {
                    Renderer renderer = target.GetComponent<Renderer>();
                    if (renderer != null)
                    {
                        Material material = renderer.material;
                        material.SetColor(property, WithChannel(material.GetColor(property), channel, value));
                    }
                }
                else if (binding.Type == typeof(Camera) && binding.Property == "orthographic size")
                {
                    Camera camera = target.GetComponent<Camera>();
                    if (camera != null)
                    {
                        camera.orthographicSize = value;
                    }
                }
            }
        }

        /// <summary>Whether the clip animates any property.</summary>
        internal bool HasCurves
        {
            get { return _bindings.Count > 0; }
        }

        private static Vector3 WithChannel(Vector3 vector, string channel, float value)
        {
            switch (channel)
            {
                case "x": vector.x = value; break;
                case "y": vector.y = value; break;
                case "z": vector.z = value; break;
            }
            return vector;
        }

        private static Color WithChannel(Color color, string channel, float value)
        {
            switch (channel)
            {
                case "r": color.r = value; break;
                case "g": color.g = value; break;
                case "b": color.b = value; break;
                case "a": color.a = value; break;
            }
            return color;
        }

        /// <summary>The events, without a copy.</summary>
        internal List<AnimationEvent> EventList
        {
            get { return _events; }
        }
    }
}
