// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// The calls a scene or prefab file wires into a UnityEvent (a Button's onClick, a trigger's
    /// events): each becomes a listener that calls the named public method of the target, with the
    /// event's arguments when the method takes them, else with none; a call written with a static
    /// argument passes that value to a method of one parameter (string, number, bool), and a call
    /// written with an object passes that GameObject, or its component of the parameter's type, as
    /// Unity's persistent calls do.
    /// </summary>
    public static class PersistentCalls
    {
        public static void Add(object unityEvent, object receiver, Type receiverType, string methodName, string argument, UnityEngine.GameObject objectArgument, int line, string source)
        {
            MethodInfo addListener = unityEvent.GetType().GetMethod("AddListener");

            if (addListener == null || receiver == null)
            {
                UnityEngine.Debug.LogWarning(string.Format("[player] {0}:{1}: cannot wire {2}.{3}", source, line, receiverType.Name, methodName));
                return;
            }

            Type actionType = addListener.GetParameters()[0].ParameterType;
            ParameterExpression[] arguments = actionType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();

            MethodInfo method = receiverType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == methodName)
                .OrderByDescending(m => m.GetParameters().Length == arguments.Length)
                .FirstOrDefault(m => argument != null || objectArgument != null
                    ? m.GetParameters().Length == 1
                    : m.GetParameters().Length == 0 || m.GetParameters().Length == arguments.Length);

            if (method == null)
            {
                UnityEngine.Debug.LogWarning(string.Format("[player] {0}:{1}: {2} has no method {3}", source, line, receiverType.FullName, methodName));
                return;
            }

            Expression[] callArguments = argument != null
                ? new Expression[] { Expression.Constant(StaticArgument(argument, method.GetParameters()[0].ParameterType), method.GetParameters()[0].ParameterType) }
                : objectArgument != null
                ? new Expression[] { Expression.Constant(ObjectArgument(objectArgument, method.GetParameters()[0].ParameterType), method.GetParameters()[0].ParameterType) }
                : method.GetParameters().Length == 0
                ? new Expression[0]
                : method.GetParameters().Select((p, i) => (Expression) Expression.Convert(arguments[i], p.ParameterType)).ToArray();
            Expression call = Expression.Call(Expression.Constant(receiver, receiverType), method, callArguments);
            Delegate listener = Expression.Lambda(actionType, call, arguments).Compile();
            addListener.Invoke(unityEvent, new object[] { listener });
        }

        private static object ObjectArgument(UnityEngine.GameObject target, Type type)
        {
            return type.IsInstanceOfType(target) ? (object) target : target.GetComponent(type);
        }

        private static object StaticArgument(string text, Type type)
        {
            return type == typeof(string) ? text : System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
