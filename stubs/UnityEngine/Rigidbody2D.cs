// Stands in for the Unity engine: the 2D rigid body, turning under torque and angular drag (its colliders' contacts
// are reported by Physics2D, with no response).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        // Box2D's rest thresholds: slower than this (degrees a second) for this long sleeps.
        private const float SleepAngularSpeed = 2f;
        private const float TimeToSleep = 0.5f;

        public float mass = 1f;
        public float angularDrag = 0.05f;
        public float angularVelocity;

        private bool freezeRotationValue;
        private float pendingTorque;
        private float restTime;

        public bool freezeRotation
        {
            get { return freezeRotationValue; }
            set
            {
                freezeRotationValue = value;
                if (value)
                {
                    angularVelocity = 0f;
                }
            }
        }

        public void AddTorque(float torque)
        {
            pendingTorque += torque;
            restTime = 0f;
        }

        public bool IsSleeping()
        {
            return restTime >= TimeToSleep;
        }

        // The moment of inertia from the body's collider (a circle, or the box around the shape), else a unit radius.
        private float inertia
        {
            get
            {
                CircleCollider2D circle = GetComponent<CircleCollider2D>();
                if (circle != null)
                {
                    return 0.5f * mass * circle.radius * circle.radius;
                }
                Collider2D shape = GetComponent<Collider2D>();
                if (shape != null)
                {
                    Vector2 min;
                    Vector2 max;
                    shape.GetBox(out min, out max);
                    Vector2 s = max - min;
                    if (s.sqrMagnitude > 0f)
                    {
                        return mass * s.sqrMagnitude / 12f;
                    }
                }
                return mass;
            }
        }

        // One physics step: torque, then drag (as Box2D damps), then the turn of the transform about z.
        internal void Step(float dt)
        {
            if (freezeRotationValue)
            {
                pendingTorque = 0f;
                angularVelocity = 0f;
            }
            else
            {
                angularVelocity += pendingTorque / inertia * dt * Mathf.Rad2Deg;
                pendingTorque = 0f;
                angularVelocity *= 1f / (1f + dt * angularDrag);
                if (angularVelocity != 0f)
                {
                    transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
                }
            }
            if (Mathf.Abs(angularVelocity) < SleepAngularSpeed)
            {
                restTime += dt;
            }
            else
            {
                restTime = 0f;
            }
        }
    }
}
