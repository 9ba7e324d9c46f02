// Stand-in for the Unity engine: Unity is not on these machines.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A Java object reached through JNI on Android. There is no Java here: every call is logged and answers the
    /// default value of its type; a call that answers a Java object gives a stand-in object, so chained calls go on.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string _description;

        public AndroidJavaObject(string className, params object[] args)
            : this(className)
        {
            Debug.Log("AndroidJavaObject: new " + className + Arguments(args) + " (no Java here)");
        }

        /// <summary>A stand-in for a Java object, described for the log.</summary>
        internal AndroidJavaObject(string description)
        {
            _description = description;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject: " + _description + "." + methodName + Arguments(args) + " (no Java here)");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Answer<ReturnType>(_description + "." + methodName + "()");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject: static " + _description + "." + methodName + Arguments(args) + " (no Java here)");
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return Answer<ReturnType>(_description + "." + methodName + "()");
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            Debug.Log("AndroidJavaObject: " + _description + "." + fieldName + " (no Java here)");
            return Answer<FieldType>(_description + "." + fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Debug.Log("AndroidJavaObject: static " + _description + "." + fieldName + " (no Java here)");
            return Answer<FieldType>(_description + "." + fieldName);
        }

        public void Dispose()
        {
        }

        private static T Answer<T>(string description)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(description);
            }
            return default(T);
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
