// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D, Collision2D, Physics2D.Raycast (engine stand-in; Unity is not rebuilt here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        private Vector2 _velocity;
        internal bool asleep;

        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;

        /// Setting a non-zero velocity wakes the body.
        public Vector2 velocity
        {
            get => _velocity;
            set
            {
                _velocity = value;
                asleep &= value == Vector2.zero;
            }
        }

        /// The default force mode: one fixed step of the force.
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
            asleep = false;
        }

        /// Stops the body (velocity zero) until woken.
        public void Sleep()
        {
            asleep = true;
            _velocity = Vector2.zero;
        }

        public void WakeUp() => asleep = false;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // World shape, refreshed by Measure: centre, rotation about z, half extents of the bounds.
        internal Vector2 center;
        internal float cos = 1f;
        internal float sin;
        internal Vector2 extents;

        internal bool Live => enabledSent && !destroyed && !gameObject.dying;

        internal virtual void Measure()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            center = t.position;
            if (r.z == 0f && r.x == 0f && r.y == 0f)
            {
                Vector3 s = t.lossyScale;
                center += new Vector2(offset.x * s.x, offset.y * s.y);
                cos = 1f;
                sin = 0f;
                return;
            }
            center += (Vector2)(r * Vector3.Scale(offset, t.lossyScale));
            float a = r.eulerAngles.z * Mathf.Deg2Rad;
            cos = (float)Math.Cos(a);
            sin = (float)Math.Sin(a);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// Half size in the box's own axes, scaled.
        internal Vector2 half;

        internal override void Measure()
        {
            base.Measure();
            Vector3 s = transform.lossyScale;
            half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
            float c = Mathf.Abs(cos);
            float n = Mathf.Abs(sin);
            extents = new Vector2(half.x * c + half.y * n, half.x * n + half.y * c);
        }

        internal Vector2 ToLocal(Vector2 p)
        {
            Vector2 d = p - center;
            return new Vector2(d.x * cos + d.y * sin, -d.x * sin + d.y * cos);
        }

        internal Vector2 ToWorldDir(Vector2 d) => new Vector2(d.x * cos - d.y * sin, d.x * sin + d.y * cos);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// Scaled radius.
        internal float r;

        internal override void Measure()
        {
            base.Measure();
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            extents = new Vector2(r, r);
        }
    }

    /// What OnCollisionEnter2D receives: the other object.
    public sealed class Collision2D
    {
        /// <summary>
        /// Only the other object is filled in here; Unity's Collision2D also carries the colliders,
        /// contact points and relative velocity.
        /// </summary>
        public GameObject gameObject { get; internal set; }
    }

    public struct ContactFilter2D
    {
        public LayerMask layerMask;
        public bool useLayerMask;
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// Stepped once a frame: gravity, moving circles bouncing off boxes, trigger overlaps.
    public static class Physics2D
    {
        /// <summary>
        /// Gravity is fixed at this value in the stub; Unity reads the settable Physics2D.gravity,
        /// whose default is (0, -9.81).
        /// </summary>
        private const float Gravity = -9.81f;

        /// Pairs in contact last frame (collisions and trigger overlaps).
        internal static readonly HashSet<(Collider2D, Collider2D, bool)> contacts = new HashSet<(Collider2D, Collider2D, bool)>();

        private static (Collider2D, Collider2D, bool) Key(Collider2D a, Collider2D b, bool trigger)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b, trigger) : (b, a, trigger);
        }

        #region Step

        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = Live();
            var now = new HashSet<(Collider2D, Collider2D, bool)>();
            foreach (Rigidbody2D body in Engine.components.OfType<Rigidbody2D>().ToArray())
            {
                if (body.enabledSent && !body.destroyed && !body.gameObject.dying && !body.asleep)
                {
                    Move(body, dt, colliders, now);
                }
            }
            colliders.RemoveAll(c => !c.Live);
            // This stub checks trigger pairs between all live colliders, with or without a
            // Rigidbody2D, and sends only Enter and Exit messages. Unity needs a Rigidbody2D on
            // one side and also sends OnTriggerStay2D.
            foreach (Collider2D a in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider2D b in colliders)
                {
                    if (a != b && a.gameObject != b.gameObject && Overlap(a, b))
                    {
                        now.Add(Key(a, b, true));
                    }
                }
            }
            var entered = now.Where(k => k.Item3 && !contacts.Contains(k)).ToList();
            var exited = contacts.Where(k => k.Item3 && !now.Contains(k)).ToList();
            contacts.Clear();
            contacts.UnionWith(now);
            foreach ((Collider2D a, Collider2D b, bool _) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            foreach ((Collider2D a, Collider2D b, bool _) in exited)
            {
                if (!a.destroyed)
                {
                    a.gameObject.SendMessage("OnTriggerExit2D", b);
                }
                if (!b.destroyed)
                {
                    b.gameObject.SendMessage("OnTriggerExit2D", a);
                }
            }
        }

        /// The colliders taking part, measured.
        private static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (Component c in Engine.components)
            {
                if (c is Collider2D col && col.Live)
                {
                    col.Measure();
                    list.Add(col);
                }
            }
            return list;
        }

        /// Gravity, then the move in substeps short enough that a circle cannot pass through a box.
        private static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders, HashSet<(Collider2D, Collider2D, bool)> now)
        {
            body.velocity += new Vector2(0f, Gravity * body.gravityScale * dt);
            Transform t = body.transform;
            var circle = body.GetComponent<CircleCollider2D>();
            // A body without a live CircleCollider2D just moves by its velocity and collides with
            // nothing in this stub; Unity resolves collisions for every collider shape.
            if (circle == null || !circle.Live)
            {
                t.position += (Vector3)(body.velocity * dt);
                foreach (Collider2D c in colliders)
                {
                    if (c.gameObject == body.gameObject)
                    {
                        c.Measure();
                    }
                }
                return;
            }
            circle.Measure();
            float r = circle.r;
            Vector3 pos = t.position;
            Vector2 shift = circle.center - (Vector2)pos;
            float reach = body.velocity.magnitude * dt + r + 0.05f;
            var near = new List<BoxCollider2D>();
            foreach (Collider2D c in colliders)
            {
                // Only boxes on other objects are collision targets, so moving circles pass
                // through other circles here, unlike in Unity.
                if (c is BoxCollider2D b && b.gameObject != body.gameObject
                    && Mathf.Abs(b.center.x - circle.center.x) < b.extents.x + reach && Mathf.Abs(b.center.y - circle.center.y) < b.extents.y + reach)
                {
                    near.Add(b);
                }
            }
            int steps = Mathf.Clamp(Mathf.CeilToInt(body.velocity.magnitude * dt / Mathf.Max(r * 0.5f, 0.01f)), 1, 64);
            float h = dt / steps;
            for (int i = 0; i < steps && circle.Live && !body.asleep; i++)
            {
                pos += (Vector3)(body.velocity * h);
                circle.center = (Vector2)pos + shift;
                foreach (BoxCollider2D box in near)
                {
                    if (Math.Abs(circle.center.x - box.center.x) > box.extents.x + r + 0.01f
                        || Math.Abs(circle.center.y - box.center.y) > box.extents.y + r + 0.01f || !box.Live || !circle.Live)
                    {
                        continue;
                    }
                    if (circle.isTrigger || box.isTrigger)
                    {
                        if (Overlap(circle, box))
                        {
                            now.Add(Key(circle, box, true));
                        }
                        continue;
                    }
                    Closest(box, circle.center, out Vector2 n, out float dist);
                    if (dist > r + 0.01f)
                    {
                        continue;
                    }
                    if (dist < r)
                    {
                        pos += (Vector3)(n * (r - dist));
                        circle.center = (Vector2)pos + shift;
                    }
                    if (Vector2.Dot(body.velocity, n) < 0f)
                    {
                        // The bounce is fully elastic whatever the materials; with Unity's default
                        // material (bounciness 0) the body would not rebound.
                        body.velocity = Vector2.Reflect(body.velocity, n);
                    }
                    // Only OnCollisionEnter2D is sent in this stub; Unity also sends
                    // OnCollisionStay2D and OnCollisionExit2D.
                    if (now.Add(Key(circle, box, false)) && !contacts.Contains(Key(circle, box, false)))
                    {
                        t.position = pos;
                        circle.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = box.gameObject });
                        box.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = circle.gameObject });
                        pos = t.position;
                        circle.center = (Vector2)pos + shift;
                    }
                }
            }
            t.position = pos;
        }

        /// Outward normal from a box to a point and the signed distance (negative inside).
        private static void Closest(BoxCollider2D box, Vector2 point, out Vector2 normal, out float dist)
        {
            Vector2 p = box.ToLocal(point);
            Vector2 half = box.half;
            var q = new Vector2(Mathf.Clamp(p.x, -half.x, half.x), Mathf.Clamp(p.y, -half.y, half.y));
            Vector2 d = p - q;
            if (d.sqrMagnitude > 1e-12f)
            {
                dist = d.magnitude;
                normal = box.ToWorldDir(d / dist);
                return;
            }
            float px = half.x - Mathf.Abs(p.x);
            float py = half.y - Mathf.Abs(p.y);
            normal = box.ToWorldDir(px < py ? new Vector2(Mathf.Sign(p.x), 0f) : new Vector2(0f, Mathf.Sign(p.y)));
            dist = -Mathf.Min(px, py);
        }

        /// Overlap by more than a small skin, on measured shapes; circles never meet circles.
        private static bool Overlap(Collider2D a, Collider2D b)
        {
            const float skin = 1e-4f;
            var ca = a as CircleCollider2D;
            var cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                return false;
            }
            if (ca != null || cb != null)
            {
                Closest((BoxCollider2D)(ca != null ? b : a), (ca ?? cb).center, out _, out float dist);
                return dist < (ca ?? cb).r - skin;
            }
            Vector2 d = a.center - b.center;
            Vector2 e = a.extents + b.extents;
            return Mathf.Abs(d.x) < e.x - skin && Mathf.Abs(d.y) < e.y - skin;
        }

        #endregion

        #region Raycast

        /// Hits on colliders of the filter's layers along the ray, nearest first; a ray that starts
        /// inside a collider hits it at distance 0.
        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Engine.components.OfType<Collider2D>())
            {
                if (!c.Live || (contactFilter.useLayerMask && (contactFilter.layerMask.value & (1 << c.gameObject.layer)) == 0))
                {
                    continue;
                }
                c.Measure();
                float? t = c is BoxCollider2D box ? RayBox(box, origin, dir, out Vector2 n) : RayCircle((CircleCollider2D)c, origin, dir, out n);
                if (t.HasValue && t.Value <= distance)
                {
                    hits.Add(new RaycastHit2D { point = origin + dir * t.Value, normal = n, distance = t.Value, collider = c });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            int count = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++)
            {
                results[i] = hits[i];
            }
            return count;
        }

        private static float? RayBox(BoxCollider2D box, Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            Vector2 o = box.ToLocal(origin);
            Vector2 d = box.ToLocal(box.center + dir);
            Vector2 half = box.half;
            normal = -dir;
            if (Mathf.Abs(o.x) <= half.x && Mathf.Abs(o.y) <= half.y)
            {
                return 0f;
            }
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            Vector2 entry = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y;
                float da = axis == 0 ? d.x : d.y;
                float ha = axis == 0 ? half.x : half.y;
                if (Mathf.Abs(da) < 1e-9f)
                {
                    if (Mathf.Abs(oa) > ha)
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (-ha - oa) / da;
                float t2 = (ha - oa) / da;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    entry = axis == 0 ? new Vector2(-Mathf.Sign(da), 0f) : new Vector2(0f, -Mathf.Sign(da));
                }
                tMax = Mathf.Min(tMax, t2);
            }
            if (tMin > tMax || tMin < 0f)
            {
                return null;
            }
            normal = box.ToWorldDir(entry);
            return tMin;
        }

        private static float? RayCircle(CircleCollider2D circle, Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            Vector2 m = origin - circle.center;
            float r = circle.r;
            normal = -dir;
            float c = Vector2.Dot(m, m) - r * r;
            if (c <= 0f)
            {
                return 0f;
            }
            float b = Vector2.Dot(m, dir);
            float disc = b * b - c;
            if (b > 0f || disc < 0f)
            {
                return null;
            }
            float t = -b - (float)Math.Sqrt(disc);
            normal = (m + dir * t).normalized;
            return t;
        }

        #endregion
    }
}
