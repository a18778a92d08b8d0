/*
 * Lets the user pick a customer from a searchable, paged list and passes the choice to a
 * caller-supplied callback. Every query goes through personalGetCustomerClients with onePageCount
 * rows per page, and all results arrive in SearchCallBack. SearchCallBack stores the page's items
 * and the page count, rebuilds the pager only for page 1, and calls Refresh to fill the pooled
 * rows. pageIndex is shared between the search field, the pager and SearchCallBack. It decides
 * whether a response resets the pager or only updates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TormeTia;

public class SelectCutomerPanel : UIBase
{
    public Button closeBtn;

    public InputField searchInput;

    public Button addBtn;

    public GameObject customItemPrefab;

    public Transform viewParent;

    int pageIndex = 1;

    int onePageCount = 8;

    /// <summary>
    /// Row objects are reused across pages. Each row's GameObject name is its index in this list
    /// and in Items, and ClickBack parses that name.
    /// </summary>
    List<ButtonNode> _buttonPool;

    int dataCount;

    public Action<ClientsResponseData> CallBackHandle;
    public class ButtonNode
    {
        public GameObject item;

        public Text timer;

        public Text name;
    }

    int pageCount
    {
        get;
        set;
    }

    List<ClientsResponseData> Items
    {
        get;
        set;
    }

    public PageManager pageController;

    public void RefeshPage()
    {
        pageIndex = 1;
        // Starts again from page 1 with the current search text, which makes the response rebuild
        // the pager.
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SelectCustomer", searchInput.text, SearchCallBack, onePageCount, pageIndex, "");
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate
        {
            Close();
        });

        searchInput.onValueChanged.AddListener(delegate (string n)
        {
            // A new search always asks for page 1, so pageIndex is reset and the pager is rebuilt.
            pageIndex = 1;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SelectCustomer", n, SearchCallBack, onePageCount, 1, "");
        });

        addBtn.onClick.AddListener(delegate
        {
            Close();
            UIBaseManger.GetWindow<CreateDesignCustomerPanel>().Open("");
        });
        CreateButtonPool(onePageCount);
    }

    void Initialize()
    {
        pageIndex = 1;
        searchInput.text = null;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SelectCustomer", "", SearchCallBack, onePageCount, 1, "");
    }

    void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // Responses that arrive after the panel is destroyed or hidden are ignored. Failed
        // responses are also ignored and leave the current rows in place.
        if (this == null || gameObject.activeSelf == false)
        {
            return;
        }
        if (data.IsOperationSuccess)
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // Integer division plus one. For example, 20 records at 8 per page give 20/8 = 2, plus
            // 1, which is 3 pages.
            pageCount = dataCount / onePageCount + 1;
            if (pageIndex == 1)
            {
                pageController.ResetPageControllerState();
                // Each pager click records the chosen page in pageIndex before the request.
                // Because pageIndex is then not 1, the response only updates the pager state and
                // does not rebuild it.
                pageController.RefreshPageState(pageCount, delegate (int n)
                {
                    pageIndex = n;
                    PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SelectCustomer", searchInput.text, SearchCallBack, onePageCount, n, "");
                });
            }
            else
            {
                pageController.SetPageControllerState();
            }
            Refresh();
        }
    }
    void Refresh()
    {

        // An empty result hides all previous rows.
        if (Items != null && Items.Count > 0)
        {
            // The pool grows when a page returns more items than there are rows. Rows beyond the
            // item count are hidden.
            if (_buttonPool.Count < Items.Count)
            {
                CreateButtonPool(Items.Count);
            }

            for (int i = 0; i < Items.Count; i++)
            {
                _buttonPool[i].name.text = Items[i].Name;
                _buttonPool[i].timer.text = Items[i].CreatedOn;

                _buttonPool[i].item.SetActive(true);
                EventTriggerListener.Get(_buttonPool[i].item).onClick = ClickBack;
            }

            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
        else if (_buttonPool != null)
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }

    void ClickBack(GameObject go)
    {
        // The row name is its pool index. The callback runs only when a handler is set and the
        // index is within the current Items. Otherwise a localized alert is shown and the panel
        // stays open.
        int id = int.Parse(go.name);
        if (CallBackHandle != null && Items.Count > id)
        {
            CallBackHandle(Items[id]);
            Close();
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请重新选择客户"), 1f);
        }
    }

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
            GameObject item = GameObject.Instantiate(customItemPrefab);
            item.name = i.ToString();
            Transform tran = item.transform;
            // The world position is kept when the row is parented, then the local rotation and
            // scale are reset so the row matches the list's layout.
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

    public override void Open(string str)
    {
        base.Open(str);
        Initialize();
    }

    /// <summary>
    /// The callback is assigned after the first query is sent. Open(str) does not assign one, so it
    /// keeps whatever handler was set before.
    /// </summary>
    public void OpenPanel(Action<ClientsResponseData> callback)
    {
        base.Open(this.JsonValue);
        Initialize();
        CallBackHandle = callback;
    }

    public override void Close()
    {
        if (gameObject.activeSelf == true)
        {
            transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        else
        {
            base.Close();
        }
    }
}
