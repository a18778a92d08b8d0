/*
 * Shows a dropdown list from a pool of item objects made from a prefab. AddOptions clears the old
 * state, grows the pool as needed, labels the first N items, and sizes the list height by device
 * type. Each item's name is its index, so a click finds its string in templateValue, passes it to
 * the stored callback, and then closes the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class DropDownTemplate : MonoBehaviour
{
    public Transform parent;
    public GameObject prefab;
    public RectTransform rect;
    /// <summary>
    /// Start replaces this default with the GridLayoutGroup cell height, so the height math uses
    /// the real row size.
    /// </summary>
    public float itemHeight = 46;
    public Vector2 Spacing = new Vector2(0, 0);

    List<DropItemTemplate> items = null;

    /// <summary>
    /// 下拉列表数据 
    /// </summary>
    List<string> templateValue = new List<string>();

    public List<string> TemplateValue { get => templateValue; }

    private System.Action<string> pointCallBack;

    // Start is called before the first frame update
    void Start()
    {
        prefab.SetActive(false);
        itemHeight = parent.GetComponent<GridLayoutGroup>().cellSize.y;
    }

    private void OnEnable()
    {
        // AddOptions hides and then shows the object, so this zero height applies first and the
        // computed height is set after it.
        rect.sizeDelta = new Vector2(0, 0);
    }

    public void AddOptions(List<string> values, System.Action<string> CallBack)
    {
        // Close clears templateValue and the callback, so it must run before both are set again.
        Close();
        templateValue = new List<string>(values);
        gameObject.SetActive(true);
        pointCallBack = CallBack;
        // If prefab is null no items are labeled, but the list is still shown and sized for
        // values.Count rows.
        if (CreateGame(values.Count))
        {
            for (int i = 0; i < values.Count; i++)
            {
                items[i].item.SetActive(true);
                items[i].item.transform.localScale = Vector3.one;
                items[i].contextText.text = values[i];
            }
        }
        float height = values.Count * itemHeight;
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPhone:
            case MyDeviceType.Android:
                // Phones show at most 5 rows and at most 150 units: with itemHeight 46 and 8
                // values, 368 ≥ 230 and 230 > 150, so height is 150.
                if (height >= itemHeight * 5)
                {
                    if (itemHeight * 5 > 150)
                    {
                        height = 150;
                    }
                    else
                    {
                        height = itemHeight * 5;
                    }
                }
                break;
            case MyDeviceType.iPad:
            case MyDeviceType.Windows:
            case MyDeviceType.WebGL:
                // Larger screens show at most 10 rows: with itemHeight 46, 8 values give 368,
                // which is below 460 and is kept.
                if (height >= itemHeight * 10)
                {
                    height = itemHeight * 10;
                }
                break;
            default:
                break;
        }
        rect.sizeDelta = new Vector2(0, height);
    }

    bool CreateGame(int count)
    {
        if (prefab == null)
        {
            return false;
        }

        if (items == null)
        {
            items = new List<DropItemTemplate>();
        }

        // The pool only grows: items that already exist are reused, and new ones are made from
        // items.Count up to count.
        for (int i = items.Count; i < count; ++i)
        {
            //生成（实例化）游戏物体
            GameObject go1 = Instantiate(prefab);
            // The name stores the item's index, and Click parses it back to find the chosen
            // string.
            go1.name = i.ToString();
            go1.transform.localEulerAngles = Vector3.zero;
            go1.transform.localScale = Vector3.one;
            go1.transform.SetParent(parent);
            go1.GetComponent<Button>().onClick.AddListener(() =>
            {
                Click(go1);
            });

            DropItemTemplate dropItem = new DropItemTemplate();
            dropItem.item = go1;
            dropItem.contextText = go1.transform.GetComponentInChildren<Text>();

            items.Add(dropItem);
        }

        for (int i = 0; i < items.Count; i++)
        {
            // Every pooled item is hidden here; AddOptions then shows only the first count items.
            items[i].item.SetActive(false);
        }

        return true;
    }


    void Click(GameObject go)
    {
        int index = int.Parse(go.name);
        if (templateValue != null && templateValue.Count > 0 && pointCallBack != null)
        {
            // The callback must run before Close, because Close clears templateValue.
            pointCallBack(TemplateValue[index]);
        }
        Close();
    }

    public void Close()
    {
        // Any exception in hiding or clearing is caught and ignored.
        try
        {
            if (items != null && items.Count > 0)
            {
                for (int i = 1; i < items.Count; i++)
                {
                    if (items[i] != null&& items[i].item != null)
                    {
                        items[i].item.SetActive(false);
                    }
                }
            }
            templateValue.Clear();
            pointCallBack = null;
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }
        }
        catch { }
    }

    /// <summary>
    /// 选择模板信息Class
    /// </summary>
    class DropItemTemplate
    {
        public GameObject item;
        public Text contextText;
    }

}
