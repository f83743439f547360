// Stand-in for UnityEngine (Unity engine): Rigidbody2D — keeps its settings and velocity; AddForce changes the velocity as one physics step would; nothing moves by itself.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        // Unity's default Time.fixedDeltaTime: a Force acts over one physics step.
        private const float FixedStep = 0.02f;

        [SerializeField] private Vector2 m_Velocity;
        /// <summary>
        /// Unlike Unity, no step here adds gravity to the velocity, so this scale is only stored;
        /// in Unity, gravity times this scale pulls a Dynamic body down on each physics step.
        /// </summary>
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField] private RigidbodyConstraints2D m_Constraints = RigidbodyConstraints2D.None;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float angularVelocity { get; set; }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set { m_BodyType = value; }
        }

        public bool isKinematic
        {
            get { return m_BodyType == RigidbodyType2D.Kinematic; }
            set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public RigidbodyConstraints2D constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set
            {
                m_Constraints = value
                    ? m_Constraints | RigidbodyConstraints2D.FreezeRotation
                    : m_Constraints & ~RigidbodyConstraints2D.FreezeRotation;
            }
        }

        // Only a Dynamic body takes forces; its mass is Unity's default 1.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }

            m_Velocity += force * (mode == ForceMode2D.Impulse ? 1f : FixedStep);
        }

        // Rotation is not simulated.
        public void AddTorque(float torque)
        {
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }
}
