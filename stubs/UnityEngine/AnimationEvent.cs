// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A call made by an animation at a point of its clip: <see cref="functionName"/> is sent to the animated
    /// GameObject with SendMessage, with the parameter the receiving method takes.
    /// </summary>
    public class AnimationEvent
    {
        public AnimationEvent()
        {
            functionName = string.Empty;
            stringParameter = string.Empty;
            messageOptions = SendMessageOptions.RequireReceiver;
        }

        /// <summary>The method called.</summary>
        public string functionName { get; set; }

        /// <summary>When, in seconds from the start of the clip.</summary>
        public float time { get; set; }

        public string stringParameter { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        public SendMessageOptions messageOptions { get; set; }

        /// <summary>The state that fired the event (legacy Animation only; null for an Animator).</summary>
        public AnimationState animationState { get; internal set; }

        /// <summary>
        /// Sends the event to the GameObject, with the parameter that the receiving method takes, as the engine does:
        /// a string, int, float or Object parameter gets the event's value of that type, an AnimationEvent parameter the
        /// event itself. An exception in the receiver is logged.
        /// </summary>
        internal void Fire(GameObject target)
        {
            if (target == null || string.IsNullOrEmpty(functionName))
            {
                return;
            }
            bool found;
            object value = ParameterFor(target, out found);
            try
            {
                if (found)
                {
                    target.SendMessage(functionName, value, messageOptions);
                }
                else
                {
                    target.SendMessage(functionName, messageOptions);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private object ParameterFor(GameObject target, out bool found)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                for (Type type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo method in type.GetMethods(flags))
                    {
                        if (method.Name != functionName)
                        {
                            continue;
                        }
                        ParameterInfo[] parameters = method.GetParameters();
                        if (parameters.Length != 1)
                        {
                            continue;
                        }
                        Type parameterType = parameters[0].ParameterType;
                        found = true;
                        if (parameterType == typeof(string))
                        {
                            return stringParameter;
                        }
                        if (parameterType == typeof(int))
                        {
                            return intParameter;
                        }
                        if (parameterType == typeof(float))
                        {
                            return floatParameter;
                        }
                        if (parameterType == typeof(AnimationEvent))
                        {
                            return this;
                        }
                        return objectReferenceParameter;
                    }
                }
            }
            found = false;
            return null;
        }
    }
}
