/*
 * Registers a callback for one event type on a UI element's EventTrigger, adding the component if
 * it is absent. Each call appends a new entry and returns the element, so calls can be chained.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public static class UIBehaviourExtension
{
    public static T OnEventTriggerEvent<T>(this T self, EventTriggerType type, UnityAction<BaseEventData> action) where T : UIBehaviour
    {
        EventTrigger trigger = self.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = self.gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);

        return self;
    }
}
