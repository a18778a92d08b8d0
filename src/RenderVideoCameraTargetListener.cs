/*
 * Lets the user drag a focus marker. During the drag the RectTransform follows the mouse, and when
 * the drag ends the owning RenderLocusNode recomputes its target data from the marker's final
 * position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RenderVideoCameraTargetListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandler
{
    public RectTransform rect;
    public RenderLocusNode renderLocusNode;
    void Start()
    {

    }

    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        rect.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        rect.position = Input.mousePosition;
        renderLocusNode.changeFocusPointRefreshTargetData();
    }
}
