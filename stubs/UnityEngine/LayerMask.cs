// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A bit mask of layers. The layer names are the project's tag manager settings; the stand-in
    /// gives the built-in layers their Unity numbers and numbers every other name on first use,
    /// from 8 up (the first user layer), so a name always maps to the same layer.
    /// </summary>
    public struct LayerMask
    {
        private static readonly List<string> LayerNames = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
        };

        private int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._mask = intVal;
            return mask;
        }

        /// <summary>The layer of that name; Unity's 32 layers are kept, so past them -1.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (LayerNames)
            {
                int index = LayerNames.IndexOf(layerName);
                if (index >= 0)
                {
                    return index;
                }
                if (LayerNames.Count >= 32)
                {
                    return -1;
                }
                LayerNames.Add(layerName);
                return LayerNames.Count - 1;
            }
        }
    }
}
