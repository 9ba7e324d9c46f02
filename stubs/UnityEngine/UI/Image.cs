// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.UI
{
    /// <summary>A UI image. Its sprite is kept; nothing is drawn.</summary>
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
