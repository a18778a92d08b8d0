/*
 * Drives two popup editors for objects placed in a 2D room plan: one for a selected product and
 * one for a line item described by an id and a height. For products, the panel reads the product's
 * state from the JSON in JsonValue, fills in size, floor-gap and mirror values, and shows the
 * move, order or assort panel chosen by the tabs. Each edit builds a ChangeType, tags it with an
 * action name plus a fixed suffix, serializes it and passes it to fnModifyProduce2D. Opening the
 * panel also loads price data and favourite state, either from the service or from the local store
 * when an iPad is offline. The second panel parses "id_height" and passes either a height or a
 * delete request to fnChangeTiJiaoXianAndDingXian.
 */
using DestMath;
using DilitechUnityShare;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HouseClickMessagePanel : UIBase
{

public Button closeBtn;
public Text text;
public Button sureBtn;
public Button copyBtn;
public Button favroiteBtn;
public Button delBtn;
public Button mirrorBtn;
//put a chair
public Button putChiarBtn;
public Button ChairArrayBtn;
public Button ReplaceBtn;
public Button upBtn;
public Button downBtn;
public Button leftBtn;
public Button rightBtn;
public Button minusNinetyBtn;
public Button zeroBtn;
public Button hEightdegressBtn;
public Button nineDegressBtn;
/// <summary>
/// Finds the "Image" child under the favourite button once and caches it in favSprtie; it returns
/// null while no favourite button is assigned.
/// </summary>
public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null) return null;
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }
public Toggle OrderToggle;
public Toggle AssortToggle;
public Toggle moveToggle;
public GameObject orderUnselectGObj;
public GameObject assortUnselectGObj;
public GameObject moveUnselectGObj;

public AssortPanelCtl assortPanelCtl;
public GameObject AssortNewTip;

public InputField lengthInput;
public InputField widthInput;
public InputField heightIput;
public InputField disLandInput;

                        
public GameObject orderPanel;
public GameObject finePanel;
public GameObject AssortPanel;

public GameObject BtnPar;

public Sprite unFavrioutSprite;
public Sprite favrioutSprite;

public Toggle lockTogle;

/// <summary>
/// Ratios captured when the lock toggle turns on: length/width, height/width and length/height. The
/// three size inputs use them to keep proportions while one of them is edited.
/// </summary>
private float percentlw;
private float percenthw;
private float percentlh;
private float percent;

/// <summary>
/// Appended to each action name in CombineMethod, so "rotation" is sent as "rotation_2DProduct".
/// </summary>
const string exterion = "_2DProduct";

/// <summary>
/// Length, width, height and floor gap as they stood when the panel opened. RotationHandle falls
/// back to these when an input is empty or does not parse.
/// </summary>
private double defL, defW, defH, defM;

private Image favSprtie;
private bool favrioutSate;
/// <summary>
/// Setting an unchanged value does nothing. Otherwise the new state goes to ZFTools for the current
/// product id, and the backing field takes the new value at once. The button sprite changes only
/// when the callback reports success.
/// </summary>
public bool FavrioutState
    {
        get { return favrioutSate; }
        private set
        {
            if (value == favrioutSate)
                return;
            ZFTools.SetFavrioutState(int.Parse(DCPType.RoomProduct.productID), value, (n) =>
            {
                if (n)
                {
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                    }
                }
                else {
                    return;
                }
            });
            favrioutSate = value;
        }
    }

private Vector3 showimageVec = new Vector3(-330, -97, 0);

/// <summary>
/// Index into MirrorEnum for the current flip state. Initialized sets it, and each mirror click
/// advances it.
/// </summary>
private int enumIndex;
public int EnumIndex
    {
        get { return enumIndex; }
        private set { enumIndex = value; }
    }

/// <summary>
/// Wires every control once. InitGameState and the assort panel's Init run last, after all
/// listeners are registered.
/// </summary>
public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        // The four inputs are validated in order and the first failure aborts the submit. Only
        // after all of them pass are they parsed as doubles, so Double.Parse here only sees text
        // that JudgeInput has accepted.
        sureBtn.onClick.AddListener(() =>
        {
            ChangeType changetype = new ChangeType();
            if (!ZFTools.JudgeInput(lengthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("长"))) return;
            if (!ZFTools.JudgeInput(heightIput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("高"))) return;
            if (!ZFTools.JudgeInput(widthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("宽"))) return;
            if (!ZFTools.JudgeInput(disLandInput, 0, MultilingualController.GetLocalizationStringByKey("离地高"))) return;
            changetype.paramsAry.length = Double.Parse(lengthInput.text);
            changetype.paramsAry.height = Double.Parse(heightIput.text);
            changetype.paramsAry.width = Double.Parse(widthInput.text);
            changetype.paramsAry.margin = Double.Parse(disLandInput.text);
            // A negative floor gap is clamped to zero before it is sent.
            if (changetype.paramsAry.margin < 0)
                changetype.paramsAry.margin = 0;
            changetype.paramsAry.MirrorValue = DCPType.FlipStatus;
            CombineMethod("sure",changetype);
            Close();
        });
        upBtn.onClick.AddListener(() =>
        {
            FineTurning("up");
        });
        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");
        });
        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });
        rightBtn.onClick.AddListener(() => {
            FineTurning("right");
        });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete",new ChangeType());
            Close();
        });
        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy",new ChangeType());
        });
        // The counter is taken modulo 4, so it cycles through enum values 0 to 3. Dropping the
        // first character of the enum name leaves the flip status text, which is the reverse of
        // the "a" prefix that Initialized adds when parsing.
        mirrorBtn.onClick.AddListener(() =>
        {
            EnumIndex++;
            string j = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string c = j.Substring(1,j.Length - 1);
            Mirror(c);
        });
        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;

        });
        // The ratios are captured only when the toggle turns on and all three sizes parse.
        // Otherwise the ratios keep their earlier values. Example: L=200, W=100, H=50 gives lw=2,
        // hw=0.5, lh=4.
        lockTogle.onValueChanged.AddListener((n) => {
            if(n)
            {
                if (!string.IsNullOrEmpty(lengthInput.text) && !string.IsNullOrEmpty(heightIput.text) && !string.IsNullOrEmpty(widthInput.text))
                {
                    float jzfloat = 0;
                    float kzfloat = 0;
                    float gzfloat = 0;
                    if (float.TryParse(lengthInput.text, out jzfloat) && float.TryParse(heightIput.text, out gzfloat) && float.TryParse(widthInput.text, out kzfloat))
                    {
                        percentlw = float.Parse(lengthInput.text) / float.Parse(widthInput.text);
                        percenthw = float.Parse(heightIput.text) / float.Parse(widthInput.text);
                        percentlh = float.Parse(lengthInput.text) / float.Parse(heightIput.text);
                    }
                }
            }
        });

        // Runs only for the focused field, so the programmatic text changes below do not
        // re-trigger the other fields' handlers. With lw=2 and lh=4, typing length 300 sets width
        // to 150 and height to 75, rounded to whole numbers by "F0".
        lengthInput.onValueChanged.AddListener((a) =>
        {
            if(lockTogle.isOn && lengthInput.isFocused && !string.IsNullOrEmpty(lengthInput.text))
            {
                var fv = 0f;
                if (float.TryParse(lengthInput.text, out fv))
                {
                    widthInput.text = (fv / percentlw).ToString("F0");
                    heightIput.text = (fv / percentlh).ToString("F0");
                }
            }
        });

        // With lw=2 and hw=0.5, typing width 150 sets length to 300 and height to 75.
        widthInput.onValueChanged.AddListener((a) =>
        {
            if (lockTogle.isOn && widthInput.isFocused && !string.IsNullOrEmpty(widthInput.text))
            {
                var fv = 0f;
                if (float.TryParse(widthInput.text, out fv))
                {
                    lengthInput.text = (fv * percentlw).ToString("F0");
                    heightIput.text = (fv * percenthw).ToString("F0");
                }
            }
        });

        // With hw=0.5 and lh=4, typing height 75 sets width to 150 and length to 300.
        heightIput.onValueChanged.AddListener((a) =>
        {
            if (lockTogle.isOn && heightIput.isFocused && !string.IsNullOrEmpty(heightIput.text))
            {
                var fv = 0f;
                if (float.TryParse(heightIput.text, out fv))
                {
                    widthInput.text = (fv / percenthw).ToString("F0");
                    lengthInput.text = (fv * percentlh).ToString("F0");
                }
            }
        });

        // End-of-edit checks use an upper bound of 9999999, while the submit check uses 100000000.
        lengthInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(lengthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("长"));
        });
        widthInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽"));
        });
        heightIput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(heightIput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("高"));
        });
        disLandInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(disLandInput, 0, MultilingualController.GetLocalizationStringByKey("离地高"));
        });
        // The chair panel is given the product's size before this panel closes. The host is
        // notified before the chair panel opens.
        putChiarBtn.onClick.AddListener(() => {
            UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType.RoomProduct);
            Close();
            CUserInterface.userInterface.fnGetCurrentAroundData(MultilingualController.GetLocalizationStringByKey("开始摆椅子"));
            UIBaseManger.GetWindow<PutTheChairPanel>().Open("");
		});
        ChairArrayBtn.onClick.AddListener(() =>{
            UIBaseManger.GetWindow<ChairArrayPanel>().Open("");
            Close();
        });
        // Builds a replace request from the current product's GUID and id with type 0, closes this
        // popup, hands the request JSON to the host, and then shows the replace list for the
        // product's category.
        ReplaceBtn.onClick.AddListener(() =>
        {
            OpenReplaceProductData requestData = new OpenReplaceProductData();
            requestData.productGUID = DCPType.RoomProduct.gUID;
            requestData.originalProductID = DCPType.RoomProduct.productID;
            requestData.type = 0;
            Close();
            CUserInterface.userInterface.fnOpenReplaceProduct(JsonConvert.SerializeObject(requestData));
            UIBaseManger.GetWindow<LeftMenuManger>().displayReplaceViewByCategoryID(DCPType.RoomProduct.categoryID);
        });
 
        // Each tab reacts only when switched on. It shows its own panel and hides the others, and
        // its "unselect" overlay is turned off while the other two overlays stay on.
        OrderToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderPanel.SetActive(true);
                BtnPar.SetActive(false);
                finePanel.SetActive(false);
                AssortPanel.SetActive(false);
                orderUnselectGObj.SetActive(false);
                assortUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(true);
            }
        });
        AssortToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderPanel.SetActive(false);
                BtnPar.SetActive(false);
                finePanel.SetActive(false);
                AssortPanel.SetActive(true);
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(false);
                moveUnselectGObj.SetActive(true);
            }
        });
        moveToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderPanel.SetActive(false);
                BtnPar.SetActive(true);
                finePanel.SetActive(true);
                AssortPanel.SetActive(false);
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(false);
            }
        });
        // The minus-ninety button sends 270, the equivalent angle within 0 to 360.
        minusNinetyBtn.onClick.AddListener(() => {
            RotationHandle(270);
        });
        zeroBtn.onClick.AddListener(() => {
            RotationHandle(0);
            
        });
        hEightdegressBtn.onClick.AddListener(() => {
            RotationHandle(180);
            
        });
        nineDegressBtn.onClick.AddListener(() => {
            RotationHandle(90);
        });
        InitGameState();
        if (assortPanelCtl != null)
        {
            assortPanelCtl.Init();
        }

    }

    private void InitGameState()
    {
        orderPanel.SetActive(false);
        finePanel.SetActive(true);
        BtnPar.SetActive(true);
    }
    /// <summary>
    /// Sends a one-step nudge in the given direction together with the product's flip status.
    /// </summary>
    private void FineTurning(string dir)
    {
        ChangeType changetype = new ChangeType();
        changetype.paramsAry.changeType = dir;
        changetype.paramsAry.MirrorValue = DCPType.RoomProduct.FlipStatus;
        CombineMethod("finetuning", changetype);
    }
    private void Mirror(string value)
    {
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.MirrorValue = value;
        CombineMethod("mirror", changeType);
    }

    /// <summary>
    /// The iPad-offline path reads the favourite state locally and skips the price request. In that
    /// path, status 2 counts as not favourite, while the online price callback leaves the state
    /// unchanged on 2. Both paths then set chair-button visibility, the assort product id and the
    /// new-tip flag, and finally schedule the switch to the move tab.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        if(ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            ZFTools.GetProductFavrioutState(DCPType.RoomProduct.productID, (n) => {
                bool isFavrioutSate = false;
                switch (n) {
                    case 0:isFavrioutSate = true;break;
                    case 1:isFavrioutSate = false;break;
                    case 2:isFavrioutSate = false;break;
                }
                if (ChangeFavrioutSprite != null)
                {
                    ChangeFavrioutSprite.sprite = isFavrioutSate ? favrioutSprite : unFavrioutSprite;

                }
                favrioutSate = isFavrioutSate;
            });
        }
        else
        {
            DoubleClickProduct temp = JsonConvert.DeserializeObject<DoubleClickProduct>(str);
            List<string> productIDs = new List<string>();
            // When the product id is empty, a tip is shown but the price request still goes out
            // with an empty id list.
            if (!string.IsNullOrEmpty(temp.RoomProduct.productID))
            {
                productIDs.Add(temp.RoomProduct.productID);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("产品价格数据加载失败,请重新尝试"), 2.5f);
            }
            UnityToService.unityToService.personGetProductPricesService(productIDs, ZFTools.GetCustomerID(), GetProductPricesSuccessCallback, GetProductPricesFailCallback);
        }

        string categoryIDs = DCPType.RoomProduct.categoryID.ToString();
        // The put-chair button appears only when the product's category id, as text, is in the
        // list of around-table categories.
        if (!string.IsNullOrEmpty(categoryIDs) && DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.aroundTableCategorys != null && DrawRoomScript.drawRoomScript.aroundTableCategorys.Contains(categoryIDs))
        {
            putChiarBtn.gameObject.SetActive(true);
        }
        else
        {
            putChiarBtn.gameObject.SetActive(false);
        }

        assortPanelCtl.ProductID = int.Parse(DCPType.RoomProduct.productID);
        AssortNewTip.SetActive(false);
        List<int> idlist = new List<int>();
        idlist.Add(int.Parse(DCPType.RoomProduct.productID));
        var lis = PCDatabase.pcDatabase.GetProduct(idlist);
        // The assort "new" tip is shown only when the local database has the product and its
        // company is one of the customer's extra company ids.
        if (lis != null && lis.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(lis[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }
        StartCoroutine(changeToggleValue());
    }
    

    /// <summary>
    /// Waits 0.3 seconds before turning on the move tab, so the move layout is the one visible
    /// after opening.
    /// </summary>
    IEnumerator changeToggleValue()
    {
        yield return new WaitForSeconds(0.3f);
        moveToggle.isOn = true;
    }
    /// <summary>
    /// On success with at least one product, it stores each non-empty price list from the first
    /// product under that product's id and then refreshes the favourite sprite and state. An empty
    /// product list gives error C4006, and a failed operation gives error C4005. Both show a toast
    /// and log the message together with the raw response text.
    /// </summary>
    public void GetProductPricesSuccessCallback(string str, string userInfoStr = "")
    {
        GetProductDetailsResponseData callBackData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (callBackData.IsOperationSuccess)
        {
            int productID = 0;
            if (callBackData.Result.Products != null && callBackData.Result.Products.Count > 0)
            {
                productID = callBackData.Result.Products[0].ID;
                int productCategoryId = callBackData.Result.Products[0].CategoryID;
                List<ServiceResponseProductPriceData> dataList = callBackData.Result.Products[0].Prices;
                List<ServiceResponseProductPriceDetailData> dataDetailList = callBackData.Result.Products[0].PriceDetails;
                List<ServiceResponseProductPriceOptionData> dataOptionList = callBackData.Result.Products[0].PriceOptions;
                List<ServiceResponseProductPriceOptionDetailData> dataOptionDetailList = callBackData.Result.Products[0].PriceOptionDetails;
                if (dataList != null && dataList.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPricesByData(dataList, productID);
                }
                if (dataDetailList != null && dataDetailList.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPriceDetailsByData(dataDetailList, productID);
                }
                if (dataOptionList != null && dataOptionList.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPriceOptionsByData(dataOptionList, productID);
                }
                if (dataOptionDetailList != null && dataOptionDetailList.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPriceOptionDetailsByData(dataOptionDetailList, productID);
                }

                ZFTools.GetProductFavrioutState(productID.ToString(), (n) => {
                    bool isFavrioutSate = false;
                    switch (n)
                    {
                        case 0: isFavrioutSate = true; break;
                        case 1: isFavrioutSate = false; break;
                        // Status 2 leaves both the sprite and the stored favourite state as they
                        // were.
                        case 2: return;
                    }
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = isFavrioutSate ? favrioutSprite : unFavrioutSprite;

                    }
                    favrioutSate = isFavrioutSate;
                });
            }
            else
            {
                string tipStr3 = "C4006: " + MultilingualController.GetLocalizationStringByKey("返回的产品数组为空");
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tipStr3, 0);
                SendLogToServerRequest tempRequestData2 = new SendLogToServerRequest();
                tempRequestData2.MethodName = "GetProductPricesSuccessCallback";
                tempRequestData2.StartTime = DateTime.Now;
                tempRequestData2.Parameters = tipStr3 + str;
                UnityToService.unityToService.SendLogToServer(tempRequestData2, SendLogToServerSuccessCallback, SendLogToServerFailCallback, "");
            }
        }
        else
        {
            string tipStr = "C4005: " + MultilingualController.GetLocalizationStringByKey("产品价格API数据调取错误");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tipStr, 0);
            SendLogToServerRequest tempRequestData = new SendLogToServerRequest();
            tempRequestData.MethodName = "GetProductPricesSuccessCallback";
            tempRequestData.StartTime = DateTime.Now;
            tempRequestData.Parameters = tipStr + str;
            UnityToService.unityToService.SendLogToServer(tempRequestData, SendLogToServerSuccessCallback, SendLogToServerFailCallback, "");
        }
    }

    /// <summary>
    /// Only passes "0" to fnSetLoading; no error is shown.
    /// </summary>
    public void GetProductPricesFailCallback(string str, string userInfoStr = "")
    {
        CUserInterface.fnSetLoading("0");

    }
    private void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {

    }
    private void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {

    }


    /// <summary>
    /// Takes the favourite flag from the first returned product when the call succeeded, and shows
    /// a toast otherwise.
    /// </summary>
    private void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            favrioutSate = data.Result.Products[0].IsCustomerFavorite;
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("没有获取到当前家具的收藏状态"), 0);
        }
    }

    /// <summary>
    /// Selecting the move tab before the base close means the move layout is already active the
    /// next time the panel opens. The put-chair button is hidden until Open decides again.
    /// </summary>
    public override void Close()
    {
        moveToggle.isOn = true;
        base.Close();
        assortPanelCtl.Close();
        putChiarBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// realSize is expected as "length_width_height", for example "1200_600_750", and it needs at
    /// least three parts. Each value is copied to its input and kept as a default.
    /// </summary>
    private void Initialized()
    {
        UIBaseManger.AddPop(this);
        text.text = DCPType.RoomProduct.productID;
        string[] strAry = DCPType.RoomProduct.realSize.Split('_');
        lengthInput.text = strAry[0];
        double.TryParse(lengthInput.text, out defL);
        widthInput.text = strAry[1];
        double.TryParse(widthInput.text, out defW);
        heightIput.text = strAry[2];
        double.TryParse(heightIput.text, out defH);
        // The flip status is turned into an enum name by prefixing "a" and is then parsed, so it
        // must match a MirrorEnum member name or Enum.Parse throws.
        EnumIndex = (int)(Enum.Parse(typeof(MirrorEnum), string.Format("a{0}", DCPType.RoomProduct.FlipStatus)));
        // The stored floor gap is multiplied by 10 and shown without decimals, so 7.5 is displayed
        // as "75".
        disLandInput.text = string.Format("{0:F0}", DCPType.RoomProduct.marginFloor * 10);
        double.TryParse(disLandInput.text, out defM);
    }

    /// <summary>
    /// Sends the chosen angle with the full current size and floor gap. Each field falls back to
    /// its open-time default when the input is missing, empty or not numeric.
    /// </summary>
    private void RotationHandle(float angle)
    {
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.angle = angle;
        double j;
        if (lengthInput != null && string.IsNullOrEmpty(lengthInput.text) == false && double.TryParse(lengthInput.text, out j))
        {
            changeType.paramsAry.length = j;
        }
        else
        {
            changeType.paramsAry.length = defL;
        }
        double k;
        if (widthInput != null && string.IsNullOrEmpty(widthInput.text) == false && double.TryParse(widthInput.text, out k))
        {
            changeType.paramsAry.width = k;
        }
        else
        {
            changeType.paramsAry.width = defW;
        }
        double f;
        if (heightIput != null && string.IsNullOrEmpty(heightIput.text) == false && double.TryParse(heightIput.text, out f))
        {
            changeType.paramsAry.height = f;
        }
        else
        {
            changeType.paramsAry.height = defH;
        }
        double d;
        if (disLandInput != null && string.IsNullOrEmpty(disLandInput.text) == false && double.TryParse(disLandInput.text, out d))
        {
            changeType.paramsAry.margin = d;
        }
        else
        {
            changeType.paramsAry.margin = defM;
        }
        changeType.paramsAry.MirrorValue = DCPType.FlipStatus;
        CombineMethod("rotation", changeType);
    }

    private void CombineMethod(string method,ChangeType ctype)
    {

        // Example: "mirror" becomes the methodType "mirror_2DProduct" before the whole ChangeType
        // is serialized to JSON for the host.
        ctype.methodType = string.Format("{0}{1}",method,exterion);
        string str = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce2D(str);
    }
    /// <summary>
    /// Deserializes JsonValue on every access, so each use gets a freshly parsed object, and
    /// changes made to one result are not seen by the next.
    /// </summary>
    private DoubleClickProduct DCPType
    {
        get { return JsonConvert.DeserializeObject<DoubleClickProduct>(JsonValue); }
    }
    
}

//用于提交线3维
public class HouseClickTiJiaoXian3DPanel : UIBase
{

    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public InputField heightInput;
    public Button delBtn;
    public Button favroiteBtn;
    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;


    /// <summary>
    /// Numeric id taken from the first part of the opening string. It is used for the favourite
    /// calls.
    /// </summary>
    private int id;

    private Image favSprtie;
    private bool favrioutSate;
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null) return null;
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();

            }
            return favSprtie;
        }
    }
    /// <summary>
    /// Same pattern as the product panel: it does nothing when unchanged, sends the new state for
    /// id, updates the field immediately, and changes the sprite only after a successful callback.
    /// </summary>
    public bool FavrioutState
    {
        get { return favrioutSate; }
        private set
        {
            if (value == favrioutSate)
                return;
            ZFTools.SetFavrioutState(id, value, (n) =>
            {
                if (n)
                {
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                    }
                }
                else
                {
                    return;
                }
            });
            favrioutSate = value;
        }
    }


    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        delBtn.onClick.AddListener(() =>
        {
            // The literal "Delete" goes through the same host call that carries a height, so the
            // host must tell the two apart by their text.
            CombineMethod("Delete");
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // The height must be between 30 and 300. The validated text itself is sent as the
            // argument.
            if (!ZFTools.JudgeInput(heightInput, 30, 300, MultilingualController.GetLocalizationStringByKey("宽"))) return;
            CombineMethod(heightInput.text);
            Close();
        });
        heightInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(heightInput, 30, 300, MultilingualController.GetLocalizationStringByKey("宽"));
        });
        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });

    }

    /// <summary>
    /// Favourite status 0 means favourite and 1 means not favourite. Status 2 leaves the sprite and
    /// the state unchanged.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        ZFTools.GetProductFavrioutState(id.ToString(), (n) => {
            bool isFavrioutSate = false;
            switch (n)
            {
                case 0: isFavrioutSate = true; break;
                case 1: isFavrioutSate = false; break;
                case 2: return;
            }
            if (ChangeFavrioutSprite != null)
            {
                ChangeFavrioutSprite.sprite = isFavrioutSate ? favrioutSprite : unFavrioutSprite;
            }
            favrioutSate = isFavrioutSate;

        });
    }

    /// <summary>
    /// JsonValue is read as "id_height", for example "12_150", which shows 12 and fills the height
    /// with 150. An id that parses to 0 or fails to parse keeps the previous id, and fewer than two
    /// parts leaves every field untouched.
    /// </summary>
    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        string[] m_tempAry = JsonValue.Split('_');
        if (m_tempAry.Length >= 2)
        {
            text.text = m_tempAry[0];
            int a = 0;
            int.TryParse(m_tempAry[0], out a);
            if (a != 0) id = a;
            heightInput.text = m_tempAry[1];
        }

    }
    private void CombineMethod(string method)
    {
        CUserInterface.userInterface.fnChangeTiJiaoXianAndDingXian(method);
    }
}
