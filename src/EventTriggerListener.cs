using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns the pointer and selection events of a UI object into plain callbacks that receive the
/// object: Get(go) finds or adds the listener on go, and callers set onClick, onSelect or
/// onDeselect (list items, input fields).
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, ISelectHandler, IDeselectHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onSelect;
    public VoidDelegate onDeselect;

    /// <summary>The listener on go; one is added the first time.</summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
        {
            onSelect(gameObject);
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (onDeselect != null)
        {
            onDeselect(gameObject);
        }
    }
}
