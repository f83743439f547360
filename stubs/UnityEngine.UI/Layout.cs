// Stand-in for UnityEngine.UI (Unity UI): ScrollRect, layout groups and AspectRatioFitter — state holders; nothing is laid out or scrolled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform contentRect;
        [SerializeField] private RectTransform viewportRect;
        private Vector2 normalized;

        public RectTransform content
        {
            get { return contentRect; }
            set { contentRect = value; }
        }

        public RectTransform viewport
        {
            get { return viewportRect; }
            set { viewportRect = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return normalized.x; }
            set { normalized.x = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return normalized.y; }
            set { normalized.y = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private TextAnchor alignment;

        public TextAnchor childAlignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float gap;

        public float spacing
        {
            get { return gap; }
            set { gap = value; }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] private Vector2 cell = new Vector2(100f, 100f);
        [SerializeField] private Vector2 gap;
        [SerializeField] private int count = 2;

        public Vector2 cellSize
        {
            get { return cell; }
            set { cell = value; }
        }

        public Vector2 spacing
        {
            get { return gap; }
            set { gap = value; }
        }

        public int constraintCount
        {
            get { return count; }
            set { count = Mathf.Max(1, value); }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode
        {
            None,
            WidthControlsHeight,
            HeightControlsWidth,
            FitInParent,
            EnvelopeParent
        }

        [SerializeField] private AspectMode mode;

        public AspectMode aspectMode
        {
            get { return mode; }
            set { mode = value; }
        }
    }
}
