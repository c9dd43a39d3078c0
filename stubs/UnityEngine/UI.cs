// Stand-in for UnityEngine.Events and Unity's UI package (UnityEngine.UI): events with the editor's
// persistent listeners, graphics, and the selectables (button, toggle, slider) with their navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A listener set in the editor: a target object, a method and its fixed arguments. Instantiate points
    // a target inside the copied hierarchy at the copy, as Unity does.
    [Serializable]
    public sealed class PersistentCall
    {
        public Object target;
        public MethodInfo method;
        public object[] arguments;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // The host's (editor's) wiring: target.methodName(arguments), or target.methodName(value) on a value event.
        public void AddPersistentListener(Object target, string methodName, params object[] arguments)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arguments.Length + ValueCount);
            if (method == null) throw new ArgumentException(target.GetType().Name + " has no method " + methodName);
            persistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        internal abstract int ValueCount { get; }

        protected void InvokePersistent(object[] values)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target != null) EngineHost.Invoke(call.target, call.method, call.arguments.Concat(values).ToArray());
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        internal override int ValueCount => 0;
        public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);
        public void RemoveAllListeners() => listeners?.Clear();

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            if (listeners != null)
                foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        internal override int ValueCount => 1;
        public void Invoke(T0 arg0) => InvokePersistent(new object[] { arg0 });
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        internal static readonly List<Selectable> all = new List<Selectable>();

        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };

        internal override void EngineEnable() => all.Add(this);
        internal override void EngineDisable() => all.Remove(this);

        // Explicit navigation follows its fields; automatic picks the nearest selectable that way.
        internal Selectable FindSelectable(Vector3 dir)
        {
            Navigation nav = navigation;
            if (nav.mode == Navigation.Mode.Explicit)
                return dir.y > 0 ? nav.selectOnUp : dir.y < 0 ? nav.selectOnDown : dir.x < 0 ? nav.selectOnLeft : nav.selectOnRight;
            if (nav.mode == Navigation.Mode.None) return null;
            Vector3 here = transform.position;
            return all.Where(s => s != this && s.interactable && s.isActiveAndEnabled && Vector3.Dot(s.transform.position - here, dir) > 0)
                .OrderBy(s => (s.transform.position - here).sqrMagnitude).FirstOrDefault();
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        void Press()
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }

        public void OnPointerClick(PointerEventData eventData) => Press();
        public void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool on = true;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float current, min, max = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
