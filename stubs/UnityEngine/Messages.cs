// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Finds and calls script methods by name, as the engine does for its messages, SendMessage and Invoke.</summary>
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo> s_NoArg = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The most derived method of that name on the class or its bases, private ones included, taking no parameter or one
        /// parameter that accepts <paramref name="value"/>.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, object value)
        {
            if (value == null)
            {
                return FindNoArg(type, name) ?? FindOneArg(type, name, null);
            }
            return FindOneArg(type, name, value) ?? FindNoArg(type, name);
        }

        private static MethodInfo FindNoArg(Type type, string name)
        {
            MethodInfo cached;
            lock (s_NoArg)
            {
                if (s_NoArg.TryGetValue((type, name), out cached))
                {
                    return cached;
                }
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name == name && method.GetParameters().Length == 0 && !method.IsGenericMethodDefinition)
                    {
                        cached = method;
                        break;
                    }
                }
                if (cached != null)
                {
                    break;
                }
            }
            lock (s_NoArg)
            {
                s_NoArg[(type, name)] = cached;
            }
            return cached;
        }

        private static MethodInfo FindOneArg(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != 1)
                    {
                        continue;
                    }
                    Type parameterType = parameters[0].ParameterType;
                    if (value == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(value))
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        /// <summary>True when the class has a parameterless method of that name (used to skip scripts without Update etc.).</summary>
        internal static bool Has(Type type, string name)
        {
            return FindNoArg(type, name) != null;
        }

        /// <summary>Calls the parameterless message if the script has it; an exception is logged, as the engine does.</summary>
        internal static bool Send(MonoBehaviour target, string name)
        {
            MethodInfo method = FindNoArg(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            Call(target, method, null);
            return true;
        }

        /// <summary>Calls the message with the value (or without it when the method takes none); false when there is no such method.</summary>
        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo method = Find(target.GetType(), name, value);
            if (method == null)
            {
                return false;
            }
            Call(target, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
            return true;
        }

        private static void Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                // A message written as a coroutine (IEnumerator Start) is run as one.
                System.Collections.IEnumerator routine = method.Invoke(target, args) as System.Collections.IEnumerator;
                if (routine != null)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
