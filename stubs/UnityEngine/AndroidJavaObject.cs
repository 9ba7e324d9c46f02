// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A Java object reached through JNI on Android. There is no Java here: a call goes to the stand-in of the Java
    /// class where one is loaded (a class of the same full name, with the Java method names), matched by name and
    /// argument types as JNI matches them; any other call is logged and answers the default value of its type. A call
    /// that answers a Java object gives a stand-in object, so chained calls go on.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _description;
        private readonly Type _class;
        private readonly object _instance;

        public AndroidJavaObject(string className, params object[] args)
            : this(className)
        {
            Debug.Log("AndroidJavaObject: new " + className + Arguments(args) + " (no Java here)");
        }

        /// <summary>A stand-in for a Java object, described for the log; its calls go to the class's stand-in, if any.</summary>
        internal AndroidJavaObject(string description, Type javaClass = null, object instance = null)
        {
            _description = description;
            _class = javaClass;
            _instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Send(methodName, args, false);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(_description + "." + methodName + "()", Send(methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Send(methodName, args, true);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(_description + "." + methodName + "()", Send(methodName, args, true));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            Debug.Log("AndroidJavaObject: " + _description + "." + fieldName + " (no Java here)");
            return Answer<FieldType>(_description + "." + fieldName, null);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Debug.Log("AndroidJavaObject: static " + _description + "." + fieldName + " (no Java here)");
            return Answer<FieldType>(_description + "." + fieldName, null);
        }

        public void Dispose()
        {
        }

        /// <summary>The stand-in of a Java class: a loaded class of the same full name, or null.</summary>
        internal static Type FindClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>Calls the stand-in's method and gives its answer; without one, the call is logged and answers null.</summary>
        private object Send(string methodName, object[] args, bool isStatic)
        {
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            Type[] types = Array.ConvertAll(args ?? new object[0], x => x != null ? x.GetType() : typeof(object));
            MethodInfo method = _class != null ? _class.GetMethod(methodName, flags, null, types, null) : null;
            if (method == null)
            {
                Debug.Log("AndroidJavaObject: " + (isStatic ? "static " : "") + _description + "." + methodName + Arguments(args) + " (no Java here)");
                return null;
            }
            return method.Invoke(isStatic ? null : _instance, args);
        }

        private static T Answer<T>(string description, object answer)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(description, answer != null ? answer.GetType() : null, answer);
            }
            return answer is T ? (T)answer : default(T);
        }

        private static string Arguments(object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return "()";
            }
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                parts[i] = args[i] != null ? args[i].ToString() : "null";
            }
            return "(" + string.Join(", ", parts) + ")";
        }
    }
}
