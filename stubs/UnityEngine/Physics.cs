// Stand-in for Unity's physics (queries, triggers, colliders, CharacterController, Rigidbody, LayerMask), plain and simple.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct LayerMask
    {
        internal static readonly string[] s_Names = new string[32];
        static LayerMask() { ResetNames(); }

        internal static void ResetNames()
        {
            for (int i = 0; i < 32; i++) s_Names[i] = null;
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>
        /// Only Unity's built-in layer names are known here, so any other name gives -1 and GetMask
        /// leaves it out of the mask. Unity also knows the layers named in the project's Tags and
        /// Layers settings.
        /// </summary>
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(s_Names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return (object)collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform { get { var rb = rigidbody; return (object)rb != null ? rb.transform : (object)collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            queriesHitTriggers = true;
            s_Contacts.Clear();
        }

        static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) return false;
            return !c.isTrigger || q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
        }

        // A ray (radius 0) or a sphere swept along direction; colliders that already hold the origin are not hit. Nearest first.
        internal static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q, Transform exclude = null)
        {
            var hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-8f) return hits;
            var d = direction / len;
            foreach (var c in Engine.Live<Collider>())
            {
                if (!Accepts(c, layerMask, q) || ((object)exclude != null && c.transform.IsChildOf(exclude))) continue;
                float t;
                Vector3 n;
                if (c.GetShape().Cast(origin, d, radius, out t, out n) && t <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + d * t - n * radius, normal = n, distance = t, collider = c });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return First(Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Engine.Live<Collider>().Where(c => Accepts(c, layerMask, queryTriggerInteraction) && c.GetShape().Distance(position) <= radius).ToArray();
        }

        // One physics step: bodies move, then trigger enter/stay/exit for each overlapping pair with a trigger in it
        // (both objects, and the objects of their rigidbodies, get the message; disabled or gone colliders drop out silently).
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.Live<Rigidbody>()) rb.Integrate(dt);
            var cols = Engine.Live<Collider>().Where(c => c.enabled).ToList();
            var shapes = cols.Select(c => c.GetShape()).ToList();
            var boxes = shapes.Select(x => x.Bounds()).ToList();
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // A pair here needs only one trigger to get messages. Unity also requires a
                    // Rigidbody or CharacterController on one side before it sends any trigger
                    // message, so here two colliders with no body at all still get OnTriggerEnter,
                    // Stay and Exit.
                    if (!a.isTrigger && !b.isTrigger || !boxes[i].Overlaps(boxes[j]) || a.gameObject == b.gameObject) continue;
                    if (Shape.Overlap(shapes[i], shapes[j])) now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                }
            var before = s_Contacts;
            s_Contacts = now;
            foreach (var p in now) Notify(p.Value.Key, p.Value.Value, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before)
                if (!now.ContainsKey(p.Key) && Usable(p.Value.Key) && Usable(p.Value.Value)) Notify(p.Value.Key, p.Value.Value, "OnTriggerExit");
        }

        static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID(); }
        static bool Usable(Collider c) { return Object.IsAlive(c) && c.enabled && c.gameObject.activeInHierarchy; }

        static void Notify(Collider a, Collider b, string message) { Send(a, b, message); Send(b, a, message); }

        static void Send(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if ((object)rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                {
                    var m = PlayerLoop.Find(mb.GetType(), message, 1);
                    if (m != null && Object.IsAlive(mb) && Object.IsAlive(other)) PlayerLoop.Call(mb, m, other);
                }
        }
    }

    // A collider's volume in world space: an oriented box, or a segment with a radius (sphere, capsule).
    internal struct Shape
    {
        public bool box;
        public Vector3 center, ext, a, b;
        public Quaternion rot;
        public float r;

        static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

        public static Shape Box(Transform t, Vector3 center, Vector3 size)
        {
            return new Shape { box = true, center = t.TransformPoint(center), rot = t.rotation, ext = Abs(Vector3.Scale(size, t.lossyScale)) * 0.5f };
        }

        public static Shape Capsule(Transform t, Vector3 center, float radius, float height, int direction)
        {
            var s = Abs(t.lossyScale);
            float r = radius * Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float half = Mathf.Max(0f, height * s[direction] * 0.5f - r);
            var axis = t.rotation * (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward);
            var c = t.TransformPoint(center);
            return new Shape { a = c - axis * half, b = c + axis * half, r = r };
        }

        public Vector3 OnSegment(Vector3 p)
        {
            var ab = b - a;
            float l = Vector3.Dot(ab, ab);
            return l < 1e-10f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        // Distance from p to the surface; zero or less inside.
        public float Distance(Vector3 p)
        {
            if (!box) return (p - OnSegment(p)).magnitude - r;
            var q = Abs(Quaternion.Inverse(rot) * (p - center)) - ext;
            float outside = Vector3.Max(q, Vector3.zero).magnitude;
            return outside > 0f ? outside : Mathf.Max(q.x, Mathf.Max(q.y, q.z));
        }

        // Where a ray (d of length 1) meets the volume grown by inflate; no hit when it starts inside.
        public bool Cast(Vector3 o, Vector3 d, float inflate, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            if (Distance(o) <= inflate) return false;
            if (box)
            {
                var inv = Quaternion.Inverse(rot);
                Vector3 lo = inv * (o - center), ld = inv * d, e = ext + Vector3.one * inflate;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(ld[i]) < 1e-8f) { if (Mathf.Abs(lo[i]) > e[i]) return false; continue; }
                    float t1 = (-e[i] - lo[i]) / ld[i], t2 = (e[i] - lo[i]) / ld[i];
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    tmax = Mathf.Min(tmax, t2);
                    if (tmin > tmax) return false;
                }
                if (axis < 0 || tmin < 0f) return false;
                var ln = Vector3.zero;
                ln[axis] = -Mathf.Sign(ld[axis]);
                t = tmin;
                n = rot * ln;
                return true;
            }
            float R = r + inflate, best = float.PositiveInfinity;
            Vector3 ba = b - a, oa = o - a;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
            float A = baba - bard * bard, B = baba * Vector3.Dot(d, oa) - baoa * bard, C = baba * Vector3.Dot(oa, oa) - baoa * baoa - R * R * baba;
            float h = B * B - A * C;
            if (A > 1e-8f && h >= 0f)
            {
                float tb = (-B - Mathf.Sqrt(h)) / A, y = baoa + tb * bard;
                if (tb >= 0f && y > 0f && y < baba) best = tb;
            }
            foreach (var c in new[] { a, b })
            {
                var oc = o - c;
                float bb = Vector3.Dot(d, oc), hc = bb * bb - (Vector3.Dot(oc, oc) - R * R);
                if (hc >= 0f && -bb - Mathf.Sqrt(hc) >= 0f) best = Mathf.Min(best, -bb - Mathf.Sqrt(hc));
            }
            if (float.IsPositiveInfinity(best)) return false;
            t = best;
            var point = o + d * t;
            n = (point - OnSegment(point)).normalized;
            return true;
        }

        // Boxes by separating axes; otherwise points along the segment (no farther apart than its radius) against the other.
        public static bool Overlap(Shape x, Shape y)
        {
            if (x.box && y.box) return BoxBox(x, y);
            if (x.box) { var s = x; x = y; y = s; }
            int n = (int)Mathf.Clamp(Mathf.Ceil((x.b - x.a).magnitude / Mathf.Max(x.r, 0.01f)), 0f, 32f);
            for (int i = 0; i <= n; i++)
                if (y.Distance(n == 0 ? x.a : Vector3.Lerp(x.a, x.b, (float)i / n)) <= x.r) return true;
            return false;
        }

        static bool BoxBox(Shape x, Shape y)
        {
            Vector3[] ax = { x.rot * Vector3.right, x.rot * Vector3.up, x.rot * Vector3.forward };
            Vector3[] ay = { y.rot * Vector3.right, y.rot * Vector3.up, y.rot * Vector3.forward };
            var axes = new List<Vector3>(ax);
            axes.AddRange(ay);
            foreach (var u in ax) foreach (var v in ay) axes.Add(Vector3.Cross(u, v));
            var dist = y.center - x.center;
            foreach (var l in axes)
            {
                if (l.sqrMagnitude < 1e-8f) continue;
                float rx = 0f, ry = 0f;
                for (int i = 0; i < 3; i++) { rx += Mathf.Abs(Vector3.Dot(ax[i] * x.ext[i], l)); ry += Mathf.Abs(Vector3.Dot(ay[i] * y.ext[i], l)); }
                if (Mathf.Abs(Vector3.Dot(dist, l)) > rx + ry) return false;
            }
            return true;
        }

        // The world box around the volume.
        public Rect3 Bounds()
        {
            if (!box) return new Rect3 { min = Vector3.Min(a, b) - Vector3.one * r, max = Vector3.Max(a, b) + Vector3.one * r };
            var h = Abs(rot * new Vector3(ext.x, 0f, 0f)) + Abs(rot * new Vector3(0f, ext.y, 0f)) + Abs(rot * new Vector3(0f, 0f, ext.z));
            return new Rect3 { min = center - h, max = center + h };
        }
    }

    internal struct Rect3
    {
        public Vector3 min, max;
        public bool Overlaps(Rect3 o)
        {
            return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y && min.z <= o.max.z && o.min.z <= max.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Shape GetShape() { return new Shape { a = transform.position, b = transform.position }; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Shape GetShape() { return Shape.Box(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Shape GetShape() { var s = Shape.Capsule(transform, center, radius, 0f, 1); s.r = radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Max(Mathf.Abs(transform.lossyScale.y), Mathf.Abs(transform.lossyScale.z))); return s; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Shape GetShape() { return Shape.Capsule(transform, center, radius, height, direction); }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    // A capsule along Y. Move goes through walls; only the ground below stops it (so isGrounded works).
    public class CharacterController : Collider
    {
        public Vector3 velocity { get; internal set; }
        public bool isGrounded { get; internal set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public float stepOffset { get; set; } = 0.3f;
        internal override Shape GetShape() { return Shape.Capsule(transform, center, radius, height, 1); }

        public CollisionFlags Move(Vector3 motion)
        {
            const float skin = 0.02f;
            var start = transform.position;
            var flags = CollisionFlags.None;
            transform.position = start + new Vector3(motion.x, 0f, motion.z);
            isGrounded = false;
            RaycastHit hit;
            var s = GetShape();
            float lift = Mathf.Min(stepOffset, (s.b - s.a).magnitude * 0.5f + s.r);
            var foot = (s.a.y < s.b.y ? s.a : s.b) + Vector3.up * lift;
            if (motion.y <= 0f && First(Physics.Cast(foot, Vector3.down, s.r, lift - motion.y + skin, Physics.AllLayers, QueryTriggerInteraction.Ignore, transform), out hit))
            {
                transform.position += Vector3.up * (lift - hit.distance);
                isGrounded = true;
                flags = CollisionFlags.Below;
            }
            else transform.position += Vector3.up * motion.y;
            var dt = Time.deltaTime;
            velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
            // Only Below or None comes back here. Unity also reports Sides and Above when the
            // moving capsule touches something in those directions.
            return flags;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hit) { hit = hits.Count > 0 ? hits[0] : default(RaycastHit); return hits.Count > 0; }
    }

    // Holds velocity and the forces added since the last physics step.
    public class Rigidbody : Component
    {
        internal Vector3 m_Force;
        internal Vector3 m_Torque;
        internal bool m_Sleeping;
        int m_StillSteps;
        Vector3 m_Velocity;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; if (value != Vector3.zero) m_Sleeping = false; } }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Acceleration: m_Force += force * mass; break;
                default: m_Force += force; break;
            }
        }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            m_Sleeping = false;
            // Torque, from AddTorque here and in Integrate, is divided by mass. Unity divides it
            // by the body's inertia tensor, so spin rates differ from Unity for any shape or size.
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque;
            else m_Torque += torque;
        }
        public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
        public bool IsSleeping() { return m_Sleeping; }

        // One step unless kinematic or asleep: gravity, forces, drag, motion; it rests on the colliders below it
        // (ground friction) and sleeps after a few slow steps.
        internal void Integrate(float dt)
        {
            Vector3 force = m_Force, torque = m_Torque;
            m_Force = m_Torque = Vector3.zero;
            if (isKinematic) return;
            // As PhysX wakes what rested on a collider that goes away: asleep while something holds it up.
            if (m_Sleeping) { float d; if (!useGravity || Ground(0f, out d)) return; m_Sleeping = false; }
            var v = m_Velocity + ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * dt;
            var w = angularVelocity + torque / mass * dt;
            v *= 1f / (1f + drag * dt);
            w *= 1f / (1f + angularDrag * dt);
            var move = v * dt;
            float drop;
            if (move.y <= 0f && Ground(-move.y, out drop))
            {
                move.y = -drop;
                v.y = 0f;
                float keep = Mathf.Max(0f, 1f - 8f * dt);
                v.x *= keep; v.z *= keep; w *= keep;
            }
            // Nothing but the ground check above changes the move. The body passes through walls,
            // ceilings and other bodies, whereas Unity's solver pushes it back out of contacts on
            // every side.
            transform.position += move;
            if (w.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
            m_Velocity = v;
            angularVelocity = w;
            m_StillSteps = v.sqrMagnitude < 0.01f && w.sqrMagnitude < 0.01f ? m_StillSteps + 1 : 0;
            // Sleep comes after five slow steps in a row. Unity instead compares the body's
            // kinetic energy with Rigidbody.sleepThreshold.
            if (m_StillSteps >= 5) m_Sleeping = true;
        }

        // The ground under the body's lowest point, within fall: how far down it is.
        bool Ground(float fall, out float drop)
        {
            const float lift = 0.05f;
            drop = 0f;
            var own = GetComponentsInChildren<Collider>().Where(x => x.enabled && !x.isTrigger && x.attachedRigidbody == this).Select(x => x.GetShape()).ToList();
            if (own.Count == 0) return false;
            float bottom = own.Min(x => x.Bounds().min.y);
            var origin = new Vector3(transform.position.x, bottom + lift, transform.position.z);
            var hits = Physics.Cast(origin, Vector3.down, 0f, lift + fall + 0.01f, Physics.AllLayers, QueryTriggerInteraction.Ignore, transform);
            if (hits.Count == 0) return false;
            drop = hits[0].distance - lift;
            return true;
        }
    }
}
