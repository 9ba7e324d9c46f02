// Stand-in for the Unity engine: Unity is not on these machines.
using System;

namespace UnityEngine
{
    /// <summary>Places a script in the editor's Component menu (an editor marker; no effect here).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }

        public string componentMenu { get; private set; }
    }
}
