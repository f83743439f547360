// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, pointer event data and the handler interfaces — no input module; the host's part calls the handlers.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerEnter { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
