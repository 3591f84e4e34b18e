// Stand-in for the Unity engine's event system: the one last enabled is current; the current selection
// and the select/deselect handlers that the host drives.
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }
        public void UpdateModules() { }
        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            if (currentSelectedGameObject != null)
                foreach (IDeselectHandler h in currentSelectedGameObject.GetComponents<IDeselectHandler>()) h.OnDeselect(new BaseEventData());
            currentSelectedGameObject = selected;
            if (selected != null)
                foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(new BaseEventData());
        }
    }
}
