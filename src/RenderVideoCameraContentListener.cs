/*
 * Redraws the RenderVideoPanel's Bezier curves whenever the scroll view moves or gets a wheel
 * event. Start uses the ScrollRect on this object if none is assigned and subscribes OnScroll to
 * its value changes. It then adds a Scroll entry to an EventTrigger on the ScrollRect's object,
 * creating the trigger if it is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RenderVideoCameraContentListener : MonoBehaviour,IScrollHandler
{
    public ScrollRect scrollRect;
    void Start()
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();
        }

        scrollRect.onValueChanged.AddListener(OnScroll);


        #region 系统事件

        //创建客户端控件的事件处理器
        EventTrigger trigger = scrollRect.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)//判断空间是否设置事件处理器，没有就新建一个
        {
            trigger = scrollRect.gameObject.AddComponent<EventTrigger>();
        }

        //触发滑轮滚动时执行自定义方法
        //指定滚轮滚动的事件EventTriggerType为Scroll
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Scroll;
        //自定义方法
        entry.callback.AddListener(eventData =>
        {
            OnScrollZoom((PointerEventData)eventData);
        });
        //添加事件到event trigger触发器事件列队中
        trigger.triggers.Add(entry);


        #endregion
    }


    private void OnScroll(Vector2 value)
    {
        UIBaseManger.GetWindow<RenderVideoPanel>().DrawBezierCurve();
    }

    private void OnScrollZoom(PointerEventData eventData)
    {
        UIBaseManger.GetWindow<RenderVideoPanel>().DrawBezierCurve();
    }

    /// <summary>
    /// Wheel redraws arrive through the EventTrigger entry added in Start, not through this
    /// handler.
    /// </summary>
    public void OnScroll(PointerEventData eventData)
    {
    }
}
