// Stand-in for uGUI's Selectable, Button and InputField (UnityEngine.UI): interactable state, click events, text entry (text comes from Player.Type).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Transition m_Transition = Transition.ColorTint;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        /// <summary>
        /// CanvasGroups are ignored here. In uGUI, a parent group with interactable off also makes
        /// this false.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        // A press selects an interactable selectable.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// Any pointer button clicks here and in InputField; uGUI answers only the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        // The field the user clicked last; Player.Type falls back on it when nothing is selected.
        internal static InputField lastClicked;

        [SerializeField] Text m_TextComponent;
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public string text
        {
            get { return m_Text; }
            // No validation, character limit or onValueChanged here, unlike uGUI's InputField.
            set
            {
                m_Text = value ?? string.Empty;
                if (m_TextComponent != null)
                    m_TextComponent.text = m_Text;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            lastClicked = this;
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // Typing ends: the text is set and onEndEdit is raised, as when the user confirms.
        internal void EndEdit(string value)
        {
            text = value;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
