// Stand-in for UnityEngine.UI.Toggle and ToggleGroup (com.unity.ugui): isOn with onValueChanged, a click
// flips it (when active and interactable), and a group keeps at most one member on; without
// allowSwitchOff the member that is on cannot be switched off and one stays on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [NonSerialized] private Graphic m_Graphic;
        [NonSerialized] private ToggleGroup m_Group;

        // Every toggle made (clones too, whose group field is copied): a group's members are the live
        // ones naming it, as Unity's toggles register with their group when enabled.
        internal static readonly List<WeakReference> s_All = new List<WeakReference>();

        internal static void ResetState()
        {
            lock (s_All) s_All.Clear();
        }

        public Toggle()
        {
            lock (s_All) s_All.Add(new WeakReference(this));
        }
        [NonSerialized] private ToggleEvent m_OnValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } }

        /// <summary>The check mark shown while the toggle is on (enabled state follows isOn).</summary>
        internal Graphic graphic
        {
            get { return m_Graphic; }
            set { m_Graphic = value; PlayEffect(); }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && isOn && IsActive()) newGroup.NotifyToggleOn(this);
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        /// <summary>Sets isOn without raising onValueChanged (the group rule still applies).</summary>
        internal void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        private void Set(bool value, bool sendCallback = true)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            PlayEffect();
            if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
        }

        private void PlayEffect()
        {
            if (m_Graphic == null) return;
            m_Graphic.enabled = m_IsOn;
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        public bool allowSwitchOff { internal get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        /// <summary>The live, active and enabled toggles whose group is this one (inactive ones take no part, as in Unity).</summary>
        private List<Toggle> Members
        {
            get
            {
                var list = new List<Toggle>();
                lock (Toggle.s_All)
                {
                    for (int i = Toggle.s_All.Count - 1; i >= 0; i--)
                    {
                        var t = Toggle.s_All[i].Target as Toggle;
                        if (t == null) { Toggle.s_All.RemoveAt(i); continue; }   // collected or destroyed
                        if (t.group == this && t.IsActive()) list.Add(t);
                    }
                }
                list.Reverse();
                return list;
            }
        }

        private void ValidateToggleIsInGroup(Toggle toggle)
        {
            if (toggle == null || toggle.group != this)
                throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", new object[] { toggle, this }));
        }

        /// <summary>Switches off every other member; they raise onValueChanged(false) when asked to.</summary>
        internal void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            ValidateToggleIsInGroup(toggle);
            foreach (var t in Members)
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn()
        {
            return Members.Any(t => t.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return Members.Where(t => t.isOn);
        }
    }
}
