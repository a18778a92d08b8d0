/*
 * When this object's UI element is selected, hands its InputField to the PCInputTranSet on the
 * same object and calls SetCurrentInputFollower on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PCInputTransEvent : MonoBehaviour,ISelectHandler
{

    private PCInputTranSet target;
    public void OnSelect(BaseEventData eventData)
    {

        // The lookup runs on every selection, and target keeps the last component found, so a
        // component removed later is still used.
        if (GetComponent<PCInputTranSet>() != null)
        {
            target = GetComponent<PCInputTranSet>();
        }

        if (target != null && GetComponent<InputField>() != null)
        {
            target.inputField = GetComponent<InputField>();
            target.SetCurrentInputFollower();
        }

    }


}
