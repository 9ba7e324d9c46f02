// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// Physics settings and ray tests. Bodies move in the physics step of each fixed update (PhysicsWorld). A ray test is real: it checks the ray against the
    /// boxes of the enabled colliders of active scene objects on the masked layers and gives the nearest hit.
    /// </summary>
    public static class Physics
    {
        private static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity
        {
            get { return s_Gravity; }
            set { s_Gravity = value; }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float nearest = distance;
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.m_Components)
                {
                    Collider collider = component as Collider;
                    if (collider == null || !collider.enabled || !collider.IsAlive)
                    {
                        continue;
                    }
                    float hitDistance;
                    if (collider.bounds.IntersectRay(ray, out hitDistance) && hitDistance <= nearest && (!found || hitDistance < nearest))
                    {
                        nearest = hitDistance;
                        hitInfo = new RaycastHit(collider, ray.GetPoint(hitDistance), hitDistance);
                        found = true;
                    }
                }
            }
            return found;
        }
    }
}
