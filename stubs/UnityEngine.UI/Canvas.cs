// Stand-in for UnityEngine UIModule and UnityEngine.UI (Unity engine): Canvas, CanvasGroup, RenderMode, GraphicRaycaster — state holders, nothing is drawn or raycast — and RectTransformUtility's screen-point maths on unrotated rects.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode mode;
        [SerializeField] private Camera eventCamera;
        [SerializeField] private bool overrideOrder;
        [SerializeField] private int order;
        [SerializeField] private string layerName = "Default";

        public RenderMode renderMode
        {
            get { return mode; }
            set { mode = value; }
        }

        public Camera worldCamera
        {
            get { return eventCamera; }
            set { eventCamera = value; }
        }

        public bool overrideSorting
        {
            get { return overrideOrder; }
            set { overrideOrder = value; }
        }

        public int sortingOrder
        {
            get { return order; }
            set { order = value; }
        }

        public string sortingLayerName
        {
            get { return layerName; }
            set { layerName = value; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float opacity = 1f;

        public float alpha
        {
            get { return opacity; }
            set { opacity = value; }
        }
    }

    public static class RectTransformUtility
    {
        // The screen point on the rect's plane: as it is with no camera (an overlay canvas), else through the camera.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3 point = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            worldPoint = new Vector3(point.x, point.y, rect.position.z);
            // Always true here, and the point just takes the rect's depth; Unity casts the
            // camera's ray onto the rect's plane and returns false when the ray misses it.
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 worldPoint);
            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 localPoint);
            return rect.rect.Contains(localPoint);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
