// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.UI
{
    /// <summary>A Graphic that a mask can clip.</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
