/*
 * When the mouse wheel starts scrolling, turns off raycast targeting on all child Images, then
 * turns it back on after 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
    /// <summary>
    /// 阻止射线
    /// </summary>
public class ScrollDragUpdtateEvent : MonoBehaviour {
    private bool wasScrolling;
    private Image[] childImages;

    private void Update()
    {
        var isScrolling = Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0f;
        // Only the first scrolling frame triggers this; further wheel input is ignored until
        // ResetScrolling runs.
        if(!wasScrolling & isScrolling)
        {
            SetRaycast(false);
            wasScrolling = true;
            Invoke("ResetScrolling", 0.1f);
        }   
    }
    private void ResetScrolling()
    {
        wasScrolling = false;
        SetRaycast(true);
    }
    private void SetRaycast(bool value)
    {
        foreach (var item in GetComponentsInChildren<Image>())
        {
            item.raycastTarget = value;
        }
    }
}
