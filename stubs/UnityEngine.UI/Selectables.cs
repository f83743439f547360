// Stand-in for UnityEngine.UI (Unity UI): Selectable, Button, Toggle, Slider, Scrollbar, InputField, Dropdown — state holders whose events fire when the value changes or a tap is played.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool isInteractable = true;
        [SerializeField] private Graphic target;

        public bool interactable
        {
            get { return isInteractable; }
            set { isInteractable = value; }
        }

        public Image image
        {
            get { return target as Image; }
            set { target = value; }
        }

        public virtual bool IsInteractable()
        {
            // Only the selectable's own flag counts here; Unity also returns false when a parent
            // CanvasGroup has interactable turned off.
            return isInteractable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
            set { clicked = value; }
        }

        // A tap: invokes onClick when the button is active and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                clicked.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool on;
        private ToggleEvent changed = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }

                on = value;
                changed.Invoke(on);
            }
        }

        // A tap: flips isOn when the toggle is active and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float min;
        [SerializeField] private float max = 1f;
        [SerializeField] private float current;
        private SliderEvent changed = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp(value, min, max);
                if (current == clamped)
                {
                    return;
                }

                current = clamped;
                changed.Invoke(current);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float handleSize = 0.2f;

        public float size
        {
            get { return handleSize; }
            set { handleSize = Mathf.Clamp01(value); }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string content = string.Empty;

        public string text
        {
            get { return content; }
            // Here the value is only stored; Unity's setter also applies the field's character
            // limit and validation and raises onValueChanged.
            set { content = value ?? string.Empty; }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string label;
            [SerializeField] private Sprite icon;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                label = text;
            }

            public OptionData(string text, Sprite image)
            {
                label = text;
                icon = image;
            }

            public string text
            {
                get { return label; }
            }
        }

        [SerializeField] private List<OptionData> list = new List<OptionData>();
        [SerializeField] private int selected;

        public List<OptionData> options
        {
            get { return list; }
            set { list = value; }
        }

        // As Unity: no change while there are no options; else clamped to the last option.
        public int value
        {
            get { return selected; }
            set
            {
                if (list.Count > 0)
                {
                    selected = Mathf.Clamp(value, 0, list.Count - 1);
                }
            }
        }

        public void ClearOptions()
        {
            list.Clear();
            selected = 0;
        }
    }
}
