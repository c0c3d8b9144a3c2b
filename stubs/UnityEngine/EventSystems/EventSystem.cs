// Stand-in for UnityEngine.EventSystems' UIBehaviour, EventSystem, EventTrigger, event data and drag handlers (Unity engine is not available here).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        // No pointer is ever over a UI element here: the host raises handlers directly.
        public bool IsPointerOverGameObject() { return false; }
        protected void OnEnable() { current = this; }
        protected void OnDisable() { if (current == this) current = null; }
    }

    public class EventTrigger : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
