// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// A physics body. A kinematic body moves only where scripts put it; any other falls, moves by its velocity and lands on
    /// colliders in the physics step (see PhysicsWorld).
    /// </summary>
    public class Rigidbody : Component
    {
        public Rigidbody()
        {
            mass = 1f;
            useGravity = true;
        }

        public bool useGravity { get; set; }

        public bool isKinematic { get; set; }

        public Vector3 velocity { get; set; }

        public float drag { get; set; }

        public float mass { get; set; }

        /// <summary>A body at rest sleeps.</summary>
        public bool IsSleeping()
        {
            return velocity.sqrMagnitude < 1E-06f;
        }

        public void WakeUp()
        {
        }
    }
}
