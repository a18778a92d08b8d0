/*
 * Popup panel that edits one placed 3D product whose non-confirm actions carry the _3DZaoxingQiang
 * suffix. Open loads height, width, favourite state and mirror index from the panel JSON through
 * CType. Button presses become ChangeType messages passed to fnModifyProduce3D via CombineMethod.
 * Confirm packs the current mirror value together with the new sizes, while the mirror button
 * sends a mirror change on its own. The assort panel is initialised with this panel and closed
 * with it.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class HouseChickScuplature3DPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public InputField widthInput;
    public InputField heightIput;
    public Toggle orderToggle;
    public Toggle AssortTog;
    public GameObject orderUnselectGObj;
    public GameObject assortUnselectGObj;
    public AssortPanelCtl assortPanelCtl;
    public GameObject AssortNewTip;
    public Button fullWallBtn;
    public Button delBtn;
    public Button favrioutBtn;
    public Button editMatBtn;
    public Button mirrorBtn;
    public Button ReplaceBtn;



    /// <summary>
    /// Only EnumIndex % 4 is read. The mirror button moves it by 2, so it alternates between two
    /// MirrorEnum values: starting at 0 it gives 2, then 4 % 4 = 0.
    /// </summary>
    public int EnumIndex { get; private set; }



    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    public Text ID;

    /// <summary>
    /// Finds the Image child of favrioutBtn once and caches it, or returns null when the button is
    /// unassigned.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {

            if (favrioutBtn == null)
            {
                return null;
            }
            if (favSprtie == null)
            {
                favSprtie = favrioutBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    private Image favSprtie;
    private bool favrioutSate;

    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // Unchanged values are ignored. The flag is set immediately, and the sprite changes
            // only after the save callback reports success.
            if (value == favrioutSate)
                return;
            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, n =>
            {
                if (n)
                {
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                        return;
                    }
                }
            }, 1);
            favrioutSate = value;

        }
    }

    public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // Confirm accepts height 10–1000000000 and width 10–9999999; && stops at the first
            // failing field.
            if (ZFTools.JudgeInput(heightIput, 10, 1000000000, MultilingualController.GetLocalizationStringByKey("高")) && ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽")))
            {
                ChangeType ctype = CType;
                ctype.paramsAry.height = double.Parse(heightIput.text);
                ctype.paramsAry.width = double.Parse(widthInput.text);
                // The current EnumIndex is turned back into a MirrorValue, so confirm sends the
                // mirror state together with the sizes.
                string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
                string mirrorValue = name.Substring(1, name.Length - 1);
                ctype.paramsAry.MirrorValue = mirrorValue;
                CombineMethod("sure", ctype);
                Close();
            }
        });
        heightIput.onEndEdit.AddListener(a =>
        {
            ZFTools.JudgeInput(heightIput, 10, 1000000000, MultilingualController.GetLocalizationStringByKey("高"));
        });
        widthInput.onEndEdit.AddListener(a =>
        {
            ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽"));
        });

        fullWallBtn.onClick.AddListener(() =>
        {
            // Fill sends full_3DZaoxingQiang with the stored parameters unchanged.
            CombineMethod("full", CType);
        });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });
        favrioutBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });
        editMatBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });

        mirrorBtn.onClick.AddListener(() =>
        {
            // A step of 2 flips between the two values of the pair that EnumIndex started in.
            EnumIndex = EnumIndex + 2;
            string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string mirrorValue = name.Substring(1, name.Length - 1);
            Mirror(mirrorValue);
        });

        ReplaceBtn.onClick.AddListener(delegate
        {
            {
                OpenReplaceProductData model = new OpenReplaceProductData();
                model.productGUID = CType.paramsAry.roomProductGUID;
                model.originalProductID = CType.paramsAry.productID;
                model.type = 0;
                CUserInterface.userInterface.fnOpenReplaceProduct(JsonConvert.SerializeObject(model));
                RoomProductDto productmodel = ShareMethods.GetProductDataByGUID(CType.paramsAry.roomProductGUID);
                UIBaseManger.GetWindow<LeftMenuManger>().displayReplaceViewByCategoryID(productmodel.categoryID);
                Close();
            }
        });


        // Each toggle hides its own unselected overlay and shows the other; the switch-off events
        // are ignored.
        orderToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderUnselectGObj.SetActive(false);
                assortUnselectGObj.SetActive(true);
            }
        });
        AssortTog.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(false);
            }
        });

        assortPanelCtl.Init();
    }

    private void Mirror(string value)
    {
        // Only the mirror value is sent, on a new ChangeType.
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        // Initialized fills inputs and state first; switching the order tab on then hides its
        // overlay through the toggle handler.
        orderToggle.isOn = true;
        //方案二是不是显示修改材质按钮
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        assortPanelCtl.ProductID = int.Parse(CType.paramsAry.productID);
        // The tip is shown only when the lookup returns a product whose company ID is in
        // CustomerExtraCompanyIDs.
        AssortNewTip.SetActive(false);
        var list = new System.Collections.Generic.List<int>();
        list.Add(int.Parse(CType.paramsAry.productID));
        var serviceResponseProductDatas = PCDatabase.pcDatabase.GetProduct(list);
        if (serviceResponseProductDatas != null && serviceResponseProductDatas.Count >= 1)
        {
            if (DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(serviceResponseProductDatas[0].ProductCompanyID))
            {
                AssortNewTip.SetActive(true);
            }
        }
    }

    private void Initialized()
    {
        // Registers this panel with UIBaseManger as a popup, then fetches the favourite state,
        // restores EnumIndex and fills the inputs with whole-number text.
        UIBaseManger.AddPop(this);

        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, n =>
        {
            // A result of 0 means favourite, and 1 or any other value means not favourite. A
            // result of 2 changes nothing. The field is written directly, so no save is sent.
            bool value = false;
            switch (n)
            {
                case 0:
                    value = true;
                    break;
                case 1:
                    value = false;
                    break;
                case 2:
                    return;
                default:
                    break;
            }
            if (ChangeFavrioutSprite != null)
            {
                ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
            }
            favrioutSate = value;
        });
        // Without a stored MirrorValue, EnumIndex starts again from its default.
        if (!string.IsNullOrEmpty(CType.paramsAry.MirrorValue))
        {
            EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
        }
        else
        {
            EnumIndex = 0;
        }
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        ID.text = CType.paramsAry.productID;


    }

    private void CombineMethod(string method, ChangeType ctype)
    {

        // "sure" gets its own fixed name, sure_3DZaoxingqiang. Every other action is method plus
        // exterion; for example, delete gives delete_3DZaoxingQiang.
        if (method.Equals("sure"))
        {
            ctype.methodType = "sure_3DZaoxingqiang";

        }
        else
        {
            ctype.methodType = string.Format("{0}{1}", method, exterion);


        }
        string json = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(json);
    }

    /// <summary>
    /// Deserializes JsonValue afresh on each read, so edits apply only to the local copy a handler
    /// holds.
    /// </summary>
    private ChangeType CType
    {
        get
        {
            var result = JsonConvert.DeserializeObject<ChangeType>(JsonValue);
            return result;
        }
    }
    /// <summary>
    /// Its capital Q differs from the lower-case q in the confirm name.
    /// </summary>
    private const string exterion = "_3DZaoxingQiang";
    public override void Close()
    {
        assortPanelCtl.Close();
        base.Close();
    }
}
