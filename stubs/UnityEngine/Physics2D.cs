// Stand-in for Unity's 2D physics, plain and axis-aligned: bodies with gravity and forces (mass 1),
// push-out from static solid colliders, enter/stay/exit messages, line and circle queries and the
// layer collision matrix. No rotation, friction or bounce.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every body acts as dynamic here. Unity's Rigidbody2D also has mass, body type and constraint
    /// settings, and this stub has none of them.
    /// </summary>
    public class Rigidbody2D : Component
    {
        Vector2 v;
        internal Vector2 force;
        internal bool sleeping;
        public float gravityScale { get; set; } = 1;
        public float drag { get; set; }
        public Vector2 velocity { get { return v; } set { v = value; sleeping = false; } }
        public void AddForce(Vector2 f) { force += f; sleeping = false; }
        /// <summary>
        /// The position is ignored, so no torque results. Unity's AddForceAtPosition also spins the
        /// body when the point is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position) { AddForce(f); }
        public void Sleep() { sleeping = true; v = Vector2.zero; force = Vector2.zero; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal Rigidbody2D body;
        internal Vector2 min, max;
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        // Refreshes the world bounds.
        internal abstract void Measure();
        // Where the segment from p to q first meets the shape, as a fraction of its length.
        internal abstract float Hit(Vector2 p, Vector2 q);
        internal virtual bool Overlaps(Collider2D other)
        {
            if (other is EdgeCollider2D) return other.Overlaps(this);
            if (this is CircleCollider2D a && other is CircleCollider2D b)
                return Vector2.Distance(a.Center, b.Center) <= a.Radius + b.Radius + Physics2D.Touch;
            return Physics2D.Near(min, max, other.min, other.max, Physics2D.Touch);
        }
        internal virtual bool OverlapsCircle(Vector2 c, float r)
        {
            Vector2 near = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
            return Vector2.Distance(near, c) <= r;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override void Measure()
        {
            // The half extents are not rotated, so the box stays axis-aligned whatever the
            // transform's angle. Unity's BoxCollider2D turns with its transform.
            Vector2 c = Center, s = Scale, h = new Vector2(size.x * s.x / 2, size.y * s.y / 2);
            min = c - h;
            max = c + h;
        }
        internal override float Hit(Vector2 p, Vector2 q) { return Physics2D.HitBox(p, q, min, max); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float Radius { get { Vector2 s = Scale; return radius * Math.Max(s.x, s.y); } }
        internal override void Measure()
        {
            Vector2 c = Center, h = new Vector2(Radius, Radius);
            min = c - h;
            max = c + h;
        }
        internal override float Hit(Vector2 p, Vector2 q)
        {
            Vector2 c = Center, d = q - p, f = p - c;
            float r = Radius, a = Vector2.Dot(d, d), b = 2 * Vector2.Dot(f, d), k = Vector2.Dot(f, f) - r * r;
            if (k <= 0) return 0;
            float disc = b * b - 4 * a * k;
            if (disc < 0 || a == 0) return -1;
            float t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
            return t >= 0 && t <= 1 ? t : -1;
        }
        internal override bool OverlapsCircle(Vector2 c, float r) { return Vector2.Distance(Center, c) <= Radius + r; }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal Vector2[] world = new Vector2[0];
        internal override void Measure()
        {
            world = Array.ConvertAll(points, p => (Vector2)transform.TransformPoint(p + offset));
            min = max = world.Length > 0 ? world[0] : Center;
            foreach (Vector2 w in world)
            {
                min = new Vector2(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
                max = new Vector2(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
            }
        }
        internal override float Hit(Vector2 p, Vector2 q)
        {
            float best = -1;
            for (int i = 0; i + 1 < world.Length; i++)
            {
                float t = Physics2D.HitSegment(p, q, world[i], world[i + 1]);
                if (t >= 0 && (best < 0 || t < best)) best = t;
            }
            return best;
        }
        internal override bool Overlaps(Collider2D other)
        {
            if (other is EdgeCollider2D) return false;
            for (int i = 0; i + 1 < world.Length; i++)
            {
                Vector2 a = world[i], b = world[i + 1];
                if (other is CircleCollider2D c ? c.Hit(a, b) >= 0 || c.Hit(b, a) >= 0
                    : Physics2D.HitBox(a, b, other.min - Vector2.one * Physics2D.Touch, other.max + Vector2.one * Physics2D.Touch) >= 0)
                    return true;
            }
            return false;
        }
        internal override bool OverlapsCircle(Vector2 c, float r)
        {
            for (int i = 0; i + 1 < world.Length; i++)
            {
                Vector2 a = world[i], d = world[i + 1] - a;
                float t = d.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(c - a, d) / d.sqrMagnitude);
                if (Vector2.Distance(a + d * t, c) <= r) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// This carries only the two colliders. Unity's Collision2D also gives contact points, relative
    /// velocity and the rigidbodies.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>
    /// No normal or distance is reported, unlike Unity's RaycastHit2D.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float fraction { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        internal const float Touch = 0.01f;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer2 < 0) return;
            ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers[layer1, layer2]; }
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) ignoredPairs.Add(Pair(a, b));
            else ignoredPairs.Remove(Pair(a, b));
        }
        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }
        static bool Ignored(Collider2D a, Collider2D b)
        {
            return ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains(Pair(a, b));
        }
        internal static void Reset() { contacts.Clear(); ignoredPairs.Clear(); }

        internal static bool Near(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax, float slack)
        {
            return amin.x <= bmax.x + slack && bmin.x <= amax.x + slack && amin.y <= bmax.y + slack && bmin.y <= amax.y + slack;
        }

        // Slab test: fraction of p..q where it enters the box, 0 when it starts inside, -1 if never.
        internal static float HitBox(Vector2 p, Vector2 q, Vector2 min, Vector2 max)
        {
            float t0 = 0, t1 = 1;
            Vector2 d = q - p;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? p.x : p.y, dd = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(dd) < 1e-9f) { if (o < lo || o > hi) return -1; continue; }
                float a = (lo - o) / dd, b = (hi - o) / dd;
                if (a > b) { float s = a; a = b; b = s; }
                t0 = Math.Max(t0, a);
                t1 = Math.Min(t1, b);
                if (t0 > t1) return -1;
            }
            return t0;
        }

        internal static float HitSegment(Vector2 p, Vector2 q, Vector2 a, Vector2 b)
        {
            Vector2 r = q - p, s = b - a;
            float den = r.x * s.y - r.y * s.x;
            if (Math.Abs(den) < 1e-9f) return -1;
            float t = ((a.x - p.x) * s.y - (a.y - p.y) * s.x) / den, u = ((a.x - p.x) * r.y - (a.y - p.y) * r.x) / den;
            return t >= 0 && t <= 1 && u >= 0 && u <= 1 ? t : -1;
        }

        internal static readonly List<Collider2D> registry = new List<Collider2D>();

        // The enabled colliders of active objects on the mask's layers, measured.
        static List<Collider2D> Colliders(int layerMask)
        {
            registry.RemoveAll(c => c.dead);
            var list = new List<Collider2D>();
            foreach (Collider2D c in registry)
                if ((layerMask & 1 << c.gameObject.layer) != 0 && c.enabled && c.gameObject.activeInHierarchy)
                {
                    c.Measure();
                    list.Add(c);
                }
            return list;
        }

        /// <summary>
        /// The default mask takes every layer, including layer 2. Unity's Linecast defaults to the
        /// default raycast layers, which leave that layer out.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = ~0)
        {
            var hit = new RaycastHit2D { fraction = 2 };
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Hit(start, end);
                if (t >= 0 && t < hit.fraction) hit = new RaycastHit2D { collider = c, fraction = t, point = start + (end - start) * t };
            }
            return hit.collider == null ? new RaycastHit2D() : hit;
        }

        /// <summary>
        /// The cast is capped at 100000 units, where Unity casts an unlimited ray for
        /// Mathf.Infinity.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = ~(1 << 2))
        {
            return Linecast(origin, origin + direction.normalized * Math.Min(distance, 1e5f), layerMask);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = ~0)
        {
            return Colliders(layerMask).FindAll(c => c.OverlapsCircle(point, radius)).ToArray();
        }

        // One fixed step: integrate bodies, push them out of static solids, then send the messages.
        internal static void Step(float dt)
        {
            List<Collider2D> all = Colliders(~0);
            var solids = new List<(Collider2D, Vector2, Vector2)>();
            var bodies = new Dictionary<Rigidbody2D, List<Collider2D>>();
            foreach (Collider2D c in all)
            {
                c.body = c.GetComponentInParent<Rigidbody2D>();
                if (c.body != null)
                {
                    if (!bodies.ContainsKey(c.body)) bodies[c.body] = new List<Collider2D>();
                    bodies[c.body].Add(c);
                }
                else if (c.isTrigger) continue;
                else if (c is EdgeCollider2D e)
                    for (int i = 0; i + 1 < e.world.Length; i++)
                        solids.Add((c, Vector2.Min(e.world[i], e.world[i + 1]), Vector2.Max(e.world[i], e.world[i + 1])));
                else solids.Add((c, c.min, c.max));
            }
            foreach (var entry in bodies)
            {
                Rigidbody2D rb = entry.Key;
                if (rb.sleeping) continue;
                rb.velocity = (rb.velocity + (gravity * rb.gravityScale + rb.force) * dt) / (1 + rb.drag * dt);
                rb.force = Vector2.zero;
                Vector2 delta = rb.velocity * dt;
                int steps = Math.Min(20, Math.Max(1, (int)Math.Ceiling(delta.magnitude / 0.1f)));
                for (int i = 0; i < steps; i++)
                {
                    rb.transform.position += (Vector3)(delta / steps);
                    foreach (Collider2D c in entry.Value)
                        if (!c.isTrigger) PushOut(c, solids);
                }
                foreach (Collider2D c in entry.Value) c.Measure();
            }

            all.Sort((a, b) => a.min.x.CompareTo(b.min.x));
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count && all[j].min.x <= all[i].max.x + Touch; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if ((a.body == null && b.body == null) || a.body == b.body || Ignored(a, b) || !a.Overlaps(b)) continue;
                    now[Pair(a, b)] = a.isTrigger || b.isTrigger;
                }
            foreach (var pair in now)
                Tell(pair.Key, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in contacts)
                if (!now.ContainsKey(pair.Key) && !pair.Key.Item1.dead && !pair.Key.Item2.dead)
                    Tell(pair.Key, pair.Value, "Exit");
            contacts = now;
        }

        /// <summary>
        /// Only static, non-trigger colliders push a body out, so two bodies pass through each
        /// other and only exchange messages. In Unity, two dynamic bodies collide.
        /// </summary>
        static void PushOut(Collider2D c, List<(Collider2D, Vector2, Vector2)> solids)
        {
            foreach (var (s, smin, smax) in solids)
            {
                c.Measure();
                if (Ignored(c, s) || !Near(c.min, c.max, smin, smax, 0)) continue;
                float ox = Math.Min(c.max.x - smin.x, smax.x - c.min.x), oy = Math.Min(c.max.y - smin.y, smax.y - c.min.y);
                if (ox <= 0 || oy <= 0) continue;
                Rigidbody2D rb = c.body;
                Vector2 v = rb.velocity;
                if (ox < oy)
                {
                    float dir = c.min.x + c.max.x < smin.x + smax.x ? -1 : 1;
                    rb.transform.position += new Vector3(dir * ox, 0, 0);
                    if (v.x * dir < 0) rb.velocity = new Vector2(0, v.y);
                }
                else
                {
                    float dir = c.min.y + c.max.y < smin.y + smax.y ? -1 : 1;
                    rb.transform.position += new Vector3(0, dir * oy, 0);
                    if (v.y * dir < 0) rb.velocity = new Vector2(v.x, 0);
                }
            }
        }

        static void Tell((Collider2D, Collider2D) pair, bool trigger, string phase)
        {
            Collider2D a = pair.Item1, b = pair.Item2;
            if (trigger)
            {
                Host.SendTo(a.gameObject, "OnTrigger" + phase + "2D", b);
                Host.SendTo(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Host.SendTo(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = b, otherCollider = a });
                Host.SendTo(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = a, otherCollider = b });
            }
        }
    }
}
