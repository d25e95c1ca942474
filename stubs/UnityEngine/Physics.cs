// Stand-in for Unity's physics: sphere and box colliders (scaled by the transform, boxes kept
// axis-aligned), Rigidbody velocity moving its body each fixed step, trigger enter/stay/exit for
// overlapping pairs with a Rigidbody on at least one side, OverlapSphere and RaycastAll with layer
// masks. No solver: a moving body's solid colliders are only pushed back out of the solid colliders
// that physics does not move (walls); moving bodies pass through each other.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    [System.Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal bool Live { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; } }

        internal virtual Vector3 WorldCenter { get { return transform.position; } }
        internal virtual Vector3 HalfExtents { get { return Vector3.zero; } }
        internal virtual bool IsSphere { get { return false; } }
        internal float WorldRadius { get { return HalfExtents.x; } }

        /// <summary>The point of this collider nearest to p.</summary>
        internal Vector3 Closest(Vector3 p) { return Physics.Closest(IsSphere, WorldCenter, HalfExtents, p); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool IsSphere { get { return true; } }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override Vector3 HalfExtents
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Vector3(r, r, r);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override Vector3 HalfExtents
        {
            get
            {
                var s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }
    }

    public class Collider2D : Behaviour { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Only this velocity moves a body in Step. Unity also adds gravity to a Rigidbody by
        /// default, which never happens in this stub.
        /// </summary>
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += (mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime) / mass;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { s_Touching = new HashSet<(Collider, Collider)>(); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Engine.s_Colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0
                                                 && (c.Closest(position) - position).magnitude <= radius).ToArray();
        }

        /// <summary>
        /// A collider that contains the origin is hit at distance 0 here, where Unity skips it. The
        /// default mask of -1 also includes the Ignore Raycast layer, which Unity's default mask
        /// leaves out.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = -1)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Engine.s_Colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? d = c.IsSphere ? RaySphere(origin, direction, c.WorldCenter, c.WorldRadius) : RayBox(origin, direction, c.WorldCenter, c.HalfExtents);
                if (d.HasValue && d.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d.Value, point = origin + direction * d.Value });
            }
            return hits.ToArray();
        }

        static float? RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            var m = o - c;
            float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r;
            if (q > 0 && b > 0) return null;
            float disc = b * b - q;
            if (disc < 0) return null;
            return Mathf.Max(0, -b - Mathf.Sqrt(disc));
        }

        static float? RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 e)
        {
            float tMin = 0, tMax = float.MaxValue;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { c.x - e.x, c.y - e.y, c.z - e.z }, hi = { c.x + e.x, c.y + e.y, c.z + e.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dd[i]) < 1e-8f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax) return null;
            }
            return tMin;
        }

        /// <summary>One fixed step: bodies move by their velocity and stop at walls, then trigger messages for overlapping pairs.</summary>
        internal static void Step(float dt)
        {
            var walls = Engine.s_Colliders.Where(c => c.Live && !c.isTrigger && (c.attachedRigidbody == null || c.attachedRigidbody.isKinematic)).ToList();
            foreach (var body in Engine.s_Bodies.ToArray())
            {
                if (body.m_Destroyed || body.isKinematic || !body.gameObject.activeInHierarchy) continue;
                var c = body.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) body.velocity.x = 0;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) body.velocity.y = 0;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) body.velocity.z = 0;
                body.transform.position += body.velocity * dt;
                foreach (var own in body.GetComponentsInChildren<Collider>().Where(c => c.Live && !c.isTrigger && c.attachedRigidbody == body))
                    foreach (var wall in walls)
                    {
                        // The part of the step that went into the wall is taken back, and so is the
                        // velocity into it, so the body stops there and slides along it.
                        var push = Depth(own.IsSphere, own.WorldCenter, own.HalfExtents, wall.IsSphere, wall.WorldCenter, wall.HalfExtents);
                        if (push == Vector3.zero) continue;
                        body.transform.position += push;
                        float into = Vector3.Dot(body.velocity, push.normalized);
                        if (into < 0) body.velocity -= push.normalized * into;
                    }
            }

            var colliders = Engine.s_Colliders.Where(c => c.Live).ToList();
            int n = colliders.Count;
            var bodies = new Rigidbody[n];
            var centers = new Vector3[n];
            var extents = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = colliders[i].attachedRigidbody;
                centers[i] = colliders[i].WorldCenter;
                extents[i] = colliders[i].HalfExtents;
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < n; j++)
                {
                    if (i == j || !ReferenceEquals(bodies[j], null) && j < i || ReferenceEquals(bodies[i], bodies[j])) continue;
                    // Pairs where neither collider is a trigger are dropped. This stub never sends
                    // OnCollisionEnter, OnCollisionStay or OnCollisionExit, which Unity sends for
                    // solid contacts.
                    if (!colliders[i].isTrigger && !colliders[j].isTrigger) continue;
                    if (Touch(colliders[i].IsSphere, centers[i], extents[i], colliders[j].IsSphere, centers[j], extents[j]))
                        now.Add(Key(colliders[i], colliders[j]));
                }
            }
            var previous = s_Touching;
            s_Touching = now;
            foreach (var pair in now) Notify(pair, previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in previous)
                if (!now.Contains(pair) && !Object.IsNull(pair.Item1) && !Object.IsNull(pair.Item2))
                    Notify(pair, "OnTriggerExit");
        }

        internal static Vector3 Closest(bool sphere, Vector3 c, Vector3 e, Vector3 p)
        {
            if (sphere)
            {
                var d = p - c;
                return d.magnitude <= e.x ? p : c + d.normalized * e.x;
            }
            return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
        }

        /// <summary>How far a must move to leave b; zero when they do not overlap.</summary>
        static Vector3 Depth(bool sa, Vector3 a, Vector3 ea, bool sb, Vector3 b, Vector3 eb)
        {
            if (!sa && sb) return -Depth(true, b, eb, false, a, ea);
            var d = sb ? a - b : a - Closest(false, b, eb, a);
            float reach = sb ? ea.x + eb.x : ea.x;
            if (sa && (sb || d != Vector3.zero)) return d.magnitude < reach ? d.normalized * (reach - d.magnitude) : Vector3.zero;
            // A sphere's centre inside the box, or two boxes: out along the axis of least overlap.
            float ox = ea.x + eb.x - Mathf.Abs(a.x - b.x), oy = ea.y + eb.y - Mathf.Abs(a.y - b.y), oz = ea.z + eb.z - Mathf.Abs(a.z - b.z);
            if (ox <= 0 || oy <= 0 || oz <= 0) return Vector3.zero;
            if (ox <= oy && ox <= oz) return new Vector3(a.x < b.x ? -ox : ox, 0, 0);
            return oy <= oz ? new Vector3(0, a.y < b.y ? -oy : oy, 0) : new Vector3(0, 0, a.z < b.z ? -oz : oz);
        }

        static bool Touch(bool sa, Vector3 a, Vector3 ea, bool sb, Vector3 b, Vector3 eb)
        {
            if (sa) return (Closest(sb, b, eb, a) - a).magnitude <= ea.x;
            if (sb) return (Closest(false, a, ea, b) - b).magnitude <= eb.x;
            return Mathf.Abs(a.x - b.x) <= ea.x + eb.x && Mathf.Abs(a.y - b.y) <= ea.y + eb.y && Mathf.Abs(a.z - b.z) <= ea.z + eb.z;
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        static void Notify((Collider, Collider) pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        /// <summary>The message goes to the collider's object and to its Rigidbody's object.</summary>
        static void Send(Collider self, Collider other, string message)
        {
            if (Object.IsNull(self) || Object.IsNull(other)) return;
            var args = new object[] { other };
            var body = self.attachedRigidbody;
            foreach (var go in new[] { self.gameObject, body != null ? body.gameObject : null }.Distinct())
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled) Engine.CallMessage(mb, message, args);
            }
        }
    }
}
