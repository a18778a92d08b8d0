/*
 * Makes the EventSystem read input through this component so the IME composition window opens at
 * the input field's bottom-left corner. SetCurrentInputFollower installs this component in the
 * current input module's private m_InputOverride field by reflection, moves the caret to the end
 * of the text, then assigns compositionCursorPos to run the setter.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class PCInputTranSet : BaseInput
{

    public InputField inputField;

    public override Vector2 compositionCursorPos
    {
        get
        {
            return base.compositionCursorPos;
        }

        set
        {
            if (inputField != null)
            {
                Vector2 screenSize = new Vector2(Screen.width, Screen.height);
                Vector3[] worldCorners = new Vector3[4];
                (inputField.transform as RectTransform).GetWorldCorners(worldCorners);
                // worldCorners[0] is the bottom-left corner; its y is flipped against the screen
                // height, so y 100 on a 1080 screen becomes 980.
                Vector2 brtPosInWordSpace = worldCorners[0];
                Vector2 finalPos = new Vector2(brtPosInWordSpace.x, screenSize.y - brtPosInWordSpace.y);

                base.compositionCursorPos = finalPos;
            }
        }
    }

    public void SetCurrentInputFollower()
    {
        if (inputField == null)
        {
            return;
        }
        PCInputTranSet idf = GetComponent<PCInputTranSet>();
        if (idf == null)
        {
            return;
        }
        BaseInputModule currentInputModule = EventSystem.current.currentInputModule;
        if (!currentInputModule)
        {
            return;
        }
        // The field is looked up by name; if the module type lacks it, nothing is changed.
        FieldInfo info = currentInputModule.GetType().GetField("m_InputOverride", BindingFlags.Instance | BindingFlags.NonPublic);
        if (info != null)
        {
            info.SetValue(currentInputModule, idf);
            if (idf)
            {
                if (!string.IsNullOrEmpty(idf.inputField.text))
                {
                    idf.inputField.caretPosition = idf.inputField.text.Length;
                }

                // The assigned value is ignored because the setter recomputes the position from
                // the input field.
                compositionCursorPos = new Vector2();
            }
        }

    }

}
