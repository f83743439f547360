// Stand-in for UnityEngine (Unity engine): SpriteRenderer — keeps sprite, colour and size; bounds from the sprite and the transform.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // The size drawn in Sliced or Tiled mode.
        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null)
                {
                    return base.bounds;
                }

                Bounds local = m_Sprite.bounds;
                Vector3 scale = transform.LossyScale;
                var size = new Vector3(Mathf.Abs(local.size.x * scale.x), Mathf.Abs(local.size.y * scale.y), Mathf.Abs(local.size.z * scale.z));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }
    }
}
