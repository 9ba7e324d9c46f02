// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// Base of the 3D colliders. No physics is simulated: colliders serve the ray tests of
    /// <see cref="Physics.Raycast(Ray, out RaycastHit, float, int)"/> (the input camera's picking). <see cref="bounds"/> is
    /// the world box of the collider's shape, placed by the transform.
    /// </summary>
    public class Collider : Component
    {
        public Collider()
        {
            enabled = true;
        }

        public bool enabled { get; set; }

        /// <summary>A trigger is hit by rays but takes no part in collisions.</summary>
        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get { return Bounds.ToWorld(LocalBounds, transform); }
        }

        /// <summary>The shape's box in the collider's own space (empty here; the box in BoxCollider).</summary>
        internal virtual Bounds LocalBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }
    }
}
