// Stand-in for UnityEngine's 2D colliders and PlatformEffector2D (Unity engine is not available here): world shapes for Physics2D.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        [SerializeField] bool m_UsedByEffector;
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public bool usedByEffector { get { return m_UsedByEffector; } set { m_UsedByEffector = value; } }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        protected Collider2D() { Physics2D.Register(this); }

        // World shape, refreshed by Sync(): kind 0 axis-aligned box, 1 circle, 2 closed polygon, 3 open polyline.
        internal int kind;
        internal Vector2 min, max, c;
        internal float r;
        internal Vector2[] wp = new Vector2[0];
        internal int n;
        // Per-step data set by Physics2D.Simulate.
        internal Rigidbody2D body;
        internal bool oneWay;
        object owner; Vector3 lp, ls; Quaternion lq; Vector2 lo, lk; Vector2[] lpts;

        internal abstract void Shape(Vector3 p, Vector3 s, Quaternion q, bool rot);
        internal virtual Vector2[] Points => null;
        internal virtual Vector2 Key => default;

        internal void Sync()
        {
            Transform t = m_gameObject.m_transform;
            Vector3 p, s; Quaternion q;
            if (t.m_parent == null) { p = t.m_localPosition; s = t.m_localScale; q = t.m_localRotation; }
            else { p = t.position; s = t.lossyScale; q = t.rotation; }
            Vector2[] pts = Points; Vector2 k = Key;
            // Rebuilding is skipped only when pose, offset, Key and the very same points array all
            // match the last Sync; assigning points stores a fresh clone, so any change made
            // through it forces a rebuild.
            if (ReferenceEquals(owner, this) && p.Equals(lp) && s.Equals(ls) && q.Equals(lq) && offset.Equals(lo) && k.Equals(lk) && ReferenceEquals(pts, lpts)) return;
            // A memberwise copy of a collider still has owner set to the original and shares its
            // wp array, so the first Sync on the copy gives it its own array and a full rebuild.
            if (!ReferenceEquals(owner, this)) { owner = this; wp = new Vector2[0]; }
            lp = p; ls = s; lq = q; lo = offset; lk = k; lpts = pts;
            Shape(p, s, q, q.x != 0 || q.y != 0 || q.z != 0);
        }

        internal static Vector2 W(Vector3 p, Vector3 s, Quaternion q, bool rot, Vector2 l)
        {
            Vector3 v = new Vector3(l.x * s.x, l.y * s.y, 0);
            if (rot) v = q * v;
            return new Vector2(p.x + v.x, p.y + v.y);
        }

        internal void SetBox(Vector3 p, Vector3 s, Quaternion q, bool rot, Vector2 size)
        {
            Vector2 o = offset, h = size * 0.5f;
            if (!rot)
            {
                Vector2 a = W(p, s, q, false, o - h), b = W(p, s, q, false, o + h);
                kind = 0; min = new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y)); max = new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
                return;
            }
            Poly(4, true);
            wp[0] = W(p, s, q, true, o + new Vector2(-h.x, -h.y)); wp[1] = W(p, s, q, true, o + new Vector2(h.x, -h.y));
            wp[2] = W(p, s, q, true, o + new Vector2(h.x, h.y)); wp[3] = W(p, s, q, true, o + new Vector2(-h.x, h.y));
            Bound();
        }

        internal void SetPoints(Vector3 p, Vector3 s, Quaternion q, bool rot, Vector2[] pts, bool closed)
        {
            Poly(pts.Length, closed);
            for (int i = 0; i < n; i++) wp[i] = W(p, s, q, rot, offset + pts[i]);
            Bound();
        }

        void Poly(int count, bool closed) { kind = closed ? 2 : 3; n = count; if (wp.Length < count) wp = new Vector2[count]; }

        void Bound()
        {
            if (n == 0) { min = new Vector2(float.MaxValue, float.MaxValue); max = -min; return; }
            min = max = wp[0];
            for (int i = 1; i < n; i++)
            {
                min = new Vector2(Math.Min(min.x, wp[i].x), Math.Min(min.y, wp[i].y));
                max = new Vector2(Math.Max(max.x, wp[i].x), Math.Max(max.y, wp[i].y));
            }
        }

        int Segs => kind == 2 ? (n > 2 ? n : n - 1) : n - 1;

        internal bool OverlapBox(Vector2 a, Vector2 b)
        {
            if (!(min.x < b.x && a.x < max.x && min.y < b.y && a.y < max.y)) return false;
            if (kind == 0) return true;
            if (kind == 1)
            {
                float dx = c.x - Math.Clamp(c.x, a.x, b.x), dy = c.y - Math.Clamp(c.y, a.y, b.y);
                return dx * dx + dy * dy < r * r;
            }
            for (int i = 0, m = Segs; i < m; i++) if (Physics2D.SegBox(wp[i], wp[(i + 1) % n], a, b)) return true;
            return kind == 2 && Inside((a + b) * 0.5f);
        }

        internal bool OverlapCircle(Vector2 p, float rad)
        {
            if (p.x + rad <= min.x || p.x - rad >= max.x || p.y + rad <= min.y || p.y - rad >= max.y) return false;
            if (kind == 0)
            {
                float dx = p.x - Math.Clamp(p.x, min.x, max.x), dy = p.y - Math.Clamp(p.y, min.y, max.y);
                return dx * dx + dy * dy < rad * rad;
            }
            if (kind == 1) return (p - c).sqrMagnitude < (r + rad) * (r + rad);
            for (int i = 0, m = Segs; i < m; i++) if (Physics2D.SegDist2(p, wp[i], wp[(i + 1) % n]) < rad * rad) return true;
            return kind == 2 && Inside(p);
        }

        internal bool Inside(Vector2 p)
        {
            if (kind == 0) return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y;
            if (kind == 1) return (p - c).sqrMagnitude < r * r;
            if (kind == 3) return false;
            bool inside = false;
            for (int i = 0, j = n - 1; i < n; j = i++)
                if ((wp[i].y > p.y) != (wp[j].y > p.y) && p.x < (wp[j].x - wp[i].x) * (p.y - wp[i].y) / (wp[j].y - wp[i].y) + wp[i].x) inside = !inside;
            return inside;
        }

        // Ray from o along unit d up to dist; a ray starting inside hits at 0 with normal -d.
        internal bool Ray(Vector2 o, Vector2 d, float dist, out float t, out Vector2 nrm)
        {
            t = 0; nrm = -d;
            if (Inside(o)) return true;
            float best = float.MaxValue;
            if (kind == 0)
            {
                float t0 = 0, t1 = dist; Vector2 nn = Vector2.zero;
                if (!Slab(o.x, d.x, min.x, max.x, ref t0, ref t1, ref nn, true) || !Slab(o.y, d.y, min.y, max.y, ref t0, ref t1, ref nn, false)) return false;
                t = t0; nrm = nn; return true;
            }
            if (kind == 1)
            {
                Vector2 m = o - c; float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
                if (disc < 0 || b > 0) return false;
                float h = -b - (float)Math.Sqrt(disc);
                if (h < 0 || h > dist) return false;
                t = h; nrm = (o + d * h - c).normalized; return true;
            }
            float L = Math.Min(dist, 1e5f); Vector2 e = o + d * L;
            for (int i = 0, m = Segs; i < m; i++)
            {
                Vector2 a = wp[i], b = wp[(i + 1) % n];
                if (Physics2D.SegSeg(o, e, a, b, out float f) && f * L < best)
                {
                    best = f * L;
                    Vector2 ed = b - a; nrm = new Vector2(-ed.y, ed.x).normalized;
                    if (Vector2.Dot(nrm, d) > 0) nrm = -nrm;
                }
            }
            t = best; return best <= dist;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1, ref Vector2 nn, bool x)
        {
            if (Math.Abs(d) < 1e-9f) return o > lo && o < hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            float sgn = -1;
            if (a > b) { float k = a; a = b; b = k; sgn = 1; }
            if (a > t0) { t0 = a; nn = x ? new Vector2(sgn, 0) : new Vector2(0, sgn); }
            if (b < t1) t1 = b;
            return t0 <= t1;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (!(a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)) return false;
            if (a.kind == 0) return b.OverlapBox(a.min, a.max);
            if (a.kind == 1) return b.OverlapCircle(a.c, a.r);
            if (b.kind == 0) return a.OverlapBox(b.min, b.max);
            if (b.kind == 1) return a.OverlapCircle(b.c, b.r);
            for (int i = 0, m = a.Segs; i < m; i++)
                for (int j = 0, k = b.Segs; j < k; j++)
                    if (Physics2D.SegSeg(a.wp[i], a.wp[(i + 1) % a.n], b.wp[j], b.wp[(j + 1) % b.n], out _)) return true;
            return (a.n > 0 && b.Inside(a.wp[0])) || (b.n > 0 && a.Inside(b.wp[0]));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// Only size is kept in this stub; Unity's BoxCollider2D also has edgeRadius to round the
        /// corners outward, which this box never does.
        /// </summary>
        [SerializeField] Vector2 m_Size = new Vector2(1, 1);
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector2 Key => m_Size;
        internal override void Shape(Vector3 p, Vector3 s, Quaternion q, bool rot) { SetBox(p, s, q, rot, m_Size); }
    }

    // The capsule is treated as its bounding box.
    public class CapsuleCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(0.5f, 1);
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector2 Key => m_Size;
        internal override void Shape(Vector3 p, Vector3 s, Quaternion q, bool rot) { SetBox(p, s, q, rot, m_Size); }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        internal override Vector2 Key => new Vector2(m_Radius, 0);
        internal override void Shape(Vector3 p, Vector3 s, Quaternion q, bool rot)
        {
            kind = 1; c = W(p, s, q, rot, offset); r = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            min = c - new Vector2(r, r); max = c + new Vector2(r, r);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>
        /// One outline only in this stub, unlike Unity's PolygonCollider2D, which can hold several
        /// paths through pathCount and SetPath.
        /// </summary>
        [SerializeField] Vector2[] m_Points = new Vector2[0];
        public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        internal override Vector2[] Points => m_Points;
        internal override void Shape(Vector3 p, Vector3 s, Quaternion q, bool rot) { SetPoints(p, s, q, rot, m_Points, true); }
    }

    public class EdgeCollider2D : Collider2D
    {
        /// <summary>
        /// This edge has no thickness in this stub; Unity's EdgeCollider2D also has edgeRadius,
        /// which widens the line into a rounded strip.
        /// </summary>
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        internal override Vector2[] Points => m_Points;
        internal override void Shape(Vector3 p, Vector3 s, Quaternion q, bool rot) { SetPoints(p, s, q, rot, m_Points, false); }
    }

    // One-way platform: a collider with usedByEffector blocks only bodies coming from above.
    public class PlatformEffector2D : Behaviour
    {
        [SerializeField] float m_SurfaceArc = 180;
        public float surfaceArc { get { return m_SurfaceArc; } set { m_SurfaceArc = value; } }
    }
}
