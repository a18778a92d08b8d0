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
            if (m_Template == null) m_Template = transform.Find("Template") as RectTransform;   // a copy's template (the field is not copied)
            Toggle itemTemplate = m_Template == null ? null : m_Template.gameObject.GetComponentInChildren<Toggle>(true);
            if (itemTemplate == null) { Debug.LogError("Dropdown " + name + ": its template holds no item (a Toggle)"); return; }
            // the list: a copy of the template, hanging under the dropdown, with a copy of its item a row per option
            m_Dropdown = Instantiate(m_Template.gameObject, m_Template.parent);
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.SetActive(true);
            DrawnOver(m_Dropdown, 30000);
            Toggle item = m_Dropdown.GetComponentInChildren<Toggle>(true);
            var content = (RectTransform)item.transform.parent;
            float row = ((RectTransform)item.transform).rect.height;
            for (int i = 0; i < options.Count; i++)
            {
                int index = i;
                Toggle copy = Instantiate(item.gameObject, content).GetComponent<Toggle>();
                copy.name = "Item " + i + ": " + options[i].text;
                copy.gameObject.SetActive(true);
                var rt = (RectTransform)copy.transform;
                rt.anchorMin = new Vector2(0, 1);
                rt.anchorMax = new Vector2(1, 1);
                rt.sizeDelta = new Vector2(0, row);
                rt.anchoredPosition = new Vector2(0, -row * (i + 0.5f));
                Text label = copy.gameObject.GetComponentInChildren<Text>(true);
                if (label != null) label.text = options[i].text;
                copy.isOn = value == i;
                copy.onValueChanged.AddListener(on => ChooseItem(index));
            }
            item.gameObject.SetActive(false);
            content.sizeDelta = new Vector2(content.sizeDelta.x, row * options.Count);
            var list = (RectTransform)m_Dropdown.transform;
            list.sizeDelta = new Vector2(list.sizeDelta.x, Mathf.Min(list.sizeDelta.y, row * options.Count + 8));
            // behind it, over the rest of the window, the blocker: a click there hides the list
            Transform root = transform;
            while (root.parent != null) root = root.parent;
            m_Blocker = new GameObject("Blocker", typeof(RectTransform));
            var blocker = (RectTransform)m_Blocker.transform;
            blocker.SetParent(root, false);
            blocker.anchorMin = Vector2.zero;
            blocker.anchorMax = Vector2.one;
            blocker.sizeDelta = Vector2.zero;
            DrawnOver(m_Blocker, 29999);
            m_Blocker.AddComponent<Image>();      // this UI's raycaster passes over what is faded out: left opaque
            m_Blocker.AddComponent<Button>().onClick.AddListener(Hide);
        }

        // a canvas of its own, drawn and hit over the others of lower order
        static void DrawnOver(GameObject go, int order)
        {
            var canvas = go.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
            go.AddComponent<GraphicRaycaster>();
        }

        internal void Hide()
        {
            if (m_Dropdown != null) Destroy(m_Dropdown);
            if (m_Blocker != null) Destroy(m_Blocker);
            m_Dropdown = null;
            m_Blocker = null;
            Select();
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
