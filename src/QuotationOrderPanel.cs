/*
 * Drives a quotation panel that shows furniture grouped into rooms, with totals, discount, deposit
 * split and client details. It has three modes: the shopping cart read from a per-client text
 * file, a furniture list built from JSON (merged with cart items and repriced when price IDs are
 * present), and a saved order shown locked. Each Open overload fills returnData.ProductList;
 * ColleactData then groups the items by room into dic, and Init fills pooled QuotationProductNode
 * rooms whose callbacks feed TotalCount. Edits are written back to local JSON files by
 * WriteSaveData. The export buttons first make sure the order exists on the server, then
 * FixedUpdate polls every three seconds until a download URL arrives. Close clears the groups,
 * product list, nodes and totals that the next Open builds on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using DG.Tweening;
using Newtonsoft.Json;
using SFB;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class QuotationOrderPanel : MonoBehaviour
{
    private static QuotationOrderPanel instance;
    /// <summary>
    /// Created on first access from the Resources prefab and kept across scene loads. The canvas
    /// scaler is forced to scale with screen size against 1920×1080, matching width or height, so
    /// the layout does not depend on the prefab's scaler settings.
    /// </summary>
    public static QuotationOrderPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = Instantiate(Resources.Load<GameObject>("PC/3D/QuotationOrder"));
                instance = obj.GetComponent<QuotationOrderPanel>();
                DontDestroyOnLoad(instance);
                CanvasScaler canvasScaler = obj.GetComponent<CanvasScaler>();
                canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                canvasScaler.referenceResolution = new Vector2(1920, 1080);
                canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            }
            return instance;
        }
    }

    //报价单名称
    [HideInInspector]
    public string curQuotationName = "";
    public Texture2D texture = null;
    public Texture2D texture_en = null;

    #region 生成界面UI组件  
    public Text TitleText;

    private double discount = 0.3;
    /// <summary>
    /// Discount factor applied to the total. -1 means none has been set and 1 means full price;
    /// both are shown as no discount. Otherwise it is a fraction such as 0.8, which the discount
    /// box shows as 8 and saves from 8 / 10.
    /// </summary>
    private double tempDiscount = -1;
    /// <summary>
    /// GUID of the last order request built by GetData. Excel export polls with it; opening a saved
    /// order puts that order's own GUID here instead.
    /// </summary>
    private string tempGUID = string.Empty;

    public Transform ClientInfoTrans;
    public Transform BottomInfoTrans;

    /// <summary>
    /// Path of the cart file captured by the cart Open. While it is set in cart mode, saves and
    /// reads go to this file instead of the solution file.
    /// </summary>
    private string singlePath = string.Empty;
    public InputField companyInput;
    public InputField userName;
    public InputField userNumber;
    public Text clientName;
    public InputField clientContactName;
    public InputField clientNumber;

    public Button closeBtn;
    public Button editorBtn;
    public Button clearBtn;
    public Button completeBtn;
    public Button shareBtn;
    public Button geneQuoSheetBtn;
    public Button exportExcel;
    public Button exportPdf;
    public Button exportPpt;

    public Text amountText;
    public Text depositText;
    public Text balanceText;

    public Button disBtn;
    public GameObject disGameObject;
    public Text showCount;
    public InputField DepositInputText;
    public Text BalancePerText;
    public InputField disInput;
    public Button savaeDisBtn;

    public GameObject expandGame;

    public Transform content;

    public Transform SelectParent;
    public Button SelectBtn;
    public Transform SelectStatusParent;
    public Toggle AllSelectTog;
    public Button SelectCancelBtn;
    public Button SelectDeleteBtn;
    public Button NewRoomBtn;
    public Button MoveBtn;
    public GameObject MoveTip;
    public Button SelectAddShoppingBtn;

    public int ItemID = 1;//商品序号
    /// <summary>
    /// Mode the panel was opened in: ShoppingOrder by Open(), FurnitureList by Open(string), Order
    /// by Open(OrdersData). It decides whether closing prompts to save, whether Clear appears in
    /// edit mode and how new rooms are coloured.
    /// </summary>
    public enum OpenType
    {
        ShoppingOrder,
        FurnitureList,
        Order
    }

    public OpenType openType;

    public GameObject productContainer;
    public Transform containerTransform;
    public SelectPPTphotoPanel pptImagePanel;

    private ScrollRect rect;

    /// <summary>
    /// Pool of room nodes. Create reuses existing nodes and only instantiates the shortfall, and
    /// nodes beyond the current group count stay hidden, which is why the loops here check
    /// item.activeSelf.
    /// </summary>
    public List<QuotationProductNode> productNode;
    private string path;
    private returnPrintData returnData = null;
    /// <summary>
    /// Items grouped by room GUID. ColleactData fills it and only Close clears it.
    /// </summary>
    private Dictionary<string, List<PrintDataproductlist>> dic = null;
    /// <summary>
    /// Room GUIDs of dic in the order the dictionary enumerates them; Init pairs room node i with
    /// showData[i].
    /// </summary>
    private List<string> showData;
    /// <summary>
    /// Start index, within the sorted list, of the room run that ColleactData is currently
    /// splitting off.
    /// </summary>
    int tempIndex = 0;
    /// <summary>
    /// True once the server holds an order matching what is shown, which lets exports skip saving
    /// again. Saving a discount, editing the deposit or pressing Complete clears it, so the next
    /// export saves a fresh order.
    /// </summary>
    private bool isCrateOrder = false;
    private WriteData _writeData;
    private ClientsResponseData clientData;
    private MutilDeviceLoginReponseResultData userData;
    private GetCustomerInfoReponseData CusData;
    private int curExportType = 0;//0 默认  1 EXCEL  2 PDF  3 PPT 4设计宝典
    /// <summary>
    /// Saved order while in Order mode, otherwise null. Its PriceDiscount supplies the discount,
    /// and each room node receives it.
    /// </summary>
    private OrdersData orderItem { get; set; }

    private double totalCount = 0;
    /// <summary>
    /// Pre-discount sum of the room totals. Setting it clamps negatives to 0 and redraws the
    /// discount text, the amount and the deposit split, so reassigning the current value is how
    /// other methods refresh the labels. Example: 1000 with tempDiscount 0.8 shows ¥800.00 and the
    /// discount text; with -1 or 1 it shows ¥1000.00 and the no-discount text.
    /// </summary>
    public double TotalCount
    {
        get => totalCount;
        private set
        {
            if (value <= 0) value = 0;
            totalCount = value;
            string tips = "";
            double totalValue = 0;
            if (tempDiscount == -1 || tempDiscount == 1)
            {
                totalValue = value;
                tips = MultilingualController.GetLocalizationStringByKey("无折扣");
            }
            else
            {
                totalValue = (value * tempDiscount);
                tips = DisTipsMessage;
            }
            showCount.text = string.Format("{0:F2}", tips);
            amountText.text = "￥" + string.Format("{0:F2}", totalValue);
            SetDeposit();
        }
    }

    /// <summary>
    /// Reads the deposit percentage, clamps it to 0–100 and writes it back together with the
    /// balance percentage, then splits the discounted total. Example: total 1000, discount 0.8 and
    /// deposit 30 give a deposit of ¥240.00 and a balance of ¥560.00. An entry of 150 becomes 100,
    /// with a balance percentage of 0.
    /// </summary>
    public void SetDeposit()
    {
        int deposit = 30;
        int.TryParse(DepositInputText.text, out deposit);
        deposit = (deposit < 0) ? 0 : ((deposit > 100) ? 100 : deposit);
        DepositInputText.text = deposit.ToString();
        BalancePerText.text = (100 - deposit).ToString();
        float dipositPercent = deposit * 0.01f;
        double total = TotalCount;
        // Only factors in (0, 1] are applied, so the -1 no-discount marker leaves the total
        // unchanged.
        if (tempDiscount > 0 && tempDiscount <= 1)
        {
            total *= tempDiscount;
        }
        depositText.text = "￥" + string.Format("{0:F2}", (total * dipositPercent));
        balanceText.text = "￥" + string.Format("{0:F2}", (total * (1 - dipositPercent)));
    }

    private bool editorState = false;
    /// <summary>
    /// Enters or leaves edit mode. The value is pushed to every visible room, showing or hiding its
    /// title field and delete button. Leaving also ends multi-select, and move mode is switched off
    /// either way. Clear appears only for the shopping cart, and the client fields follow edit mode
    /// through ClientInfoState.
    /// </summary>
    public bool EditorState
    {
        get => editorState;
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].EditorState = value;
                        productNode[i].titlefield.gameObject.SetActive(value);
                        productNode[i].DeleteBtn.gameObject.SetActive(value);
                    }
                }
            }
            if (!value) SetSelectStatus(false);

            // Move mode is reset on every change, so a room never stays in drag-reordering once
            // the mode flips.
            var text = MoveBtn.transform.GetComponentInChildren<Text>();
            var image = MoveBtn.transform.GetComponent<Image>();
            SetMoveStatus(image, text, false);

            disBtn.interactable = value;
            DepositInputText.interactable = value;
            SelectParent.gameObject.SetActive(value);
            editorBtn.gameObject.SetActive(!value);
            if (openType == OpenType.ShoppingOrder)
            {
                clearBtn.gameObject.SetActive(value);
            }
            else
            {
                clearBtn.gameObject.SetActive(false);
            }
            completeBtn.gameObject.SetActive(value);
            shareBtn.gameObject.SetActive(!value);
            ClientInfoState(value);
            editorState = value;
        }
    }

    private bool toggleState = false;
    /// <summary>
    /// Shows or hides the per-item selection toggles of visible rooms. Hidden pooled rooms are
    /// skipped and keep their previous value.
    /// </summary>
    public bool ToggleState
    {
        get => toggleState;
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].ToggleState = value;
                    }
                }
            }
            toggleState = value;
        }
    }

    private bool moveState = false;
    /// <summary>
    /// Forwards move mode to visible rooms. SetMoveStatus sets it together with the button's label
    /// and background.
    /// </summary>
    public bool MoveState
    {
        get => moveState;
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].MoveState = value;
                    }
                }
            }
            moveState = value;
        }
    }

    private bool setToggleState = false;
    /// <summary>
    /// Checks or unchecks every item toggle in visible rooms. The select-all toggle drives it, and
    /// the cancel button resets it.
    /// </summary>
    public bool SetToggleState
    {
        get => setToggleState;
        set
        {
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].item.activeSelf)
                    {
                        productNode[i].SetToggleState = value;
                    }
                }
            }
            setToggleState = value;
        }
    }

    private bool mineState = false;
    /// <summary>
    /// True while a saved order is shown. Editing, clearing, completing and the deposit entry are
    /// then locked, and only Share is offered. False enables Complete and the deposit entry for
    /// editable lists. Generate is hidden in both cases. It must be set before rooms are built,
    /// because Create and Init read it.
    /// </summary>
    public bool MineState
    {
        get => mineState;
        private set
        {
            if (value)
            {
                editorBtn.gameObject.SetActive(false);
                clearBtn.gameObject.SetActive(false);
                completeBtn.gameObject.SetActive(false);
                geneQuoSheetBtn.gameObject.SetActive(false);
                DepositInputText.interactable = false;
                DepositInputText.image.enabled = false;

                shareBtn.gameObject.SetActive(true);
            }
            else
            {
                editorBtn.gameObject.SetActive(false);
                clearBtn.gameObject.SetActive(false);
                completeBtn.gameObject.SetActive(true);
                geneQuoSheetBtn.gameObject.SetActive(false);


                DepositInputText.interactable = true;
                DepositInputText.image.enabled = true;
                shareBtn.gameObject.SetActive(false);
            }
            mineState = value;
        }
    }

    /// <summary>
    /// Only the client name is required. When it is empty, a tip asking for it is shown and
    /// Complete does nothing.
    /// </summary>
    private bool CanSubmitState
    {
        get
        {
            if (Verify(clientName.text, MultilingualController.GetLocalizationStringByKey("输入客户名称")))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Returns false and shows the tip for 2.5 seconds when the value is null or empty.
    /// </summary>
    private bool Verify(string value, string tips)
    {
        if (string.IsNullOrEmpty(value))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(tips, 2.5f);
            return false;
        }
        return true;
    }

    #endregion
    /// <summary>
    /// Set by room callbacks and title edits. In cart mode it makes Close ask whether to save;
    /// Complete and each cart Open reset it.
    /// </summary>
    private bool ChangedProduct = false;

    /// <summary>
    /// Creates the working containers, hides the discount and share popups, takes the local save
    /// directory and wires every control. The handlers read the panel's mode and state when
    /// clicked, so one set serves all three Open variants.
    /// </summary>
    void Awake()
    {
        returnData = new returnPrintData();
        tempDiscount = -1;
        disGameObject.SetActive(false);
        dic = new Dictionary<string, List<PrintDataproductlist>>();
        showData = new List<string>();
        _writeData = new WriteData();

        shareBtn.gameObject.SetActive(false);
        expandGame.SetActive(false);

        path = ZFTools.GeneralPath;

        closeBtn.onClick.AddListener(() =>
        {
            // Only the cart prompts. Both answers close the panel, and OK saves first; other modes
            // close without saving here.
            if (openType == OpenType.ShoppingOrder)
            {
                if (ChangedProduct)
                {
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否保存修改?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (bool ok) =>
                    {
                        if (ok)
                        {
                            WriteSaveData();
                        }
                        Close();
                    });
                    return;
                }
            }
            Close();
        });

        // Leaves edit mode before saving, then writes the file and resets the change and
        // created-order flags. If every room is hidden, for example after all items were deleted,
        // the panel closes with a tip that depends on the mode.
        completeBtn.onClick.AddListener(() =>
        {
            if (CanSubmitState)
            {
                EditorState = false;
                WriteSaveData();
                ChangedProduct = false;
                isCrateOrder = false;

                bool IsAllDelete = true;
                if (productNode != null && productNode.Count > 0)
                {
                    for (int i = 0; i < productNode.Count; i++)
                    {
                        if (productNode[i].gameObject.activeSelf)
                        {
                            IsAllDelete = false;
                        }
                    }
                }
                if (IsAllDelete)
                {
                    if (openType == OpenType.ShoppingOrder)
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("购物车已清空"), 1f);
                    }
                    else
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("报价单已被清空，再次打开可重新生成"), 2.5f);
                    }
                    Close();
                }
            }
        });

        // After confirmation, rewrites the client's cart file with an empty item list while
        // keeping the file's other fields, such as its GUID and discount. A missing client record
        // or a missing or empty file just closes the panel.
        clearBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定清空现有的产品选择么?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (bool ok) =>
            {
                if (ok)
                {

                    var jsonStr = ZFTools.GetSingleItemClientJsonStr();
                    var clientData = JsonConvert.DeserializeObject<ClientsResponseData>(jsonStr);
                    if (clientData != null)
                    {
                        var guid = clientData.GUID;
                        var curPath = ZFTools.GeneralPath + "/" + guid + ".txt";
                        if (File.Exists(curPath))
                        {
                            string localStr = File.ReadAllText(curPath, System.Text.Encoding.UTF8);
                            if (!string.IsNullOrEmpty(localStr))
                            {
                                WriteData data = JsonConvert.DeserializeObject<WriteData>(localStr);
                                data.info = new List<DetailsInfo>();
                                string datas = JsonConvert.SerializeObject(data);
                                byte[] dataArr = System.Text.Encoding.UTF8.GetBytes(datas);
                                ZFTools.FileWrite(curPath, dataArr);
                            }
                        }
                    }
                    Close();
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("清空完成"), 1f);

                }
            });
        });

        // Flips edit mode and folds the export menu away, so it does not stay open over the edit
        // controls.
        editorBtn.onClick.AddListener(() =>
        {
            EditorState = !EditorState;
            if (expandGame.activeSelf)
            {
                expandGame.SetActive(false);
            }
        });

        shareBtn.onClick.AddListener(() =>
        {
            expandGame.SetActive(!expandGame.activeSelf);
        });
        //生成报价单
        geneQuoSheetBtn.onClick.AddListener(() =>
        {
            expandGame.SetActive(false);

            // Only non-cart lists send the cover image URL. GetData is read when the request is
            // built, so each press creates a new order GUID in tempGUID; success marks the order
            // as created.
            List<string> urls = new List<string>();
            if (!isSingleItem)
            {
                urls.Add(returnData.ImageUrl);
            }

            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在生成报价单数据"));
            PCController.pcController.personSaveQuotationOrder2(GetData, urls, SaveQuotationOrderCallBack);
        });

        exportExcel.onClick.AddListener(() =>
        {
            // Each export records its type before calling exportQuotationOrderByType. Later
            // callbacks read this type to continue the same export.
            curExportType = 1;

            expandGame.SetActive(false);
            exportQuotationOrderByType();
        });
        exportPdf.onClick.AddListener(() =>
        {
            curExportType = 2;

            exportQuotationOrderByType();
        });

        exportPpt.onClick.AddListener(() =>
        {
            curExportType = 3;
            exportQuotationOrderByType();
        });

        disBtn.onClick.AddListener(() =>
        {
            // Opens or closes the discount popup, showing the current factor in tenths: 0.8
            // appears as 8, and 3 is shown when no discount is set.
            disGameObject.SetActive(!disGameObject.activeSelf);
            if (tempDiscount != -1)
            {
                disInput.text = (tempDiscount * 10).ToString();
            }
            else
            {
                disInput.text = string.Format("{0}", 3);
            }
        });

        disInput.onEndEdit.AddListener((string value) =>
        {
            // Accepts values from 1 to 10. A parsable value outside that range is replaced by 3
            // and a tip is shown.
            double discountValue = 0;
            if (double.TryParse(value, out discountValue))
            {
                if (discountValue >= 1 && discountValue <= 10)
                {
                    disInput.text = value;
                }
                else
                {
                    disInput.text = "3";
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入1~10之间的折扣数字"), 2.5f);
                }
            }
        });

        savaeDisBtn.onClick.AddListener(() =>
        {
            // Converts tenths to a factor, for example 8 to 0.8. It then redraws the labels
            // through TotalCount, saves, closes the popup and clears the created-order flag so
            // that exports carry the new price. Unparsable text resets the box to 3.
            double discountValue = 0;
            if (double.TryParse(disInput.text, out discountValue))
            {
                tempDiscount = discountValue / 10;
                TotalCount = totalCount;
                WriteSaveData();
                disGameObject.SetActive(false);
                isCrateOrder = false;
            }
            else
            {
                disInput.text = "3";
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入1~10之间的折扣数字"), 2.5f);
            }
        });

        DepositInputText.onEndEdit.AddListener((string value) =>
        {
            // Clamps and redraws the split. The deposit is part of the order, so the created-order
            // flag is cleared.
            SetDeposit();
            isCrateOrder = false;
        });

        //选择事件
        SelectBtn.onClick.AddListener(() =>
        {
            SetSelectStatus(true);
        });

        AllSelectTog.onValueChanged.AddListener((bool value) =>
        {
            // Applies the select-all state to every item toggle in the visible rooms.
            SetToggleState = AllSelectTog.isOn;
        });

        SelectCancelBtn.onClick.AddListener(() =>
        {
            AllSelectTog.isOn = false;
            SetToggleState = false;
            SetSelectStatus(false);
        });

        SelectDeleteBtn.onClick.AddListener(() =>
        {
            SelectSet(true);
        });

        SelectAddShoppingBtn.onClick.AddListener(() =>
        {
            SelectSet(false);
        });

        NewRoomBtn.onClick.AddListener(() =>
        {
            CreateEmpty();
        });

        MoveBtn.onClick.AddListener(() =>
        {
            // The current label decides the direction. While it reads the localized Move text, the
            // press enters move mode; otherwise it leaves move mode.
            var text = MoveBtn.transform.GetComponentInChildren<Text>();
            var image = MoveBtn.transform.GetComponent<Image>();
            var status = text.text == MultilingualController.GetLocalizationStringByKey("移动");
            SetMoveStatus(image, text, status);
        });
    }

    /// <summary>
    /// When the order already exists on the server: Excel starts polling by setting ExcelOrderGUID
    /// (only when tempGUID is known), PDF requests notes and bank details for GetRemarkCallback,
    /// and PPT opens the picture selector with the rooms. Otherwise the order is saved first.
    /// SaveQuotationOrderExcelCallBack then starts the same polling, and GetExcelUrlsCallBack calls
    /// back here once a URL arrives. Example for PDF: save, poll, URL arrives, this method runs
    /// again with the flag set, remark request.
    /// </summary>
    public void exportQuotationOrderByType()
    {
        if (isCrateOrder)
        {
            if (curExportType == 1)
            {
                if (!string.IsNullOrEmpty(tempGUID))
                {
                    ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在生成Excel,请稍候..."));
                    ExcelOrderGUID = tempGUID;
                }
            }
            else if (curExportType == 2)
            {
                ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在导出PDF"));
                PCController.pcController.personGetQuotationOrderNoteAndBankInfo(GetRemarkCallback);
            }
            else if (curExportType == 3)
            {
                if (pptImagePanel != null)
                {
                    pptImagePanel.displayName = curQuotationName;
                    pptImagePanel.Open(productNode);
                }
            }
        }
        else
        {
            List<string> urls = new List<string>();
            if (!isSingleItem)
            {
                urls.Add(returnData.ImageUrl);
            }

            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在生成报价单数据"));
            // The save reply goes to SaveQuotationOrderExcelCallBack rather than the generate
            // callback, so no success dialog appears and polling begins straight away.
            PCController.pcController.personSaveQuotationOrder2(GetData, urls, SaveQuotationOrderExcelCallBack);
        }
    }

    //设置选择状态
    public void SetSelectStatus(bool IsSelect)
    {
        // While selecting, the Select, New room and Move buttons are hidden, the select, cancel
        // and delete bar is shown, and the item toggles follow.
        SelectStatusParent.gameObject.SetActive(IsSelect);
        SelectBtn.gameObject.SetActive(!IsSelect);
        NewRoomBtn.gameObject.SetActive(!IsSelect);
        MoveBtn.gameObject.SetActive(!IsSelect);
        ToggleState = IsSelect;
    }

    //设置移动状态
    public void SetMoveStatus(Image image, Text text, bool status)
    {
        if (text != null)
        {
            // Entering move mode uses the full background and the Done label, hides Select and New
            // room and shows the move tip. Leaving restores them. Nothing happens when no label is
            // found.
            image.sprite = status ? BtnBG : halfBtnBG;
            text.text = status ? MultilingualController.GetLocalizationStringByKey("完成") : MultilingualController.GetLocalizationStringByKey("移动");
            SelectBtn.gameObject.SetActive(!status);
            NewRoomBtn.gameObject.SetActive(!status);
            MoveTip.gameObject.SetActive(status);
            MoveState = status;
        }
    }

    public Sprite halfBtnBG;
    public Sprite BtnBG;

    /// <summary>
    /// 批量操作
    /// </summary>
    /// <param name="IsDelete"></param>
    public void SelectSet(bool IsDelete)
    {
        // Delete: each checked item in a visible room is deleted, and its SortData entry, found by
        // product ID, is flagged IsDeleted. A room left with no unchecked visible items is hidden.
        // Add: checked items are added to the client's cart data, which is loaded from the file or
        // started fresh, and a tip reports the count either way.
        if (productNode != null && productNode.Count > 0)
        {
            if (IsDelete)
            {
                int count = 0;
                for (int i = 0; i < productNode.Count; i++)
                {
                    int productNodeCount = productNode.Count;
                    if (productNode[i].item.activeSelf)
                    {
                        var tempMaxCount = 0;
                        for (int j = 0; j < productNode[i].node.Count; j++)
                        {
                            if (productNode[i].node[j].item.activeSelf)
                            {
                                if (productNode[i].node[j].SelectToggle.isOn)
                                {
                                    productNode[i].node[j].Delete();

                                    // FindIndex takes the first entry with this product ID.
                                    var index = productNode[i].SortData.FindIndex(p => p.ID == productNode[i].node[j].productID.ToString());
                                    productNode[i].SortData[index].IsDeleted = true;
                                    count += 1;
                                }
                                else
                                {
                                    tempMaxCount += 1;
                                }
                            }
                        }
                        // tempMaxCount counts the visible items that remain, so 0 means the room
                        // was emptied. For example, checking all three of a room's three items
                        // hides that room.
                        if (tempMaxCount == 0)
                        {
                            productNode[i].item.SetActive(false);
                            productNodeCount = productNodeCount - 1;//删掉全部时自动收起
                        }
                    }
                }
                if (count > 0)
                {
                    // Remaining rooms are reordered and their layouts rebuilt immediately, so the
                    // list closes up at once rather than on the next layout pass.
                    for (int i = 0; i < productNode.Count; i++)
                    {
                        if (productNode[i].item.activeSelf)
                        {
                            if (productNode[i].productParent != null)
                            {
                                if (productNode[i].productParent.GetComponent<RectTransform>() != null)
                                {
                                    productNode[i].ResetOrder();
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(productNode[i].productParent.GetComponent<RectTransform>());
                                }
                            }
                        }
                    }
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("成功删除") + " " + count.ToString() + " " + MultilingualController.GetLocalizationStringByKey("个家具"), 1f);
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择需要删除的家具"), 1f);
                }
            }
            else
            {
                // Adding to the cart needs the client's GUID, because it names the cart file
                // written below.
                if (!string.IsNullOrEmpty(clientData.GUID))
                {
                    WriteData data = null;
                    var localStr = ExitSingleItem;
                    if (!string.IsNullOrEmpty(localStr))
                    {
                        data = JsonConvert.DeserializeObject<WriteData>(localStr);
                    }
                    else
                    {
                        // With no existing cart file, a new cart starts with an empty item list
                        // and its own GUID.
                        data = new WriteData();
                        data.info = new List<DetailsInfo>();
                        data.GUID = Guid.NewGuid().ToString();
                    }

                    int count = 0;
                    for (int i = 0; i < productNode.Count; i++)
                    {
                        if (productNode[i].item.activeSelf)
                        {
                            for (int j = 0; j < productNode[i].node.Count; j++)
                            {
                                if (productNode[i].node[j].item.activeSelf && productNode[i].node[j].SelectToggle.isOn)
                                {
                                    // AddShoppingOrder updates data through ref, and the whole
                                    // file is rewritten after each item, so it always holds every
                                    // item added so far.
                                    productNode[i].node[j].AddShoppingOrder(ref data);
                                    var filepath = ZFTools.GeneralPath + "/" + clientData.GUID + ".txt";                                    
                                    WriteSaveData(filepath, data);
                                    count += 1;
                                }
                            }
                        }
                    }
                    if (count > 0)
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("成功加入") + " " + count.ToString() + " " + MultilingualController.GetLocalizationStringByKey("个家具到购物车"), 1f);
                    }
                    else
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择需要加入购物车的家具"), 1f);
                    }
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("客户信息有误,加入购物车失败"), 1f);
                }
            }
        }
    }

    void ExportCallBack(bool state, ExportExcelResponsetData data)
    {
        // Stores the exported ID on success. On failure it resets the ID to 0, closes the loading
        // panel and shows the server message.
        if (data.IsOperationSuccess)
        {
            ExcelID = data.Result;
        }
        else
        {
            ExcelID = 0;
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    IEnumerator saveFile(string url, string fileName)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {

            if (string.IsNullOrEmpty(www.error))
            {
            }
        }
    }

    /// <summary>
    /// Called by each poll. A successful reply with exactly one result carrying a URL finishes the
    /// export: the display name, or a yyMMddHHmmss timestamp, becomes the file name, polling stops,
    /// and the next step depends on curExportType. A successful reply without a URL changes
    /// nothing, so polling continues. A failed reply stops polling, resets the type and shows the
    /// error.
    /// </summary>
    void GetExcelUrlsCallBack(bool isSuceess, GetURLsForExcelGeneratedResponseData data)
    {
        if (isSuceess && data.IsOperationSuccess)
        {
            if (data.Result != null && data.Result.Count == 1 && data.Result[0] != null && !string.IsNullOrEmpty(data.Result[0].ResultURL))
            {
                var name = DateTime.Now.ToString("yyMMddHHmmss");
                if (!string.IsNullOrEmpty(data.Result[0].DisplayName))
                {
                    name = data.Result[0].DisplayName;
                    // The display name is also kept for the PDF and PPT exports that follow.
                    curQuotationName = data.Result[0].DisplayName;
                }
                var url = data.Result[0].ResultURL;
                ExcelOrderGUID = null;

                if (curExportType == 1)
                {
                    var extensions = new[]{new ExtensionFilter("", "xlsx") };
                    // The download goes to the chosen path, and Explorer then opens its folder;
                    // cancelling shows a tip. The loading panel is closed here without waiting for
                    // the dialog result.
                    StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "", name, extensions, path =>
                    {
                        if (!string.IsNullOrEmpty(path))
                        {
                            DownloadCanvas.Instance.StartDownload(url, path, (str) =>
                             {
                                 string dir = System.IO.Path.GetDirectoryName(path);
                                 Process.Start("explorer.exe", "\"" + dir + "\"");
                             });
                        }
                        else
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("您已取消下载"), 2.5f);
                        }
                    });
                    ZFTools.CloseLoadingPanel();
                }
                else if(curExportType == 2)
                {
                    // PDF keeps the loading panel, which GetRemarkCallback closes. isCrateOrder is
                    // already true here, so the call goes straight to the remark request.
                    exportQuotationOrderByType();
                }
                else if (curExportType == 3)//ppt导出
                {
                    ZFTools.CloseLoadingPanel();
                    exportQuotationOrderByType();
                }               
                // Reset after dispatch; the PDF and PPT calls above have already read the type.
                curExportType = 0;
            }
        }
        else
        {
            curExportType = 0;
            ExcelOrderGUID = null;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            ZFTools.CloseLoadingPanel();
        }
    }

    void SaveQuotationOrderCallBack(bool state, defaultAddData data)
    {
        // On success the order counts as created, so later exports reuse tempGUID instead of
        // saving again. A failure shows the server message and uploads a diagnostic line with it.
        if (data.IsOperationSuccess)
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("报价单生成成功"), "", MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool flag)
            {
            }, false);
            isCrateOrder = true;
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("报价单生成失败") + data.ErrorMessage, 3.0f);

            //创建报价单失败的诊断日志
            PCExampleClass pCExampleClass = new PCExampleClass();
            string str = "报价单生成失败: " + data.ErrorMessage + " ";
            pCExampleClass.UploadAppDiagnosisForError(str);
        }
        ZFTools.CloseLoadingPanel();
    }

    void SaveQuotationOrderExcelCallBack(bool state, defaultAddData data)
    {
        // On success, polling starts and the loading panel stays up until GetExcelUrlsCallBack
        // closes it. On failure, only the loading panel is closed.
        if (data.IsOperationSuccess)
        {
            isCrateOrder = true;
            ExcelOrderGUID = tempGUID;
        }
        else
        {
            ZFTools.CloseLoadingPanel();
        }
    }
    /// <summary>
    /// 获取方案cguid
    /// </summary>
    private string ClientsResponseGUID
    {
        // In scene 1, the selected client's GUID is used, falling back to the current program's
        // client. Elsewhere, the stored single-item client JSON is parsed, giving null when there
        // is none. The value is worked out again on each read.
        get
        {
            if (ZFTools.IsCurrentScene(1))
            {
                if (clientData != null && !string.IsNullOrEmpty(clientData.GUID))
                {
                    return clientData.GUID;
                }
                else
                {
                    return ShareMethods.currentProgramData.ClientGUID;
                }
            }
            else
            {
                var jsonStr = ZFTools.GetSingleItemClientJsonStr();
                var clientData = JsonConvert.DeserializeObject<ClientsResponseData>(jsonStr);
                if (clientData != null)
                {
                    return clientData.GUID;
                }
                else
                {
                    return null;
                }
            }
        }
    }

    public string ExitSingleItem
    {
        // Full text of the client's cart file, or empty when there is no client GUID or no file.
        get
        {
            if (string.IsNullOrEmpty(ClientsResponseGUID))
            {
                return string.Empty;
            }
            if (File.Exists(SinglePathTxtPath))
            {
                return File.ReadAllText(SinglePathTxtPath, System.Text.Encoding.UTF8);
            }
            return string.Empty;
        }
    }

    public string SinglePathTxtPath
    {
        // The cart file sits in the general save directory under the client GUID, for example
        // <dir>/<guid>.txt. It is empty without a GUID.
        get
        {
            if (string.IsNullOrEmpty(ClientsResponseGUID))
            {
                return string.Empty;
            }
            return ZFTools.GeneralPath + "/" + ClientsResponseGUID + ".txt";
        }
    }

    /// <summary>
    /// True only between the cart Open and Close. It selects the cart file for saving and reading,
    /// and leaves the cover image out of orders.
    /// </summary>
    bool isSingleItem = false;

    /// <summary>
    /// Opens the shopping cart with editing enabled from the start: MineState is false, the
    /// discount button is live and the client fields are editable. Seller and client details are
    /// filled only when user, customer and client data are all present. The cart's items become the
    /// product list and its saved discount is restored. An empty cart or a missing file shows a tip
    /// and closes.
    /// </summary>
    public void Open()
    {
        openType = OpenType.ShoppingOrder;

        isSingleItem = true;
        MineState = false;
        ChangedProduct = false;
        clearBtn.gameObject.SetActive(true);
        SelectParent.gameObject.SetActive(true);
        SelectStatusParent.gameObject.SetActive(false);
        SelectBtn.gameObject.SetActive(true);
        SelectDeleteBtn.gameObject.SetActive(true);
        SelectAddShoppingBtn.gameObject.SetActive(false);
        completeBtn.gameObject.SetActive(true);
        disBtn.gameObject.SetActive(true);
        disBtn.interactable = true;
        ClientInfoState(!MineState);
        var jsonStr = ExitSingleItem;
        string userJson = ZFTools.GetLoginD3UserDataJsonStr();
        var customJsonStr = ZFTools.GetCustomerInfoDataJsonStr();
        CusData = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(customJsonStr);
        userData = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(userJson);

        if (ZFTools.IsCurrentScene(1))
        {
            clientData = ZFTools.GetCurSelectClientDataJsonStr();
        }
        else
        {
            clientData = JsonConvert.DeserializeObject<ClientsResponseData>(ZFTools.GetSingleItemClientJsonStr());
        }

        if (userData != null && clientData != null && CusData != null && CusData.Result.Count > 0 && userData != null)
        {
            InitClientInfo(CusData.Result[0].PersonalCompanyName, userData.NickName, userData.PhoneNumber, clientData.Name, clientData.ContactName, clientData.PhoneNumber);
        }

        if (!string.IsNullOrEmpty(jsonStr))
        {
            WriteData data = JsonConvert.DeserializeObject<WriteData>(jsonStr);
            // disCount is written by AssemblyWriteData, which stores -1 for an empty list, so such
            // a file restores the no-discount state.
            if (data != null && !string.IsNullOrEmpty(data.disCount))
            {
                tempDiscount = double.Parse(data.disCount);
            }
            else
            {
                tempDiscount = -1;
            }

            singlePath = SinglePathTxtPath;

            gameObject.SetActive(true);
            ZFTools.OpenLoadingPanel("");
            expandGame.SetActive(false);


            // The deposit starts at 30% and the balance at 70% each time the cart opens.
            DepositInputText.text = "30";
            BalancePerText.text = "70";

            returnData = new returnPrintData();
            returnData.ImageUrl = data.ImageUrl;
            // A cart without a default room gets one here. Every roomless item joins it under the
            // single-product name, and because returnData keeps the GUID, the next save stores it
            // and later opens group these items the same way.
            if (string.IsNullOrEmpty(data.DefaultRoomGuid))
            {
                data.DefaultRoomGuid = Guid.NewGuid().ToString();
            }
            returnData.DefaultRoomGuid = data.DefaultRoomGuid;
            List<PrintDataproductlist> productList = new List<PrintDataproductlist>();
            if (data.info != null && data.info.Count > 0)
            {
                for (int j = 0; j < data.info.Count; j++)
                {
                    PrintDataproductlist temp = new PrintDataproductlist();
                    temp.isShoppingCart = true;
                    temp.ID = data.info[j].ID.ToString();
                    temp.Name = data.info[j].Name;
                    temp.GuiGe = data.info[j].GuiGe;
                    temp.MaterialDescription = data.info[j].Description;
                    temp.imageurl = data.info[j].imageurl;
                    temp.unit = data.info[j].unit;
                    temp.price = data.info[j].price;
                    temp.PriceID = data.info[j].PriceID.ToString();
                    temp.count = data.info[j].count;
                    if (string.IsNullOrEmpty(data.info[j].RoomGUID))
                    {
                        data.info[j].RoomGUID = data.DefaultRoomGuid;
                        data.info[j].RoomName = MultilingualController.GetLocalizationStringByKey("单选产品");
                    }
                    temp.RoomGUID = data.info[j].RoomGUID;
                    temp.RoomName = data.info[j].RoomName;
                    temp.SolutionGuid = data.info[j].SolutionGuid;
                    temp.CompanyID = data.info[j].CompanyID;
                    temp.CompanyName = data.info[j].CompanyName;
                    productList.Add(temp);
                }
                returnData.GUID = data.GUID;
                returnData.soulutionGUID = data.soulutionGUID;
                returnData.ProductList = productList;
                // ColleactData groups and shows the items, and the list is then scrolled back to
                // the top.
                ColleactData();
                content.localPosition = Vector3.zero;
            }
            else
            {
                // Create(0) only hides pooled rooms; the discount and total are cleared before the
                // panel closes.
                Create(0);
                tempDiscount = -1;
                TotalCount = 0;
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("购物车内无家具"), 2);
                ZFTools.CloseLoadingPanel();
                Close();
            }
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("购物车内无家具"), 2);
            Close();
            //表格之前的数据
            TotalCount = 0;
        }

        //当语言为其他语言时隐藏pdf和ppt访问人数
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr) && CSencesController.curLanguageStr.ToLower() != "zh-hans")
        {
            exportPdf.gameObject.SetActive(false);
            exportPpt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a saved order. A non-null order sets MineState, which locks editing and hides the
    /// discount button and the select bar. It also marks the order as already created, so exports
    /// reuse its GUID instead of saving again. The deposit comes from the order, and its items take
    /// ModifiedPrice and are appended to returnData.ProductList, which Close empties. Seller and
    /// client details come from the order, with missing phone numbers becoming empty strings.
    /// </summary>
    public void Open(OrdersData data)
    {
        curQuotationName = data.DisplayName;
        openType = OpenType.Order;

        gameObject.SetActive(true);
        ZFTools.OpenLoadingPanel("");
        expandGame.SetActive(false);

        MineState = data != null;
        disBtn.gameObject.SetActive(!MineState);
        SelectParent.gameObject.SetActive(false);
        isCrateOrder = MineState;
        ClientInfoState(!MineState);

        TitleText.text = MultilingualController.GetLocalizationStringByKey("报价单") + "(" + curQuotationName + ")";
        orderItem = data;
        if (MineState && orderItem != null)
        {
            if (!string.IsNullOrEmpty(orderItem.GUID))
            {
                tempGUID = orderItem.GUID;
            }
        }
        DepositInputText.text = orderItem.DepositPercent.ToString();
        BalancePerText.text = (100 - orderItem.DepositPercent).ToString();
        for (int i = 0; i < data.Details.Count; i++)
        {
            PrintDataproductlist temp = new PrintDataproductlist();
            temp.ID = data.Details[i].ProductID.ToString();
            temp.Name = data.Details[i].ProductName;
            temp.GuiGe = data.Details[i].ProductSpecification;
            temp.MaterialDescription = data.Details[i].ProductMaterialDescription;
            temp.RoomGUID = data.Details[i].RoomGUID;
            temp.imageurl = data.Details[i].ProductImageUrl;
            temp.unit = data.Details[i].ProductUnit;
            temp.price = data.Details[i].ModifiedPrice;
            temp.PriceID = data.Details[i].PriceID.ToString();
            temp.count = data.Details[i].ProductCount;
            temp.RoomName = data.Details[i].RoomName;
            temp.CompanyID = data.Details[i].productCompanyID;
            temp.CompanyName = data.Details[i].BrandName;
            returnData.ProductList.Add(temp);
        }
        string salesPhone = string.IsNullOrEmpty(data.Seller.SellerPhoneNumber) ? "" : data.Seller.SellerPhoneNumber;
        string contactPhone = string.IsNullOrEmpty(data.Client.ContactPhoneNumber) ? "" : data.Client.ContactPhoneNumber;
        InitClientInfo(data.Seller.CompanyName, data.Seller.Nickname, salesPhone, data.Client.Name, data.Client.ContactName, contactPhone);

        ColleactData();

        //当语言为其他语言时隐藏pdf和ppt访问人数
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr) && CSencesController.curLanguageStr.ToLower() != "zh-hans")
        {
            exportPdf.gameObject.SetActive(false);
            exportPpt.gameObject.SetActive(false);
        }
    }

    public string JsonValue;//订单详情的JSON刷新使用
    
    private int ExcelID;
    /// <summary>
    /// Non-empty while an Excel file is awaited. FixedUpdate polls with it every three seconds
    /// until GetExcelUrlsCallBack clears it.
    /// </summary>
    private string ExcelOrderGUID;

    /// <summary>
    /// Opens a furniture list from returnPrintData JSON. Null or empty JSON is ignored, and a list
    /// without products shows a tip and closes. Items from the client's cart file are appended and
    /// flagged as cart items, keeping their room or the cart's default room. When any item has a
    /// non-zero price ID, building waits for the sale-price reply; otherwise the client details are
    /// filled and the rooms built at once.
    /// </summary>
    public void Open(string json)
    {
        curQuotationName = "";

        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        JsonValue = json;
        returnData = JsonConvert.DeserializeObject<returnPrintData>(JsonValue);
        if (returnData == null || returnData.ProductList == null || returnData.ProductList.Count == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请添加家具后生成清单"), 2);
            Close();
            return;
        }

        var jsonStr = ExitSingleItem;
        if (!string.IsNullOrEmpty(jsonStr))
        {
            WriteData data = JsonConvert.DeserializeObject<WriteData>(jsonStr);
            if (data.info != null && data.info.Count > 0)
            {
                for (int j = 0; j < data.info.Count; j++)
                {
                    PrintDataproductlist temp = new PrintDataproductlist();
                    temp.isShoppingCart = true;
                    temp.ID = data.info[j].ID.ToString();
                    temp.Name = data.info[j].Name;
                    temp.GuiGe = data.info[j].GuiGe;
                    temp.MaterialDescription = data.info[j].Description;
                    temp.imageurl = data.info[j].imageurl;
                    temp.unit = data.info[j].unit;
                    temp.price = data.info[j].price;
                    temp.PriceID = data.info[j].PriceID.ToString();
                    temp.count = data.info[j].count;
                    if (string.IsNullOrEmpty(data.info[j].RoomGUID))
                    {
                        data.info[j].RoomGUID = data.DefaultRoomGuid;
                        data.info[j].RoomName = MultilingualController.GetLocalizationStringByKey("单选产品");
                    }
                    temp.RoomGUID = data.info[j].RoomGUID;
                    temp.RoomName = data.info[j].RoomName;
                    temp.SolutionGuid = data.info[j].SolutionGuid;
                    temp.CompanyID = data.info[j].CompanyID;
                    temp.CompanyName = data.info[j].CompanyName;
                    returnData.ProductList.Add(temp);
                }
            }
        }

        MineState = false;

        openType = OpenType.FurnitureList;

        TitleText.text = MultilingualController.GetLocalizationStringByKey("报价单");

        gameObject.SetActive(true);
        ZFTools.OpenLoadingPanel("");
        expandGame.SetActive(false);

        SelectParent.gameObject.SetActive(true);
        SelectStatusParent.gameObject.SetActive(false);
        SelectBtn.gameObject.SetActive(true);
        SelectDeleteBtn.gameObject.SetActive(true);
        SelectAddShoppingBtn.gameObject.SetActive(false);
        // The deposit split is reset to 30/70 for each list. orderItem is cleared so ColleactData
        // reads its discount from the local file.
        DepositInputText.text = "30";
        BalancePerText.text = "70";

        orderItem = null;

        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        string userJson = ZFTools.GetLoginD3UserDataJsonStr();
        var customJsonStr = ZFTools.GetCustomerInfoDataJsonStr();
        CusData = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(customJsonStr);
        userData = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(userJson);
        string clientName = "";
        string clientContact = "";
        string clientPhone = "";
        if (clientData != null)
        {
            clientName = clientData.Name;
            clientContact = clientData.ContactName;
            clientPhone = clientData.PhoneNumber;
        }

        // Collects unique, non-zero, parsable price IDs. For example, "12", "12", "0" and "x" give
        // [12].
        List<int> PriceIDs = new List<int>();
        if (returnData.ProductList != null && returnData.ProductList.Count > 0)
        {
            foreach (var child in returnData.ProductList)
            {
                int priceId = 0;
                if (!string.IsNullOrEmpty(child.PriceID) && int.TryParse(child.PriceID, out priceId))
                {
                    if (priceId != 0 && !PriceIDs.Contains(priceId))
                    {
                        PriceIDs.Add(priceId);
                    }
                }
            }
        }

        if (PriceIDs.Count > 0)
        {
            PCController.pcController.GetProductSalePriceDetails(PriceIDs, (isSuccess, resultData) =>
            {
                getProductSalePriceDetailsCallback(isSuccess, resultData);
            });
        }
        else
        {
            if (CusData != null && CusData.Result.Count > 0 && userData != null)
            {
                InitClientInfo(CusData.Result[0].PersonalCompanyName, userData.NickName, userData.PhoneNumber, clientName, clientContact, clientPhone);
            }

            ColleactData();
        }
        //当语言为其他语言时隐藏pdf和ppt访问人数
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr) && CSencesController.curLanguageStr.ToLower() != "zh-hans")
        {
            exportPdf.gameObject.SetActive(false);
            exportPpt.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Does nothing when the panel was destroyed, disabled or hidden before the reply; `!this` uses
    /// Unity's destroyed-object check. Each item whose price and product IDs both parse and are
    /// non-zero takes the final price of the first result matching both, and takes that result's
    /// material text only if it had none. Items with parsable IDs but no room share one new room.
    /// Whatever the reply, the client details are filled, the rooms built and edit mode turned on.
    /// </summary>
    private void getProductSalePriceDetailsCallback(bool isSuccess, GetProductSalePriceDetailsResponseData resultData)
    {
        if (!this || !gameObject || !enabled || !gameObject.activeSelf) return;
        if (isSuccess)
        {
            if (resultData != null && resultData.IsOperationSuccess)
            {
                if (resultData.Result != null && resultData.Result.Count > 0)
                {
                    if (returnData.ProductList != null && returnData.ProductList.Count > 0)
                    {
                        string roomGuid = Guid.NewGuid().ToString();

                        foreach (var child in returnData.ProductList)
                        {
                            int priceId = 0;
                            int productId = 0;
                            if (!string.IsNullOrEmpty(child.PriceID) && int.TryParse(child.PriceID, out priceId)
                                  && !string.IsNullOrEmpty(child.ID) && int.TryParse(child.ID, out productId))
                            {
                                if (priceId != 0 && productId != 0)
                                {
                                    foreach (var result in resultData.Result)
                                    {
                                        if (result.PriceID == priceId && result.ProductID == productId)
                                        {
                                            child.price = result.FinallyPrice;
                                            if (string.IsNullOrEmpty(child.MaterialDescription) && !string.IsNullOrEmpty(result.MaterialDescription))
                                            {
                                                child.MaterialDescription = result.MaterialDescription;
                                            }
                                            break;
                                        }
                                    }
                                }

                                if (string.IsNullOrEmpty(child.RoomGUID))
                                {
                                    child.RoomGUID = roomGuid;
                                    child.RoomName = MultilingualController.GetLocalizationStringByKey("单选产品");
                                }
                            }
                        }
                    }
                }
            }
        }

        string clientName = "";
        string clientContact = "";
        string clientPhone = "";
        if (clientData != null)
        {
            clientName = clientData.Name;
            clientContact = clientData.ContactName;
            clientPhone = clientData.PhoneNumber;
        }

        if (CusData != null && CusData.Result.Count > 0 && userData != null)
        {
            InitClientInfo(CusData.Result[0].PersonalCompanyName, userData.NickName, userData.PhoneNumber, clientName, clientContact, clientPhone);
        }

        ColleactData();
        EditorState = true;

    }
    /// <summary>
    /// 整理数据
    /// </summary>
    private void ColleactData()
    {
        //先判断总数据是否为空
        if (returnData == null || returnData.ProductList == null || returnData.ProductList.Count <= 0)
        {
            // With nothing to show, the discount and total are reset and all pooled rooms hidden.
            tempDiscount = -1;
            TotalCount = 0;
            Create(0);
            return;
        }
        //先把总数据中RoomGuid相同的放到一起
        // Items still without a room (one without a price ID gets none from the sale-price reply)
        // share one new room, as that reply's roomless items do; an empty GUID would sort first.
        string roomGuid = Guid.NewGuid().ToString();
        foreach (var child in returnData.ProductList.Where(c => string.IsNullOrEmpty(c.RoomGUID)))
        {
            child.RoomGUID = roomGuid;
            child.RoomName = MultilingualController.GetLocalizationStringByKey("单选产品");
        }

        // Sorting by solution and then by room puts each room's items next to each other; the
        // split below relies on that.
        List<PrintDataproductlist> SortData = returnData.ProductList.OrderByDescending(c => c.SolutionGuid).ThenBy(c => c.RoomGUID).ToList();

        if (SortData == null || SortData.Count == 0)
        {
            return;
        }


        //读取缓存   
        var localStr = ReadSaveData();
        //优惠数据判断
        if (!string.IsNullOrEmpty(localStr) && !MineState)//俩次打开时报价单只显示原价，保存操作确实需要进行的
        {
            // A saved file supplies the discount only for editable lists. A saved order takes its
            // own PriceDiscount, or no discount when that is null, and ignores the file.
            _writeData = JsonConvert.DeserializeObject<WriteData>(localStr);
            if (!string.IsNullOrEmpty(_writeData.disCount))
            {
                tempDiscount = double.Parse(_writeData.disCount);
            }
            else
            {
                tempDiscount = -1;
            }
        }
        else
        {
            _writeData = null;
            if (MineState && orderItem != null)
            {
                if (orderItem.PriceDiscount == null)
                {
                    tempDiscount = -1;
                }
                else
                {
                    tempDiscount = (double)orderItem.PriceDiscount;
                }
            }
            else
            {
                tempDiscount = -1;
            }
        }

        //再把相同的放到一起并赋值给prodlist
        var roompData = SortData[0];
        // The split starts from the first sorted item's room.
        if (string.IsNullOrEmpty(roompData.RoomGUID)) return;
        var roomGUID = roompData.RoomGUID;
        // A single item forms its own group without any splitting.
        if (returnData.ProductList.Count == 1)
        {
            if (!dic.ContainsKey(roomGUID))
            {
                dic.Add(roomGUID, returnData.ProductList);
            }
            else
            {
                dic[roomGUID] = returnData.ProductList;
            }
        }
        else
        {
            // Splits the sorted list at each change of room. The run before the change is stored
            // under the previous room, and everything from the change to the end is stored
            // provisionally under the next room, to be cut short at that room's own change.
            // Example with rooms A, A, B, C: at i=2, A gets [A, A] and B gets [B, C]; at i=3, B is
            // replaced by [B] and C gets [C].
            tempIndex = 0;
            for (int i = 1; i < SortData.Count; i++)
            {
                if (!string.IsNullOrEmpty(SortData[i].RoomGUID) && !string.IsNullOrEmpty(SortData[i - 1].RoomGUID) && SortData[i].RoomGUID != SortData[i - 1].RoomGUID)
                {
                    if (!dic.ContainsKey(SortData[i - 1].RoomGUID))
                    {
                        dic.Add(SortData[i - 1].RoomGUID, SortData.Skip(tempIndex).Take(i).ToList());
                    }
                    else
                    {
                        dic[SortData[i - 1].RoomGUID].Clear();
                        dic[SortData[i - 1].RoomGUID] = SortData.Skip(tempIndex).Take(i - tempIndex).ToList();
                    }

                    if (!dic.ContainsKey(SortData[i].RoomGUID))
                    {
                        dic.Add(SortData[i].RoomGUID, SortData.Skip(i).Take(SortData.Count - i).ToList());
                    }
                    tempIndex = i;
                }
            }

            // No change of room was found, so everything belongs to one room and the whole list
            // goes under it.
            if (tempIndex == 0)
            {
                if (!dic.ContainsKey(roomGUID))
                {
                    dic.Add(roomGUID, returnData.ProductList);
                }
                else
                {
                    dic[roomGUID] = returnData.ProductList;
                }
            }
        }

        showData.Clear();//防止数据累加

        foreach (var item in dic)
        {
            showData.Add(item.Key);
        }

        //对数据进行初始化
        Init(dic);

    }

    /// <summary>
    /// 初始化生成
    /// </summary>    
    private void Init(Dictionary<string, List<PrintDataproductlist>> data)
    {
        // Create makes sure there are enough pooled rooms and hides them all; each group then
        // shows and fills one room. Handlers are removed before being added because pooled rooms
        // keep subscriptions from earlier fills. Cart rooms get the green background and marker.
        // Each room's total is added to TotalCount on top of whatever it already holds, which
        // Close resets to 0.
        if (Create(data.Count))
        {
            for (int i = 0; i < data.Count; i++)
            {
                productNode[i].item.SetActive(true);
                // Room details are taken from the group's first item. A missing room name shows as
                // the single-product label.
                string name = data[showData[i]][0].RoomName;
                name = string.IsNullOrEmpty(name) ? MultilingualController.GetLocalizationStringByKey("单选产品") : name;
                if (data[showData[i]][0].isShoppingCart)
                {
                    //购物车心得房间标识样式 折射绿
                    productNode[i].BGImg.color = new Color(237 / 255f, 253 / 255f, 239 / 255f, 1f);
                    productNode[i].shoppingCartAlertGObj.SetActive(true);
                }
                else
                {
                    productNode[i].BGImg.color = new Color(249 / 255f, 249.0f / 255f, 252 / 255f, 1);
                    productNode[i].shoppingCartAlertGObj.SetActive(false);
                }
                productNode[i].title.text = name;
                productNode[i].titlefield.text = name;
                productNode[i].RoomName = name;
                productNode[i].RoomGuid = data[showData[i]][0].RoomGUID;
                productNode[i].solutionGUID = data[showData[i]][0].SolutionGuid;
                productNode[i].DeleteCallBack -= DeleteBack;
                productNode[i].DeleteCallBack += DeleteBack;
                productNode[i].tempOrders = orderItem;
                productNode[i]._writeData = _writeData;
                productNode[i].SortData = data[showData[i]];
                productNode[i].CallBack -= TotalCallBack;
                productNode[i].CallBack += TotalCallBack;
                productNode[i].ChangedCallback -= ChangedBack;
                productNode[i].ChangedCallback += ChangedBack;
                // Rooms are editable unless a saved order is shown.
                productNode[i].EditorState = !MineState;
                productNode[i].TotalContent = productNode[i].TotalCount.ToString("F2");
                TotalCount += productNode[i].TotalCount;
            }
            // FixedUpdate closes the loading panel once no room has image coroutines running.
            loadingImages = true;
        }
        content.localPosition = Vector3.zero;
    }
    bool loadingImages = false;

    /// <summary>
    /// Does two jobs in each fixed step: it closes the loading panel once rooms finish loading
    /// images, and it polls for the Excel URL. _elpise must pass 3 seconds before each request, so
    /// the first request goes out about three seconds after polling starts.
    /// </summary>
    public void FixedUpdate()
    {
        if (loadingImages)
        {
            bool hasLoadingNum = false;
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].CoroutinesCount > 0)
                {
                    hasLoadingNum = true;
                }
            }
            if (!hasLoadingNum)
            {
                loadingImages = false;
                ZFTools.CloseLoadingPanel();
            }
        }

        if (!string.IsNullOrEmpty(ExcelOrderGUID))
        {
            _elpise += Time.deltaTime;
            _TotalElpise += Time.deltaTime;
            if (_elpise > 3f)
            {
                PCController.pcController.personGetURLsForExcelGenerated(ExcelOrderGUID, GetExcelUrlsCallBack);
                _elpise = 0;
            }
        }
    }
    float _elpise;
    float _TotalElpise;

    /// <summary>
    /// 删除单个Node
    /// </summary>
    /// <param name="value"></param>
    private void DeleteBack(string value)
    {
        // Reassigning the total refreshes the amount and deposit labels after a room deletion.
        TotalCount = totalCount;
    }
    private void ChangedBack(bool changed)
    {
        // Records an edit, so closing the cart asks whether to save.
        ChangedProduct = true;
    }

    void InitClientInfo(string salsCompany, string salsContanct, string salsPhone, string clientname, string clientContact, string clientPhone)
    {
        // Copies the six values straight into the fields. Callers pass empty strings for missing
        // phone numbers.
        companyInput.text = salsCompany;
        userName.text = salsContanct;
        userNumber.text = salsPhone;
        clientName.text = clientname;
        clientContactName.text = clientContact;
        clientNumber.text = clientPhone;
    }

    /// <summary>
    /// Locks or unlocks the seller and client contact fields, and hides their input backgrounds
    /// when locked so they read as plain text. Only the client contact and phone fields hide their
    /// placeholders. The client name is a Text, not an input, so it is left alone.
    /// </summary>
    void ClientInfoState(bool value)
    {
        companyInput.interactable = value;
        companyInput.GetComponent<Image>().enabled = value;

        userName.interactable = value;
        userName.GetComponent<Image>().enabled = value;

        userNumber.interactable = value;
        userNumber.GetComponent<Image>().enabled = value;

        clientContactName.interactable = value;
        clientContactName.placeholder.gameObject.SetActive(value);
        clientContactName.GetComponent<Image>().enabled = value;

        clientNumber.interactable = value;
        clientNumber.placeholder.gameObject.SetActive(value);
        clientNumber.GetComponent<Image>().enabled = value;
    }

    /// <summary>
    /// 编辑设计金额总和
    /// </summary>
    /// <param name="value"></param>
    private void TotalCallBack(double value)
    {
        // Rooms report changes as amounts added to the total. A negative amount lowers it, and the
        // setter keeps the result at 0 or more.
        TotalCount += value;
    }
    /// <summary>
    /// 创建ProductNode
    /// </summary>
    /// <param name="count"></param>
    private bool Create(int count)
    {
        // Returns false without a prefab, and Init then shows nothing. Only nodes beyond the pool
        // size are instantiated, named by position from 1. All nodes, new and old, end up hidden,
        // so callers show exactly the ones they need.
        if (productContainer == null) return false;
        if (productNode == null)
        {
            productNode = new List<QuotationProductNode>();
        }
        for (int i = productNode.Count; i < count; i++)
        {
            GameObject obj = Instantiate(productContainer);
            obj.name = (i + 1).ToString();
            obj.transform.SetParent(containerTransform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            QuotationProductNode _node = obj.GetComponent<QuotationProductNode>();
            if (_node != null)
            {
                _node.item = obj;
                // Delete is wired only if the panel is editable when the node is created. Close
                // destroys the nodes, so each Open creates them with the current mode.
                if (!MineState)//查看报价单模式下不能删除
                {
                    _node.DeleteBtn.onClick.AddListener(() =>
                    {
                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该房间单元?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool isOk)
                        {
                            if (isOk)
                            {
                                DeleteProductNode(_node);
                            }
                        });
                    });
                }
                else
                {
                    _node.DeleteBtn.gameObject.SetActive(false);
                }

                // Renaming a room copies the text to its label and to the room name of every
                // visible item in the visible room with the same GUID, then marks the list as
                // changed. Empty text is ignored.
                _node.titlefield.onEndEdit.AddListener((a) =>
                {
                    if (!string.IsNullOrEmpty(_node.titlefield.text))
                    {
                        _node.title.text = _node.titlefield.text;

                        if (productNode != null && productNode.Count > 0)
                        {
                            for (int j = 0; j < productNode.Count; j++)
                            {
                                if (productNode[j].gameObject.activeSelf)
                                {
                                    if (productNode[j].RoomGuid == _node.RoomGuid)
                                    {
                                        productNode[j].RoomName = _node.titlefield.text;
                                        for (int k = 0; k < productNode[j].node.Count; k++)
                                        {
                                            if (productNode[j].node[k].item.activeSelf)
                                            {
                                                productNode[j].node[k].RoomName = _node.titlefield.text;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        ChangedProduct = true;
                    }
                });

                // New nodes are appended in creation order, so node i matches group i in Init.
                productNode.Add(_node);
            }
        }
        for (int i = 0; i < productNode.Count; i++)
        {
            productNode[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// 删除房间元
    /// </summary>
    /// <param name="productNode"></param>
    private void DeleteProductNode(QuotationProductNode productNode)
    {
        // Deletes each visible item of a shown room through the item's own Delete, then hides the
        // room.
        if (productNode.item.activeSelf)
        {
            for (int i = 0; i < productNode.node.Count; i++)
            {
                if (productNode.node[i].item.activeSelf)
                {
                    productNode.node[i].Delete();
                }
            }
            productNode.item.SetActive(false);
        }
    }

    /// <summary>
    /// 创建空房间
    /// </summary>
    private void CreateEmpty()
    {
        // Adds one new room at the top, both in the hierarchy and at index 0 of productNode. It
        // gets a fresh GUID, no solution and a numbered name; for example, with three rooms
        // pooled, the new one gets the new-room text followed by 3. It is always wired for
        // deletion and has no SortData, which DragNodeEnd creates when an item is dropped in.
        if (productContainer == null) return;
        if (productNode == null)
        {
            productNode = new List<QuotationProductNode>();
        }

        int i = productNode.Count;
        GameObject obj = Instantiate(productContainer);
        obj.name = (i + 1).ToString();
        obj.transform.SetParent(containerTransform);
        obj.transform.SetAsFirstSibling();
        obj.transform.localScale = Vector3.one;
        obj.transform.localEulerAngles = Vector3.zero;

        QuotationProductNode _node = obj.GetComponent<QuotationProductNode>();
        if (_node != null)
        {
            _node.item = obj;
            _node.DeleteBtn.onClick.AddListener(() =>
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该房间单元?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool isOk)
                {
                    if (isOk)
                    {
                        DeleteProductNode(_node);
                    }
                });
            });

            _node.titlefield.onEndEdit.AddListener((a) =>
            {
                if (!string.IsNullOrEmpty(_node.titlefield.text))
                {
                    _node.title.text = _node.titlefield.text;

                    if (productNode != null && productNode.Count > 0)
                    {
                        for (int j = 0; j < productNode.Count; j++)
                        {
                            if (productNode[j].gameObject.activeSelf)
                            {
                                if (productNode[j].RoomGuid == _node.RoomGuid)
                                {
                                    productNode[j].RoomName = _node.titlefield.text;
                                    for (int k = 0; k < productNode[j].node.Count; k++)
                                    {
                                        if (productNode[j].node[k].item.activeSelf)
                                        {
                                            productNode[j].node[k].RoomName = _node.titlefield.text;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    ChangedProduct = true;
                }
            });

            // The cart colouring follows the panel's mode, because a new room has no item to take
            // it from.
            if (openType == OpenType.ShoppingOrder)
            {
                //购物车心得房间标识样式 折射绿
                _node.BGImg.color = new Color(237 / 255f, 253 / 255f, 239 / 255f, 1f);
                _node.shoppingCartAlertGObj.SetActive(true);
            }
            else
            {
                _node.BGImg.color = new Color(249 / 255f, 249.0f / 255f, 252 / 255f, 1);
                _node.shoppingCartAlertGObj.SetActive(false);
            }

            _node.title.text = MultilingualController.GetLocalizationStringByKey("新建房间") + i.ToString();
            _node.titlefield.text = MultilingualController.GetLocalizationStringByKey("新建房间") + i.ToString();
            _node.RoomName = MultilingualController.GetLocalizationStringByKey("新建房间") + i.ToString();
            _node.RoomGuid = Guid.NewGuid().ToString();
            _node.solutionGUID = null;
            _node.DeleteCallBack -= DeleteBack;
            _node.DeleteCallBack += DeleteBack;
            _node.tempOrders = orderItem;
            _node._writeData = _writeData;
            _node.CallBack -= TotalCallBack;
            _node.CallBack += TotalCallBack;
            _node.ChangedCallback -= ChangedBack;
            _node.ChangedCallback += ChangedBack;
            _node.EditorState = !MineState;
            productNode.Insert(0, _node);
        }
    }

    /// <summary>
    /// 获取拖拽放置位置
    /// </summary>
    /// <param name="dragNode"></param>
    /// <param name="y"></param>
    /// <param name="Index"></param>
    public QuotationProductNode GetNodeDragPos(QuotationButtonNode dragNode, float y, out int Index, GameObject spaceObj)
    {
        // Finds the first visible room whose vertical span, widened by 100 units each way,
        // contains y. For example, a room centred at 500 with height 400 matches y between 200 and
        // 800. Index becomes the last visible item other than the dragged one within 100 units of
        // y, or 0, and the placeholder moves to that position. With no match, the placeholder is
        // parked under the panel and null is returned.
        Index = -1;
        if (productNode != null && productNode.Count > 0)
        {
            foreach (var child in productNode)
            {
                if (child.item != null)
                {
                    if (child.item.activeSelf)
                    {
                        Vector2 size = child.productParent.GetComponent<RectTransform>().sizeDelta;
                        if (child.productParent.transform.position.y - size.y / 2f < y + 100 && child.productParent.transform.position.y + size.y / 2f > y - 100)
                        {
                            Index = 0;
                            for (int i = 0; i < child.node.Count; i++)
                            {
                                if (child.node[i].item != null)
                                {
                                    if (child.node[i].item.activeSelf && dragNode.item != child.node[i].item && child.node[i].item.transform.position.y < y + 100 && child.node[i].item.transform.position.y > y - 100)
                                    {
                                        Index = i;
                                        if (spaceObj != null)
                                        {
                                            spaceObj.transform.SetParent(child.productParent.transform);
                                            spaceObj.transform.SetSiblingIndex(i);
                                        }
                                    }
                                }
                            }
                            return child;
                        }
                    }
                }
            }
        }
        spaceObj.transform.SetParent(Instance.transform);
        return null;
    }

    /// <summary>
    /// Completes a drop of an item into newProduct at Index, taken from oldProduct at oldIndex. The
    /// target room is updated first: the item takes its room, solution and amount handler and is
    /// inserted into its node list. A move between rooms then transfers the item's data entry from
    /// the old room's SortData to the target's and moves its amount from one total to the other.
    /// The item is reparented only when both rooms were found, otherwise it goes back to its old
    /// place. Layouts are rebuilt at the end.
    /// </summary>
    public void DragNodeEnd(QuotationButtonNode dragNode, QuotationProductNode newProduct, QuotationProductNode oldProduct, int Index, int oldIndex)
    {
        int newProductNodeIndex = -1;
        int oldProductNodeIndex = -1;
        bool isSameProductNode = false;//是否在同一个房间内

        if (newProduct.item == oldProduct.item)
        {
            isSameProductNode = true;
        }

        for (int i = 0; i < productNode.Count; i++)
        {
            if (productNode[i].item == newProduct.item)
            {
                newProductNodeIndex = i;

                if (productNode[i].SortData == null)
                {
                    productNode[i].SortData = new List<PrintDataproductlist>();
                }

                dragNode.SolutionGuid = newProduct.solutionGUID;
                dragNode.RoomGuid = newProduct.RoomGuid;
                dragNode.RoomName = newProduct.RoomName;

                // Setting the handler to null first drops the old room's handler, so later amount
                // changes reach only the new room.
                dragNode.AmountCallBack = null;
                dragNode.AmountCallBack += productNode[i].CountBack;
                #region 刷新生成试的节点添加修改图片的操作                
                if (!isSameProductNode)
                {
                    productNode[i].node.Insert(Index, dragNode);
                    dragNode.ImageBtn.onClick.RemoveAllListeners();
                    // The handler captures i, which the break below leaves at this room's index. A
                    // click records the room for LoadLocalImageData and opens the picture dialog.
                    dragNode.ImageBtn.onClick.AddListener(() =>
                    {
                        productNode[i].ChangeImageNode = dragNode;
                        curChangePhotoIndex = i;
                        SelectPicturePanel.Instance.OpenDiaogBack(productNode[i].UploadImageCallback);
                    });
                }
                else
                {
                    // Within one list, the item is inserted before the old one is removed,
                    // shifting whichever index the insert moves. Example: oldIndex 1 and Index 3
                    // insert at 4 and remove at 1, leaving the item at 3; oldIndex 3 and Index 1
                    // insert at 1 and remove at 4.
                    int insertIndex = Index;
                    int removeIndex = oldIndex;
                    if (oldIndex <= Index)
                    {
                        insertIndex = insertIndex + 1;
                    }
                    else
                    {
                        removeIndex = removeIndex + 1;
                    }

                    productNode[i].node.Insert(insertIndex, dragNode);
                    productNode[i].node.RemoveAt(removeIndex);
                    oldProductNodeIndex = i;

                    // SortData is reordered with the same indexes, so data order matches the
                    // visible order.
                    var temp = productNode[i].SortData[oldIndex];
                    productNode[i].SortData.Insert(insertIndex, temp);
                    productNode[i].SortData.RemoveAt(removeIndex);
                }
                var value = 0d;
                double.TryParse(dragNode.amountText.text, out value);

                // The dropped item's amount is parsed from its label, and a label that does not
                // parse adds 0. A move within the room leaves the room's total as it is.
                if (!isSameProductNode) productNode[i].TotalCount += value;
                break;
            }
        }

        if (!isSameProductNode && newProductNodeIndex != -1)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].item == oldProduct.item)
                {
                    PrintDataproductlist temp = null;
                    int j;
                    for (j = 0; j < productNode[i].SortData.Count; j++)
                    {
                        // The old room's data entry is found by product ID, retagged with the
                        // target room and solution, and moved to the same index in the target's
                        // SortData.
                        if (productNode[i].SortData[j].ID == dragNode.productID.ToString())
                        {
                            temp = productNode[i].SortData[j];
                            break;
                        }
                    }
                    if (temp == null)
                    {
                        break;
                    }
                    //找到之前房间的数据删掉
                    oldProductNodeIndex = i;
                    temp.RoomGUID = newProduct.RoomGuid;
                    temp.RoomName = newProduct.RoomName;
                    temp.SolutionGuid = newProduct.solutionGUID;
                    productNode[newProductNodeIndex].SortData.Insert(Index, temp);
                    productNode[i].SortData.Remove(temp);

                    var value = 0d;
                    double.TryParse(dragNode.amountText.text, out value);
                    productNode[i].TotalCount -= value;

                    productNode[i].node.Remove(dragNode);
                    break;
                }
            }
        }
        if (newProductNodeIndex != -1 && oldProductNodeIndex != -1)
        {
            // Both rooms were found, so the item moves under the target room at the drop index;
            // otherwise it returns to its old room and position.
            dragNode.item.transform.SetParent(newProduct.productParent);
            dragNode.item.transform.SetSiblingIndex(Index);
        }
        else
        {
            dragNode.item.transform.SetParent(oldProduct.productParent);
            dragNode.item.transform.SetSiblingIndex(oldIndex);
        }

        #endregion

        for (int i = 0; i < productNode.Count; i++)
        {
            if (productNode[i].item.activeSelf)
            {
                if (productNode[i].productParent != null)
                {
                    if (productNode[i].productParent.GetComponent<RectTransform>() != null)
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate(productNode[i].productParent.GetComponent<RectTransform>());
                    }
                }
            }
        }
    }

    /// <summary>
    /// A factor within 0.001 of 1 counts as no discount. Otherwise the factor is shown in tenths;
    /// for example, 0.85 shows as the discounted text with 8.5.
    /// </summary>
    private string DisTipsMessage
    {
        get
        {
            string tips = MultilingualController.GetLocalizationStringByKey("无折扣");
            if (tempDiscount == -1 || Math.Abs(tempDiscount - 1f) <= 0.001f)
            {
                tips = MultilingualController.GetLocalizationStringByKey("无折扣");
            }
            else
            {
                double tipsDiscount = tempDiscount * 10;
                tips = MultilingualController.GetLocalizationStringByKey("已折扣") + tipsDiscount.ToString() + MultilingualController.GetLocalizationStringByKey("折");
            }
            return tips;
        }
    }

    /// <summary>
    /// Index of the room whose item image is being replaced, or -1 when none is. The image button
    /// sets it; LoadLocalImageData uses it once and clears it, and Close clears it too.
    /// </summary>
    private int curChangePhotoIndex = -1;

    public void FileDialogResult(string JsFileInfoStr)
    {
        // Receives JSON with the chosen file's path and name, and loads that file as a texture in
        // a coroutine.
        JSFileInfo jsFileInfo = JsonConvert.DeserializeObject<JSFileInfo>(JsFileInfoStr);
        StartCoroutine(LoadLocalImageData(jsFileInfo));
    }

    private IEnumerator LoadLocalImageData(JSFileInfo jsFileInfo)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(jsFileInfo.Path);
        yield return request.SendWebRequest();
        // On success, the texture goes to the chosen room under a new GUID file name that keeps
        // the extension; for example, photo.png becomes <guid>.png. Without a chosen room, it is
        // dropped. Failures are only logged.
        if (request.result == UnityWebRequest.Result.Success)
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(request);
            if (curChangePhotoIndex != -1)
            {
                productNode[curChangePhotoIndex].UploadImageCallback(texture, Guid.NewGuid().ToString() + Path.GetExtension(jsFileInfo.FileName), true);
                curChangePhotoIndex = -1;
            }
        }
        else
        {
            UnityEngine.Debug.Log(request.error);
        }
    }

    /// <summary>
    /// Resets everything an Open fills. It closes an open detail panel, clears groups, product
    /// list, order, discount popup, select-all and totals, and destroys all room nodes after
    /// removing their handlers. EditorState = false runs last, when the pool is already empty, so
    /// it only resets the buttons. Nothing is saved here.
    /// </summary>
    public void Close()
    {
        //在打开和关闭报价单时，判断下 log中的详情面板是否存在，如果存在就关闭。
        if (UIManger.Instance != null && UIManger.Instance.OpenPanel<SingleDetailItem>() != null)
        {
            if (UIManger.Instance.OpenPanel<SingleDetailItem>().gameObject)
            {
                UIManger.Instance.OpenPanel<SingleDetailItem>().ResetProductInfo();
            }
        }

        dic.Clear();
        isCrateOrder = false;
        _writeData = null;
        if (returnData != null && returnData.ProductList != null)
        {
            returnData.ProductList.Clear();
        }
        tempIndex = 0;
        curChangePhotoIndex = -1;
        orderItem = null;
        if (productNode != null && productNode.Count > 0)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                productNode[i].DeleteAmmountCallback();
                productNode[i].DeleteCallBack -= DeleteBack;
                productNode[i].CallBack -= TotalCallBack;
                // Destroyed immediately, so an Open that follows in the same frame starts Create
                // from an empty pool.
                DestroyImmediate(productNode[i].item);
            }
            productNode.Clear();
        }
        gameObject.SetActive(false);

        // The backing field is zeroed directly, so the labels keep their old text until the next
        // Open sets the total.
        totalCount = 0;
        tempGUID = string.Empty;

        isSingleItem = false;
        singlePath = string.Empty;

        disGameObject.SetActive(false);

        AllSelectTog.isOn = false;
        EditorState = false;
    }

    /// <summary>
    /// 生成提交数据
    /// </summary>
    private SaveQuotationOrder2ReqeustData GetData
    {
        // Builds the order request each time it is read. As a side effect, it makes a new order
        // GUID and stores it in tempGUID, which export polling uses. In scene 0, the name is the
        // client name plus the date (month-day for other languages); in scene 1, it is the
        // program's name and GUID. Only visible rooms contribute details, item counts and original
        // amounts.
        get
        {
            SaveQuotationOrder2ReqeustData data = new SaveQuotationOrder2ReqeustData();

            //方案名称
            if (ZFTools.IsCurrentScene(0))
            {
                if (!string.IsNullOrEmpty(CSencesController.curLanguageStr) && CSencesController.curLanguageStr.ToLower() != "zh-hans")
                {
                    data.DisplayName = clientData.Name + DateTime.Now.ToString("MM-dd");
                }
                else
                {
                    data.DisplayName = clientData.Name + (DateTime.Now.GetDateTimeFormats('M')[0]).ToString();
                }
                data.SolutionGUID = "";
            }
            else if (ZFTools.IsCurrentScene(1))
            {
                data.DisplayName = ShareMethods.currentProgramData.name;
                data.SolutionGUID = ShareMethods.currentProgramData.gUID;
            }

            data.Version = 3;

            //语言Zh调默认 else传语言指定参数
            if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
            {
                // Simplified Chinese sends an empty language code; other languages send the
                // server's code.
                data.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
            }

            data.AutoExportExcel = true;

            if (isSingleItem)
            {
                data.CoverImageKey = "";
            }
            else
            {
                data.CoverImageKey = "";
                try
                {
                    // The cover key is the image file name without its extension; for example,
                    // ".../cover.jpg" gives "cover". Any exception leaves the key empty.
                    data.CoverImageKey = Path.GetFileNameWithoutExtension(returnData.ImageUrl);
                }
                catch (Exception e)
                {

                }
            }
            data.IsSendingFinanceAuditing = false;

            //首付比例
            int deposit = 0;
            try
            {
                // An unparsable deposit is sent as 0.
                int.TryParse(DepositInputText.text, out deposit);
            }
            catch (Exception e)
            {

            }
            data.DepositPercent = deposit;

            //客户信息
            Client client = new Client();
            if (clientData != null)
            {
                client.GUID = clientData.GUID;
                // A client without a category is sent as a potential customer.
                if (string.IsNullOrEmpty(clientData.Category))
                {
                    client.Category = MultilingualController.GetLocalizationStringByKey("潜在客户");
                }
                else
                {
                    client.Category = clientData.Category;
                }
            }
            try
            {
                client.Name = clientName.text;
                client.ContactName = clientContactName.text;
                client.ContactPhoneNumber = clientNumber.text;
            }
            catch (Exception e)
            {

            }
            data.Client = client;

            //方案明细
            var list = new List<DetailsData>();
            int tempNumber = 0;
            double TotalOriginalAmount = 0.0;
            if (productNode != null && productNode.Count > 0)
            {
                for (int i = 0; i < productNode.Count; i++)
                {
                    if (productNode[i].Details != null && productNode[i].Details.Count > 0 && productNode[i] != null && productNode[i].item != null && productNode[i].item.activeSelf)
                    {
                        list.AddRange(productNode[i].Details);
                        tempNumber += productNode[i].NumberCount;
                        TotalOriginalAmount += productNode[i].TotalOriginalAmount;
                    }
                }
            }
            data.Details = list;


            //付款方式及期限
            Payment payment = new Payment();
            // Payment and delivery carry fixed values; only the delivery address comes from the
            // user data.
            payment.MethodDescription = MultilingualController.GetLocalizationStringByKey("银行转帐");
            payment.PayerTypeDescription = MultilingualController.GetLocalizationStringByKey("客户本身");
            payment.PaymentTermsCode = "15";
            payment.PaymentTermsDescription = MultilingualController.GetLocalizationStringByKey("预付30%订金，余款到账发货；此金额含税金，含运费及安装费。");
            data.Payment = payment;

            //送货信息
            Delivery delivery = new Delivery();
            delivery.CountryName = "中国";
            delivery.CountryCode = "中国";
            delivery.ProvienceID = "110000";
            delivery.CityID = "110100";
            if (userData != null)
            {
                delivery.Address = userData.AddressDetail;
            }
            delivery.DeliveryTimeDay = "15";
            delivery.PackageTypeDescription = MultilingualController.GetLocalizationStringByKey("单套包装");
            data.Delivery = delivery;

            //获取进销商ID            
            data.CustomerID = ZFTools.GetCustomerID();
            // FormulaTotalAmount is the pre-discount total and PriceDiscount is 1 when there is no
            // discount. FinalTotalAmount applies the discount; for example, 1000 at 0.8 gives 800.
            data.FormulaTotalAmount = TotalCount;
            data.GUID = Guid.NewGuid().ToString();
            tempGUID = data.GUID;
            //原价总计
            data.TotalOriginalAmount = TotalOriginalAmount;
            data.PriceDiscount = tempDiscount == -1 ? 1 : tempDiscount;
            data.FinalTotalAmount = tempDiscount == -1 ? TotalCount : TotalCount * tempDiscount;
            data.ProductTotalCount = tempNumber;
            data.CreatedTime = System.DateTime.Now.ToString();
            data.Note = MultilingualController.GetLocalizationStringByKey("备注");
            return data;
        }
    }

    /// <summary>
    /// Builds the PDF data from the fields and visible rooms. Room keys append the room index, so
    /// two rooms with the same title stay separate, for example Kitchen0 and Kitchen2. The
    /// discounted total is split by the deposit percentage: 800 with 30 gives a deposit of 240.00
    /// and a remainder of 560.00. Notes and bank details are added only when their request
    /// succeeded; the PDF is produced either way.
    /// </summary>
    public void GetRemarkCallback(bool isSuceess, GetQuotationOrderNoteAndBankInfoResponseData Remarkdata)
    {
        ZFTools.CloseLoadingPanel();
        if (returnData == null)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("数据为空，请重试"), 1);
            return;
        }

        ExportData exportData = new ExportData();
        exportData.companyName = companyInput.text;
        exportData.userName = userName.text;
        exportData.userPhone = userNumber.text;
        exportData.clientName = clientName.text;
        exportData.clientContanctName = clientContactName.text;
        exportData.clientPhone = clientNumber.text;
        if (productNode != null && productNode.Count > 0)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].gameObject.activeSelf && productNode[i].TempData != null && productNode[i].TempData.Count > 0)
                {
                    exportData.dicProducts.Add(productNode[i].title.text + i.ToString(), productNode[i].TempData);
                }
            }
        }
        double totalCount = TotalCount;
        if (tempDiscount > 0 && tempDiscount <= 1)
        {
            totalCount *= tempDiscount;
        }
        exportData.totalCount = totalCount.ToString();

        int deposit = 30;
        int.TryParse(DepositInputText.text, out deposit);
        exportData.DepositPercent = deposit;
        exportData.remindCount = string.Format("{0:F2}", (totalCount * (100 - deposit)) / 100f);
        exportData.disCount = string.Format("{0:F2}", (totalCount * deposit) / 100f);
        exportData.dis = DisTipsMessage;

        if (isSuceess && Remarkdata.IsOperationSuccess)
        {
            exportData.Notes = Remarkdata.Result.Notes;
            exportData.Banks = Remarkdata.Result.Banks;
        }
        exportData.displayName = curQuotationName;
        SelectPicturePanel.Instance.SavePdf(exportData);
    }

    /// <summary>
    /// Collects what is saved locally: IDs and image URLs from returnData and the items of every
    /// visible room. It returns null without returnData. When no items remain, the discount is
    /// saved as -1, so a reopened empty list starts undiscounted.
    /// </summary>
    private WriteData AssemblyWriteData()
    {
        WriteData data = new WriteData();
        if (returnData == null) return null;
        data.GUID = returnData.GUID;
        data.soulutionGUID = returnData.soulutionGUID;
        data.ImageUrl = returnData.ImageUrl;
        data.SmallImageUrl = returnData.SmallImageUrl;
        data.DefaultRoomGuid = returnData.DefaultRoomGuid;
        data.info = new List<DetailsInfo>();
        if (productNode != null && productNode.Count > 0)
        {
            for (int i = 0; i < productNode.Count; i++)
            {
                if (productNode[i].gameObject.activeSelf && productNode[i].WriteData != null)
                {
                    data.info.AddRange(productNode[i].WriteData);
                }
            }
        }
        if (data.info.Count > 0)
        {
            data.disCount = tempDiscount.ToString();
        }
        else
        {
            data.disCount = string.Format("{0}", -1);
        }
        return data;
    }

    /// <summary>
    /// Ensures the save directory exists, then writes to the cart file in cart mode and otherwise
    /// to the solution file from TxtPath.
    /// </summary>
    private void WriteSaveData()
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        if (AssemblyWriteData() != null)
        {
            string datas = JsonConvert.SerializeObject(AssemblyWriteData());

            string fileTxtPath = null;
            if (isSingleItem && !string.IsNullOrEmpty(singlePath))
            {
                fileTxtPath = singlePath;
            }
            else
            {
                fileTxtPath = TxtPath;
            }
            SaveDataToLocal(fileTxtPath, datas);
        }
    }

    /// <summary>
    /// Writes the given data to an explicit file; add-to-cart uses it for the client's cart file.
    /// </summary>
    private void WriteSaveData(string filepath, WriteData data)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        if (data != null)
        {
            string datas = JsonConvert.SerializeObject(data);
            SaveDataToLocal(filepath, datas);
        }
    }

    /// <summary>
    /// Encodes the content as UTF-8 and writes it through ZFTools.FileWrite whether or not the file
    /// exists.
    /// </summary>
    private void SaveDataToLocal(string path, string content)
    {
        if (File.Exists(path))
        {
            byte[] datas = System.Text.Encoding.UTF8.GetBytes(content);
            ZFTools.FileWrite(path, datas);
        }
        else
        {
            FileInfo info = new FileInfo(path);
            byte[] datas = System.Text.Encoding.UTF8.GetBytes(content);
            ZFTools.FileWrite(path, datas);
        }
    }

    private string ReadSaveData()
    {
        // The cart reads its own client file, which WriteSaveData writes; other modes the solution file.
        string fileTxtPath = isSingleItem && !string.IsNullOrEmpty(singlePath) ? singlePath : TxtPath;
        if (File.Exists(fileTxtPath))
        {
            return File.ReadAllText(fileTxtPath, System.Text.Encoding.UTF8);
        }
        return string.Empty;
    }

    private void deleteSaveData()
    {
        // Removes the solution's save file, if there is one.
        if (File.Exists(TxtPath))
        {
            File.Delete(TxtPath);
        }
    }

    private string TxtPath
    {
        // The solution's file under the save directory, for example <dir>/<soulutionGUID>.txt.
        // Without returnData, it is the directory path itself.
        get
        {
            if (returnData != null)
            {
                return path + "/" + returnData.soulutionGUID + ".txt";
            }
            return path;
        }
    }

    private void OnDestroy()
    {
        // Content is saved once more when the panel is destroyed while open; Close has already
        // cleared it otherwise.
        if (gameObject.activeSelf) WriteSaveData();
        GC.Collect();
    }


}
