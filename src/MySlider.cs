using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>A slider that also reports when the user starts and stops dragging it (Click2dWallpanel's thickness slider).</summary>
public class MySlider : Slider, IBeginDragHandler, IEndDragHandler
{
    public Action beiginDrag;

    public Action endDrag;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (beiginDrag != null)
        {
            beiginDrag();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (endDrag != null)
        {
            endDrag();
        }
    }
}
