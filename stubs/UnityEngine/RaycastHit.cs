// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>What a ray test hit: the collider, the point and the distance along the ray.</summary>
    public struct RaycastHit
    {
        private Collider _collider;
        private Vector3 _point;
        private float _distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            _collider = collider;
            _point = point;
            _distance = distance;
        }

        public Collider collider
        {
            get { return _collider; }
        }

        public Vector3 point
        {
            get { return _point; }
        }

        public float distance
        {
            get { return _distance; }
        }

        public Transform transform
        {
            get { return _collider != null ? _collider.transform : null; }
        }
    }
}
