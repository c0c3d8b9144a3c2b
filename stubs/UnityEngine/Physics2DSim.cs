// Stand-in for UnityEngine's Physics2D simulation step (Unity engine is not available here): bodies, contacts, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        sealed class PairEq : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider2D, Collider2D) x) => RuntimeHelpers.GetHashCode(x.Item1) * 31 + RuntimeHelpers.GetHashCode(x.Item2);
        }
        // Value: the two colliders' bodies when the pair was seen.
        static Dictionary<(Collider2D, Collider2D), (Rigidbody2D, Rigidbody2D)> s_Trig = New(), s_TrigPrev = New(), s_Col = New(), s_ColPrev = New();
        static Dictionary<(Collider2D, Collider2D), (Rigidbody2D, Rigidbody2D)> New() => new Dictionary<(Collider2D, Collider2D), (Rigidbody2D, Rigidbody2D)>(new PairEq());

        static readonly List<Collider2D> s_Live = new List<Collider2D>(), s_Block = new List<Collider2D>(), s_Cand = new List<Collider2D>();
        static readonly List<bool> s_Ign = new List<bool>();
        static readonly Dictionary<Rigidbody2D, List<Collider2D>> s_BodyCols = new Dictionary<Rigidbody2D, List<Collider2D>>(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Friction is a fixed 0.4, applied only to the x velocity of a grounded body, and nothing
        /// bounces; Unity takes friction and bounciness from the colliders' PhysicsMaterial2D.
        /// </summary>
        const float Skin = 0.02f, Friction = 0.4f;

        // Forget every collider, body and contact (Engine.Reset, for tests).
        internal static void Reset()
        {
            s_Colliders.Clear(); s_Bodies.Clear(); s_New.Clear(); s_BodyCols.Clear();
            foreach (var l in s_Layers) l.Clear();
            s_Trig.Clear(); s_TrigPrev.Clear(); s_Col.Clear(); s_ColPrev.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        static bool LiveBody(Rigidbody2D b) => !b.m_destroyed && b.m_gameObject != null && !b.m_gameObject.m_asset && b.m_gameObject.activeInHierarchy;

        // One fixed step: move bodies, then raise trigger and collision messages. Engine calls this after FixedUpdate.
        public static bool Simulate(float step)
        {
            if (step <= 0) return false;
            s_Colliders.RemoveAll(c => c.m_destroyed);
            s_Bodies.RemoveAll(b => b.m_destroyed);
            foreach (var l in s_Layers) l.Clear();
            s_New.Clear();
            foreach (var c in s_Colliders) if (c.m_gameObject != null && !c.m_gameObject.m_asset) s_Layers[c.m_gameObject.layer & 31].Add(c);
            s_Live.Clear(); s_Block.Clear();
            s_BodyCols.Clear();
            for (int i = 0; i < s_Colliders.Count; i++)
            {
                Collider2D c = s_Colliders[i];
                // The simulation ignores layers, so every live collider takes part, whereas Unity
                // skips pairs that are turned off in the layer collision matrix.
                if (!Live(c, -1)) continue;
                c.Sync();
                Rigidbody2D b = c.GetComponentInParent<Rigidbody2D>();
                c.body = b;
                var e = c.usedByEffector ? c.GetComponent<PlatformEffector2D>() : null;
                c.oneWay = e != null && e.enabled;
                s_Live.Add(c);
                if (b != null)
                {
                    if (!s_BodyCols.TryGetValue(b, out var l)) s_BodyCols[b] = l = new List<Collider2D>();
                    l.Add(c);
                }
                // Only colliders without a dynamic body block movement, so two dynamic bodies pass
                // through each other and raise no collision messages for each other, unlike in
                // Unity.
                if (!c.isTrigger && (b == null || b.bodyType != RigidbodyType2D.Dynamic)) s_Block.Add(c);
            }
            for (int i = 0; i < s_Bodies.Count; i++)
            {
                Rigidbody2D b = s_Bodies[i];
                if (!LiveBody(b) || b.bodyType == RigidbodyType2D.Static) continue;
                s_BodyCols.TryGetValue(b, out var cols);
                if (b.bodyType == RigidbodyType2D.Kinematic) { if (b.v.x != 0 || b.v.y != 0) Move(b, b.v * step, cols); }
                else StepBody(b, cols, step);
            }
            Contacts();
            Diff(s_TrigPrev, s_Trig, true);
            Diff(s_ColPrev, s_Col, false);
            (s_TrigPrev, s_Trig) = (s_Trig, s_TrigPrev);
            (s_ColPrev, s_Col) = (s_Col, s_ColPrev);
            return true;
        }

        /// <summary>
        /// Only the position changes; this stub never rotates a body, where Unity turns dynamic
        /// bodies unless their rotation is frozen.
        /// </summary>
        static void Move(Rigidbody2D b, Vector2 d, List<Collider2D> cols)
        {
            Transform t = b.transform; Vector3 p = t.position;
            t.position = new Vector3(p.x + d.x, p.y + d.y, p.z);
            if (cols != null) foreach (var c in cols) c.Sync();
        }

        static bool Free(Vector2 a, Vector2 z, bool oneWays)
        {
            for (int i = 0; i < s_Cand.Count; i++)
            {
                if (s_Ign[i] || (s_Cand[i].oneWay && !oneWays)) continue;
                if (s_Cand[i].OverlapBox(a, z)) return false;
            }
            return true;
        }

        // Largest fraction of d that the box can move without entering a blocker.
        static float Bisect(Vector2 a, Vector2 z, Vector2 d, bool oneWays)
        {
            float lo = 0, hi = 1;
            for (int k = 0; k < 12; k++) { float m = (lo + hi) * 0.5f; if (Free(a + d * m, z + d * m, oneWays)) lo = m; else hi = m; }
            return lo;
        }

        static void StepBody(Rigidbody2D b, List<Collider2D> cols, float dt)
        {
            Vector2 g = gravity * b.gravityScale;
            // No drag is applied here, unlike Unity, which slows bodies by their drag.
            Vector2 v = b.v + (g + b.force / b.mass) * dt;
            b.force = Vector2.zero;
            Vector2 a = new Vector2(float.MaxValue, float.MaxValue), z = -a;
            bool any = false;
            if (cols != null)
                foreach (var c in cols)
                    if (!c.isTrigger) { any = true; a = new Vector2(Math.Min(a.x, c.min.x), Math.Min(a.y, c.min.y)); z = new Vector2(Math.Max(z.x, c.max.x), Math.Max(z.y, c.max.y)); }
            Vector2 d = v * dt;
            if (!any) { b.v = v; Move(b, d, cols); return; }
            Vector2 start = a;
            float lift = Math.Min(0.5f, (z.y - a.y) * 0.5f), stepUp = Math.Abs(d.x) + 0.01f;
            Vector2 ex = new Vector2(Math.Abs(d.x) + 0.6f, Math.Abs(d.y) + lift + stepUp + Skin);
            s_Cand.Clear(); s_Ign.Clear();
            foreach (var c in s_Block)
                if (!ReferenceEquals(c.body, b) && c.max.x > a.x - ex.x && c.min.x < z.x + ex.x && c.max.y > a.y - ex.y && c.min.y < z.y + ex.y) { s_Cand.Add(c); s_Ign.Add(false); }
            bool grounded = false;
            if (!Free(a, z, false))
            {
                // Pushed into a solid (e.g. moved by its transform): lift out, else step aside, else pass through it.
                Vector2 fix = Vector2.zero; bool found = false;
                for (int k = 1; k <= 8 && !found; k++)
                    if (Free(a + new Vector2(0, lift * k / 8), z + new Vector2(0, lift * k / 8), false))
                    {
                        float lo = lift * (k - 1) / 8, hi = lift * k / 8;
                        for (int j = 0; j < 10; j++) { float m = (lo + hi) * 0.5f; if (Free(a + new Vector2(0, m), z + new Vector2(0, m), false)) hi = m; else lo = m; }
                        fix = new Vector2(0, hi); found = true;
                    }
                for (int k = 1; k <= 16 && !found; k++)
                {
                    float sx = (k % 2 == 0 ? -0.5f : 0.5f) * ((k + 1) / 2) / 8;
                    if (Free(a + new Vector2(sx, 0), z + new Vector2(sx, 0), false)) { fix = new Vector2(sx, 0); found = true; }
                }
                a += fix; z += fix;
                if (fix.y > 0) { grounded = true; if (v.y < 0) v.y = 0; }
            }
            for (int i = 0; i < s_Cand.Count; i++) s_Ign[i] = s_Cand[i].OverlapBox(a, z);
            if (d.x != 0)
            {
                Vector2 dx = new Vector2(d.x, 0);
                if (Free(a + dx, z + dx, true)) { a += dx; z += dx; }
                else
                {
                    bool done = false;
                    // A blocked sideways move tries to climb up to stepUp (the horizontal move
                    // plus 0.01) in four tries; Unity has no such step-up.
                    for (int k = 1; k <= 4 && !done; k++)
                    {
                        Vector2 up = dx + new Vector2(0, stepUp * k / 4);
                        if (Free(a + up, z + up, true)) { a += up; z += up; done = grounded = true; }
                    }
                    if (!done && Free(a + dx, z + dx, false)) { a += dx; z += dx; done = true; }
                    if (!done) { float f = Bisect(a, z, dx, true); a += dx * f; z += dx * f; v.x = 0; }
                }
            }
            if (d.y != 0)
            {
                for (int i = 0; i < s_Cand.Count; i++) if (s_Cand[i].oneWay) s_Ign[i] = s_Cand[i].OverlapBox(a, z);
                Vector2 dy = new Vector2(0, d.y);
                if (Free(a + dy, z + dy, d.y < 0)) { a += dy; z += dy; }
                else { float f = Bisect(a, z, dy, d.y < 0); a += dy * f; z += dy * f; if (d.y < 0) grounded = true; v.y = 0; }
            }
            if (grounded && v.x != 0)
            {
                float dv = Friction * Math.Abs(g.y) * dt;
                v.x = Math.Abs(v.x) <= dv ? 0 : v.x - Math.Sign(v.x) * dv;
            }
            b.v = v;
            Move(b, a - start, cols);
            // Contacts of this body for OnCollision*2D (candidates still describe its surroundings).
            foreach (var s in cols)
            {
                if (s.isTrigger) continue;
                for (int i = 0; i < s_Cand.Count; i++)
                {
                    Collider2D c = s_Cand[i];
                    bool touch = c.oneWay
                        ? v.y <= 0 && !c.OverlapBox(s.min, s.max) && c.OverlapBox(new Vector2(s.min.x, s.min.y - Skin), new Vector2(s.max.x, s.min.y + 1e-4f))
                        : c.OverlapBox(s.min - new Vector2(Skin, Skin), s.max + new Vector2(Skin, Skin));
                    if (touch) s_Col[(s, c)] = (b, c.body);
                }
            }
        }

        // Trigger pairs: a trigger and another collider overlap, and at least one of them has a body.
        static void Contacts()
        {
            foreach (var kv in s_BodyCols)
            {
                if (!LiveBody(kv.Key) || kv.Key.bodyType == RigidbodyType2D.Static) continue;
                foreach (var a in kv.Value)
                    for (int i = 0; i < s_Live.Count; i++)
                    {
                        Collider2D c = s_Live[i];
                        if (!(a.isTrigger || c.isTrigger) || ReferenceEquals(c.body, a.body)) continue;
                        if (c.body != null && s_Trig.ContainsKey((c, a))) continue;
                        if (Collider2D.Overlap(a, c)) s_Trig[(a, c)] = (a.body, c.body);
                    }
            }
        }

        static void Diff(Dictionary<(Collider2D, Collider2D), (Rigidbody2D, Rigidbody2D)> prev, Dictionary<(Collider2D, Collider2D), (Rigidbody2D, Rigidbody2D)> cur, bool trig)
        {
            string kind = trig ? "OnTrigger" : "OnCollision";
            foreach (var kv in prev)
                if (!cur.ContainsKey(kv.Key)) Send(kv.Key, kv.Value, kind + "Exit2D", trig);
            foreach (var kv in cur)
                Send(kv.Key, kv.Value, kind + (prev.ContainsKey(kv.Key) ? "Stay2D" : "Enter2D"), trig);
            prev.Clear();
        }

        static void Send((Collider2D, Collider2D) p, (Rigidbody2D, Rigidbody2D) b, string msg, bool trig)
        {
            To(p.Item1, b.Item1, msg, trig ? p.Item2 : new Collision2D(p.Item2, p.Item1, b.Item2));
            To(p.Item2, b.Item2, msg, trig ? p.Item1 : new Collision2D(p.Item1, p.Item2, b.Item1));
        }

        // Messages go to the collider's object and, when it differs, to its body's object.
        static void To(Collider2D self, Rigidbody2D body, string msg, object arg)
        {
            GameObject g = self.m_gameObject;
            if (g != null) g.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && !ReferenceEquals(body.m_gameObject, g) && body.m_gameObject != null) body.m_gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
