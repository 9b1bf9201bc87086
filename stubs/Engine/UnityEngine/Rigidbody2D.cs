// Stand-in for UnityEngine.Rigidbody2D: velocity, gravity and forces integrated each physics step.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private Vector2 force;
        private float angle;

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        /// <summary>
        /// Mass stays fixed at 1 and cannot be set in this stub, unlike Unity, where
        /// Rigidbody2D.mass is settable.
        /// </summary>
        public float mass { get; } = 1f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;

        public float rotation
        {
            get { return angle; }
            set
            {
                angle = value;
                transform.rotation = new Quaternion(0, 0, (float)Math.Sin(value * Math.PI / 360), (float)Math.Cos(value * Math.PI / 360));
            }
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            }
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }

        internal override string DumpInfo() => "v=" + velocity;
    }
}
