// Stand-in for UnityEngine.UI Selectable, Button, Slider, Toggle, InputField, ScrollRect (Unity engine is not available here): values kept, hosts click.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // A click invokes onClick only on an active, enabled, interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        float minValueValue;
        float maxValueValue = 1f;
        float valueValue;

        // As in Unity: value stays within minValue..maxValue, also when the limits change.
        public float minValue { get => minValueValue; set { minValueValue = value; this.value = valueValue; } }
        public float maxValue { get => maxValueValue; set { maxValueValue = value; this.value = valueValue; } }
        public virtual float value { get => valueValue; set => valueValue = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        public string text { get; set; } = "";
        public ContentType contentType { get; set; }
        public int characterLimit { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}
