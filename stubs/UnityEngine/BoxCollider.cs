// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A box collider: a centre and a size in the object's own space (a unit cube until set).</summary>
    public class BoxCollider : Collider
    {
        public BoxCollider()
        {
            size = Vector3.one;
        }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }

        internal override Bounds LocalBounds
        {
            get { return new Bounds(center, size); }
        }
    }
}
