// Stand-in for the Unity engine: 2D trigger contacts and ray casts over the 2D colliders' bounds (no physics engine: nothing is pushed or bounced).
using System.Collections.Generic;

namespace UnityEngine.Runtime
{
    internal static class Contacts2D
    {
        static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear() { s_touching.Clear(); }

        internal static List<Collider2D> Live()
        {
            var l = new List<Collider2D>();
            foreach (var go in World.Snapshot())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components) if (c is Collider2D col && col.m_enabled && !col.destroyed) l.Add(col);
            }
            return l;
        }

        // Two colliders touch when their shapes overlap (circles by their radius, other shapes by their 2D bounds).
        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            var ca = a as CircleCollider2D; var cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                float r = ba.extents.x + bb.extents.x;
                return ((Vector2)ba.center - (Vector2)bb.center).sqrMagnitude <= r * r;
            }
            if (ca != null || cb != null)
            {
                var circle = ca != null ? ba : bb; var box = ca != null ? bb : ba;
                var p = new Vector2(Mathf.Clamp(circle.center.x, box.min.x, box.max.x), Mathf.Clamp(circle.center.y, box.min.y, box.max.y));
                return (p - (Vector2)circle.center).sqrMagnitude <= circle.extents.x * circle.extents.x;
            }
            return ba.min.x <= bb.max.x && bb.min.x <= ba.max.x && ba.min.y <= bb.max.y && bb.min.y <= ba.max.y;
        }

        // After each fixed step: OnTriggerEnter2D on the first step two colliders touch (one a trigger, one with a Rigidbody2D),
        // OnTriggerStay2D on the later ones, OnTriggerExit2D when they part or one is gone; to every component of each side.
        internal static void Step()
        {
            var cols = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;     // colliders of one body never meet
                    if (!Overlap(a, b)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                }
            var before = s_touching;
            s_touching = now;
            foreach (var p in before)
                if (!now.Contains(p)) Tell(p, "OnTriggerExit2D");
            foreach (var p in now)
            {
                if (p.Item1.destroyed || p.Item2.destroyed) continue;
                Tell(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
        }

        static void Tell((Collider2D, Collider2D) p, string message)
        {
            var (a, b) = p;
            if (!a.destroyed && a.gameObject != null && !a.gameObject.destroyed) Messages.Send(new[] { a.gameObject }, message, b, SendMessageOptions.DontRequireReceiver);
            if (!b.destroyed && b.gameObject != null && !b.gameObject.destroyed) Messages.Send(new[] { b.gameObject }, message, a, SendMessageOptions.DontRequireReceiver);
        }

        // The nearest collider on the mask's layers whose bounds the segment from origin meets.
        internal static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = default(RaycastHit2D);
            var d = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                float t0 = 0f, t1 = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref t0, ref t1)) continue;
                if (t0 < best)
                {
                    best = t0;
                    hit = new RaycastHit2D { collider = c };
                }
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Mathf.Abs(d) < 1e-8f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) { var x = a; a = b; b = x; }
            t0 = Mathf.Max(t0, a); t1 = Mathf.Min(t1, b);
            return t0 <= t1;
        }
    }
}
