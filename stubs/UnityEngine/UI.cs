// Plain stand-in for Unity's engine: events, the event system and the UI components that the
// scripts use. Nothing is drawn; each component keeps the state that scripts and the host read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy(Func<Delegate, Delegate> map);
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }

        internal override UnityEventBase Copy(Func<Delegate, Delegate> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            copy.calls.AddRange(calls.Select(c => (UnityAction)map(c)));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, unlike Unity, where the event data keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable() => current = this;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, e) => h.OnSubmit(e);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, e) => h.OnSelect(e);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, e) => h.OnDeselect(e);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (var h in handlers) functor(h, eventData);
            return handlers.Any();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
    }

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>Whether the event system has this selected, as its highlight shows.</summary>
        public bool selected { get; private set; }

        public bool IsInteractable() => m_Interactable && isActiveAndEnabled;
        public void OnSelect(BaseEventData eventData) => selected = true;
        public void OnDeselect(BaseEventData eventData) => selected = false;
    }

    public class Button : Selectable, ISubmitHandler, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        /// <summary>
        /// Any pointer click presses the button here, unlike Unity, whose Button reacts only to the
        /// left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => Press();
        public void OnSubmit(BaseEventData eventData) => Press();

        private void Press()
        {
            if (IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;
        public float minValue = 0, maxValue = 1;
        /// <summary>
        /// Setting the value only clamps it here; Unity's Slider also rounds it when whole numbers
        /// are set and invokes onValueChanged.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }
}
