/*
 * Lists one category of coin-history records, selected by Type, as rows cloned from textPerfab.
 * GetData requests page 1 with 30 records per page. When the server reports more than 30 records,
 * the callback keeps appending pages to Items and requesting the next one until it passes the last
 * page; otherwise it takes the single page as it is. UpdateButton then grows the row pool as
 * needed and fills one row per record. Only CloseClear empties Items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RenderMangerContentView : MonoBehaviour
{
    public int Type;
    public GameObject txtNoRecords;
    public GameObject textPerfab;
    private List<CoinRecordData> Items = new List<CoinRecordData>();
    private List<ButtonNode> buttonPool;
    public void GetData()
    {
        PageIndex = 1;
        PCController.pcController.personGetCoinHistory(GetCoinData(Type, PageIndex, 30), Type.ToString(), GetCoinCallBack);
    }
    private GetCustomerCoinHistoryRequestData GetCoinData(int? index, int pageIndex, int pageSize)
    {
        return new GetCustomerCoinHistoryRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            PageIndex = pageIndex,
            PageSize = pageSize,
            IsNeedSummaryAmounts = 1,
            ChangeTypeFlag = index,
        };
    }
    private int PageIndex { get; set; }
    private int PageCount { get; set; }
    private void GetCoinCallBack(bool state, GetCoinCostHistoryReponseResultData data)
    {
        // The reply may arrive after this view has been destroyed, and Unity's overloaded null
        // check then stops the callback before it touches any fields.
        if (this == null || gameObject == null) { return; }
        if (data.IsOperationSuccess)
        {
            int cCount = data.Result.ChangeItems.RecordCount;
            // Example: 75 records give PageCount 3. Pages 1 to 3 are appended, then the request
            // for page 4 finds PageIndex greater than PageCount and draws the list with 75 items.
            if (cCount > 30)
            {
                PageCount = Mathf.CeilToInt(cCount / 30f);
                if (PageIndex > PageCount)
                {
                    UpdateButton();
                    return;
                }
                foreach (CoinRecordData itmc in data.Result.ChangeItems.Items)
                {
                    Items.Add(itmc);
                }
                PageIndex++;
                PCController.pcController.personGetCoinHistory(GetCoinData(Type, PageIndex, 30), Type.ToString(), GetCoinCallBack);
            }
            else
            {
                // With 30 records or fewer, the list is replaced rather than appended to.
                Items = data.Result.ChangeItems.Items;
                UpdateButton();
            }
        }

    }
    private void UpdateButton()
    {
        SetNoRecordMsg(Items.Count, true);
        if (CreateButton(Items.Count))
        {
            for (int i = 0; i < Items.Count; i++)
            {
                buttonPool[i].item.SetActive(true);
                // Amounts are shown without sign and rounded to whole numbers, so -12.6 is shown
                // as 13.
                buttonPool[i].text1.text = Math.Abs(Items[i].ChangeAmount).ToString("F0");

                // Types 1 and 2 put the date in the second column and higher types put it in the
                // third, leaving the other column empty.
                buttonPool[i].text2.text = Type <= 2 ? Items[i].CreatedOn : "";
                buttonPool[i].text3.text = Type <= 2 ? "" : Items[i].CreatedOn;
            }
        }
    }

    private bool CreateButton(int count)
    {
        // Without a prefab no rows are drawn, although UpdateButton has already set the no-record
        // hint.
        if (textPerfab == null) { return false; }
        if (buttonPool == null)
        {
            buttonPool = new List<ButtonNode>();
        }
        // The pool only ever grows. Existing rows are reused, and rows beyond count stay hidden by
        // the loop that follows.
        for (int i = buttonPool.Count; i < count; i++)
        {
            GameObject item = Instantiate(textPerfab);
            item.name = (i + 1).ToString();
            Transform itembtn = item.transform;
            itembtn.SetParent(transform, true);
            itembtn.localEulerAngles = Vector3.zero;
            itembtn.localScale = Vector3.one;
            ButtonNode button = new ButtonNode();
            button.item = item;
            button.text1 = itembtn.Find("1").GetComponent<Text>();
            button.text2 = itembtn.Find("2").GetComponent<Text>();
            button.text3 = itembtn.Find("3").GetComponent<Text>();
            buttonPool.Add(button);
        }
        for (int i = 0; i < buttonPool.Count; i++)
        {
            buttonPool[i].item.SetActive(false);
        }
        return true;
    }
    /// <summary>
    /// 显示或隐藏无记录提示
    /// </summary>
    /// <param name="dataCount"></param>
    /// <param name="NotFirstLoad"></param>
    private void SetNoRecordMsg(int dataCount, bool NotFirstLoad)
    {
        // The hint appears only for an empty list after a load; CloseClear passes false so the
        // hint is hidden whatever the count.
        if ((dataCount == 0) & NotFirstLoad)
        {
            txtNoRecords.SetActive(true);
            txtNoRecords.GetComponentInChildren<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
            txtNoRecords.GetComponentInChildren<Text>().text = MultilingualController.GetLocalizationStringByKey("目前尚无记录！");
        }
        else
        {
            txtNoRecords.SetActive(false);
            txtNoRecords.GetComponentInChildren<Text>().text = "";
        }
    }
    public void CloseClear()
    {
        if (Items != null)
        {
            Items.Clear();
        }
        PageIndex = 1;

        StopAllCoroutines();
        for (int i = 0; i < buttonPool.Count; i++)
        {
            buttonPool[i].item.SetActive(false);
        }
        SetNoRecordMsg(0, false);
    }

    public class ButtonNode
    {
        public GameObject item;
        public Text text1;
        public Text text2;
        public Text text3;
    }
}
