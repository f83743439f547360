// Stand-in for UnityEngine.UI (Unity UI): Graphic, Image and Text — state holders, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material defaultMaterial;

        [SerializeField] private Color tint = Color.white;
        [SerializeField] private Material mat;

        // As Unity: one shared default UI material, returned where none is set.
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                }

                return defaultMaterial;
            }
        }

        public virtual Color color
        {
            get { return tint; }
            set { tint = value; }
        }

        public virtual Material material
        {
            get { return mat != null ? mat : defaultGraphicMaterial; }
            set { mat = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite image;
        [SerializeField] private bool keepAspect;
        [SerializeField] private float fill = 1f;
        [SerializeField] private float hitThreshold;

        public Sprite sprite
        {
            get { return image; }
            set { image = value; }
        }

        public bool preserveAspect
        {
            get { return keepAspect; }
            set { keepAspect = value; }
        }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public float alphaHitTestMinimumThreshold
        {
            get { return hitThreshold; }
            set { hitThreshold = value; }
        }

        // The sprite's size in pixels (one pixel a unit, as at the reference resolution).
        public void SetNativeSize()
        {
            if (image != null)
            {
                // Unlike Unity, the anchors are left as they are; Unity also sets anchorMax to
                // anchorMin, so under stretched anchors this sizeDelta is not the rect's size.
                rectTransform.sizeDelta = image.rect.size;
            }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string content = string.Empty;
        [SerializeField] private Font typeface;

        public string text
        {
            get { return content; }
            set { content = value ?? string.Empty; }
        }

        public Font font
        {
            get { return typeface; }
            set { typeface = value; }
        }
    }
}
