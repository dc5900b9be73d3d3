// Stand-in for the Unity engine: the UI components, events and the EventSystems interfaces the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction listener in m_listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in m_listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        /// <summary>
        /// The body is empty here, so nothing is resized; Unity resizes the RectTransform to the
        /// sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        /// <summary>
        /// The body is empty here; Unity resizes to the texture's size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        private Graphic m_placeholder;
        private string m_text = string.Empty;

        public ContentType contentType { get; set; }
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public Graphic placeholder
        {
            get
            {
                if (m_placeholder == null)
                {
                    // A Text child is created on first read; Unity returns whatever was assigned,
                    // which may be null.
                    m_placeholder = Engine.Placeholder("Placeholder", transform).AddComponent<Text>();
                }
                return m_placeholder;
            }
            set { m_placeholder = value; }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;
        /// <summary>
        /// This is always the scroll rect's own transform here; Unity returns the separately
        /// assigned content RectTransform.
        /// </summary>
        public RectTransform content { get { return (RectTransform)transform; } }
    }

    public class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }
}
