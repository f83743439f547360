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
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
    }

    public interface IDragHandler : IEventSystemHandler
    {
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
    }
}
