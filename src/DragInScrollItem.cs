using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A list item that can itself take drags (a PPT photo slot): drags it does not use are passed
/// on to the scroll view it sits in (ScrollRect), so the list still scrolls.
/// </summary>
public class DragInScrollItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>The scroll view the drags are passed to.</summary>
    [HideInInspector]
    public ScrollRect ScrollRect;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ScrollRect != null)
        {
            ScrollRect.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ScrollRect != null)
        {
            ScrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (ScrollRect != null)
        {
            ScrollRect.OnEndDrag(eventData);
        }
    }
}
