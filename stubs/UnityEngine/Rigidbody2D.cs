// Stand-in for Unity's engine: UnityEngine.Rigidbody2D, a plain body that Physics2D.Step moves.
// AddForce and AddTorque change the velocities at once, by one fixed step's worth of the force.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public float angularDrag { get; set; } = 0.05f;
        public bool freezeRotation { get; set; }
        public bool simulated { get; set; } = true;
        public Vector2 centerOfMass { get; set; }

        internal readonly HashSet<Collider2D> contacts = new HashSet<Collider2D>();

        public void AddForce(Vector2 force)
        {
            if (simulated) velocity += force * (Time.fixedDeltaTime / mass);
        }

        public void AddTorque(float torque)
        {
            if (simulated && !freezeRotation) angularVelocity += torque * (Time.fixedDeltaTime / mass) * Mathf.Rad2Deg;
        }
    }
}
