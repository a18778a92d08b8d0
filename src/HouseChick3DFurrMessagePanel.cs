/*
 * Popup panel that edits one placed 3D product. It reads the product's parameters from the panel's
 * JSON through CType, fills the size inputs and turns each button press into a ChangeType whose
 * methodType names the action. That ChangeType is serialized and passed to
 * CUserInterface.userInterface.fnModifyProduce3D. CombineMethod builds the methodType from an
 * action name plus a suffix, and confirm, fine-tune, copy, fill, delete, rotate and mirror all go
 * through it or the same call. Open loads the inputs, the length-to-width ratio, the favourite
 * state and the mirror index that the handlers rely on, so it has to run before the controls are
 * used.
 */
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HouseChick3DFurrMessagePanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public Toggle lockPercentTog;
    public InputField lengthInput;
    public InputField widthInput;
    public InputField thickInput;
    public InputField disLandBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button copyBtn;
    public Button fullBtn;
    public Button favrioutBtn;
    public Button delBtn;
    public Button rotateBtn;
    public Button editMatBtn;
    public Button mirrorBtn;
    public Button ReplaceBtn;

    public Toggle fineToggle;
    public Toggle orderToggle;
    public Toggle AssortTog;
    public GameObject orderUnselectGObj;
    public GameObject assortUnselectGObj;
    public GameObject moveUnselectGObj;
    public AssortPanelCtl assortPanelCtl;
    public GameObject AssortNewTip;


    /// <summary>
    /// Position in the MirrorEnum cycle; only EnumIndex % 4 is read, so the value may grow past 3
    /// without harm.
    /// </summary>
    public int EnumIndex { get; private set; }

    public GameObject BtnPar;
    public GameObject orderPanel;
    public GameObject movePanel;
    /// <summary>
    /// Length divided by width as loaded in Open; the lock-ratio handlers divide or multiply by it,
    /// so it stays 0 until Open runs.
    /// </summary>
    private double percent = 0;

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    public Text ID;

    /// <summary>
    /// Looks up the child named Image under favrioutBtn on first use and caches it; returns null
    /// when favrioutBtn is unassigned.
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
            // A repeat of the current value is ignored. Otherwise ZFTools stores the new state for
            // the product ID parsed as an int, and the sprite is swapped only when the callback
            // reports success. The local flag changes at once, whatever the callback later
            // reports.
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
            // The four checks are joined with &&, so validation stops at the first field that
            // fails and nothing is sent. Confirm accepts length 10–100000000, width 10–9999999,
            // thickness 100–100000000 and margin 0–999999, each check labelled with a localized
            // field name.
            if (ZFTools.JudgeInput(lengthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("长")) && ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽")) && ZFTools.JudgeInput(thickInput, 100, 100000000, MultilingualController.GetLocalizationStringByKey("厚")) && ZFTools.JudgeInput(disLandBtn, 0, 999999, MultilingualController.GetLocalizationStringByKey("离地高")))
            {
                ChangeType ctype = CType;
                // Confirm clears isBeFullOf and sets methodType directly instead of going through
                // CombineMethod, so its name never depends on changeType.
                ctype.paramsAry.isBeFullOf = 0;
                ctype.paramsAry.length = double.Parse(lengthInput.text);
                ctype.paramsAry.width = double.Parse(widthInput.text);
                ctype.paramsAry.height = double.Parse(thickInput.text);
                ctype.paramsAry.margin = double.Parse(disLandBtn.text);
                ctype.methodType = "sure_3DZaoxingding";
                string json = JsonConvert.SerializeObject(ctype);
                CUserInterface.userInterface.fnModifyProduce3D(json);
                Close();
            }
        });

        // These end-of-edit checks use the same helper per field; the length check here caps at
        // 9999999.
        lengthInput.onEndEdit.AddListener(a =>
        {
            ZFTools.JudgeInput(lengthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("长"));
        });
        widthInput.onEndEdit.AddListener(a =>
        {
            ZFTools.JudgeInput(widthInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽"));
        });
        thickInput.onEndEdit.AddListener(a =>
        {
            ZFTools.JudgeInput(thickInput, 100, 100000000, MultilingualController.GetLocalizationStringByKey("厚"));
        });
        disLandBtn.onEndEdit.AddListener(a =>
        {
            ZFTools.JudgeInput(disLandBtn, 0, 999999, MultilingualController.GetLocalizationStringByKey("离地高"));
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
        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");
        });

        // With the ratio lock on, typing a length rewrites width as length / percent, rounded to a
        // whole number. The isFocused test stops the write to the other field from running that
        // field's own handler, because that field is not focused. Example: a product opened at
        // 2000 x 1000 gives percent 2, so typing 3000 sets width to 1500.
        lengthInput.onValueChanged.AddListener(a =>
        {
            if (lockPercentTog.isOn && lengthInput.isFocused && !string.IsNullOrEmpty(lengthInput.text))
            {
                float num = 0;
                if (float.TryParse(lengthInput.text, out num))
                {
                    widthInput.text = (num / percent).ToString("F0");
                }
            }

        });
        // Reverse direction: width 1500 with percent 2 sets length to 3000.
        widthInput.onValueChanged.AddListener(a =>
        {
            if (lockPercentTog.isOn && widthInput.isFocused && !string.IsNullOrEmpty(widthInput.text))
            {
                float num = 0;
                if (float.TryParse(widthInput.text, out num))
                {
                    lengthInput.text = (num * percent).ToString("F0");
                }
            }

        });

        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", CType);
        });
        fullBtn.onClick.AddListener(() =>
        {
            // Fill sends isBeFullOf = 1 on a fresh copy of the stored parameters.
            ChangeType type = CType;
            type.paramsAry.isBeFullOf = 1;
            CombineMethod("Full", type);
        });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });
        editMatBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });

        rotateBtn.onClick.AddListener(() =>
        {
            CombineMethod("Angle", CType);
        });
        favrioutBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });

        // The rotate button is hidden right after its listener is attached.
        rotateBtn.gameObject.SetActive(false);

        // Each of the three tab toggles hides its own unselected overlay and shows the other two.
        // Only the switch-on event acts, so the matching switch-off events change nothing.
        orderToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderUnselectGObj.SetActive(false);
                assortUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(true);
            }
        });
        fineToggle.onValueChanged.AddListener(n => {
            if (n)
            {
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(false);
            }
        });
        AssortTog.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderUnselectGObj.SetActive(true);
                assortUnselectGObj.SetActive(false);
                moveUnselectGObj.SetActive(true);
            }
        });


        mirrorBtn.onClick.AddListener(() =>
        {
            // Steps to the next of four MirrorEnum values and drops the first character of its
            // name, the reverse of the "a" prefix Open adds when parsing. Example: EnumIndex 3
            // becomes 4, and 4 % 4 selects value 0.
            EnumIndex++;
            string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string mirrorValue = name.Substring(1, name.Length - 1);
            Mirror(mirrorValue);
        });

        ReplaceBtn.onClick.AddListener(delegate
        {
            {
                // Opens the replace flow for this placed product. It then has the left menu show
                // the category of the product looked up by its room GUID, and closes the panel.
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
        assortPanelCtl.Init();
    }

    private void Mirror(string value)
    {
        // Only the mirror value is sent, on a new ChangeType, not the panel's stored parameters.
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    public override void Open(string str)
    {
        base.Open(str);
        // The ratio lock is reset on every open. EnumIndex is restored from a stored MirrorValue;
        // without one it keeps the value left from an earlier open.
        lockPercentTog.isOn = false;
        if (!string.IsNullOrEmpty(CType.paramsAry.MirrorValue))
        {
            EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
        }
        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, n =>
        {
            // A result of 0 marks the product as favourite. A result of 1, or any value not
            // listed, marks it as not favourite. A result of 2 leaves the sprite and the flag
            // untouched. The field is set directly, bypassing the setter, so no save request is
            // sent.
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
        ID.text = CType.paramsAry.productID;
        lengthInput.text = CType.paramsAry.length.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        thickInput.text = CType.paramsAry.height.ToString("F0");
        disLandBtn.text = CType.paramsAry.margin.ToString("F0");
        // The ratio is taken from the stored doubles, not from the rounded text in the inputs.
        percent = CType.paramsAry.length / CType.paramsAry.width;
        //方案二是不是显示修改材质按钮
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        assortPanelCtl.ProductID = int.Parse(CType.paramsAry.productID);
        // The tip starts hidden. It appears only when the product lookup returns an entry whose
        // company ID is in CustomerExtraCompanyIDs.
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

        StartCoroutine(changeToggleValue());

    }

    /// <summary>
    /// Shows the move panel at once and, 0.3 s later, turns fineToggle on, whose handler hides the
    /// move overlay and shows the other two.
    /// </summary>
    IEnumerator changeToggleValue()
    {
        orderPanel.SetActive(false);
        movePanel.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        fineToggle.isOn = true;

    }



    private void FineTurning(string dir)
    {
        ChangeType ctype = CType;
        // changeType carries the direction, which also makes CombineMethod pick the _3DZaoXingDing
        // spelling. Example: "up" gives finetuning_3DZaoXingDing.
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }


    private const string exterion = "_3DZaoxingding";

    /// <summary>
    /// Appends one of two suffix spellings, depending on whether changeType is set, then serializes
    /// and sends. Example: copy with no changeType gives copy_3DZaoxingding.
    /// </summary>
    private void CombineMethod(string method, ChangeType ctype)
    {

        if (string.IsNullOrEmpty(ctype.paramsAry.changeType))
        {
            ctype.methodType = string.Format("{0}{1}", method, exterion);

        }
        else
        {
            ctype.methodType = string.Format("{0}{1}", method, "_3DZaoXingDing");


        }

        string json = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(json);
    }
    /// <summary>
    /// JsonValue is deserialized on every read, so each access yields a new object. A handler's
    /// edits live only in its local copy and are not seen by later reads.
    /// </summary>
    private ChangeType CType
    {
        get
        {
            var result = JsonConvert.DeserializeObject<ChangeType>(JsonValue);
            return result;
        }
    }

    public override void Close()
    {
        // Leaves fineToggle on and closes the assort panel before the base close.
        fineToggle.isOn = true;
        assortPanelCtl.Close();
        base.Close();
    }

}
