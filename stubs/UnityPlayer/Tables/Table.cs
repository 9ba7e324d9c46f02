// Stand-in for the Unity player (the host's part): Unity is not on these machines.
// A table is what a Unity scene or prefab file would hold, read from a plain text file.
using System.Collections.Generic;

namespace UnityPlayer.Tables
{
    /// <summary>
    /// One scene or prefab: its objects in the order they are written, parents before children.
    /// </summary>
    public sealed class Table
    {
        public string Name;
        public string Source;
        public readonly List<ObjectRow> Objects = new List<ObjectRow>();
    }

    /// <summary>
    /// An object row: the object's path (parent path, '/', name) and its own settings.
    /// </summary>
    public sealed class ObjectRow
    {
        public string Path;
        public string Name;
        public string ParentPath;
        public bool Active = true;
        public string Tag;
        public string Layer;
        public string Position;
        public string Rotation;
        public string Scale;
        public int Line;
        public readonly List<ComponentRow> Components = new List<ComponentRow>();
    }

    /// <summary>
    /// A component row: the full type name and the serialized values under it.
    /// </summary>
    public sealed class ComponentRow
    {
        public string TypeName;
        public int Line;
        public readonly List<FieldRow> Fields = new List<FieldRow>();
        public readonly List<ClipRow> Clips = new List<ClipRow>();
    }

    public sealed class FieldRow
    {
        public string Name;
        public string Value;
        public int Line;
    }

    /// <summary>
    /// A clip of the Animation above it, or a state of the Animator above it: length, wrap mode,
    /// events; for a state also the state it leads on to and the triggers that enter it.
    /// </summary>
    public sealed class ClipRow
    {
        public string Name;
        public float Length;
        public string WrapMode;
        public string Next;
        public int Line;
        public readonly List<string> Triggers = new List<string>();
        public readonly List<ClipEventRow> Events = new List<ClipEventRow>();
    }

    public sealed class ClipEventRow
    {
        public float Time;
        public string Function;
        public string Argument;
    }
}
