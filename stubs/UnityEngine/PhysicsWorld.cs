// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The physics step, run after each FixedUpdate. Every non-kinematic <see cref="Rigidbody"/> of an active object falls
    /// under <see cref="Physics.gravity"/> (when it uses gravity), slows by its drag and moves by its velocity; each of the
    /// enabled colliders on the body's own object is then pushed out of every other enabled collider of an active object
    /// that it overlaps, back along the way it moved (else along the axis of least overlap), and loses its velocity into
    /// it. When a body's collider first touches another, both objects get OnCollisionEnter. Enough for things that fall
    /// and land on each other: no rotation, friction, bounce or triggers; kinematic and static colliders meet only bodies.
    /// </summary>
    internal static class PhysicsWorld
    {
        private static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        internal static void Step(float deltaTime)
        {
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.m_Components)
                {
                    Collider collider = component as Collider;
                    if (collider != null && collider.enabled && !collider.isTrigger && collider.IsAlive)
                    {
                        colliders.Add(collider);
                    }
                    Rigidbody body = component as Rigidbody;
                    if (body != null && !body.isKinematic && body.IsAlive)
                    {
                        bodies.Add(body);
                    }
                }
            }

            // The lowest body moves first, as the solver moves a falling stack together: the ones above follow it
            // instead of running into it.
            bodies.Sort((a, b) => Vector3.Dot(b.transform.position, Physics.gravity).CompareTo(Vector3.Dot(a.transform.position, Physics.gravity)));

            HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach (Rigidbody body in bodies)
            {
                if (!body.IsAlive || body.isKinematic || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 velocity = body.velocity;
                if (body.useGravity)
                {
                    velocity += Physics.gravity * deltaTime;
                }
                velocity *= Mathf.Clamp01(1f - body.drag * deltaTime);
                Vector3 move = velocity * deltaTime;
                body.transform.position += move;

                foreach (Collider own in colliders)
                {
                    if (own.gameObject != body.gameObject)
                    {
                        continue;
                    }
                    foreach (Collider other in colliders)
                    {
                        if (other.gameObject == body.gameObject || !other.IsAlive || !own.bounds.Intersects(other.bounds))
                        {
                            continue;
                        }
                        velocity = PushOut(body, own, other, move, velocity);
                        (Collider, Collider) pair = Pair(own, other);
                        if (contacts.Add(pair) && !s_Contacts.Contains(pair))
                        {
                            entered.Add((own, other));
                        }
                    }
                }
                body.velocity = velocity;
            }
            s_Contacts = contacts;

            foreach ((Collider own, Collider other) in entered)
            {
                if (own.IsAlive && other.IsAlive)
                {
                    own.gameObject.SendMessage("OnCollisionEnter", new Collision(other), SendMessageOptions.DontRequireReceiver);
                }
                if (own.IsAlive && other.IsAlive)
                {
                    other.gameObject.SendMessage("OnCollisionEnter", new Collision(own), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        internal static void Reset()
        {
            s_Contacts = new HashSet<(Collider, Collider)>();
        }

        /// <summary>
        /// Moves the body so that its collider no longer overlaps the other one, and takes away the velocity along that axis
        /// when it points into the other collider (down to the other body's own, if it moves). Returns the velocity left.
        /// </summary>
        private static Vector3 PushOut(Rigidbody body, Collider own, Collider other, Vector3 move, Vector3 velocity)
        {
            Bounds a = own.bounds;
            Bounds b = other.bounds;
            float[] overlap =
            {
                Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x),
                Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y),
                Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z),
            };
            float[] moved = { move.x, move.y, move.z };
            float[] centre = { a.center.x - b.center.x, a.center.y - b.center.y, a.center.z - b.center.z };

            // The overlap this step's move made is undone along that move; an overlap from before goes out the short way.
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (moved[i] != 0f && overlap[i] <= Math.Abs(moved[i]) + 1e-4f && (axis < 0 || Math.Abs(moved[i]) > Math.Abs(moved[axis])))
                {
                    axis = i;
                }
            }
            float direction;
            if (axis >= 0)
            {
                direction = -Math.Sign(moved[axis]);
            }
            else
            {
                axis = 0;
                for (int i = 1; i < 3; i++)
                {
                    if (overlap[i] < overlap[axis])
                    {
                        axis = i;
                    }
                }
                direction = centre[axis] >= 0f ? 1f : -1f;
            }

            Vector3 push = Vector3.zero;
            push[axis] = direction * overlap[axis];
            body.transform.position += push;
            // Against a body that moves, what is left is that body's speed: one resting on a falling body falls with it.
            Rigidbody otherBody = other.GetComponent<Rigidbody>();
            float otherSpeed = otherBody != null && !otherBody.isKinematic ? otherBody.velocity[axis] : 0f;
            if ((velocity[axis] - otherSpeed) * direction < 0f)
            {
                velocity[axis] = otherSpeed;
            }
            return velocity;
        }

        private static (Collider, Collider) Pair(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }
    }
}
