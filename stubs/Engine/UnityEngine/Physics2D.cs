// Stand-in for UnityEngine.Physics2D: point queries and the fixed-step body/contact simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static readonly Vector2 gravity = new Vector2(0, -9.81f);

        private static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (Component c in Runtime.ActiveComponents())
            {
                if (c is Collider2D col && !col.destroyed && col.enabledFlag && col.owner.activeInHierarchy)
                {
                    list.Add(col);
                }
            }
            return list;
        }

        public static Collider2D OverlapPoint(Vector2 point) => ActiveColliders().Find(c => c.OverlapPoint(point));

        public static Collider2D[] OverlapPointAll(Vector2 point) => ActiveColliders().FindAll(c => c.OverlapPoint(point)).ToArray();

        /// <summary>
        /// The direction is ignored, and only the origin point is tested. Unity casts along the
        /// direction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D(OverlapPoint(origin));

        internal static void ClearContacts() => contacts.Clear();

        private static bool IsDynamic(Rigidbody2D body) => body != null && !body.isKinematic;

        internal static void Simulate(float dt)
        {
            foreach (Component c in Runtime.ActiveComponents())
            {
                if (c is Rigidbody2D body && !body.destroyed && body.simulated)
                {
                    body.Integrate(dt);
                }
            }
            List<Collider2D> cols = ActiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var started = new List<(Collider2D a, Collider2D b, bool trigger)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == (object)rb || (ra != null && !ra.simulated) || (rb != null && !rb.simulated))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if ((!trigger && !IsDynamic(ra) && !IsDynamic(rb)) || !Collider2D.Overlaps(a, b))
                    {
                        continue;
                    }
                    if (!trigger)
                    {
                        Land(a, ra, b);
                        Land(b, rb, a);
                    }
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)))
                    {
                        started.Add((a, b, trigger));
                    }
                }
            }
            contacts = now;
            // Only Enter messages are sent. Unlike Unity, no Stay or Exit messages are ever sent
            // to triggers or collisions.
            foreach ((Collider2D a, Collider2D b, bool trigger) in started)
            {
                if (trigger)
                {
                    SendTo(a, "OnTriggerEnter2D", b);
                    SendTo(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendTo(a, "OnCollisionEnter2D", new Collision2D(b, a));
                    SendTo(b, "OnCollisionEnter2D", new Collision2D(a, b));
                }
            }
        }

        /// <summary>
        /// Unlike Unity's solver, a contact is resolved only by lifting a falling dynamic body onto
        /// the other collider's top and zeroing its vertical speed, with no sideways push or
        /// bounce.
        /// </summary>
        private static void Land(Collider2D self, Rigidbody2D body, Collider2D other)
        {
            if (!IsDynamic(body) || body.velocity.y > 0f || self.WorldCenter.y < other.WorldCenter.y)
            {
                return;
            }
            float lift = other.WorldCenter.y + other.HalfExtents.y - (self.WorldCenter.y - self.HalfExtents.y);
            if (lift > 0f)
            {
                body.transform.position += new Vector3(0, lift, 0);
            }
            body.velocity = new Vector2(body.velocity.x, 0f);
        }

        private static void SendTo(Collider2D target, string message, object arg)
        {
            if (Object.IsNull(target))
            {
                return;
            }
            foreach (Component c in target.owner.components.ToArray())
            {
                if (!c.destroyed)
                {
                    Messages.Send(c, message, arg);
                }
            }
        }
    }
}
