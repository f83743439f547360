// Stand-in for UnityEngine (Unity engine): Collider2D and its shapes — settings kept, bounds and OverlapPoint from the shape and the transform; they never collide by themselves.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private bool m_UsedByEffector;
        [SerializeField] private Vector2 m_Offset;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public bool usedByEffector
        {
            get { return m_UsedByEffector; }
            set { m_UsedByEffector = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        // World-space box around the shape.
        public Bounds bounds
        {
            get
            {
                Vector2 half = LocalHalfSize();
                Vector3 min = Vector3.one * float.MaxValue;
                Vector3 max = Vector3.one * float.MinValue;
                for (int i = 0; i < 4; i++)
                {
                    var corner = new Vector2(m_Offset.x + (i % 2 == 0 ? -half.x : half.x), m_Offset.y + (i < 2 ? -half.y : half.y));
                    Vector3 world = transform.TransformPoint(corner);
                    min = new Vector3(Mathf.Min(min.x, world.x), Mathf.Min(min.y, world.y), world.z);
                    max = new Vector3(Mathf.Max(max.x, world.x), Mathf.Max(max.y, world.y), world.z);
                }

                return new Bounds((min + max) / 2f, new Vector3(max.x - min.x, max.y - min.y, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            return enabled && gameObject.activeInHierarchy && ContainsLocal((Vector2)transform.InverseTransformPoint(point) - m_Offset);
        }

        // Half the shape's size in its own space, before the transform.
        internal virtual Vector2 LocalHalfSize()
        {
            return Vector2.zero;
        }

        internal virtual bool ContainsLocal(Vector2 point)
        {
            Vector2 half = LocalHalfSize();
            return Mathf.Abs(point.x) <= half.x && Mathf.Abs(point.y) <= half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Vector2 LocalHalfSize()
        {
            return m_Size / 2f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Vector2 LocalHalfSize()
        {
            return new Vector2(m_Radius, m_Radius);
        }

        internal override bool ContainsLocal(Vector2 point)
        {
            return point.sqrMagnitude <= m_Radius * m_Radius;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] private float m_EdgeRadius;

        public float edgeRadius
        {
            get { return m_EdgeRadius; }
            set { m_EdgeRadius = value; }
        }

        // Unity's default edge runs from (-0.5, 0) to (0.5, 0).
        internal override Vector2 LocalHalfSize()
        {
            return new Vector2(0.5f + m_EdgeRadius, m_EdgeRadius);
        }
    }

    public class PlatformEffector2D : Behaviour
    {
    }
}
