/*
 * Four popup panels let the user edit a selected 3D product, a skirting line, a ceiling light and
 * a drawn ceiling partition. Each panel reads its target from the JSON string held in JsonValue,
 * which is deserialized again on every property access, so edits made to one result never carry
 * over to the next. User actions become ChangeType objects whose methodType is a verb plus a
 * suffix. These are serialized with Json.NET and passed to CUserInterface.userInterface, or a
 * direction is sent straight to the ceiling partition calls. Open must run before these handlers,
 * since it registers the panel as a popup and fills the inputs from the current JsonValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Panel for a placed 3D product: size and floor offset, rotation by drag, nudging, mirroring,
/// copy, delete, favorites, chair placement and material editing.
/// </summary>
public class Click3DPinHuaPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public DragRotationProduct dragRotation;
    public Button copyBtn; //跟随
    public Button favroiteBtn; //收藏
    public Button delBtn; //删除
    public Button mirrorBtn; //镜像
    public Button putChiarBtn; //瓷片图
    public Button editMatBtn;//编辑材质
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;

    public Toggle rotationTog;//旋转开关
    public Toggle orderTog;//订单开关
    public Toggle fineTog;//微调开关
    public GameObject orderUnselectGObj;
    public GameObject rotationUnselectGObj;
    public GameObject fineUnselectGObj;

    public InputField lengthInput;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public GameObject finePanel;
    public GameObject rotatePanel;
    public GameObject orderPanel;
    public GameObject titlePrefab;
    public GameObject contentPrefab;
    public GameObject contentTitlePrefab;
    public GameObject setContentPrefab;
    public Transform priceParent;
    private List<PriceOptionButtonNode> selectButtonList = new List<PriceOptionButtonNode>();
    private PriceOptionButtonNode selectButtonNode;
    public List<ServiceResponseProductModelData> mModels;
    public List<ServiceResponseProductPriceData> mPrices;
    public List<ServiceResponseProductPriceDetailData> mPriceDetails;
    public List<ServiceResponseProductPriceOptionData> mPriceOptions;
    public List<ServiceResponseProductPriceOptionDetailData> mPriceOptionDetails;
    public ServiceResponseProductPriceData mchoosedPrice;
    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    /// <summary>
    /// Cached Image under the favorite button, found on first use by ChangeFavrioutSprite.
    /// </summary>
    private Image favSprtie;
    /// <summary>
    /// Backing field for FavrioutState; Open writes it directly so that loading the stored state
    /// does not send a change to the server.
    /// </summary>
    private bool favrioutSate;

    public int EnumIndex { get; private set; }

    /// <summary>
    /// Finds the child named "Image" under favroiteBtn once and caches it; returns null while the
    /// button is unassigned, and callers check for that.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    public bool FavrioutState
    {
        get { return favrioutSate; }
        // Setting the current value does nothing. Otherwise the request goes out with productID
        // parsed as an int, and the field changes at once. The sprite is swapped only when the
        // callback reports success.
        private set
        {
            if (value == favrioutSate) return;
            ZFTools.SetFavrioutState(int.Parse(DCPType.productID), value, (n) =>
            {
                if (n)
                {
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                    }
                }
            }, 1);
            favrioutSate = value;
        }
    }

    private void AddFaviroutCallBack(bool state, defaultData data)
    {
        if (data.IsOperationSuccess)
        {
        }
    }

    private void DelFaviroutCallBack(bool state, DelFavoriteResponeData data)
    {
        if (data.ActionResult.Result.Equals("Success"))
        {
        }
    }

    /// <summary>
    /// Wires every button and toggle once; Open later fills the inputs that these handlers read.
    /// </summary>
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        sureBtn.onClick.AddListener(() =>
        {
            // All four checks must pass before anything is sent: length and width 0 to 100000000,
            // height 0 to 9999999, and floor offset 0 up to ZFTools.RoomHeight(). The && chain
            // stops at the first failing field.
            if (
                ZFTools.JudgeInput(lengthInput, 0, 100000000, "长") &&
                ZFTools.JudgeInput(heightIput, 0, 9999999, "高") &&
                ZFTools.JudgeInput(widthInput, 0, 100000000, "宽") &&
                ZFTools.JudgeInput(disLandInput, 0, ZFTools.RoomHeight(), "离地高"))
            {
                ChangeType ctype = new ChangeType();
                // The current FlipStatus is sent along so the resize keeps the product's mirror
                // state.
                ctype.paramsAry.MirrorValue = DCPType.FlipStatus;
                ctype.paramsAry.length = double.Parse(lengthInput.text);
                ctype.paramsAry.height = double.Parse(heightIput.text);
                ctype.paramsAry.width = double.Parse(widthInput.text);
                ctype.paramsAry.margin = double.Parse(disLandInput.text);
                // This is the only command here with the "_3DProductSucai" suffix, giving
                // methodType "sure_3DProductSucai"; the others use the default "_3DProduct".
                CombineMethod("sure", ctype, "_3DProductSucai");
                Close();
            }
        });

        //上下左右微调
        upBtn.onClick.AddListener(() => { FineTurning("up"); });
        downBtn.onClick.AddListener(() => { FineTurning("down"); });
        leftBtn.onClick.AddListener(() => { FineTurning("left"); });
        rightBtn.onClick.AddListener(() => { FineTurning("right"); });
        //旋转
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        //删除
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", new ChangeType());
            Close();
        });
        //复制
        copyBtn.onClick.AddListener(() => { CombineMethod("copy", new ChangeType()); });
        //镜像
        mirrorBtn.onClick.AddListener(() =>
        {
            // Steps to the next mirror value, using the enum member numbered EnumIndex % 4; from
            // EnumIndex 3 the click gives 4, which wraps to member 0. Initialized seeds EnumIndex
            // from the product's FlipStatus.
            EnumIndex++;
            var enumValue = ((MirrorEnum)(EnumIndex % 4)).ToString();
            // Member names carry a one-character prefix, the "a" that Initialized adds before
            // parsing. Dropping it sends the value in the same form as FlipStatus.
            string enumValueStr = enumValue.Substring(1, enumValue.Length - 1);
            Mirror(enumValueStr);
        });

        //摆椅子
        putChiarBtn.onClick.AddListener(() =>
        {
            // The chair panel gets the product's size before this panel closes. It is opened only
            // after fnGetCurrentAroundData has run.
            UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType);
            Close();
            CUserInterface.userInterface.fnGetCurrentAroundData("开始摆椅子");
            UIBaseManger.GetWindow<PutTheChairPanel>().Open("");
        });

        //收藏
        favroiteBtn.onClick.AddListener(() => { FavrioutState = !FavrioutState; });

        rotatePanel.SetActive(true);
        finePanel.SetActive(false);

        //////编辑材质
        editMatBtn.onClick.AddListener(delegate
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });

        // The three tab toggles act only when switched on. Each shows its own "unselected" overlay
        // as hidden and the other two as shown.
        rotationTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotatePanel.SetActive(true);
                finePanel.SetActive(false);
                orderPanel.SetActive(false);
                rotationTog.isOn = true;
                orderUnselectGObj.SetActive(true);
                rotationUnselectGObj.SetActive(false);
                fineUnselectGObj.SetActive(true);
            }
        });

        fineTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotatePanel.SetActive(false);
                finePanel.SetActive(true);
                orderUnselectGObj.SetActive(true);
                rotationUnselectGObj.SetActive(true);
                fineUnselectGObj.SetActive(false);
            }
        });

        // The order tab changes only the overlays here; ChangeColor has an empty body.
        orderTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                ChangeColor(n);
                orderUnselectGObj.SetActive(false);
                rotationUnselectGObj.SetActive(true);
                fineUnselectGObj.SetActive(true);
            }
        });
    }

    private void ChangeColor(bool state)
    {
    }

    /// <summary>
    /// Sends a one-step nudge; dir is one of "up", "down", "left" or "right", giving methodType
    /// "finetuning_3DProduct".
    /// </summary>
    void FineTurning(string dir)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }


    void Mirror(string value)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    /// <summary>
    /// Registers and fills the panel, then asks for the favorite state asynchronously. Last, it
    /// forces the rotation tab on.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        ZFTools.GetProductFavrioutState(DCPType.productID, (n) =>
        {
            bool state = false;
            // A result of 0 means favorited and 1 means not. A result of 2 returns early, leaving
            // the sprite and state as they were.
            switch (n)
            {
                case 0:
                    state = true;
                    break;
                case 1:
                    state = false;
                    break;
                case 2:
                    return;
            }

            if (ChangeFavrioutSprite != null)
            {
                ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            }

            favrioutSate = state;
        });

        // Invoking the event directly runs the rotation tab handler even when the toggle is
        // already on. Setting isOn would not fire it in that case.
        rotationTog.onValueChanged.Invoke(true);
    }

    /// <summary>
    /// Fills the panel from a fresh deserialization of JsonValue on each DCPType access.
    /// </summary>
    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = DCPType.productID;
        string categoryId = DCPType.categoryID.ToString();
        // The chair button shows only when the product's category is in the room script's
        // aroundTableCategorys. A missing room script or list also hides it.
        if (!string.IsNullOrEmpty(categoryId) && DrawRoomScript.drawRoomScript != null &&
            DrawRoomScript.drawRoomScript.aroundTableCategorys != null &&
            DrawRoomScript.drawRoomScript.aroundTableCategorys.Contains(categoryId))
        {
            putChiarBtn.gameObject.SetActive(true);
        }
        else
        {
            putChiarBtn.gameObject.SetActive(false);
        }

        // With the chair button hidden, the material button takes over its position and size so no
        // gap is left.
        if (!putChiarBtn.gameObject.activeSelf)
        {
            editMatBtn.transform.localPosition = putChiarBtn.transform.localPosition;
            editMatBtn.transform.GetComponent<RectTransform>().sizeDelta =
                putChiarBtn.transform.GetComponent<RectTransform>().sizeDelta;
        }

        editMatBtn.gameObject.SetActive(DCPType.isMiniVersion);
        // realSize is read as "length_width_height" separated by '_'. The inputs get parts 0, 1
        // and 2 in that order.
        string[] realsize = DCPType.realSize.Split('_');
        lengthInput.text = realsize[0];
        widthInput.text = realsize[1];
        heightIput.text = realsize[2];
        // marginFloor is scaled by 10 and shown with no decimals; for example 1.2 becomes "12".
        disLandInput.text = string.Format("{0:F0}", DCPType.marginFloor * 10);
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.FlipStatus);
    }

    /// <summary>
    /// Called by DragRotationProduct's RotationAngleHandle event for each reported angle, sending
    /// "rotation_3DProduct".
    /// </summary>
    private void RotationHandle(float angle)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.angle = angle;
        CombineMethod("rotation", ctype);
    }


    /// <summary>
    /// Builds methodType from the verb and suffix, e.g. "copy" gives "copy_3DProduct". It then
    /// serializes the whole ChangeType and hands it to fnModifyProduce3D.
    /// </summary>
    private void CombineMethod(string method, ChangeType ctype, string exterion = "_3DProduct")
    {
        ctype.methodType = String.Format("{0}{1}", method, exterion);
        string jo = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jo);
    }

    /// <summary>
    /// Deserializes JsonValue anew on every read, so each use gets a separate RoomProductDto.
    /// </summary>
    RoomProductDto DCPType
    {
        get { return (RoomProductDto)JsonConvert.DeserializeObject<RoomProductDto>(JsonValue); }
    }
}

/// <summary>
/// Popup that edits one integer length for a skirting line and sends it to the scene controller.
/// </summary>
public class ClickBoDaXianPointPanel : UIBase
{
    public Button closeBtn;
    public Button saveBtn;
    public InputField lengthInput;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        saveBtn.onClick.AddListener(() =>
        {

            // Only a whole number above 0 is sent and closes the panel; any other text leaves the
            // panel open with nothing sent.
            if (int.TryParse(lengthInput.text,out int length))
            {
                if (length > 0)
                {
                    CSencesController.Instance.fnSetBoDaXianTypeToU3D(lengthInput.text);
                    Close();
                }
            }

        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // Shows the part of JsonValue before the first '.', so "120.5" displays as "120".
        string[] split = JsonValue.Split('.');
        lengthInput.text = string.Format("{0:F0}", split[0]);


    }
}

/// <summary>
/// Panel for a ceiling light: size with optional locked proportions, floor offset, nudging, copy,
/// delete, replace, material editing, and a matching-products tab.
/// </summary>
public class ClickCeilLightPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public Button copyBtn;
    public Button delBtn;
    public Button editMatBtn;
    public Button ReplaceBtn;
    private const string exterion = "_3DProduct";
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;

    public int EnumIndex { get; private set; }

    public Toggle orderTog;//订单开关
    public Toggle fineTog;//微调开关
    public Toggle assortTog;//配套开关
    public GameObject orderUnselectGObj;
    public GameObject assortUnselectGObj;
    public GameObject fineUnselectGObj;

    public AssortPanelCtl assortPanelCtl;//配套功能
    public GameObject AssortNewTip;

    public Toggle lockToggle;
    /// <summary>
    /// Proportions used while lockToggle is on: length/width, height/width and length/height. They
    /// are captured in Initialized and again when the lock is switched on.
    /// </summary>
    private float percentlw = 0;
    private float percenthw = 0;
    private float percentlh = 0;

    public InputField lengthInput;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public GameObject finePanel;
    public GameObject orderPanel;
    public GameObject ButtonPar;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        // Length and height must be 10 to 9999999 and width 10 to 999999. The size goes out as
        // "sure_ChangeLightScale" on a copy of the current ChangeType, so its other fields go
        // along too.
        sureBtn.onClick.AddListener(() =>
        {
            ChangeType ctype = CType;
            if (
                ZFTools.JudgeInput(lengthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("长"))
                && ZFTools.JudgeInput(heightIput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("高"))
                && ZFTools.JudgeInput(widthInput, 10, 999999, MultilingualController.GetLocalizationStringByKey("宽"))
                && ZFTools.JudgeInput(disLandInput, 0, MultilingualController.GetLocalizationStringByKey("离地高")))
            {
                ctype.paramsAry.length = double.Parse(lengthInput.text);
                ctype.paramsAry.height = double.Parse(heightIput.text);
                ctype.paramsAry.width = double.Parse(widthInput.text);
                ctype.paramsAry.margin = double.Parse(disLandInput.text);
                CombineMethod("sure", ctype,"_ChangeLightScale");  
                Close();
            }
        });
        upBtn.onClick.AddListener(() => { FineTurning("up"); });
        downBtn.onClick.AddListener(() => { FineTurning("down"); });
        leftBtn.onClick.AddListener(() => { FineTurning("left"); });
        rightBtn.onClick.AddListener(() => { FineTurning("right"); });
        copyBtn.onClick.AddListener(() =>
        {

            copyBtnAction();
        });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", new ChangeType(), exterion);
            Close();
        });
        editMatBtn.onClick.AddListener(delegate
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });

        ReplaceBtn.onClick.AddListener(delegate
        {

            // Asks the host to open replacement for this light, by its room GUID and product id.
            // It then shows the left menu's replacement view for the same product's category.
            OpenReplaceProductData con = new OpenReplaceProductData();
            con.productGUID = CType.paramsAry.roomProductGUID;
            con.originalProductID = CType.paramsAry.productID;
            con.type = 0;

            CUserInterface.userInterface.fnOpenReplaceProduct(JsonConvert.SerializeObject(con));

            //根据当前选中的商品guid 获取他的品类id
            RoomProductDto rpd = ShareMethods.GetProductDataByGUID(CType.paramsAry.roomProductGUID);
            UIBaseManger.GetWindow<LeftMenuManger>().displayReplaceViewByCategoryID(rpd.categoryID);


            Close();
        });




        // With the lock on, a valid length resizes the other two: width = length / percentlw,
        // height = length / percentlh. For a 1200×600×300 light (ratios 2, 0.5, 4), length 1600
        // gives width 800 and height 400.
        lengthInput.onEndEdit.AddListener((n) => {
            if (ZFTools.JudgeInput(lengthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("长"))) {
                if(lockToggle.isOn)
                {
                    float x = (float)(double.Parse(lengthInput.text) / percentlw);
                    widthInput.text = string.Format("{0:F0}", Mathf.Round(x));
                    float z = (float)(double.Parse(lengthInput.text) / percentlh);
                    heightIput.text = string.Format("{0:F0}", Mathf.Round(z));
                }
            }
        });
        // With the lock on, width drives the others: length = width × percentlw, height = width ×
        // percenthw. Using the ratios 2 and 0.5, width 800 gives length 1600 and height 400.
        widthInput.onEndEdit.AddListener((n) =>
        {
            if (ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽"))) {
                if(lockToggle.isOn)
                {
                    float x = (float)(double.Parse(widthInput.text) * percentlw);
                    lengthInput.text = string.Format("{0:F0}", Mathf.Round(x));
                    float z = (float)(double.Parse(widthInput.text) * percenthw);
                    heightIput.text = string.Format("{0:F0}", Mathf.Round(z));
                }
            }
        });
        // With the lock on, height drives the others: length = height × percentlh, width = height
        // / percenthw. Using the ratios 4 and 0.5, height 400 gives length 1600 and width 800.
        heightIput.onEndEdit.AddListener((n) =>
        {
            if (ZFTools.JudgeInput(heightIput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("高")))
            {
                if(lockToggle.isOn)
                {
                    float x = (float)(double.Parse(heightIput.text) * percentlh);
                    lengthInput.text = string.Format("{0:F0}", Mathf.Round(x));
                    float z = (float)(double.Parse(heightIput.text) / percenthw);
                    widthInput.text = string.Format("{0:F0}", Mathf.Round(z));
                }
            }
        });
        disLandInput.onEndEdit.AddListener((n) =>
        {
            ZFTools.JudgeInput(disLandInput, 0, MultilingualController.GetLocalizationStringByKey("离地高"));
        });
        finePanel.SetActive(true);
        orderPanel.SetActive(false);

        // Switching the lock on captures the proportions of the numbers typed at that moment. This
        // happens only when all three fields have text.
        lockToggle.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                if(!string.IsNullOrEmpty(lengthInput.text) && !string.IsNullOrEmpty(heightIput.text) && !string.IsNullOrEmpty(widthInput.text))
                {
                    percentlw = float.Parse(lengthInput.text) / float.Parse(widthInput.text);
                    percenthw = float.Parse(heightIput.text) / float.Parse(widthInput.text);
                    percentlh = float.Parse(lengthInput.text) / float.Parse(heightIput.text);
                }
            }
        });

        orderTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                finePanel.SetActive(false);
                orderPanel.SetActive(true);
                ButtonPar.SetActive(true);
                orderTog.isOn = true;
                orderUnselectGObj.SetActive(false);
                assortUnselectGObj.SetActive(true);
                fineUnselectGObj.SetActive(true);
            }
        });

        fineTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                orderPanel.SetActive(false);
                finePanel.SetActive(true);
                ButtonPar.SetActive(true);
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(true);
                fineUnselectGObj.SetActive(false);
            }
        });

        assortTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                orderPanel.SetActive(false);
                finePanel.SetActive(false);
                // The matching tab also hides ButtonPar; the other two tabs show it again.
                ButtonPar.SetActive(false);
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(false);
                fineUnselectGObj.SetActive(true);
            }
        });

        if (assortPanelCtl != null)
        {
            assortPanelCtl.Init();
        }

    }
    /// <summary>
    /// Copy sends a bare ChangeType with only methodType "copy_3DProduct" set. Other commands send
    /// the current ChangeType.
    /// </summary>
    private void copyBtnAction()
    {
        string jo = JsonConvert.SerializeObject(new ChangeType
        {
            methodType = String.Format("{0}{1}", "copy", exterion)
        });
        CUserInterface.userInterface.fnModifyProduce3D(jo);
    }

    /// <summary>
    /// Starts from a fresh CType so the current product data goes with the direction.
    /// </summary>
    void FineTurning(string dir)
    {
        ChangeType ctype = CType;
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }


    void Mirror(string value)
    {
        ChangeType ctype = CType;
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    /// <summary>
    /// The lock is reset before Initialized. Setting it false runs its handler, which does nothing
    /// when off, so the ratios then come from the stored size.
    /// </summary>
    public override void Open(string str)
    {

        base.Open(str);
        lockToggle.isOn = false;
        Initialized();
        // Setting isOn fires the fine tab handler only if the toggle was off before.
        fineTog.isOn = true;
        //现逻辑：是否是换色版
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        assortPanelCtl.ProductID = int.Parse(CType.paramsAry.productID);
        AssortNewTip.SetActive(false);
        // The "new" tip shows only when the first product returned for this id belongs to a
        // company in CustomerExtraCompanyIDs.
        List<int> listPid = new List<int> { int.Parse(CType.paramsAry.productID) };
        List<ServiceResponseProductData> resDat = PCDatabase.pcDatabase.GetProduct(listPid);
        if (resDat != null && resDat.Count >= 1)
        {
            if (DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(resDat[0].ProductCompanyID))//商家的广告主
            {
                AssortNewTip.SetActive(true);
            }
        }
    }
    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = CType.paramsAry.productID;

        lengthInput.text = CType.paramsAry.length.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        heightIput.text = CType.paramsAry.height.ToString("F0");
        disLandInput.text = string.Format("{0:F0}", CType.paramsAry.margin);
        // Ratios from the stored size: for 1200×600×300 these are 2, 0.5 and 4.
        percentlw = (float)CType.paramsAry.length / (float)CType.paramsAry.width;
        percenthw = (float)CType.paramsAry.height / (float)CType.paramsAry.width;
        percentlh = (float)CType.paramsAry.length / (float)CType.paramsAry.height;
    }


    void CombineMethod(string method, ChangeType ctype, string exterion = "_3DProduct")
    {
        ctype.methodType = String.Format("{0}{1}", method, exterion);
        string jo = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jo);
    }

    public ChangeType CType
    {
        get { return (ChangeType)JsonConvert.DeserializeObject<ChangeType>(JsonValue); }
    }


    /// <summary>
    /// Closes the matching-products panel before the base close.
    /// </summary>
    public override void Close()
    {
        assortPanelCtl.Close();
        base.Close();
    }
}

/// <summary>
/// Popup for a drawn ceiling partition or its edge line, offering nudges and, for a partition,
/// deletion.
/// </summary>
public class ClickCeilModifyPanel : UIBase
{
    public Button closeBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button delBtn;
    public Text text;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        upBtn.onClick.AddListener(() => { CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("up"); });
        downBtn.onClick.AddListener(() => { CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("down"); });
        leftBtn.onClick.AddListener(() => { CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("left"); });
        rightBtn.onClick.AddListener(() => { CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("right"); });
        delBtn.onClick.AddListener(() => { CUserInterface.userInterface.fnDeleteDrawCeilingPartition(); Close(); });
    }
    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // A methodType of "floor" means the partition itself: it can be deleted and moved in all
        // four directions. Anything else is an edge line, deletion is hidden, and changeType must
        // parse as an int.
        if (CType.methodType.Equals("floor"))
        {
            delBtn.gameObject.SetActive(true);
            text.text = MultilingualController.GetLocalizationStringByKey("吊顶");
            upBtn.interactable = downBtn.interactable = leftBtn.interactable = rightBtn.interactable = true;
        }
        else
        {
            delBtn.gameObject.SetActive(false);
            text.text = MultilingualController.GetLocalizationStringByKey("边线");
            FineTruState(int.Parse(CType.paramsAry.changeType));
        }
        UIBaseManger.AddPop(this);
    }

    /// <summary>
    /// State 1 allows only left and right; any other number allows only up and down.
    /// </summary>
    private void FineTruState(int state)
    {
        leftBtn.interactable = state == 1 ? true : false;
        rightBtn.interactable = state == 1 ? true : false;
        upBtn.interactable = state == 1 ? false : true;
        downBtn.interactable = state == 1 ? false : true;
    }

    public ChangeType CType
    {
        get { return (ChangeType)JsonConvert.DeserializeObject<ChangeType>(JsonValue); }
    }
}
