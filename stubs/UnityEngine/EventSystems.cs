// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system, pointer event data and the pointer
// handler interfaces. Nothing raycasts; the host makes event data and calls the handlers.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentSystem;

        // The last event system enabled; with none in the scene, a detached one so that selection calls still work.
        public static EventSystem current { get => currentSystem ? currentSystem : currentSystem = new EventSystem(); set => currentSystem = value; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void OnEnable() => currentSystem = this;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public interface IPointerEnterHandler { }
    public interface IPointerExitHandler { }
}
