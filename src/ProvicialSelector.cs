/*
 * A drag-to-scroll picker. Init turns the first child into a hidden prefab, creates one text item
 * per string and places the column so that item 0 sits at the center. While the pointer is down,
 * Update moves the content by the vertical mouse delta and clamps it. On release the position is
 * rounded to the nearest item index and snapped, and CallBack receives that item's text. Items are
 * pooled across Init calls, so Create only instantiates the ones that are missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProvicialSelector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 添加数据 测试
    /// </summary>
    private List<string> values = new List<string>();
    /// <summary>
    /// 单个item的高度
    /// </summary>
    [Header("单个item的高度")]
    public float itemHeight = 30;
    /// <summary>
    /// 滚动组件的唯一值（滚动条位置对应的文本值）
    /// </summary>
    public int Value { get; private set; }

    /// <summary>
    /// Invoked with the selected text after Init, after SetCurrentPos and after each pointer
    /// release.
    /// </summary>
    public Action<string> CallBack;

    /// <summary>
    /// 当前显示item数量
    /// </summary>
    public int ChildCount
    {
        // Counts only active children, so the hidden prefab and unused pooled items are excluded.
        get
        {
            int count = 0;
            if (currentRect != null && currentRect.childCount > 0)
            {
                for (int i = 0; i < currentRect.childCount; i++)
                {
                    if (currentRect.GetChild(i).gameObject.activeSelf)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }
    /// <summary>
    /// 总共的高度
    /// </summary>
    private float CurrentRectHeight
    {
        get { return ChildCount * itemHeight; }
    }
    /// <summary>
    /// 内容位置
    /// </summary>
    public Vector3 CurrentRectLoacalPos
    {
        get
        {
            if (currentRect != null)
            {
                return currentRect.transform.localPosition;
            }
            return Vector3.zero;
        }
        private set
        {
            if (currentRect != null)
            {
                currentRect.transform.localPosition = value;
            }
        }
    }
    /// <summary>
    /// 第一个item的位置
    /// </summary>
    private float MinPos
    {
        // Half the total height. With 5 items of 30, MinPos is 75, and a content y of -75 puts the
        // first item at the center.
        get { return CurrentRectHeight / 2; }
    }
    /// <summary>
    /// 最后一个item的位置
    /// </summary>
    private float MaxPos
    {
        // Upper drag limit, one item below MinPos. With 5 items of 30 it is 45, which rounds to
        // index (45+75)/30 = 4, the last item.
        get { return MinPos - itemHeight; }
    }

    /// <summary>
    /// 得到当前选择的文本值
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string this[int index]
    {
        // The index is into the node pool, which also holds inactive items.
        get { return node[index].text.text; }
    }
    #region 初始化(方法一)
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(List<string> temp)
    {
        // Init must run before any member that uses currentRect or node. Child 0 becomes the
        // prefab and stays inactive.
        currentRect = gameObject.transform.GetComponent<RectTransform>();
        //预制体
        prefab = currentRect.GetChild(0).gameObject;
        prefab.SetActive(false);
        Value = 0;
        //初始化item
        if (Create(temp.Count))
        {
            for (int i = 0; i < temp.Count; i++)
            {
                node[i].item.SetActive(true);
                node[i].text.text = temp[i];
            }
        }

        // Puts item 0 at the center, matching Value = 0, before CallBack reports it.
        currentRect.localPosition = new Vector3(currentRect.localPosition.x, -MinPos, 0);
        if (CallBack != null)
        {
            CallBack(node[Value].text.text);
        }
    }

    /// <summary>
    /// 设置当前的位置
    /// </summary>
    /// <param name="name"></param>
    public void SetCurrentPos(string name)
    {
        // An empty name leaves the position untouched. A name that is not found keeps the previous
        // Value and re-snaps to it.
        if (String.IsNullOrEmpty(name)) return;
        for (int i = 0; i < node.Count; i++)
        {
            if (node[i].item.activeSelf && name.Equals(node[i].text.text))
            {
                Value = i;
                break;
            }
        }
        // Snap formula y = Value * itemHeight - MinPos. For example, Value 2 with 5 items of 30
        // gives 60 - 75 = -15.
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);
        if (CallBack != null)
        {
            CallBack(node[Value].text.text);
        }
    }

    /// <summary>
    /// 创建Item节点
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool Create(int count)
    {
        if (prefab == null)
        {
            return false;
        }
        if (node == null)
        {
            node = new List<ItemNode>();
        }

        // Only missing items are instantiated, starting at the current pool size. Every item is
        // then hidden, so the caller activates just the ones it fills.
        for (int i = node.Count; i < count; i++)
        {
            GameObject item = Instantiate(prefab, currentRect);
            item.name = i.ToString();

            ItemNode temp = new ItemNode();
            temp.item = item;
            temp.text = item.GetComponent<Text>();
            node.Add(temp);
        }

        for (int i = 0; i < node.Count; i++)
        {
            node[i].item.SetActive(false);
        }
        return true;
    }
    #endregion

    //计算对应位置
    private bool clickDown;
    private Vector3 originsMousePos;
    private float offset;
    private RectTransform currentRect;
    //当前创建的节点（一个物体一个节点）
    private List<ItemNode> node;
    //初始化item预制体
    private GameObject prefab;

    #region 停止的时候对其中心
    /// <summary>
    /// 鼠标按下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // The drag starts from the current mouse position; Update then applies the change from
        // frame to frame.
        originsMousePos = Input.mousePosition;
        clickDown = true;
    }

    /// <summary>
    /// 鼠标抬起
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        clickDown = false;
        Vector3 temp = currentRect.transform.localPosition;
        // Nearest index from the content y. For example, y = -20 with MinPos 75 and height 30
        // gives round(55/30) = 2, which snaps back to -15.
        Value = (int)Mathf.Round((temp.y + MinPos) / itemHeight);
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);

        if (CallBack != null)
        {
            CallBack(node[Value].text.text);
        }
    }
    #endregion

    #region 单个item物体
    public class ItemNode
    {
        public GameObject item;
        public Text text;
    }
    #endregion

    /// <summary>
    /// 执行update 在移动后进行边界位置处理
    /// </summary>
    private void Update()
    {
        if (clickDown)
        {
            Vector3 endPos = Input.mousePosition;
            // The origin is reset each frame, so offset is only this frame's vertical mouse
            // movement.
            offset = endPos.y - originsMousePos.y;
            originsMousePos = Input.mousePosition;
            CurrentRectLoacalPos += new Vector3(0, offset, 0);
            float temp = CurrentRectLoacalPos.y;
            // On crossing either bound, the content is pinned to MaxPos when the movement was
            // upward and to -MinPos otherwise.
            if (temp > MaxPos || temp < -MinPos)
            {
                temp = offset > 0 ? MaxPos : -MinPos;
                CurrentRectLoacalPos = new Vector3(0, temp, 0);
            }
        }
    }
}
