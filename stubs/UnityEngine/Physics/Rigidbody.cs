// Stand-in for Unity's Rigidbody, ForceMode, RigidbodyConstraints and Collision (engine API), written for headless runs; not the engine.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>
    /// A body the stand-in moves each fixed step: gravity, drag, forces and angular velocity are
    /// integrated; contacts are reported (as messages) but not resolved.
    /// </summary>
    public class Rigidbody : Component
    {
        Vector3 linear, angular;
        // Velocity changes waiting for the next fixed step: per second (forces, accelerations) and at once (impulses).
        internal Vector3 pendingAccel, pendingDelta, pendingAngularAccel, pendingAngularDelta;
        /// <summary>
        /// Mass is fixed at 1 with no mass property, so Force and Impulse act like Acceleration and
        /// VelocityChange; Unity lets mass be set.
        /// </summary>
        float massValue = 1f;

        public Rigidbody() { PhysicsWorld.Ensure(); }

        public Vector3 velocity { get { return linear; } set { linear = value; } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value) constraints |= RigidbodyConstraints.FreezeRotation;
                else constraints &= ~RigidbodyConstraints.FreezeRotation;
            }
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>
        /// Unlike Unity, mode has no default of ForceMode.Force, so a call with the force alone
        /// does not compile; the same holds for the other Add methods.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAccel += force / massValue; break;
                case ForceMode.Acceleration: pendingAccel += force; break;
                case ForceMode.Impulse: pendingDelta += force / massValue; break;
                case ForceMode.VelocityChange: pendingDelta += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            switch (mode)
            {
                // Torque is divided by the mass here, where Unity divides it by the body's inertia
                // tensor.
                case ForceMode.Force: pendingAngularAccel += torque / massValue; break;
                case ForceMode.Acceleration: pendingAngularAccel += torque; break;
                case ForceMode.Impulse: pendingAngularDelta += torque / massValue; break;
                case ForceMode.VelocityChange: pendingAngularDelta += torque; break;
            }
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }

        /// <summary>One fixed step of motion.</summary>
        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                pendingAccel = pendingDelta = pendingAngularAccel = pendingAngularDelta = Vector3.zero;
                return;
            }
            Vector3 v = linear + pendingDelta + pendingAccel * dt;
            if (useGravity) v += Physics.gravity * dt;
            v *= Mathf.Clamp01(1f - drag * dt);
            v = Constrain(v, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            Vector3 w = angular + pendingAngularDelta + pendingAngularAccel * dt;
            w *= Mathf.Clamp01(1f - angularDrag * dt);
            w = Constrain(w, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            pendingAccel = pendingDelta = pendingAngularAccel = pendingAngularDelta = Vector3.zero;
            linear = v;
            angular = w;

            Transform t = transform;
            if (v != Vector3.zero) t.position = t.position + v * dt;
            float speed = w.magnitude;
            if (speed > 0f) t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * t.rotation;
        }

        Vector3 Constrain(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
        {
            if ((constraints & x) != 0) v.x = 0f;
            if ((constraints & y) != 0) v.y = 0f;
            if ((constraints & z) != 0) v.z = 0f;
            return v;
        }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other side of the contact.</summary>
    public class Collision
    {
        /// <summary>
        /// Only the other collider and body are kept; Unity's Collision also carries contact
        /// points, relative velocity and impulse, which this stub does not provide.
        /// </summary>
        internal Collider otherCollider;
        internal Rigidbody otherBody;

        public Collider collider { get { return otherCollider; } }
        public Rigidbody rigidbody { get { return otherBody; } }
        public Transform transform { get { GameObject g = gameObject; return ReferenceEquals(g, null) ? null : g.transform; } }
        public GameObject gameObject
        {
            get
            {
                if (!ReferenceEquals(otherBody, null)) return otherBody.gameObject;
                return ReferenceEquals(otherCollider, null) ? null : otherCollider.gameObject;
            }
        }
    }
}
