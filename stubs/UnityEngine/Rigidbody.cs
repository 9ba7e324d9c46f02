// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A physics body. Its settings are kept; it is not simulated, so it moves only where scripts put it.</summary>
    public class Rigidbody : Component
    {
        public Rigidbody()
        {
            mass = 1f;
        }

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
