// Stand-in for Unity's UnityEngine.UI components (Graphic, Text, Image, Selectable, Button, InputField,
// Slider, Dropdown, CanvasScaler); engine stand-in, Unity is not rebuilt here. They hold their values
// and fire their events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    #region Graphics

    /// <summary>
    /// Base of the drawn UI parts: a color on a RectTransform.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Text : Graphic
    {
        private string m_Text = "";
        private Font m_Font;
        private int m_FontSize = 14;
        private float m_LineSpacing = 1f;

        /// <summary>
        /// Never null: null is kept as "".
        /// </summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Image : Graphic
    {
        private Sprite m_Sprite;
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public void SetNativeSize()
        {
        }
    }

    #endregion

    #region Selectables

    /// <summary>
    /// Base of the controls a player can use.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Active in the hierarchy and enabled.
        /// </summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        /// <summary>
        /// interactable, and no enabled CanvasGroup on this object or above it turns interaction off.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// A press is onClick.Invoke(); the host presses only when IsActive() and IsInteractable().
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class InputField : Selectable
    {
        private string m_Text = "";

        /// <summary>
        /// Never null: null is kept as "".
        /// </summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    /// <summary>
    /// Not a Unity type: what Slider and Dropdown share. Setting a different value fires
    /// onValueChanged with it; the same value fires nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class ValueSelectable<T, TEvent> : Selectable where TEvent : UnityEvent<T>, new()
    {
        private T m_Value;

        public T value
        {
            get { return m_Value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(m_Value, value))
                {
                    return;
                }
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public TEvent onValueChanged { get; set; } = new TEvent();
    }

    public class Slider : ValueSelectable<float, Slider.SliderEvent>
    {
        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    /// <summary>
    /// value is the chosen option's index.
    /// </summary>
    public class Dropdown : ValueSelectable<int, Dropdown.DropdownEvent>
    {
        public class DropdownEvent : UnityEvent<int>
        {
        }
    }

    #endregion

    /// <summary>
    /// Holds the design resolution the screens were laid out for.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : MonoBehaviour
    {
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }
}
