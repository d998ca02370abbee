// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems) and TextMeshPro (TMPro):
// Selectable with its pointer handlers, Button, Slider, Image and TMP_Text. Nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public InputButton button { get; set; }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Does nothing here, unlike Unity's Selectable, which changes its selection state on enter
        /// and exit.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Fires for any mouse button here, unlike Unity's Button, which ignores clicks that
            // are not left clicks.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        public float value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Not clamped here, unlike Unity, which keeps fillAmount between 0 and 1.
        /// </summary>
        public float fillAmount { get; set; } = 1;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
        public UnityEngine.Color color { get; set; } = UnityEngine.Color.white;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
