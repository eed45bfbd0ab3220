// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system, pointer event data and the pointer
// handler interfaces the scripts declare. Nothing raycasts; the host makes event data for the drag handlers.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentSystem;

        // The last event system enabled; with none in the scene, a detached one so that selection calls still work.
        public static EventSystem current => currentSystem ? currentSystem : currentSystem = new EventSystem();
        // Nothing is drawn, so a selection shows nowhere.
        public void SetSelectedGameObject(GameObject selected) { }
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
