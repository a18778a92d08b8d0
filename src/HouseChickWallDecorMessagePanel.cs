/*
 * Drives the edit popup for a selected 3D wall decoration. On open it reads the product JSON held
 * in JsonValue, fills the size boxes, mirror index, favourite icon and "new" tip, then switches to
 * the move tab. Each action builds a ChangeType, tags its methodType with an action name plus a
 * suffix, serializes it and passes it to CUserInterface.userInterface.fnModifyProduce3D. Init
 * wires the listeners, while Open only loads state. The favourite flag is kept locally in
 * favrioutSate and is pushed to ZFTools only when it changes.
 */
using ZalviRexSDK;
using Ookii.Dialogs;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System;

public class HouseChickWallDecorMessagePanel : UIBase
{
    //关闭按钮
    public Button closeBtn;
    //名字
    public Text text;
    //确认按钮
    public Button sureBtn;
    //向上按钮
    public Button upBtn;
    //向下按钮
    public Button downBtn;
    //向左按钮
    public Button leftBtn;
    //向右按钮
    public Button rightBtn;
    //长文本
    public InputField lengthInput;
    //宽文本
    public InputField widthInput;
    //厚文本
    public InputField thickInput;
    //离地高文本
    public InputField disLandInput;
    //移动toggle
    public Toggle MoveTog;
    //顺序toggle
    public Toggle orderToggle;
    //分类toggle
    public Toggle AssortTog;
    //顺序disable
    public GameObject orderUnselectGObj;
    //分类disable
    public GameObject assortUnselectGObj;
    //移动disable
    public GameObject moveUnselectGObj;
    //分类UIOBJ
    public AssortPanelCtl assortPanelCtl;
    //new推荐商品图片
    public GameObject AssortNewTip;
    //复制按钮
    public Button copyBtn;
    //删除按钮
    public Button delBtn;
    //镜像按钮
    public Button mirrorBtn;
    //编辑材质按钮
    public Button editMatBtn;
    //收藏按钮
    public Button favroiteBtn;
    //同花色
    public Button ApplySameBtn;
    //替换按钮
    public Button ReplaceBtn;
    //未收藏状态
    public Sprite unFavrioutSprite;
    //收藏状态
    public Sprite favrioutSprite;
    //枚举类型
    public int EnumIndex { get; private set; }

    //3D商品后缀
    private const string exterion = "_3DWallShi";
    //离地高
    private double marginFloor;
    //收藏状态
    private bool favrioutSate;
    //收藏图片
    private Image favSprtie;
    //当前返回值
    private Coroutine returnDetial;

    /// <summary>
    /// 收藏
    /// </summary>
    public bool FavrioutState {
        get {
            return favrioutSate;
        }
        // Setting the same value returns early, so no request is sent. Otherwise the field is
        // updated at once, and the icon changes only when the callback reports success (n true).
        private set {
            if (value== favrioutSate) {
                return;
            }
            // productID is parsed with int.Parse, so a non-numeric id throws FormatException here.
            ZFTools.SetFavrioutState(
                int.Parse(DCPType.productID),value, (n) => {
                    if (n) {
                        if (ChangeFavrioutSprite != null) {
                            ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                        }
                    }
                }
                );
            favrioutSate = value;
        }
    }

    /// <summary>
    /// Finds the child named "Image" under the favourite button on first use and caches it in
    /// favSprtie. Returns null when favroiteBtn is not assigned, and callers check for that before
    /// swapping sprites.
    /// </summary>
    public Image ChangeFavrioutSprite {
        get {
            if (favroiteBtn == null) {
                return null;
            }
            if (favSprtie == null) {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    public override void Init() {
        closeBtn.onClick.AddListener(() => {
            Close();
        });
        //确定按钮
        sureBtn.onClick.AddListener(() => {
            // Each box must pass ZFTools.JudgeInput with its own min and max before anything is
            // sent. The || chain stops at the first failing box, so later boxes are not checked on
            // that click.
            if (!ZFTools.JudgeInput(lengthInput,10,100000000,MultilingualController.GetLocalizationStringByKey("长")) || 
            !ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽")) ||  
            !ZFTools.JudgeInput(thickInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("厚")) || 
            !ZFTools.JudgeInput(disLandInput, 0, 1000000000, MultilingualController.GetLocalizationStringByKey("离地高")))
                return;
            ChangeType type = new ChangeType();
            // The length box feeds height, the width box feeds length and the thick box feeds
            // width. Together with the order Initialized uses, realSize parts 0, 1 and 2 come back
            // as length, width and height.
            type.paramsAry.height = double.Parse(lengthInput.text);
            type.paramsAry.length = double.Parse(widthInput.text);
            type.paramsAry.width = double.Parse(thickInput.text);
            type.paramsAry.margin = double.Parse(disLandInput.text);
            type.paramsAry.MirrorValue = DCPType.FlipStatus;
            // CombineMethod turns "sure" into methodType "sure_3DProductSucai", and the panel
            // closes right after sending.
            CombineMethod("sure", type);
            Close();

        });
        //长度
        lengthInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(lengthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("长"));
        });
        //宽度
        widthInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽"));
        });
        //厚度
        thickInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(thickInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("厚"));
        });
        //离地高
        disLandInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(disLandInput, 0, 9999999, MultilingualController.GetLocalizationStringByKey("离地高"));
        });
        //=============微调
        //向上
        upBtn.onClick.AddListener(() => {
            FineTurning("up");
        });
        //向下
        downBtn.onClick.AddListener(() => {
            FineTurning("down");
        });
        //向左
        leftBtn.onClick.AddListener(() => {
            FineTurning("left");
        });
        //向右
        rightBtn.onClick.AddListener(() => {
            FineTurning("right");
        });
        //删除按钮
        delBtn.onClick.AddListener(() => {
            CombineMethod("delete",new ChangeType());
            Close();
        });
        //toggle弹出
        orderToggle.onValueChanged.AddListener((n) => {
            if (n)
            {
                orderUnselectGObj.SetActive(false);
                assortUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(true);
            }
        });
        //toggle弹出
        MoveTog.onValueChanged.AddListener((n) => {
            if (n) {
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(false);
            }
        });
        //toggle弹出
        AssortTog.onValueChanged.AddListener((n) => {
            if (n) {
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(false);
                moveUnselectGObj.SetActive(true);
            }
        });
        //镜像
        mirrorBtn.onClick.AddListener(() => {
            // Each click adds 2, so the index alternates between two values mod 4. Example: 1
            // becomes 3, 3 % 4 = 3, and that MirrorEnum name loses its first character (the prefix
            // Initialized adds) before being sent.
            EnumIndex = EnumIndex + 2;
            string value = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string s = value.Substring(1, value.Length - 1);
            Mirror(s);
        });
        //编辑材质
        editMatBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });
        //收藏
        favroiteBtn.onClick.AddListener(() => {
            // Flipping the property runs its setter, which sends the change and updates the icon.
            FavrioutState = !FavrioutState;
        });
        //分类
        if (assortPanelCtl != null) {
            assortPanelCtl.Init();
        }
        //同花色
        ApplySameBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnSetMatSameAs();
        });
        //替换商品
        ReplaceBtn.onClick.AddListener(() => {
            // The replace request carries the product GUID, the original product ID and type 0.
            // The left menu is then pointed at the product's category.
            OpenReplaceProductData data = new OpenReplaceProductData();
            data.productGUID = DCPType.gUID;
            data.originalProductID = DCPType.productID;
            data.type = 0;
            CUserInterface.userInterface.fnOpenReplaceProduct(Newtonsoft.Json.JsonConvert.SerializeObject(data));
            LeftMenuManger leftManger = UIBaseManger.GetWindow<LeftMenuManger>();
            leftManger.displayReplaceViewByCategoryID(DCPType.categoryID);
            Close();
        });
        //复制商品
        copyBtn.onClick.AddListener(() => {
            copyBtnAction();
        });
    }

    private void copyBtnAction() {
        ChangeType m_type = new ChangeType();
        // Copy uses methodType "copy_3DProduct" and calls the interface directly instead of going
        // through CombineMethod with the _3DWallShi suffix.
        m_type.methodType = string.Format("{0}{1}","copy","_3DProduct");
        string jsonendCatgAry = JsonConvert.SerializeObject(m_type);
        CUserInterface.userInterface.fnModifyProduce3D(jsonendCatgAry);
    }

    /// <summary>
    /// 进行微调
    /// </summary>
    private void FineTurning(string dir) {
        ChangeType type = new ChangeType();
        type.paramsAry.changeType = dir;
        // Only up and down move the local marginFloor copy, by 5 per click. The receiver gets just
        // the direction string in changeType.
        if (dir=="down") {
            marginFloor -= 5;
        }else if (dir == "up") {
            marginFloor += 5;
        }
        CombineMethod("finetuning",type);
    }

    //进行镜像
    private void Mirror(string value) {
        ChangeType type = new ChangeType();
        type.paramsAry.MirrorValue = value;
        CombineMethod("mirror",type);
    }


    private void CombineMethod(string method,ChangeType ctype) {
        // "sure" gets the "_3DProductSucai" suffix and every other action gets _3DWallShi, e.g.
        // "delete" becomes "delete_3DWallShi".
        if (method.Equals("sure")) {
            ctype.methodType = method + "_3DProductSucai";
        } else {
            ctype.methodType = string.Format("{0}{1}", method, exterion);
        }    
        string modifiedlist = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(modifiedlist);
    }

    public override void Open(string str) {
        base.Open(str);
        Initialized();
        // Favourite state arrives through a callback. Code 0 means favourited and 1 means not.
        // Code 2 returns without touching the icon or the field. Any other code falls through with
        // state false.
        returnDetial = ZFTools.GetProductFavrioutState(DCPType.productID, (n) => {
            bool state = false;
            switch (n) {
                case 0:
                    state = true;
                    break;
                case 1:
                    state = false;
                    break;
                case 2:
                    return;
            }
            if (ChangeFavrioutSprite != null) {
                ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            }
            favrioutSate = state;
        });
        // Reloaded on every open, so fine-tune offsets from an earlier session do not carry over.
        marginFloor = DCPType.marginFloor;
        editMatBtn.gameObject.SetActive(DCPType.isMiniVersion);
        ApplySameBtn.gameObject.SetActive(DCPType.ShowMatSameAs);
        //初始化分类
        assortPanelCtl.ProductID = int.Parse(DCPType.productID);
        AssortNewTip.SetActive(false);
        List<int> ids = new List<int>();
        ids.Add(int.Parse(DCPType.productID));
        // The "new" tip shows only when the product is found in PCDatabase and its company ID is
        // in the customer's extra company list; it was hidden just above.
        List<ServiceResponseProductData> tagList = PCDatabase.pcDatabase.GetProduct(ids);
        if (tagList != null && tagList.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(tagList[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }
        // After 0.3 seconds the move tab is turned on, and its listener then shows only the move
        // section.
        StartCoroutine(changeToggleValue());
    }

    private IEnumerator changeToggleValue()
    {
        yield return new WaitForSeconds(0.3f);
        MoveTog.isOn = true;
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    private void Initialized() {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = DCPType.productID;
        // realSize is split on '_' into three parts; with fewer than three, the indexing throws
        // IndexOutOfRangeException.
        string[] strAry = DCPType.realSize.Split('_');
        widthInput.text = strAry[0];
        thickInput.text = strAry[1];
        lengthInput.text = strAry[2];
        // marginFloor is scaled by 10 and shown without decimals, e.g. 12.34 becomes "123".
        disLandInput.text = string.Format("{0:F0}", DCPType.marginFloor * 10d);

        // "a" plus the flip status must name a MirrorEnum member, or Enum.Parse throws
        // ArgumentException.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a"+ DCPType.FlipStatus);
    }

    /// <summary>
    /// Deserializes JsonValue on every read, so each access returns a new RoomProductDto.
    /// </summary>
    private RoomProductDto DCPType {
        get {
            RoomProductDto m_backData = Newtonsoft.Json.JsonConvert.DeserializeObject<RoomProductDto>(JsonValue);
            return m_backData;
        }
    }

    public override void Close() {
        // Resets to the move tab and closes the category panel before the base close.
        MoveTog.isOn = true;
        assortPanelCtl.Close();
        base.Close();
    }

}
