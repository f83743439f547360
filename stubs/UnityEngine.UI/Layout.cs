// Stand-in for UnityEngine.UI (Unity UI): ScrollRect (normalized positions read from and moved into the content's place), layout groups and AspectRatioFitter — state holders; nothing is laid out, dragged or scrolled by inertia.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform contentRect;
        [SerializeField] private RectTransform viewportRect;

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
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        // As Unity: where the view lies along the content's hidden length (0 at the content's start, 1 at its end).
        private float GetNormalizedPosition(int axis)
        {
            if (!GetBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize))
            {
                return 0f;
            }

            // Content shorter than the view is measured as it is here; Unity first pads the
            // content's bounds out to the view's size about the content's pivot, so its result for
            // short content can differ.
            if (contentSize <= viewSize)
            {
                return viewMin > contentMin ? 1f : 0f;
            }

            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        // As Unity: moves the content so that the view lies there.
        private void SetNormalizedPosition(float value, int axis)
        {
            if (!GetBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize))
            {
                return;
            }

            float offset = viewMin - value * (contentSize - viewSize) - contentMin;
            Vector2 position = contentRect.anchoredPosition;
            contentRect.anchoredPosition = axis == 0 ? new Vector2(position.x + offset, position.y) : new Vector2(position.x, position.y + offset);
        }

        // The view's and the content's extent along one axis, in the view's space.
        private bool GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            RectTransform view = viewportRect != null ? viewportRect : transform as RectTransform;
            viewMin = viewSize = contentMin = contentSize = 0f;
            if (contentRect == null || view == null)
            {
                return false;
            }

            Rect viewRect = view.rect;
            Rect contentArea = contentRect.rect;
            // Only two opposite corners are mapped, so content that is rotated or negatively
            // scaled against the view can give a negative size; Unity takes the bounds of all four
            // corners.
            Vector3 min = view.InverseTransformPoint(contentRect.TransformPoint(new Vector2(contentArea.xMin, contentArea.yMin)));
            Vector3 max = view.InverseTransformPoint(contentRect.TransformPoint(new Vector2(contentArea.xMax, contentArea.yMax)));
            viewMin = axis == 0 ? viewRect.xMin : viewRect.yMin;
            viewSize = axis == 0 ? viewRect.width : viewRect.height;
            contentMin = axis == 0 ? min.x : min.y;
            contentSize = axis == 0 ? max.x - min.x : max.y - min.y;
            return true;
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
