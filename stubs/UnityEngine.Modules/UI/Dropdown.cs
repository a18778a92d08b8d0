// Stand-in for UnityEngine.UI.Dropdown (com.unity.ugui): the options list, the chosen value (clamped to
// the options) with onValueChanged, and the caption showing the chosen option's text and image. A
// click shows the list as Unity's does: a copy of the template ("Dropdown List") with an item (a
// toggle) per option, over everything, and a "Blocker" over the rest of the window; a click on an item
// chooses it (sets the value) and hides the list, a click on the blocker hides it. Choosing an item
// (StandIn.UIPointer.Choose) sets the value and hides the list too. The list and the blocker are drawn
// on canvases of their own sorted over the others (30000, 29999).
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
        [NonSerialized] private GameObject m_Dropdown;
        [NonSerialized] private GameObject m_Blocker;
        [NonSerialized] private List<Toggle> m_Items = new List<Toggle>();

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
        internal bool IsExpanded { get { return m_Dropdown != null; } }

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
            if (!IsActive() || !IsInteractable() || m_Dropdown != null) return;
            Transform root = null;
            for (var t = transform; t != null; t = t.parent) if (t.GetComponent<Canvas>() != null) root = t;
            if (m_Template == null) m_Template = transform.Find("Template") as RectTransform;   // a copy's template (the field is not copied)
            if (root == null || m_Template == null || m_Template.gameObject.GetComponentInChildren<Toggle>(true) == null)
            {
                Debug.LogError("The dropdown template is not valid. The template must have a child GameObject with a Toggle component serving as the item.");
                return;
            }
            m_Template.gameObject.SetActive(true);
            m_Dropdown = Instantiate(m_Template.gameObject, m_Template.parent);
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.SetActive(true);
            var listCanvas = m_Dropdown.AddComponent<Canvas>();
            listCanvas.overrideSorting = true;
            listCanvas.sortingOrder = 30000;
            m_Dropdown.AddComponent<GraphicRaycaster>();
            var list = (RectTransform)m_Dropdown.transform;
            var itemRect = (RectTransform)m_Dropdown.GetComponentInChildren<Toggle>(true).transform;
            var content = (RectTransform)itemRect.parent;
            itemRect.gameObject.SetActive(true);
            // the visual offset between the item's edges and the content's edges
            Rect contentBox = content.rect, itemBox = itemRect.rect;
            Vector2 offsetMin = itemBox.min - contentBox.min + (Vector2)itemRect.localPosition;
            Vector2 offsetMax = itemBox.max - contentBox.max + (Vector2)itemRect.localPosition;
            Vector2 itemSize = itemBox.size;
            m_Items.Clear();
            for (int i = 0; i < options.Count; i++)
            {
                var item = Instantiate(itemRect.gameObject, content).GetComponent<Toggle>();
                item.gameObject.name = "Item " + i + (options[i].text != null ? ": " + options[i].text : "");
                var label = item.gameObject.GetComponentInChildren<Text>(true);
                if (label != null) label.text = options[i].text;
                item.isOn = value == i;
                item.onValueChanged.AddListener(x => OnSelectItem(item));
                m_Items.Add(item);
            }
            content.sizeDelta = new Vector2(content.sizeDelta.x, itemSize.y * m_Items.Count + offsetMin.y - offsetMax.y);
            float extraSpace = list.rect.height - content.rect.height;
            if (extraSpace > 0) list.sizeDelta = new Vector2(list.sizeDelta.x, list.sizeDelta.y - extraSpace);
            for (int i = 0; i < m_Items.Count; i++)
            {
                var r = (RectTransform)m_Items[i].transform;
                r.anchorMin = new Vector2(r.anchorMin.x, 0);
                r.anchorMax = new Vector2(r.anchorMax.x, 0);
                r.anchoredPosition = new Vector2(r.anchoredPosition.x, offsetMin.y + itemSize.y * (m_Items.Count - 1 - i) + itemSize.y * r.pivot.y);
                r.sizeDelta = new Vector2(r.sizeDelta.x, itemSize.y);
            }
            m_Template.gameObject.SetActive(false);
            itemRect.gameObject.SetActive(false);

            m_Blocker = new GameObject("Blocker", typeof(RectTransform));
            var blocker = (RectTransform)m_Blocker.transform;
            blocker.SetParent(root, false);
            blocker.anchorMin = Vector2.zero;
            blocker.anchorMax = Vector2.one;
            blocker.sizeDelta = Vector2.zero;
            blocker.anchoredPosition = Vector2.zero;
            var blockerCanvas = m_Blocker.AddComponent<Canvas>();
            blockerCanvas.overrideSorting = true;
            blockerCanvas.sortingOrder = listCanvas.sortingOrder - 1;
            m_Blocker.AddComponent<GraphicRaycaster>();
            m_Blocker.AddComponent<Image>();      // Unity's is clear; this UI's raycaster passes over what is faded out
            m_Blocker.AddComponent<Button>().onClick.AddListener(Hide);
        }

        internal void Hide()
        {
            if (m_Dropdown != null) Destroy(m_Dropdown);
            if (m_Blocker != null) Destroy(m_Blocker);
            m_Dropdown = null;
            m_Blocker = null;
            Select();
        }

        // a list item's toggle changed: its option is chosen
        private void OnSelectItem(Toggle toggle)
        {
            if (!toggle.isOn) toggle.isOn = true;
            int selectedIndex = m_Items.IndexOf(toggle);
            if (selectedIndex < 0) return;
            value = selectedIndex;
            Hide();
        }

        // the list and the blocker go with the dropdown
        private void OnDisable()
        {
            if (m_Dropdown != null) DestroyImmediate(m_Dropdown);
            if (m_Blocker != null) DestroyImmediate(m_Blocker);
            m_Dropdown = null;
            m_Blocker = null;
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
