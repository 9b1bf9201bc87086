// Stand-in for UnityEngine.Collider2D: world-space box or circle shape used by Physics2D.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual bool IsCircle => false;

        internal virtual Vector2 LocalSize => Vector2.one;

        /// <summary>
        /// The offset is scaled by lossyScale but never rotated, and HalfExtents is always
        /// axis-aligned, so a rotated object's collider keeps its unrotated shape here, unlike
        /// Unity, where the box and its offset turn with the transform's rotation.
        /// </summary>
        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        internal Vector2 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                if (IsCircle)
                {
                    float r = Radius;
                    return new Vector2(r, r);
                }
                return new Vector2(Math.Abs(LocalSize.x * s.x) / 2f, Math.Abs(LocalSize.y * s.y) / 2f);
            }
        }

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return LocalSize.x / 2f * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool OverlapPoint(Vector2 point)
        {
            Vector2 d = point - WorldCenter;
            if (IsCircle)
            {
                return d.sqrMagnitude <= Radius * Radius;
            }
            Vector2 h = HalfExtents;
            return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
        }

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            const float slop = 1e-4f;
            if (a.IsCircle && b.IsCircle)
            {
                float r = a.Radius + b.Radius + slop;
                return (a.WorldCenter - b.WorldCenter).sqrMagnitude <= r * r;
            }
            if (a.IsCircle || b.IsCircle)
            {
                Collider2D circle = a.IsCircle ? a : b, box = a.IsCircle ? b : a;
                Vector2 c = circle.WorldCenter, bc = box.WorldCenter, h = box.HalfExtents;
                var closest = new Vector2(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y));
                float r = circle.Radius + slop;
                return (c - closest).sqrMagnitude <= r * r;
            }
            Vector2 d = a.WorldCenter - b.WorldCenter, ha = a.HalfExtents, hb = b.HalfExtents;
            return Math.Abs(d.x) <= ha.x + hb.x + slop && Math.Abs(d.y) <= ha.y + hb.y + slop;
        }
    }
}
