// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// One persistent call of a UnityEvent, kept beside the event's owner so that Instantiate
    /// carries it: the copy's owner and receiver are the copies of the original ones, as Unity
    /// remaps a prefab's persistent calls, and the copy wires the call into its own event when it
    /// awakes. The table's own objects are wired when they are built.
    /// </summary>
    public sealed class PersistentCallRecord : MonoBehaviour
    {
        public Component Owner;
        public string EventMember;
        public Object Receiver;
        public string ReceiverType;
        public string MethodName;
        public string Argument;
        public GameObject ObjectArgument;
        public string Source;
        public int Line;

        /// <summary>
        /// The instance id of the owner already wired; a copy's owner differs from it.
        /// </summary>
        public int WiredOwnerId;

        private void Awake()
        {
            if (Owner == null || Owner.GetInstanceID() == WiredOwnerId)
            {
                return;
            }

            WiredOwnerId = Owner.GetInstanceID();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type ownerType = Owner.GetType();
            FieldInfo field = ownerType.GetField(EventMember, flags);
            object unityEvent = field != null ? field.GetValue(Owner) : ownerType.GetProperty(EventMember, flags).GetValue(Owner, null);
            PersistentCalls.Add(unityEvent, Receiver, Type.GetType(ReceiverType, true), MethodName, Argument, ObjectArgument, Line, Source);
        }
    }
}
