// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A light. Nothing is lit; its settings are kept.</summary>
    public class Light : Behaviour
    {
        public Light()
        {
            cullingMask = -1;
        }

        /// <summary>The layers the light lights.</summary>
        public int cullingMask { get; set; }
    }
}
