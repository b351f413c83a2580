// Stands in for UnityEngine.UI's controls (Selectable, Button, Toggle, Slider, Scrollbar, InputField): values, clamping and events; no input handling of their own.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        // A left click reaches onClick only while the button is active and interactable, as in Unity.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float m_Value;
        public virtual float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class Scrollbar : Selectable { }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
        string m_Text = "";
        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
