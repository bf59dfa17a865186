// Stand-in for UnityEngine's physics: colliders keep their bounds, and queries (raycasts, sphere
// and box casts, overlaps) find only the colliders the code made (a box or a capsule is turned into
// world-aligned bounds; a ray hits where it enters them, with the normal of the face it enters).
// Like Unity's, a query skips the colliders it starts inside of, and QueryTriggerInteraction.Ignore
// skips triggers. A non-kinematic Rigidbody falls and flies by its velocity, stopping at solid
// colliders (see Rigidbody.Simulate; AddForce changes its velocity as on a body of mass 1), unless a
// ConfigurableJoint holds it, which moves it along its slide (Joints.cs); one resting on a collider
// slows by Unity's default friction; nothing else is simulated (no rotation or bounce).
// Physics.IgnoreCollision keeps two colliders from meeting.
// A CharacterController moves its transform by Move and stops at the other solid colliders (see
// Move). Trigger and collision messages (a Collision holds the other collider and one contact
// point): once per frame (EngineHost's frame, after FixedUpdate) the overlapping or touching pairs
// are compared with the previous frame's (see ContactTracker).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        bool _enabled = true;
        /// <summary>A collider switched off leaves the pairs it is in (see ContactTracker).</summary>
        public bool enabled
        {
            get { return _enabled; }
            set { if (!value) ContactTracker.Leave(this); _enabled = value; }
        }
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>A hit where the ray enters the bounds (or starts inside them), within maxDistance.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Physics.RayBox(bounds, ray.origin, ray.direction, out float enter, out Vector3 normal, out bool inside)) return false;
            if (enter > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(enter), normal = inside ? -ray.direction : normal, distance = enter };
            return true;
        }

        /// <summary>Live for queries and triggers: enabled, not destroyed, on an active object.</summary>
        internal bool Live { get { return enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>Unity's attached rigidbody: one on the collider's object or a parent.</summary>
        internal Rigidbody Body { get { return GetComponentInParent<Rigidbody>(); } }

        internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return BoxBounds(transform, center, size); } }
    }

    /// <summary>A capsule along the object's y axis; its bounds are those of the box around it.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        public override Bounds bounds
        {
            get { return BoxBounds(transform, center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius)); }
        }
    }

    /// <summary>
    /// A capsule that stays upright whatever the object's rotation (its bounds do not turn with it).
    /// Move(motion) moves the transform by the motion, axis by axis (up, then x, then z, then down),
    /// each cut short where the bounds would enter an enabled, non-trigger collider of an active
    /// object other than its own object and its children; bounds that overlap such a collider when
    /// Move starts are first pushed out of it the shortest way. Returns where it was blocked
    /// (Sides, Above, Below); isGrounded is whether this Move was blocked below (or pushed up).
    /// A disabled controller or an inactive object does not move.
    /// </summary>
    public class CharacterController : Collider
    {
        const float Contact = 1e-4f;

        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
                float h = Mathf.Max(height * Mathf.Abs(s.y), 2f * r);
                return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(2f * r, h, 2f * r));
            }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live) return CollisionFlags.None;
            var flags = CollisionFlags.None;
            Bounds start = bounds, b = start;
            List<Bounds> solids = Object.FindObjectsOfType<Collider>()
                .Where(c => c.Live && !c.isTrigger && !c.transform.IsChildOf(transform))
                .Select(c => c.bounds).ToList();

            for (int pass = 0; pass < 4; pass++)
            {
                bool pushed = false;
                foreach (var o in solids)
                {
                    if (!Overlap(b, o, -1)) continue;
                    flags |= PushOut(ref b, o);
                    pushed = true;
                }
                if (!pushed) break;
            }

            if (motion.y > 0f) flags |= Sweep(ref b, solids, 1, motion.y);
            flags |= Sweep(ref b, solids, 0, motion.x);
            flags |= Sweep(ref b, solids, 2, motion.z);
            if (motion.y < 0f) flags |= Sweep(ref b, solids, 1, motion.y);

            transform.position += b.center - start.center;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }

        /// <summary>Overlapping by more than a touch on every axis other than skipAxis.</summary>
        static bool Overlap(Bounds a, Bounds o, int skipAxis)
        {
            Vector3 alo = a.min, ahi = a.max, olo = o.min, ohi = o.max;
            for (int k = 0; k < 3; k++)
                if (k != skipAxis && (alo[k] >= ohi[k] - Contact || ahi[k] <= olo[k] + Contact)) return false;
            return true;
        }

        static CollisionFlags PushOut(ref Bounds b, Bounds o)
        {
            Vector3 lo = b.min, hi = b.max, olo = o.min, ohi = o.max;
            int axis = 1; float best = float.PositiveInfinity, sign = 1f;
            for (int k = 0; k < 3; k++)
            {
                float up = ohi[k] - lo[k], down = hi[k] - olo[k];
                if (up < best) { best = up; axis = k; sign = 1f; }
                if (down < best) { best = down; axis = k; sign = -1f; }
            }
            Vector3 shift = Vector3.zero;
            shift[axis] = sign * best;
            b.center += shift;
            if (axis != 1) return CollisionFlags.Sides;
            return sign > 0f ? CollisionFlags.Below : CollisionFlags.Above;
        }

        internal static CollisionFlags Sweep(ref Bounds b, List<Bounds> solids, int axis, float distance)
        {
            if (distance == 0f) return CollisionFlags.None;
            float allowed = distance;
            bool blocked = false;
            foreach (var o in solids)
            {
                if (!Overlap(b, o, axis)) continue;
                if (distance > 0f && o.min[axis] >= b.max[axis] - Contact)
                {
                    float gap = Mathf.Max(0f, o.min[axis] - b.max[axis]);
                    if (gap < allowed) { allowed = gap; blocked = true; }
                }
                else if (distance < 0f && o.max[axis] <= b.min[axis] + Contact)
                {
                    float gap = Mathf.Min(0f, o.max[axis] - b.min[axis]);
                    if (gap > allowed) { allowed = gap; blocked = true; }
                }
            }
            Vector3 shift = Vector3.zero;
            shift[axis] = allowed;
            b.center += shift;
            if (!blocked) return CollisionFlags.None;
            if (axis != 1) return CollisionFlags.Sides;
            return distance < 0f ? CollisionFlags.Below : CollisionFlags.Above;
        }
    }

    public enum ForceMode { Force = 0, Impulse = 1 }

    /// <summary>A kinematic body keeps its values and stays where it is put; a non-kinematic one moves
    /// at each FixedUpdate step (see Simulate), or along its joint's slide (Joints.cs).</summary>
    public class Rigidbody : Component
    {
        /// <summary>Unity's default physic material's dynamic friction.</summary>
        const float Friction = 0.6f;

        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        /// <summary>Axes on which a joint's motion does not move the body.</summary>
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// One physics step, after FixedUpdate, for the non-kinematic bodies on active objects: the
        /// velocity gains Physics.gravity over the step, then the body's object moves by it, axis by axis
        /// (y, then x, then z, as CharacterController.Sweep does with the bounds of the body's live,
        /// non-trigger colliders), each cut short where it meets another live non-trigger collider, whose
        /// velocity on that axis is then cleared (the body rests against it). A body resting on one
        /// then slows along the ground by Unity's default friction (0.6 × gravity), till it stops. A
        /// body without such colliders moves freely. A body a joint holds is left to the joint.
        /// </summary>
        internal static void Simulate(float step)
        {
            var jointed = Object.FindObjectsOfType<ConfigurableJoint>().Select(j => j.connectedBody).ToList();
            var moving = Object.FindObjectsOfType<Rigidbody>().Where(body => !body.isKinematic && !body.destroyed && !jointed.Contains(body)).ToList();
            if (moving.Count == 0) return;
            var solids = Object.FindObjectsOfType<Collider>().Where(c => c.Live && !c.isTrigger).ToList();
            foreach (var body in moving)
            {
                body.velocity += Physics.gravity * step;
                Vector3 motion = body.velocity * step, velocity = body.velocity;
                var own = solids.Where(c => c.Body == body).ToList();
                if (own.Count == 0) { body.transform.position += motion; continue; }
                Bounds start = own[0].bounds;
                foreach (var c in own) start.Encapsulate(c.bounds);
                Bounds b = start;
                List<Bounds> others = solids.Where(c => c.Body != body).Select(c => c.bounds).ToList();
                bool resting = false;
                foreach (int axis in new[] { 1, 0, 2 })
                {
                    var flags = CharacterController.Sweep(ref b, others, axis, motion[axis]);
                    if (flags != CollisionFlags.None) velocity[axis] = 0f;
                    resting |= flags == CollisionFlags.Below;
                }
                if (resting)
                {
                    var slide = Vector3.MoveTowards(new Vector3(velocity.x, 0f, velocity.z), Vector3.zero, Friction * -Physics.gravity.y * step);
                    velocity = new Vector3(slide.x, velocity.y, slide.z);
                }
                body.transform.position += b.center - start.center;
                body.velocity = velocity;
            }
        }

        internal bool awake, wokenInStep;

        /// <summary>
        /// A body sleeps while it has no velocity, unless WakeUp or AddForce woke it: it then stays
        /// awake until the end of a physics step in which it was not woken again and had no velocity.
        /// </summary>
        public bool IsSleeping() { return !awake && velocity == Vector3.zero; }
        public void WakeUp() { awake = wokenInStep = true; }
        /// <summary>Moves the body's object to the position (no sweep: colliders are not met on the way).</summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        /// <summary>The change one physics step of the force would make to a body of mass 1's velocity.</summary>
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>Force: as AddForce(force); Impulse: the whole change at once (velocity += force, mass 1).</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
            WakeUp();
        }
    }

    /// <summary>One point where two colliders touch; the normal points from the other collider toward
    /// the one that receives the message.</summary>
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// <summary>What a collision message carries: the other collider and where they touch.</summary>
    public class Collision
    {
        internal Collision(Collider other, ContactPoint contact) { collider = other; contacts = new[] { contact }; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint[] contacts { get; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();

        /// <summary>The two colliders no longer touch each other: no collision or trigger message
        /// between them, and a joint's body is not stopped by the other.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            var pair = ContactTracker.Key(collider1, collider2);
            if (ignore) ignoredPairs.Add(pair); else ignoredPairs.Remove(pair);
        }
        internal static bool IsIgnored(Collider a, Collider b) { return ignoredPairs.Contains(ContactTracker.Key(a, b)); }
        internal static void ResetIgnored() { ignoredPairs.Clear(); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }

        /// <summary>The nearest hit among the enabled colliders of active objects on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, 0f, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>A sphere swept along the direction; it finds what a ray finds in the bounds grown by the radius.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>A box (world-aligned; the orientation is not used) swept along the direction: it finds
        /// what a ray from its center finds in the bounds grown by its half extents.</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(center, halfExtents, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>The colliders whose bounds come within the radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Candidates(layerMask, queryTriggerInteraction)
                .Where(c => (ClosestPoint(c.bounds, position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0
                && !(c.isTrigger && triggers == QueryTriggerInteraction.Ignore));
        }

        /// <summary>A ray (radius 0) or a sphere: the nearest collider it enters, skipping those it starts in.</summary>
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            return Cast(origin, new Vector3(radius, radius, radius), direction, out hitInfo, maxDistance, layerMask, triggers);
        }

        /// <summary>A ray, a sphere (its radius on every axis) or a box: the nearest collider it enters.</summary>
        static bool Cast(Vector3 origin, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (var collider in Candidates(layerMask, triggers))
            {
                Bounds box = collider.bounds, grown = box;
                grown.Expand(2f * halfExtents);
                if (!RayBox(grown, origin, dir, out float enter, out Vector3 normal, out bool inside) || inside || enter > maxDistance) continue;
                if (found && enter >= hitInfo.distance) continue;
                Vector3 center = origin + dir * enter;
                hitInfo = new RaycastHit { collider = collider, distance = enter, normal = normal, point = halfExtents != Vector3.zero ? ClosestPoint(box, center) : center };
                found = true;
            }
            return found;
        }

        /// <summary>Where a ray enters the box (distance along a unit direction) and the normal of the
        /// face it enters; inside when it starts within the box (enter is then 0).</summary>
        internal static bool RayBox(Bounds b, Vector3 origin, Vector3 direction, out float enter, out Vector3 normal, out bool inside)
        {
            enter = 0f; normal = Vector3.zero; inside = false;
            float exit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis], d = direction[axis], lo = b.min[axis], hi = b.max[axis];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float near = Math.Min(t1, t2);
                if (near > enter) { enter = near; enterAxis = axis; }
                exit = Math.Min(exit, Math.Max(t1, t2));
                if (enter > exit) return false;
            }
            if (enterAxis < 0) { inside = true; return true; }
            normal[enterAxis] = direction[enterAxis] > 0f ? -1f : 1f;
            return true;
        }

        static Vector3 ClosestPoint(Bounds b, Vector3 p)
        {
            Vector3 lo = b.min, hi = b.max;
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
        }
    }

    /// <summary>
    /// The trigger and collision messages, once per frame, among the live colliders (enabled, on
    /// active objects), for the pairs where at least one has a body (a Rigidbody on its object or a
    /// parent, or it is a CharacterController):
    /// - triggers: the pairs whose bounds overlap where at least one is a trigger;
    /// - collisions: the pairs of non-trigger colliders whose bounds touch (overlap, or come within
    ///   Unity's default contact offset, 0.01, on every axis).
    /// A pair new since the last frame gets OnTriggerEnter / OnCollisionEnter, a kept one
    /// OnTriggerStay / OnCollisionStay, one that no longer overlaps or touches OnTriggerExit /
    /// OnCollisionExit; a pair that ends because a collider was disabled, deactivated or destroyed
    /// gets no message, as in Unity, and a collider switched off and on again (even within a frame)
    /// enters its pairs anew. Each message goes by name to the MonoBehaviours (enabled or not) of the
    /// collider's object and of its Rigidbody's object: a trigger message with the other collider,
    /// a collision message with a Collision (the other collider, and one contact point: the middle
    /// of where the bounds meet, its normal along the axis on which they overlap least). Colliders
    /// of one object, or of an object and its children, do not meet each other, nor do two
    /// non-trigger colliders of one Rigidbody, nor two that Physics.IgnoreCollision keeps apart.
    /// </summary>
    internal static class ContactTracker
    {
        const float ContactOffset = 0.01f;
        static HashSet<(Collider, Collider)> previousTriggers = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> previousCollisions = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            previousTriggers = new HashSet<(Collider, Collider)>();
            previousCollisions = new HashSet<(Collider, Collider)>();
            Physics.ResetIgnored();
        }

        /// <summary>The collider, switched off, leaves its pairs.</summary>
        internal static void Leave(Collider c)
        {
            previousTriggers.RemoveWhere(p => p.Item1 == c || p.Item2 == c);
            previousCollisions.RemoveWhere(p => p.Item1 == c || p.Item2 == c);
        }

        internal static void Step()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList();
            var boundsOf = colliders.ToDictionary(c => c, c => c.bounds);
            var triggers = new HashSet<(Collider, Collider)>();
            var collisions = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders)
            {
                if (!HasBody(a)) continue;
                foreach (var b in colliders)
                {
                    if (a == b) continue;
                    if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    if (Physics.IsIgnored(a, b)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (boundsOf[a].Intersects(boundsOf[b])) triggers.Add(Key(a, b));
                    }
                    else if ((a.Body == null || a.Body != b.Body) && Touch(boundsOf[a], boundsOf[b]))
                        collisions.Add(Key(a, b));
                }
            }

            var triggerEvents = Compare(ref previousTriggers, triggers, "OnTrigger");
            var collisionEvents = Compare(ref previousCollisions, collisions, "OnCollision");
            foreach (var e in triggerEvents) SendTrigger(e.message, e.pair);
            foreach (var e in collisionEvents) SendCollision(e.message, e.pair, boundsOf);
        }

        /// <summary>Enter, Stay and Exit for the pairs, in that order; current becomes previous.</summary>
        static List<(string message, (Collider, Collider) pair)> Compare(ref HashSet<(Collider, Collider)> previous, HashSet<(Collider, Collider)> current, string prefix)
        {
            var before = previous;
            var events = current.Where(p => !before.Contains(p)).Select(p => (prefix + "Enter", p))
                .Concat(current.Where(p => before.Contains(p)).Select(p => (prefix + "Stay", p)))
                .Concat(before.Where(p => !current.Contains(p) && p.Item1.Live && p.Item2.Live).Select(p => (prefix + "Exit", p)))
                .ToList();
            previous = current;
            return events;
        }

        static bool HasBody(Collider c) { return c is CharacterController || c.Body != null; }

        static bool Touch(Bounds a, Bounds b)
        {
            Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
            for (int k = 0; k < 3; k++)
                if (alo[k] > bhi[k] + ContactOffset || ahi[k] < blo[k] - ContactOffset) return false;
            return true;
        }

        internal static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        static void SendTrigger(string message, (Collider, Collider) pair)
        {
            Deliver(pair.Item1, message, pair.Item2);
            Deliver(pair.Item2, message, pair.Item1);
        }

        static void SendCollision(string message, (Collider, Collider) pair, Dictionary<Collider, Bounds> boundsOf)
        {
            Bounds a = boundsOf[pair.Item1], b = boundsOf[pair.Item2];
            Deliver(pair.Item1, message, new Collision(pair.Item2, Contact(a, b)));
            Deliver(pair.Item2, message, new Collision(pair.Item1, Contact(b, a)));
        }

        /// <summary>Where the receiver's bounds meet the other's, the normal toward the receiver.</summary>
        static ContactPoint Contact(Bounds receiver, Bounds other)
        {
            Vector3 lo = Vector3.Max(receiver.min, other.min), hi = Vector3.Min(receiver.max, other.max);
            int axis = 0;
            float least = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
                if (hi[k] - lo[k] < least) { least = hi[k] - lo[k]; axis = k; }
            Vector3 normal = Vector3.zero;
            normal[axis] = receiver.center[axis] >= other.center[axis] ? 1f : -1f;
            return new ContactPoint { point = (lo + hi) * 0.5f, normal = normal };
        }

        static void Deliver(Collider receiver, string message, object argument)
        {
            if (receiver.destroyed) return;
            var targets = new List<GameObject> { receiver.gameObject };
            Rigidbody body = receiver.Body;
            if (body != null && body.gameObject != receiver.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && go.activeInHierarchy) Engine.CallMessage(mb, message, argument);
            }
        }
    }
}
