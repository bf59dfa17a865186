// Stand-in for UnityEngine's joints: ConfigurableJoint with its linear limit (SoftJointLimit), its
// connected body, and RigidbodyConstraints. This is the one body motion the stand-in has, for a body
// held on a slide: a ConfigurableJoint keeps its connected body on the line through the joint's
// object along that object's x axis (as a Unity joint with x motion limited, y and z motion and
// rotation locked), within linearLimit.limit (world units) of the joint's position. Each physics
// step (EngineHost's frame, after FixedUpdate), a connected body that is not kinematic moves by its
// velocity along that axis (the velocity's other parts are dropped; the axes its constraints freeze
// do not move). It stops at the limit, or where one of its solid colliders would run into another
// live solid collider (not one of its own object or children, not one that Physics.IgnoreCollision
// keeps from it); its velocity is then zero. No gravity, mass or drag. After that step every body's
// sleep is brought up to date (see Rigidbody.IsSleeping).
using System;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }

    public class Joint : Component
    {
        /// <summary>The body the joint holds.</summary>
        public Rigidbody connectedBody { get; set; }
    }

    public class ConfigurableJoint : Joint
    {
        public SoftJointLimit linearLimit { get; set; }
    }

    /// <summary>The jointed bodies' motion and the bodies' sleep, once per physics step.</summary>
    internal static class BodyMotion
    {
        const float Contact = 1e-4f;

        internal static void Step(float deltaTime)
        {
            foreach (var joint in Object.FindObjectsOfType<ConfigurableJoint>()) Move(joint, deltaTime);
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.wokenInStep && body.velocity == Vector3.zero) body.awake = false;
                body.wokenInStep = false;
            }
        }

        static void Move(ConfigurableJoint joint, float deltaTime)
        {
            Rigidbody body = joint.connectedBody;
            if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy) return;

            Vector3 axis = joint.transform.right.normalized;
            body.velocity = axis * Vector3.Dot(body.velocity, axis);
            Vector3 motion = body.velocity * deltaTime;
            if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) motion.x = 0f;
            if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) motion.y = 0f;
            if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) motion.z = 0f;
            float distance = motion.magnitude;
            if (distance == 0f) return;

            // The part of the motion that stays within the limit.
            float limit = Mathf.Abs(joint.linearLimit.limit);
            float from = Vector3.Dot(body.transform.position - joint.transform.position, axis);
            float to = from + Vector3.Dot(motion, axis);
            float part = 1f;
            if (Mathf.Abs(to) > limit && to != from) part = Mathf.Clamp01((Mathf.Clamp(to, -limit, limit) - from) / (to - from));

            // The part before the first solid collider in the way.
            Vector3 direction = motion / distance;
            var own = body.GetComponentsInChildren<Collider>().Where(c => c.Live && !c.isTrigger).ToList();
            var others = Object.FindObjectsOfType<Collider>().Where(c => c.Live && !c.isTrigger && !c.transform.IsChildOf(body.transform)).ToList();
            foreach (var mine in own)
            {
                Bounds moving = mine.bounds;
                foreach (var other in others)
                {
                    if (Physics.IsIgnored(mine, other)) continue;
                    part = Mathf.Min(part, FreePart(moving, other.bounds, direction, distance));
                }
            }

            body.transform.position += motion * part;
            if (part < 1f) body.velocity = Vector3.zero;
        }

        /// <summary>
        /// The part of the motion the moving bounds can make before they touch the other's. Bounds
        /// already in each other only stop a motion that goes on into the other across the face
        /// where they are in least (a head against a character), not one that slides along it.
        /// </summary>
        static float FreePart(Bounds moving, Bounds other, Vector3 direction, float distance)
        {
            Vector3 depth = Vector3.Min(moving.max, other.max) - Vector3.Max(moving.min, other.min);
            if (depth.x > Contact && depth.y > Contact && depth.z > Contact)
            {
                int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
                bool intoOther = Mathf.Abs(direction[axis]) > 0.5f && (other.center[axis] - moving.center[axis]) * direction[axis] > 0f;
                return intoOther ? 0f : 1f;
            }

            // Looked at a touch smaller, so bounds that only touch on another axis do not stop it.
            moving.Expand(-2f * Contact);
            other.Expand(moving.size);
            if (!Physics.RayBox(other, moving.center, direction, out float enter, out Vector3 normal, out bool inside) || inside) return 1f;
            return Mathf.Clamp01((enter - Contact) / distance);
        }
    }
}
