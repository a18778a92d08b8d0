/*
 * Lists the current user's clients so one can be picked, eight per page, filtered by the search
 * box. OpenPanel stores the caller's callback, and Initialize clears the search and requests page
 * 1; each edit of the search text requests page 1 again. SearchCallBack keeps the items, counts
 * the pages and rebuilds the pager. The pager's page clicks request that page with the current
 * text and return through pageSearchCallback, which only refreshes the rows and the pager state.
 * Clicking a row passes that client to the callback and closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class SingleSelectCustomerPanel : UIView
{

    public Button closeBtn;
    public InputField searchInput;
    public GameObject customItemPrefab;

    public Transform viewParent;

    public PageManager pageController;


    public Button AddBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate ()
        {
            Close();
        });

        searchInput.onValueChanged.AddListener(delegate (string str)
        {
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SingleSelectCustomer", str, this.SearchCallBack, 8, 1);
        });

        AddBtn.onClick.AddListener(delegate () {
            UIManger.Instance.OpenPanel<CreateCustomPanel>().Open();
            CreateCustomPanel.fromSingleItem = true;
        });

        CreateButtonPool(10); //预加载他的 不够在加载

    }

    public void Initialize()
    {
        searchInput.text = null;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SingleSelectCustomer", "", this.SearchCallBack, 8, 1);
    }

    private int pageCount { get; set; }
    private List<ClientsResponseData> Items { get; set; }

    /// <summary>
    /// Handles a page-1 response. A response that arrives after the panel is destroyed, hidden or
    /// disabled is ignored, and a failed one leaves the list as it was.
    /// </summary>
    void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        if (this == null || gameObject == null || !gameObject.activeSelf || !enabled)
        {
            return;
        }

        if (state && data.IsOperationSuccess)
        {
            Items = data.Result.Items;
            // Rounds up at 8 per page; e.g. 17 clients give 3 pages.
            pageCount = Mathf.CeilToInt(data.Result.RecordCount / 8.0f);

            Refresh();

            pageController.ResetPageControllerState();
            // The page callback reads the search text at click time.
            pageController.RefreshPageState(pageCount, delegate (int n) {
                PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SingleSelectCustomer", searchInput.text, this.pageSearchCallback, 8, n);
            });
        }
    }
    /// <summary>
    /// Handles later pages; it keeps the pager and only updates its state.
    /// </summary>
    void pageSearchCallback(bool state, GetCustomerClientsData data)
    {
        if (this == null || gameObject == null || !gameObject.activeSelf || !enabled)
        {
            return;
        }

        if (state && data.IsOperationSuccess)
        {

            Items = data.Result.Items;

            Refresh();

            pageController.SetPageControllerState();
        }
    }

    private void Refresh()
    {
        // An empty or missing result hides all rows.
        if (Items != null && Items.Count > 0)
        {
            if (_buttonPool.Count < Items.Count)
            {
                CreateButtonPool(Items.Count - _buttonPool.Count);
            }

            for (int i = 0; i < Items.Count; i++)
            {
                _buttonPool[i].name.text = Items[i].Name;
                _buttonPool[i].timer.text = Items[i].CreatedOn;
                _buttonPool[i].item.SetActive(true);

                EventTriggerListener.Get(_buttonPool[i].item).onClick = delegate (GameObject go)
                {
                    ClickBack(go);
                };
            }

            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Row names are pool indexes that match the order of Items; the panel closes even when no
    /// callback is set or the index is outside the list.
    /// </summary>
    void ClickBack(GameObject go)
    {
        int index = int.Parse(go.name);
        if (CallBackHandle != null && index < Items.Count)
        {
            CallBackHandle(Items[index]);
        }
        Close();
    }

    public class ButtonNode
    {
        public GameObject item;                         //该创建的克隆对象
        public Text timer;
        public Text name;                          //按钮的名字
    }


    /// <summary>
    /// Row pool reused by every page; rows beyond the current items are hidden.
    /// </summary>
    List<ButtonNode> _buttonPool;


    /// <summary>
    /// Grows the pool until it holds count rows, since count is a total and not a number to add,
    /// then hides every row; it returns false when no prefab is set.
    /// </summary>
    bool CreateButtonPool(int count)
    {
        if (customItemPrefab == null)
        {
            return false;
        }

        if (_buttonPool == null)
        {
            _buttonPool = new List<ButtonNode>();
        }

        for (int i = _buttonPool.Count; i < count; i++)
        {
            GameObject item = Instantiate(customItemPrefab) as GameObject;
            item.name = i.ToString();                   //在c#中string.ToString()

            Transform tran = item.transform;
            tran.SetParent(viewParent, true);
            tran.localEulerAngles = Vector3.zero;
            tran.localScale = Vector3.one;

            Text name = tran.Find("title").GetComponent<Text>();
            Text timer = tran.Find("timer").GetComponent<Text>();

            ButtonNode node = new ButtonNode();
            node.item = item;
            node.name = name;
            node.timer = timer;

            _buttonPool.Add(node);
        }

        for (int i = 0; i < _buttonPool.Count; i++)
        {
            _buttonPool[i].item.SetActive(false);
        }
        return true;
    }

    public Action<ClientsResponseData> CallBackHandle = null;
    /// <summary>
    /// Opens the panel, reloads page 1 with an empty search and keeps callback for the next row
    /// click; each call replaces the previous callback.
    /// </summary>
    public void OpenPanel(Action<ClientsResponseData> callback)
    {
        base.Open();
        Initialize();
        CallBackHandle = callback;
    }

    public override void Close()
    {
        base.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

}
