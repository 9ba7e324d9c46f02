// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    /// <summary>
    /// The engine's Java class that Android plug-ins answer the game through: <see cref="UnitySendMessage"/> queues a
    /// message, delivered on a later frame (never from inside the plug-in's call) to the named object, if it exists then.
    /// </summary>
    public static class UnityPlayer
    {
        private static readonly List<(int Frame, string ObjectName, string MethodName, string Message)> Pending =
            new List<(int, string, string, string)>();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Pending.Add((Time.frameCount, gameObjectName, methodName, message));
            PlayerLoop.Ticked -= Deliver;
            PlayerLoop.Ticked += Deliver;
        }

        private static void Deliver()
        {
            var due = Pending.FindAll(m => m.Frame < Time.frameCount);
            Pending.RemoveAll(m => m.Frame < Time.frameCount);
            foreach (var message in due)
            {
                GameObject target = message.ObjectName == null ? null : GameObject.Find(message.ObjectName);
                if (target == null)
                {
                    Debug.Log("UnitySendMessage: no object " + message.ObjectName + " for " + message.MethodName);
                    continue;
                }
                target.SendMessage(message.MethodName, message.Message);
            }
        }
    }
}
