// Stands in for UnityEngine.EventSystems' event data and pointer handler interfaces; the host builds PointerEventData and calls the handlers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        /// <summary>
        /// The event system argument is ignored here, unlike Unity, where the event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }

        public int pointerId { get; set; }
        public InputButton button { get; set; }
    }
}
