// Stands in for the Unity engine: plain box physics with no rotation, and trigger and collision contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
    }

    /// <summary>A box: size and offset are set by the host.</summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// The box ignores the transform's scale and rotation, which Unity's box colliders apply.
        /// </summary>
        internal Vector2 Min => (Vector2)transform.position + offset - size / 2;
        internal Vector2 Max => (Vector2)transform.position + offset + size / 2;
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Vector2 ClosestPoint(Vector2 position)
            => new Vector2(Mathf.Clamp(position.x, Min.x, Max.x), Mathf.Clamp(position.y, Min.y, Max.y));

        /// <summary>How far the boxes reach into each other on each axis (negative: apart).</summary>
        internal Vector2 Overlap(Collider2D other)
            => new Vector2(Math.Min(Max.x, other.Max.x) - Math.Max(Min.x, other.Min.x), Math.Min(Max.y, other.Max.y) - Math.Max(Min.y, other.Min.y));
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        const float Touch = 0.01f;
        static HashSet<(Collider2D, Collider2D)> s_contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
            => Host.Find<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPoint(point) - point).magnitude <= radius).ToArray();

        /// <summary>Moves the bodies, pushes dynamic ones out of solid boxes, then sends the contacts that start or end.</summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Host.Find<Collider2D>();
            Rigidbody2D[] bodies = colliders.Select(c => c.Body).ToArray();
            bool[] dynamic = bodies.Select(b => b && b.bodyType == RigidbodyType2D.Dynamic).ToArray();
            foreach (Rigidbody2D body in Host.Find<Rigidbody2D>())
            {
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity.y -= 9.81f * body.gravityScale * dt;
                }
                if (body.bodyType != RigidbodyType2D.Static)
                {
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = 0; j < colliders.Count && dynamic[i] && !colliders[i].isTrigger; j++)
                {
                    Collider2D c = colliders[i], solid = colliders[j];
                    Vector2 overlap = c.Overlap(solid);
                    if (dynamic[j] || solid.isTrigger || overlap.x <= 0 || overlap.y <= 0)
                    {
                        continue;
                    }
                    Vector2 away = (Vector2)(c.transform.position - solid.transform.position);
                    // The body is pushed out along the axis of smaller overlap and its speed on
                    // that axis is zeroed, with no mass, friction or bounce as in Unity's solver.
                    if (overlap.x < overlap.y)
                    {
                        bodies[i].transform.position += new Vector3(away.x < 0 ? -overlap.x : overlap.x, 0, 0);
                        bodies[i].velocity.x = 0;
                    }
                    else
                    {
                        bodies[i].transform.position += new Vector3(0, away.y < 0 ? -overlap.y : overlap.y, 0);
                        bodies[i].velocity.y = 0;
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Contacts between two non-trigger colliders are reported whatever the body
                    // types, while Unity by default reports none between kinematic and static or
                    // kinematic bodies.
                    if (a.gameObject != b.gameObject && (bodies[i] || bodies[j]) && bodies[i] != bodies[j])
                    {
                        Vector2 overlap = a.Overlap(b);
                        if (overlap.x >= -Touch && overlap.y >= -Touch)
                        {
                            now.Add(a.m_id < b.m_id ? (a, b) : (b, a));
                        }
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !s_contacts.Contains(p)).ToList())
            {
                Contact(a, b, "Enter");
            }
            foreach ((Collider2D a, Collider2D b) in s_contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList())
            {
                Contact(a, b, "Exit");
            }
            s_contacts = now;
        }

        static void Contact(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                foreach (MonoBehaviour m in self.gameObject.m_components.OfType<MonoBehaviour>().ToList())
                {
                    if (trigger)
                    {
                        Host.Send(m, "OnTrigger" + phase + "2D", other);
                    }
                    else
                    {
                        Host.Send(m, "OnCollision" + phase + "2D", new Collision2D { collider = other });
                    }
                }
            }
        }
    }
}
