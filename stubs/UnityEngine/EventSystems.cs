// Stand-in for UnityEngine.EventSystems: the event system (with the standalone input module's keys:
// arrows move the selection along its navigation, Return submits it), the handler interfaces and ExecuteEvents.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public class UIBehaviour : MonoBehaviour { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        // Calls the handlers of type T on the target's active and enabled components.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool handled = false;
            foreach (Component c in target.components.ToArray())
            {
                if (!(c is T handler) || c.isDestroyed || c is Behaviour b && !b.isActiveAndEnabled) continue;
                EngineHost.Invoke(c, () => functor(handler, eventData));
                handled = true;
            }
            return handled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        public GameObject currentSelectedGameObject { get; private set; }

        internal override void EngineEnable() => systems.Add(this);
        internal override void EngineDisable() => systems.Remove(this);

        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            BaseEventData data = new BaseEventData(this);
            ExecuteEvents.Execute<IDeselectHandler>(currentSelectedGameObject, data, (h, d) => h.OnDeselect(d));
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute<ISelectHandler>(selected, data, (h, d) => h.OnSelect(d));
        }

        void Update()
        {
            GameObject selected = currentSelectedGameObject;
            if (selected == null || !selected.activeInHierarchy) return;
            Vector3 dir = Input.GetKeyDown(KeyCode.UpArrow) ? Vector3.up : Input.GetKeyDown(KeyCode.DownArrow) ? -Vector3.up
                : Input.GetKeyDown(KeyCode.LeftArrow) ? -Vector3.right : Input.GetKeyDown(KeyCode.RightArrow) ? Vector3.right : Vector3.zero;
            Selectable next = dir != Vector3.zero ? selected.GetComponent<Selectable>()?.FindSelectable(dir) : null;
            if (next != null) SetSelectedGameObject(next.gameObject);
            if (Input.GetKeyDown(KeyCode.Return))
                ExecuteEvents.Execute<ISubmitHandler>(selected, new BaseEventData(this), (h, d) => h.OnSubmit(d));
        }
    }
}
