// Stand-in for UnityEngine (Unity engine): Sprite — an area of a texture with a pivot, in pixels; a blank placeholder is 100x100 pixels at 100 per unit.
namespace UnityEngine
{
    public class Sprite : Object
    {
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(50f, 50f);
        [SerializeField] private float m_PixelsPerUnit = 100f;

        private Sprite()
        {
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        // Not packed into an atlas, so the same as rect.
        public Rect textureRect
        {
            get { return m_Rect; }
        }

        // In pixels from the rect's lower left corner.
        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        // In world units around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size / 2f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }
}
