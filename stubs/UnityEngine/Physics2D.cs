// Stand-in for UnityEngine's Physics2D queries, RaycastHit2D and Collision2D (Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        Collider2D m_Collider; Vector2 m_Point, m_Normal; float m_Distance;
        internal RaycastHit2D(Collider2D c, Vector2 p, Vector2 n, float d) { m_Collider = c; m_Point = p; m_Normal = n; m_Distance = d; }
        public Collider2D collider => m_Collider;
        public Vector2 point => m_Point;
        public Vector2 normal => m_Normal;
        public float distance => m_Distance;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other, Collider2D self, Rigidbody2D otherBody) { collider = other; otherCollider = self; rigidbody = otherBody; }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Rigidbody2D rigidbody { get; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public static partial class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        // Queries scan the colliders by layer; the buckets are rebuilt each step, newer colliders wait in s_New.
        static readonly List<Collider2D>[] s_Layers = Enumerable.Range(0, 32).Select(_ => new List<Collider2D>()).ToArray();
        static readonly List<Collider2D> s_New = new List<Collider2D>();
        internal static void Register(Collider2D c) { s_Colliders.Add(c); s_New.Add(c); }
        internal static void Register(Rigidbody2D b) => s_Bodies.Add(b);

        static bool Live(Collider2D c, int mask)
        {
            GameObject g = c.m_gameObject;
            return (object)g != null && ((mask >> g.layer) & 1) != 0 && c.m_enabled && !c.m_destroyed && !g.m_asset && g.activeInHierarchy;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(0, origin, Vector2.zero, direction, distance, layerMask, null);

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
            => Cast(0, start, Vector2.zero, end - start, (end - start).magnitude, layerMask, null);

        // The angle is ignored: boxes are cast axis-aligned.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(1, origin, size * 0.5f, direction, distance, layerMask, null);

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var l = new List<RaycastHit2D>();
            Cast(1, origin, size * 0.5f, direction, distance, layerMask, l);
            return l.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Cast(2, origin, new Vector2(radius, radius), direction, distance, layerMask, null);

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var l = new List<RaycastHit2D>();
            Cast(2, origin, new Vector2(radius, radius), direction, distance, layerMask, l);
            return l.OrderBy(h => h.distance).ToArray();
        }

        // shape 0 ray, 1 box (h = half size), 2 circle (h.x = radius). A zero direction or distance is an overlap test.
        static RaycastHit2D Cast(int shape, Vector2 o, Vector2 h, Vector2 dir, float dist, int mask, List<RaycastHit2D> all)
        {
            Vector2 d = dir.normalized;
            // Casts longer than 1e5 units, infinite ones included, are cut to 1e5 in this stub, so
            // nothing farther away is hit; Unity casts the full distance.
            float L = d.sqrMagnitude > 0 && dist > 0 ? Math.Min(dist, 1e5f) : 0;
            Vector2 e = o + d * L, ext = new Vector2(Math.Abs(h.x), Math.Abs(h.y));
            Vector2 qmin = new Vector2(Math.Min(o.x, e.x), Math.Min(o.y, e.y)) - ext, qmax = new Vector2(Math.Max(o.x, e.x), Math.Max(o.y, e.y)) + ext;
            RaycastHit2D best = default; float bt = float.MaxValue;
            for (int li = 0; li <= 32; li++)
            {
                if (li < 32 && ((mask >> li) & 1) == 0) continue;
                List<Collider2D> list = li < 32 ? s_Layers[li] : s_New;
                for (int i = 0; i < list.Count; i++)
                {
                    Collider2D c = list[i];
                    if (!Live(c, mask) || (li < 32 && c.m_gameObject.layer != li)) continue;
                    c.Sync();
                    if (c.max.x < qmin.x || c.min.x > qmax.x || c.max.y < qmin.y || c.min.y > qmax.y) continue;
                    // For box and circle casts the normal stays the reverse of the cast direction
                    // in this stub, whereas Unity reports the surface normal at the contact.
                    float t = 0; Vector2 n = -d;
                    if (shape == 0) { if (L == 0 ? !c.Inside(o) : !c.Ray(o, d, L, out t, out n)) continue; }
                    else if (!Sweep(c, shape, o, ext, d, L, out t)) continue;
                    Vector2 at = o + d * t;
                    // A shape-cast point here is the swept shape's center at the hit, clamped into
                    // the collider's bounds; Unity gives the contact point on the collider's
                    // surface.
                    Vector2 p = shape == 0 ? at : new Vector2(Math.Clamp(at.x, c.min.x, c.max.x), Math.Clamp(at.y, c.min.y, c.max.y));
                    var hit = new RaycastHit2D(c, p, n, t);
                    if (all != null) all.Add(hit);
                    else if (t < bt) { bt = t; best = hit; }
                }
            }
            return best;
        }

        static bool Touch(Collider2D c, int shape, Vector2 p, Vector2 h) => shape == 1 ? c.OverlapBox(p - h, p + h) : c.OverlapCircle(p, h.x);

        // Sampled sweep, refined by bisection.
        static bool Sweep(Collider2D c, int shape, Vector2 o, Vector2 h, Vector2 d, float L, out float t)
        {
            t = 0;
            if (Touch(c, shape, o, h)) return true;
            if (L <= 0) return false;
            float step = Math.Max(Math.Max(Math.Min(h.x, h.y), L / 256f), 1e-3f), prev = 0;
            for (float s = step; ; s += step)
            {
                float cur = Math.Min(s, L);
                if (Touch(c, shape, o + d * cur, h))
                {
                    for (int k = 0; k < 10; k++) { float m = (prev + cur) * 0.5f; if (Touch(c, shape, o + d * m, h)) cur = m; else prev = m; }
                    t = cur; return true;
                }
                if (cur >= L) return false;
                prev = cur;
            }
        }

        internal static bool SegBox(Vector2 p0, Vector2 p1, Vector2 a, Vector2 b)
        {
            float t0 = 0, t1 = 1; Vector2 d = p1 - p0;
            return Clip(-d.x, p0.x - a.x, ref t0, ref t1) && Clip(d.x, b.x - p0.x, ref t0, ref t1)
                && Clip(-d.y, p0.y - a.y, ref t0, ref t1) && Clip(d.y, b.y - p0.y, ref t0, ref t1) && t0 < t1;
        }

        static bool Clip(float p, float q, ref float t0, ref float t1)
        {
            if (p == 0) return q > 0;
            float r = q / p;
            if (p < 0) { if (r > t1) return false; if (r > t0) t0 = r; }
            else { if (r < t0) return false; if (r < t1) t1 = r; }
            return true;
        }

        internal static float SegDist2(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a; float l = ab.sqrMagnitude;
            float t = l > 0 ? Math.Clamp(Vector2.Dot(p - a, ab) / l, 0, 1) : 0;
            return (a + ab * t - p).sqrMagnitude;
        }

        // Segment p0-p1 against a-b; f is the fraction along p0-p1.
        internal static bool SegSeg(Vector2 p0, Vector2 p1, Vector2 a, Vector2 b, out float f)
        {
            f = 0;
            Vector2 r = p1 - p0, s = b - a;
            float den = r.x * s.y - r.y * s.x;
            if (Math.Abs(den) < 1e-12f) return false;
            Vector2 w = a - p0;
            float t = (w.x * s.y - w.y * s.x) / den, u = (w.x * r.y - w.y * r.x) / den;
            if (t < 0 || t > 1 || u < 0 || u > 1) return false;
            f = t; return true;
        }
    }
}
