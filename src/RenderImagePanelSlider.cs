/*
 * Registers begin-drag, drag and end-drag handlers on its object, but every handler and the Start
 * and Update callbacks are empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//拖动图片进度条移动的脚本
public class RenderImagePanelSlider : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
