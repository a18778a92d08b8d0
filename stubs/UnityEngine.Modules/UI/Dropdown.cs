// Stand-in for UnityEngine.UI.Dropdown (com.unity.ugui): the options list, the chosen value (clamped to
// the options) with onValueChanged, and the caption showing the chosen option's text and image. A
// click opens the list (IsExpanded); choosing an item (StandIn.UIPointer.Choose) sets the value and
// closes it. No list objects are drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [NonSerialized] private Sprite m_Image;

            public string text { get { return m_Text; } internal set { m_Text = value; } }

            internal Sprite image { get { return m_Image; } }

            internal OptionData() { }

            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [NonSerialized] private RectTransform m_Template;
        [NonSerialized] private Text m_CaptionText;
        [NonSerialized] private Image m_CaptionImage;
        [NonSerialized] private Text m_ItemText;
        [SerializeField] private int m_Value;
        [NonSerialized] private List<OptionData> m_Options = new List<OptionData>();
        [NonSerialized] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [NonSerialized] private bool m_Expanded;

        private static readonly OptionData s_NoOptionData = new OptionData();

        internal RectTransform template { get { return m_Template; } set { m_Template = value; } }

        /// <summary>The caption label (the "Label" child of the editor's default dropdown).</summary>
        public Text captionText
        {
            get
            {
                if (m_CaptionText == null && gameObject != null)
                {
                    var child = transform.Find("Label");
                    m_CaptionText = child != null ? child.GetComponent<Text>() : null;
                    if (m_CaptionText == null) m_CaptionText = MakePart<Text>("Label");
                    RefreshShownValue();
                }
                return m_CaptionText;
            }
        }

        internal Text itemText { set { m_ItemText = value; } }

        public List<OptionData> options
        {
            get { return m_Options; }
        }

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } }

        public int value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(int value, bool sendCallback = true)
        {
            if (value == m_Value || options.Count == 0) return;
            m_Value = Mathf.Clamp(value, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        /// <summary>True while the option list is open.</summary>
        internal bool IsExpanded { get { return m_Expanded; } }

        /// <summary>Shows the chosen option's text and image in the caption.</summary>
        internal void RefreshShownValue()
        {
            OptionData data = s_NoOptionData;
            if (options.Count > 0 && m_Value >= 0) data = options[Mathf.Clamp(m_Value, 0, options.Count - 1)];
            if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : "";
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        public void AddOptions(List<string> options)
        {
            for (int i = 0; i < options.Count; i++) this.options.Add(new OptionData(options[i]));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        internal void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Expanded) return;
            m_Expanded = true;
        }

        internal void Hide()
        {
            m_Expanded = false;
            Select();
        }

        /// <summary>Chooses the option at index from the open list: sets the value (raising onValueChanged when it changes) and closes the list.</summary>
        internal void ChooseItem(int index)
        {
            if (!IsActive() || !IsInteractable()) return;
            value = index;
            Hide();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Show();
        }

        public virtual void OnCancel(BaseEventData eventData)
        {
            Hide();
        }
    }
}
