// Stand-in for the Unity engine's UnityEngine.UI (Graphic, Text, Image, RawImage, Selectable, Button, Toggle, ToggleGroup, Shadow, Outline): plain, for running the game's code without the engine.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Nothing is drawn: a graphic keeps what the game sets on it.</summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1f;

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Sizes the rect to the sprite's pixels. The placeholder sprites carry no pixels, so the
        /// rect keeps the size the scene gave it.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>Whether a touch reaches it: the object active, the component enabled and interactable.</summary>
        public bool IsInteractable()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A tap: runs onClick when the button can be pressed.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn = true;
        ToggleGroup m_Group;

        /// <summary>Joins the group (the scene's choice).</summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group = value; if (value != null) value.RegisterToggle(this); }
        }

        /// <summary>
        /// Setting it fires onValueChanged only when the value changes. In a group, turning one on turns the others
        /// off, and the last one on stays on unless the group allows switching off.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>A tap flips it when it can be pressed.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) isOn = !isOn;
        }
    }

    /// <summary>Toggles of which only one is on at a time.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        readonly System.Collections.Generic.List<Toggle> toggles = new System.Collections.Generic.List<Toggle>();

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }

        public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle) other.isOn = false;
            }
        }
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow { }
}
