// Stand-in for Unity's 2D physics: axis-aligned box colliders, fully damped rigidbodies, ray casts,
// overlaps and the trigger and collision messages. No physics engine; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The box ignores the transform's rotation and scale, so it stays axis-aligned, unlike
        /// Unity, where a BoxCollider2D turns and scales with its object.
        /// </summary>
        internal Vector2 Min { get { return (Vector2)transform.position + offset - Half; } }
        internal Vector2 Max { get { return (Vector2)transform.position + offset + Half; } }
        Vector2 Half { get { return new Vector2(Math.Abs(size.x), Math.Abs(size.y)) / 2; } }

        internal bool Contains(Vector2 p)
        {
            return p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            return Min.x <= other.Max.x && other.Min.x <= Max.x && Min.y <= other.Max.y && other.Min.y <= Max.y;
        }

        internal float SqrDistance(Vector2 p)
        {
            Vector2 nearest = new Vector2(Mathf.Clamp(p.x, Min.x, Max.x), Mathf.Clamp(p.y, Min.y, Max.y));
            return (p - nearest).sqrMagnitude;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        internal Vector2 force;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static List<Collider2D> Colliders(int layerMask)
        {
            return Host.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        /// <summary>The nearest collider along the ray; one that holds the origin is not hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            if (d == Vector2.zero)
            {
                return best;
            }
            foreach (Collider2D c in Colliders(layerMask))
            {
                // Unity, with its default settings, does report such a collider, at distance zero.
                if (c.Contains(origin))
                {
                    continue;
                }
                float enter = 0, exit = float.PositiveInfinity;
                Vector2 normal = Vector2.zero;
                if (!Slab(origin.x, d.x, c.Min.x, c.Max.x, ref enter, ref exit, ref normal, Vector2.right)
                    || !Slab(origin.y, d.y, c.Min.y, c.Max.y, ref enter, ref exit, ref normal, Vector2.up))
                {
                    continue;
                }
                if (enter <= distance && (!best.collider || enter < best.distance))
                {
                    best = new RaycastHit2D { collider = c, distance = enter, point = origin + d * enter, normal = normal };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit, ref Vector2 normal, Vector2 axis)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2)
            {
                (t1, t2) = (t2, t1);
            }
            if (t1 > enter)
            {
                enter = t1;
                normal = axis * (d > 0 ? -1 : 1);
            }
            exit = Math.Min(exit, t2);
            return enter <= exit;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask, float minDepth, float maxDepth)
        {
            return OverlapCircleAll(point, radius, layerMask)
                .FirstOrDefault(c => c.transform.position.z >= minDepth && c.transform.position.z <= maxDepth);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => c.SqrDistance(point) < radius * radius).ToArray();
        }

        /// <summary>Moves each body by its force times dt, then sends the trigger and collision messages.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
            {
                // Force is taken as a displacement per second, with no mass, velocity or gravity,
                // and overlapping bodies are not pushed apart. Unity integrates force into
                // velocity and resolves contacts.
                body.position += body.force * dt;
                body.force = Vector2.zero;
            }
            List<Collider2D> colliders = Colliders(~0);
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    bool first = !Host.contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first)
                        {
                            Host.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                            Host.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        Host.SendToObject(a.gameObject, "OnTriggerStay2D", b);
                        Host.SendToObject(b.gameObject, "OnTriggerStay2D", a);
                    }
                    else if (first)
                    {
                        Host.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Host.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            }
            // Contacts are only compared for their start, so OnTriggerExit2D, OnCollisionStay2D
            // and OnCollisionExit2D are never sent, unlike Unity. A pair is found only in the
            // order (a, b) that the collider list gives it.
            Host.contacts = touching;
        }
    }
}
