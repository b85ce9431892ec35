// Stand-in for Unity's engine: a plain 2D physics step and the zero-length raycast that touches use.
// There are no collisions between bodies; the ice alone stops a fall.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Bodies turn about their pivot here, as they do with the zero centre of mass that
        /// Controls sets.
        /// </summary>
        public Vector2 centerOfMass;
        public bool isKinematic;
        public Vector2 velocity;
        /// <summary>
        /// Degrees a second.
        /// </summary>
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;

        private Vector2 force;
        private float torque;

        /// <summary>
        /// Degrees, unwrapped: the angle its transform holds.
        /// </summary>
        public float rotation
        {
            get => transform.rotation.angle;
            set => transform.rotation = Quaternion.Euler(new Vector3(0, 0, value));
        }

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        public void AddRelativeForce(Vector2 f)
        {
            force += (Vector2)(transform.right * f.x + transform.up * f.y);
        }

        public void AddTorque(float t)
        {
            torque += t;
        }

        /// <summary>
        /// Gravity and the forces added since the last step change the velocity, the torque
        /// (inertia 1) the angular velocity; they move and turn the body. A body that falls to the
        /// ice at y 0 stops there.
        /// </summary>
        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += (new Vector2(0, -9.81f) * gravityScale + force * (1 / mass)) * dt;
                angularVelocity += torque * dt;
                var p = transform.position + (Vector3)(velocity * dt);
                rotation += angularVelocity * dt;
                if (p.y < 0)
                {
                    p.y = 0;
                    velocity = Vector2.zero;
                    angularVelocity = 0;
                }
                transform.position = p;
            }
            force = Vector2.zero;
            torque = 0;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// An upright box centred on its transform.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Holds(Vector2 point)
        {
            var centre = transform.position;
            return Mathf.Abs(point.x - centre.x) <= size.x / 2 && Mathf.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The game's rays have zero length: the hit is the first enabled collider of an active
        /// object whose box holds the origin, else a hit whose transform is null.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var box = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => c.enabled && c.Holds(origin));
            return new RaycastHit2D { transform = box?.transform };
        }
    }
}
