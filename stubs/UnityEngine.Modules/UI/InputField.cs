// Stand-in for UnityEngine.UI.InputField (com.unity.ugui): the field's text with onValueChanged and
// onEndEdit, characterLimit and contentType (typed characters are filtered as Unity's character
// validation does: IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Pin), focus on
// select/click (selecting all the text) and end of edit on deselect or Enter. What is typed comes from the host
// (StandIn.UIPointer.Type) in place of a keyboard. The label child shows the text (asterisks for
// passwords) and the placeholder shows while the text is empty.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IUpdateSelectedHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        internal enum InputType { Standard, AutoCorrect, Password }

        internal enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }

        internal enum LineType { SingleLine, MultiLineNewline }

        internal delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private char m_AsteriskChar = '*';
        [SerializeField] private TouchScreenKeyboardType m_KeyboardType = TouchScreenKeyboardType.Default;
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private bool m_ReadOnly;
        [NonSerialized] private Text m_TextComponent;
        [NonSerialized] private Graphic m_Placeholder;
        [NonSerialized] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [NonSerialized] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] private OnValidateInput m_OnValidateInput;
        [NonSerialized] private bool m_AllowInput;
        [NonSerialized] private bool m_ShouldActivateNextUpdate;
        [NonSerialized] private string m_OriginalText = "";
        [NonSerialized] private bool m_WasCanceled;
        [NonSerialized] private int m_CaretPosition;
        [NonSerialized] private int m_CaretSelectPosition;

        public string text
        {
            get { return m_Text; }
            set { SetText(value); }
        }

        private void SetText(string value, bool sendCallback = true)
        {
            if (text == value) return;
            if (value == null) value = "";
            value = value.Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");

            if (onValidateInput != null || characterValidation != CharacterValidation.None)
            {
                m_Text = "";
                m_CaretPosition = m_CaretSelectPosition = value.Length;
                OnValidateInput validator = onValidateInput ?? Validate;
                int toCheck = characterLimit > 0 ? Math.Min(characterLimit, value.Length) : value.Length;
                for (int i = 0; i < toCheck; ++i)
                {
                    char c = validator(m_Text, m_Text.Length, value[i]);
                    if (c != 0) m_Text += c;
                }
            }
            else
            {
                m_Text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
            }
            m_CaretPosition = m_CaretSelectPosition = m_Text.Length;
            if (sendCallback) SendOnValueChanged();
            UpdateLabel();
        }

        public bool isFocused { get { return m_AllowInput; } }

        internal Text textComponent
        {
            get
            {
                // Unity's textComponent only returns the Text assigned to the field and never
                // searches for or creates one. This stub looks for a Text on a child named "Text"
                // on first use, and otherwise builds one through MakePart, filled with the current
                // text.
                if (m_TextComponent == null && gameObject != null) m_TextComponent = FindOrMakeText("Text");
                return m_TextComponent;
            }
        }

        /// <summary>The graphic shown while the text is empty (the "Placeholder" child of the editor's default field).</summary>
        public Graphic placeholder
        {
            get
            {
                // Unity does not look up the placeholder either. Here a missing one is found on,
                // or made as, a "Placeholder" child, enabled only while the text is empty.
                if (m_Placeholder == null && gameObject != null) m_Placeholder = FindOrMakeText("Placeholder");
                return m_Placeholder;
            }
        }

        private Text FindOrMakeText(string childName)
        {
            var child = transform.Find(childName);
            if (child != null)
            {
                var t = child.GetComponent<Text>();
                if (t != null) return t;
            }
            var made = MakePart<Text>(childName);
            if (childName == "Placeholder") made.enabled = string.IsNullOrEmpty(m_Text);
            else made.text = m_Text;
            return made;
        }

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }

        internal OnValidateInput onValidateInput { get { return m_OnValidateInput; } }

        internal int characterLimit
        {
            get { return m_CharacterLimit; }
        }

        public ContentType contentType
        {
            internal get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                EnforceContentType();
            }
        }

        public TouchScreenKeyboardType keyboardType
        {
            // Unity switches to Custom only when the assigned keyboard type differs from the
            // current one; here every assignment does.
            set { m_KeyboardType = value; SetToCustom(); }
        }

        internal CharacterValidation characterValidation
        {
            get { return m_CharacterValidation; }
        }

        internal char asteriskChar { get { return m_AsteriskChar; } }

        public int caretPosition
        {
            set { m_CaretPosition = m_CaretSelectPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        private void EnforceContentType()
        {
            switch (contentType)
            {
                case ContentType.Standard: Enforce(false, InputType.Standard, CharacterValidation.None); break;
                case ContentType.Autocorrected: Enforce(false, InputType.AutoCorrect, CharacterValidation.None); break;
                case ContentType.IntegerNumber: Enforce(true, InputType.Standard, CharacterValidation.Integer); break;
                case ContentType.DecimalNumber: Enforce(true, InputType.Standard, CharacterValidation.Decimal); break;
                case ContentType.Alphanumeric: Enforce(true, InputType.Standard, CharacterValidation.Alphanumeric); break;
                case ContentType.Name: Enforce(true, InputType.Standard, CharacterValidation.Name); break;
                case ContentType.EmailAddress: Enforce(true, InputType.Standard, CharacterValidation.EmailAddress); break;
                case ContentType.Password: Enforce(true, InputType.Password, CharacterValidation.None); break;
                case ContentType.Pin: Enforce(true, InputType.Password, CharacterValidation.Integer); break;
            }
            UpdateLabel();
        }

        /// <summary>
        /// Unity's EnforceContentType also sets the keyboard type for each content type (a number
        /// pad for IntegerNumber, for example), while this stub leaves m_KeyboardType as it is.
        /// </summary>
        private void Enforce(bool singleLine, InputType inputType, CharacterValidation validation)
        {
            if (singleLine) m_LineType = LineType.SingleLine;
            m_InputType = inputType;
            m_CharacterValidation = validation;
        }

        private void SetToCustom()
        {
            if (contentType == ContentType.Custom) return;
            m_ContentType = ContentType.Custom;
        }

        /// <summary>Unity's character validation: returns the character to insert, or 0 to refuse it.</summary>
        internal char Validate(string text, int pos, char ch)
        {
            if (characterValidation == CharacterValidation.None || !enabled) return ch;

            if (characterValidation == CharacterValidation.Integer || characterValidation == CharacterValidation.Decimal)
            {
                bool cursorBeforeDash = pos == 0 && text.Length > 0 && text[0] == '-';
                bool selectionAtStart = m_CaretPosition == 0 || m_CaretSelectPosition == 0;
                if (!cursorBeforeDash)
                {
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && (pos == 0 || selectionAtStart) && text.IndexOf('-') < 0) return ch;
                    if ((ch == '.' || ch == ',') && characterValidation == CharacterValidation.Decimal && text.IndexOfAny(new[] { '.', ',' }) == -1) return ch;
                }
            }
            else if (characterValidation == CharacterValidation.Alphanumeric)
            {
                if (ch >= 'A' && ch <= 'Z') return ch;
                if (ch >= 'a' && ch <= 'z') return ch;
                if (ch >= '0' && ch <= '9') return ch;
            }
            else if (characterValidation == CharacterValidation.Name)
            {
                if (char.IsLetter(ch))
                {
                    if (char.IsLower(ch) && (pos == 0 || text[pos - 1] == ' ')) return char.ToUpper(ch);
                    if (char.IsUpper(ch) && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return char.ToLower(ch);
                    return ch;
                }
                if (ch == '\'' && !text.Contains("'"))
                {
                    if (!(pos > 0 && (text[pos - 1] == ' ' || text[pos - 1] == '\'')) && !(pos < text.Length && (text[pos] == ' ' || text[pos] == '\''))) return ch;
                }
                if (ch == ' ' && pos != 0)
                {
                    if (!(pos > 0 && (text[pos - 1] == ' ' || text[pos - 1] == '\'')) && !(pos < text.Length && (text[pos] == ' ' || text[pos] == '\''))) return ch;
                }
            }
            else if (characterValidation == CharacterValidation.EmailAddress)
            {
                if (ch >= 'A' && ch <= 'Z') return ch;
                if (ch >= 'a' && ch <= 'z') return ch;
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '@' && text.IndexOf('@') == -1) return ch;
                const string kEmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";
                if (kEmailSpecialCharacters.IndexOf(ch) != -1) return ch;
                if (ch == '.')
                {
                    char lastChar = text.Length > 0 ? text[Mathf.Clamp(pos, 0, text.Length - 1)] : ' ';
                    char nextChar = text.Length > 0 ? text[Mathf.Clamp(pos + 1, 0, text.Length - 1)] : '\n';
                    if (lastChar != '.' && nextChar != '.') return ch;
                }
            }
            return (char)0;
        }

        private void SendOnValueChanged()
        {
            if (m_OnValueChanged != null) m_OnValueChanged.Invoke(text);
        }

        internal void SendOnEndEdit()
        {
            if (m_OnEndEdit != null) m_OnEndEdit.Invoke(m_Text);
        }

        /// <summary>Shows the text in the label (asterisks for passwords) and the placeholder while it is empty.</summary>
        internal void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                string shown = m_InputType == InputType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
                m_TextComponent.text = shown;
            }
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        /// <summary>Gives the field the keyboard focus (isFocused true) and selects it.</summary>
        public void ActivateInputField()
        {
            // Unity returns here when no Text component (or its font) is assigned, and it only
            // asks for activation at the next LateUpdate, so isFocused turns true a frame later.
            // This stub goes on without a Text and gives focus at once, inside this call.
            if (m_TextComponent == null && gameObject == null) return;
            if (!IsActive() || !IsInteractable()) return;
            if (isFocused) return;
            m_ShouldActivateNextUpdate = false;
            m_AllowInput = true;
            m_OriginalText = text;
            m_WasCanceled = false;
            // onFocusSelectAll (true by default): gaining focus selects all, so what is typed next replaces it
            m_CaretPosition = m_Text.Length;
            m_CaretSelectPosition = 0;
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject && !es.alreadySelecting) es.SetSelectedGameObject(gameObject);
        }

        /// <summary>Ends the edit: focus leaves and onEndEdit is raised with the text.</summary>
        internal void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            if (m_WasCanceled) text = m_OriginalText;
            SendOnEndEdit();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            // Unity's OnSubmit stops after setting this flag and lets the next update activate the
            // field; here ActivateInputField follows at once and clears the flag again.
            if (!isFocused) m_ShouldActivateNextUpdate = true;
            ActivateInputField();
        }

        /// <summary>
        /// Empty in this stub. Unity reads the queued keyboard events here each frame while the
        /// field is focused, whereas this stub takes typed text only through ProcessTyping.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData) { }

        /// <summary>
        /// Keyboard input while focused (the stand-in's host types through this): characters are
        /// validated and inserted at the caret, '\b' deletes before it, Enter ends a single-line
        /// edit, Escape cancels it.
        /// </summary>
        internal void ProcessTyping(string typed)
        {
            if (typed == null) return;
            if (!isFocused) ActivateInputField();
            if (!isFocused) return;
            foreach (char c in typed)
            {
                if (!m_AllowInput) break;
                if (c == '\u001b')
                {
                    m_WasCanceled = true;
                    DeactivateInputField();
                    break;
                }
                if (c == '\b')
                {
                    Backspace();
                    continue;
                }
                if ((c == '\n' || c == '\r') && m_LineType != LineType.MultiLineNewline)
                {
                    DeactivateInputField();
                    break;
                }
                if (c == '\r') continue;
                Append(c);
            }
        }

        private void Backspace()
        {
            if (m_ReadOnly) return;
            int a = Math.Min(m_CaretPosition, m_CaretSelectPosition), b = Math.Max(m_CaretPosition, m_CaretSelectPosition);
            if (a != b)
            {
                m_Text = m_Text.Remove(a, b - a);
            }
            else if (a > 0)
            {
                m_Text = m_Text.Remove(a - 1, 1);
                a--;
            }
            else return;
            m_CaretPosition = m_CaretSelectPosition = a;
            SendOnValueChanged();
            UpdateLabel();
        }

        internal virtual void Append(char input)
        {
            if (char.IsSurrogate(input)) return;
            if (m_ReadOnly) return;
            int a = Math.Min(m_CaretPosition, m_CaretSelectPosition), b = Math.Max(m_CaretPosition, m_CaretSelectPosition);
            a = Mathf.Clamp(a, 0, m_Text.Length);
            b = Mathf.Clamp(b, 0, m_Text.Length);
            string validatedText = m_Text.Remove(a, b - a);
            if (onValidateInput != null) input = onValidateInput(validatedText, a, input);
            else if (characterValidation != CharacterValidation.None) input = Validate(validatedText, a, input);
            if (input == 0) return;
            if (characterLimit > 0 && validatedText.Length >= characterLimit) return;
            m_Text = validatedText.Insert(a, input.ToString());
            m_CaretPosition = m_CaretSelectPosition = a + 1;
            SendOnValueChanged();
            UpdateLabel();
        }
    }
}
