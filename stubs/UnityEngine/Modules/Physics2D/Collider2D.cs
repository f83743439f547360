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

        // World-space box around the shape's local box, after the transform.
        public Bounds bounds
        {
            get
            {
                // Built from the four transformed corners of the local box. A circle of radius 1
                // turned 45 degrees gets half-extents of about 1.41 here, while Unity's bounds hug
                // the circle at 1.
                Vector2 half = LocalHalfSize();
                Vector3 a = transform.TransformPoint(m_Offset - half);
                Vector3 b = transform.TransformPoint(m_Offset + half);
                Vector3 c = transform.TransformPoint(m_Offset + new Vector2(half.x, -half.y));
                Vector3 d = transform.TransformPoint(m_Offset + new Vector2(-half.x, half.y));
                var min = new Vector2(Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x)), Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y)));
                var max = new Vector2(Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x)), Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y)));
                return new Bounds(new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, a.z), max - min);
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
            // Tested after the inverse transform, so a non-uniform scale makes an ellipse here,
            // whereas Unity keeps a CircleCollider2D round and sizes it by the larger scale axis.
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
