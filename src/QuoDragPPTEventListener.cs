/*
 * Lets the user drag a picture item between containers in the quotation panel's picture area. On
 * drag start the item leaves its layout parent, and the old layout is rebuilt so the gap closes.
 * During the drag it follows the pointer, the panel reports which container is under it, and the
 * photo list scrolls near the screen edges. On release the panel's NodeDragEnd places it, or it
 * returns to its old parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class QuoDragPPTEventListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public Transform PPTtrans;
    public Transform OldParent;
    public Transform NewParent;
    public void Awake()
    {
        // PPTtrans must be assigned before Awake, or this throws.
        OldParent = PPTtrans.parent;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        PPTtrans.SetParent(QuotationOrderPanel.Instance.pptImagePanel.transform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(OldParent.GetComponent<RectTransform>());
    }
    public void OnDrag(PointerEventData eventData)
    {
        PPTtrans.position = new Vector3(Input.mousePosition.x + 127, Input.mousePosition.y+87);
        NewParent = QuotationOrderPanel.Instance.pptImagePanel.CheckDragContent(Input.mousePosition);
        RectTransform rect = QuotationOrderPanel.Instance.pptImagePanel.PhotoContent.GetComponent<RectTransform>();
        if (rect != null)
        {
            Vector3 pos = rect.localPosition;
            // Auto-scroll: with the pointer in the top 30% of the screen the content moves down 15
            // units per drag event, and in the bottom 20% it moves up 15.
            if (Input.mousePosition.y > Screen.height * 0.7)
            {
                rect.localPosition = new Vector3(0, pos.y - 15, 0);
            }
            else if (Input.mousePosition.y < Screen.height * 0.2)
            {
                rect.localPosition = new Vector3(0, pos.y + 15, 0);
            }
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if(NewParent != null)
        {
            QuotationOrderPanel.Instance.pptImagePanel.NodeDragEnd(NewParent, OldParent, PPTtrans);
            // Remembers the new container so the next drag starts from there.
            OldParent = NewParent;
        }
        else
        {
            PPTtrans.SetParent(OldParent);
            LayoutRebuilder.ForceRebuildLayoutImmediate(OldParent.GetComponent<RectTransform>());
        }
        
    }

}
