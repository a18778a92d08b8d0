/*
 * Lets Enter or keypad Enter press this object's Button, but only for the trigger that joined
 * ZFTools.Entertriggers last and is still enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EnterKeyEventTrigger : MonoBehaviour
{
    Button targetButton;

    void OnEnable()
    {
        targetButton = GetComponent<Button>();
        ZFTools.Entertriggers.Add(this);
    }

    void OnDisable()
    {
        ZFTools.Entertriggers.Remove(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Enter is ignored while an InputField is selected, so typing is never taken as a
            // button press.
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null)
            {
                return;
            }
            if (targetButton != null && targetButton.interactable)
            {
                if (ZFTools.Entertriggers[ZFTools.Entertriggers.Count - 1] == this)
                {
                    targetButton.onClick.Invoke();
                }
            }
        }
    }
}
