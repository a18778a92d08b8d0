/*
 * Drags a product button node to a new position or parent product in the quotation panel. At drag
 * start it records the item's sibling index, lifts the item to the panel root and creates a
 * 196x243 placeholder. Each drag event passes the placeholder to GetNodeDragPos, which returns the
 * target parent node and index. On release DragNodeEnd applies the move with the old and new
 * indices, or the item goes back to its original parent and slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class QuotationDragNodeEventListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public QuotationButtonNode Node;
    public QuotationProductNode OldParentNode;
    int OldIndex;
    public QuotationProductNode NewParnetNode;
    int Index = -1;
    GameObject SpaceObj;
    public void Awake()
    {
        // The owning product node is assumed to sit exactly four levels above this object; another
        // hierarchy depth leaves it null.
        OldParentNode = transform.parent.parent.parent.parent.GetComponent<QuotationProductNode>();
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Index is reset so a value from a previous drag is never reused; GetNodeDragPos
        // overwrites it on every drag event.
        Index = -1;
        OldIndex = Node.item.transform.GetSiblingIndex();
        Node.item.transform.SetParent(QuotationOrderPanel.Instance.transform);
        SpaceObj = new GameObject("spaceObj");
        SpaceObj.AddComponent<RectTransform>().sizeDelta = new Vector2(196, 243);
        SpaceObj.transform.SetParent(QuotationOrderPanel.Instance.transform);
    }
    public void OnDrag(PointerEventData eventData)
    {
        NewParnetNode = QuotationOrderPanel.Instance.GetNodeDragPos(Node, Input.mousePosition.y, out Index, SpaceObj);
        Node.item.transform.position = new Vector3(Input.mousePosition.x + 892, Input.mousePosition.y);
        RectTransform rect = QuotationOrderPanel.Instance.content.GetComponent<RectTransform>();
        if (rect != null)
        {
            Vector3 pos = rect.position;
            // These thresholds use integer division, e.g. a 1000-pixel-high screen scrolls down
            // above 600 and up below 142, moving the content 10 units per event.
            if (Input.mousePosition.y > Screen.height / 5 * 3)
            {
                rect.position = new Vector3(pos.x, pos.y-10, pos.z);
            }
            else if (Input.mousePosition.y < Screen.height / 7)
            {
                rect.position = new Vector3(pos.x, pos.y + 10, pos.z);
            }
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // DestroyImmediate removes the placeholder before DragNodeEnd runs; Destroy would leave it
        // in the hierarchy until the end of the frame.
        if(SpaceObj != null)
            DestroyImmediate(SpaceObj);
        if (NewParnetNode!=null)
        {
            QuotationOrderPanel.Instance.DragNodeEnd(Node, NewParnetNode, OldParentNode, Index, OldIndex);
            OldParentNode = NewParnetNode;
            // Cleared so a later drag that never reaches a target falls back to the old parent.
            NewParnetNode = null;
        }
        else
        {
            // Restores the original slot using the sibling index captured at drag start.
            Node.item.transform.SetParent(OldParentNode.productParent);
            Node.item.transform.SetSiblingIndex(OldIndex);
        }    
    }
}
