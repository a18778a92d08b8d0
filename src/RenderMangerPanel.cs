/*
 * Shows the coin summary and three tabbed record lists in a sliding panel. Open requests the
 * summary with no change type. On success it fills the four totals, selects the first tab and has
 * every list view load its records. Each tab toggle restyles its label; when switched on it also
 * moves the green underline and sets ChangeTypeFlag, which activates the matching view and makes
 * it the scroll content. Close resets the flag without touching the views.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RenderMangerPanel : UIView
{
    public Button closeBtn;
    public Text ownText;
    public Text buyText;
    public Text earnText;
    public Text useText;
    public Toggle buyRdToggle;
    public Toggle useRdToggle;
    public Toggle earnRdToggle;
    public Text buyRdText;
    public Text useRdText;
    public Text earnRdText;
    public Color TogDisColor = new Color(0.4f, 0.4f, 0.4f, 1);
    public Font regular;
    public Font Bold;
    public Transform GreenLine;
    public RenderMangerContentView[] views;
    public ScrollRect Scroll;

    private int changeTypeFlag = 0;
    public int ChangeTypeFlag
    {
        get { return changeTypeFlag; }
        private set
        {
            // Setting the same value again does nothing, which is why Close writes the backing
            // field to 0, so that the next tab selection still switches views.
            if (changeTypeFlag == value) { return; }
            changeTypeFlag = value;

            for (int i = 0; i < views.Length; i++)
            {
                // Flag 1 shows views[0], flag 2 shows views[1] and flag 3 shows views[2]; a value
                // with no matching view hides all of them.
                if ((value - 1) == i)
                {
                    views[i].gameObject.SetActive(true);
                    Scroll.content = views[i].GetComponent<RectTransform>();
                }
                else
                {
                    views[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {

            Close();
        });

        buyRdToggle.onValueChanged.AddListener(n => { BuyRecordClick(n); });
        useRdToggle.onValueChanged.AddListener(n => { UseRecordClick(n); });
        earnRdToggle.onValueChanged.AddListener(n => { EarnRecordClick(n); });
    }
    void BuyRecordClick(bool state)
    {
        buyRdText.font = state ? Bold : regular;
        buyRdText.color = state ? ZFTools.ThemBlack : TogDisColor;
        if (state)
        {
            // The three tabs move the underline to x positions 85, 261 and 437, which are 176
            // units apart.
            GreenLine.transform.DOLocalMove(new Vector3(85, 0, 0), 0.3f).SetEase(Ease.OutExpo);
            ChangeTypeFlag = 1;
        }
    }
    void UseRecordClick(bool state)
    {
        useRdText.font = state ? Bold : regular;
        useRdText.color = state ? ZFTools.ThemBlack : TogDisColor;
        if (state)
        {
            GreenLine.transform.DOLocalMove(new Vector3(261, 0, 0), 0.3f).SetEase(Ease.OutExpo);
            ChangeTypeFlag = 2;
        }
    }
    void EarnRecordClick(bool state)
    {
        earnRdText.font = state ? Bold : regular;
        earnRdText.color = state ? ZFTools.ThemBlack : TogDisColor;
        if (state)
        {
            GreenLine.transform.DOLocalMove(new Vector3(437, 0, 0), 0.3f).SetEase(Ease.OutExpo);
            ChangeTypeFlag = 3;
        }
    }
    public override void Open()
    {
        base.Open();
        // This request, with a null change type and page size 10, serves only the totals; the
        // records themselves are loaded by each view's GetData.
        PCController.pcController.personGetCoinHistory(GetCoinData(null, 1, 10), 0.ToString(), CoinCallBack);
        StartCoroutine(Wait());
    }
    private void CoinCallBack(bool state, GetCoinCostHistoryReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            // Example for the earned total: a balance of 50, a used amount of -30 and a bought
            // amount of 60 give 50 + 30 - 60 = 20. An exception while filling the labels leaves
            // the remaining ones unchanged, and the tab selection and view loading still run.
            try
            {
                //当前可用渲染币
                ownText.text = data.Result.SummaryAmounts.CurrentBalance.ToString();
                LayoutRebuilder.ForceRebuildLayoutImmediate(ownText.transform.parent.GetComponent<RectTransform>());
                //总渲染币
                buyText.text = data.Result.SummaryAmounts.TotalBuyAmount.ToString();
                //已消费渲染币
                useText.text = Math.Abs(data.Result.SummaryAmounts.TotalUsedAmount).ToString("F0");
                //已获得渲染币 = 当前可用渲染币 + 已消费渲染币 - 总渲染币
                earnText.text = (data.Result.SummaryAmounts.CurrentBalance + Math.Abs(data.Result.SummaryAmounts.TotalUsedAmount) - data.Result.SummaryAmounts.TotalBuyAmount).ToString();
            }
            catch (Exception)
            {

            }

            // Setting isOn to true while it is already on raises no onValueChanged, so the three
            // handlers are called directly to restyle the labels and set the flag.
            if (buyRdToggle.isOn)
            {
                BuyRecordClick(true);
                UseRecordClick(false);
                EarnRecordClick(false);
            }
            else
            {
                buyRdToggle.isOn = true;
            }
            for (int i = 0; i < views.Length; i++)
            {
                views[i].GetData();
            }
        }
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
    public override void Close()
    {        
        if (gameObject.activeSelf)
        {
            // While the panel is visible, it closes through the PanelMoveXEvent animation instead
            // of base.Close.
            transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        }
        else
        {
            base.Close();
        }
        changeTypeFlag = 0;
    }
    System.Collections.IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    public class ButtonNode
    {
        public GameObject item;
        public Text text1;
        public Text text2;
        public Text text3;
    }
}
