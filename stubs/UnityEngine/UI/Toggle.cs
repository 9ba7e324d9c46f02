// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.UI
{
    /// <summary>A UI check box. Its state is kept.</summary>
    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
