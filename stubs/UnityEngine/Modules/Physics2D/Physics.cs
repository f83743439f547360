// Stand-in for UnityEngine (Unity engine): 3D Collider and CapsuleCollider — settings kept, no physics.
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        // 0, 1, 2: the local X, Y or Z axis.
        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }
    }
}
