/*
 * Edits a selected door, window or opening. Open deserializes the JSON given to base.Open into a
 * ChangeType, fills the size, thickness and floor-distance inputs, seeds the mirror index and asks
 * for the favorite state. Each action (sure, delete, copy, mirror) stamps a method name through
 * CombineMethod and sends the object as JSON to fnModifyProduce2D. CType deserializes JsonValue on
 * every read, so edits must go to a held local copy rather than to CType itself. TempValue is
 * fetched anew on each read, and its third part selects both the thickness-change check and the
 * warning text.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ClickDoorPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public Text titleText;

    public Button favroiteBtn;
    public Button ReplaceBtn;



    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;


    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public InputField thickInput;

    public Button delBtn;
    public Button mirrorBtn;
    public Button copyBtn;

    /// <summary>
    /// Thickness text captured at Open after F0 formatting. Sure compares the current text against
    /// it, so retyping "240" for a stored 240.4 counts as unchanged.
    /// </summary>
    string ThickValue;


    /// <summary>
    /// Index into MirrorEnum, seeded from the product's mirror value at Open and advanced by one on
    /// each mirror click.
    /// </summary>
    public int EnumIndex { get; private set; }
    const string exterion = "_2DDoorAndWindow";
    /// <summary>
    /// 收藏状态
    /// </summary>
    private bool favrioutSate;

    /// <summary>
    /// 改变收藏的状态
    /// </summary>
    public bool FavrioutState {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // A repeated value does nothing. The backing field changes at once even if the request
            // below is skipped or fails, while the sprite changes only when the callback reports
            // success.
            if (value == favrioutSate)
                return;
            int temp_ = 0;

            // The request is sent only for a non-empty productID that parses as an int, such as
            // "12". For "abc" nothing is sent, but the flag still flips.
            if (!string.IsNullOrEmpty(CType.paramsAry.productID))
                if (int.TryParse(CType.paramsAry.productID ,out temp_))
                ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, (n) =>
                {
                    if (n)
                        if (ChangeFavrioutSprite != null)
                            ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                });

            favrioutSate = value;
        }
    }

    /// <summary>
    /// 改变收藏状态的Sprite
    /// </summary>
    private Image favSprtie;

    /// <summary>
    /// 改变收藏的状态
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            // Returns null when there is no favorite button; otherwise it finds the child named
            // "Image" once and caches it.
            if (favroiteBtn == null)
                return null;

            if (favSprtie == null)
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();

            return favSprtie;
        }
    }



    /// <summary>
    /// 镜像调用
    /// </summary>
    void Mirror(string value)
    {
        // CType returns a freshly deserialized object, so the mirror value is set on this local
        // copy, which is the one that gets serialized.
        ChangeType changeType = CType;
        changeType.paramsAry.MirrorValue = value;
        CombineMethod("mirror", changeType);
    }

    /// <summary>
    /// 协成参数
    /// </summary>
    Coroutine returnDetial;

    public override void Init()
    {
        IsPopup = true;
        //关闭UI
        closeBtn.onClick.AddListener(delegate ()
        {
            titleText.text = null;
            Close();
        });
        //点击确定之后执行的时间
        sureBtn.onClick.AddListener(delegate ()
        {
            ChangeType changeType = CType;
            double minDisLandHeight = (CType.paramsAry.RoomHeight - CType.paramsAry.height);
            double minWidth = float.Parse(TempValue[0]);
            double minHeight = float.Parse(TempValue[1]);

            // Checks run in order and the first failure stops the save. The ranges match the
            // onEndEdit checks below, whose results are ignored: floor distance 0–9999999, height
            // and width 10–100000000, thickness 20–2000.
            if (!ZFTools.JudgeInput(disLandInput, 0, 9999999, MultilingualController.GetLocalizationStringByKey("离地高"))) return;
            if (!ZFTools.JudgeInput(heightIput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("高"))) return;
            if (!ZFTools.JudgeInput(widthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("宽"))) return;
            if (!ZFTools.JudgeInput(thickInput, 20, 2000, MultilingualController.GetLocalizationStringByKey("厚"))) return;

            // When the third part of TempValue is not "3" and the thickness was edited since Open,
            // saving waits for the confirm alert showing Tip and goes ahead only on a true result.
            // Otherwise it saves at once.
            if (!TempValue[2].Equals("3")) {
                if (!ThickValue.Equals(thickInput.text)) {
                    GlobalAlterPanel.Instance.Open(Tip, MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
                     {
                         if (n) {
                             SureAgain(changeType);

                         }
                     });
                    return;
                }
            }
            SureAgain(changeType);

        });

        //对宽度进行判定
        widthInput.onEndEdit.AddListener(delegate (string a) {
            ZFTools.JudgeInput(widthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("宽"));
        });

        //对高度进行判定
        heightIput.onEndEdit.AddListener(delegate (string a) {
            ZFTools.JudgeInput(heightIput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("高"));
        });

        thickInput.onEndEdit.AddListener(delegate (string a) {
            ZFTools.JudgeInput(thickInput, 20, 2000, MultilingualController.GetLocalizationStringByKey("厚"));
        });

        disLandInput.onEndEdit.AddListener(delegate (string a) {
            ZFTools.JudgeInput(disLandInput, 0, 9999999, MultilingualController.GetLocalizationStringByKey("离地高"));
        });
        //删除当前的门或者窗洞
        delBtn.onClick.AddListener(delegate ()
        {
            CombineMethod("delete", CType);
            Close();
        });
        //镜像当前的门或者窗洞
        mirrorBtn.onClick.AddListener(delegate ()
        {
            EnumIndex++;
            // Wraps through four values: an EnumIndex of 3 becomes 4, and 4 % 4 picks member 0.
            // The name's first character is removed, matching the "a" prefix Open adds before
            // parsing.
            string tempMirrorEnum = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string qMirrorEnum = tempMirrorEnum.Substring(1, tempMirrorEnum.Length - 1);
            Mirror(qMirrorEnum);
        });

        copyBtn.onClick.AddListener(delegate ()
        {
            CombineMethod("copy", CType);
        });

        favroiteBtn.onClick.AddListener(delegate ()
        {
            FavrioutState = !FavrioutState;
        });
        ReplaceBtn.onClick.AddListener(delegate ()
        {
            Debug.Log("doorGUID = "+CType.paramsAry.doorGUID+ "winGUID = " + CType.paramsAry.winGUID+ "holeGUID = " + CType.paramsAry.holeGUID + " CType.paramsAry productID = " + CType.paramsAry.productID);
            OpenReplaceProductData data = new OpenReplaceProductData();
            // A door GUID wins over a window GUID, and a window GUID over an opening GUID, giving
            // type 1, 2 or 3. With none set, productGUID and type keep their defaults.
            if (!string.IsNullOrEmpty(CType.paramsAry.doorGUID))
            {
                data.productGUID = CType.paramsAry.doorGUID;
                data.type = 1;
            }
            else if (!string.IsNullOrEmpty(CType.paramsAry.winGUID))
            {
                data.productGUID = CType.paramsAry.winGUID;
                data.type = 2;

            }
            else if (!string.IsNullOrEmpty(CType.paramsAry.holeGUID))
            {
                data.productGUID = CType.paramsAry.holeGUID;
                data.type= 3;
            }
            data.originalProductID = CType.paramsAry.productID;
            CUserInterface.userInterface.fnOpenReplaceProduct(Newtonsoft.Json.JsonConvert.SerializeObject(data));
            // After the replace request is sent, the product's category selects the view shown in
            // the left menu.
            Products prod = CSencesController.Instance.fnGetProducts(CType.paramsAry.productID, null, null);
            UIBaseManger.GetWindow<LeftMenuManger>().displayReplaceViewByCategoryID(prod.CategoryID);


            Close();
        });

    }
    void SureAgain(ChangeType ct)
    {
        // Each field is overwritten only when its text parses as a double; text that fails to
        // parse leaves the value that came from the JSON.
        double height = 0;
        double width = 0;
        double length = 0;
        double margin = 0;
        if (double.TryParse(heightIput.text, out height))
            ct.paramsAry.height = height;

        if (double.TryParse(widthInput.text, out width))
            ct.paramsAry.width = width;

        if (double.TryParse(thickInput.text, out length))
            ct.paramsAry.length = length;

        if (double.TryParse(disLandInput.text, out margin))
            ct.paramsAry.margin = margin;
        CombineMethod("sure", ct);
        Close();
    }

    public override void Open(string str)
    {
        base.Open(str);
        if (!string.IsNullOrEmpty(CType.paramsAry.productID))
        {
            // Copy is hidden for productID "0", and also when productID is empty.
            copyBtn.gameObject.SetActive(CType.paramsAry.productID == "0" ? false : true);
            returnDetial = ZFTools.GetProductFavrioutState(CType.paramsAry.productID, new System.Action<int>((n) =>
            {
                bool state = false;

                // Result 0 marks the product as favorited and 1 as not favorited. Result 2 leaves
                // the state and sprite untouched, and any other value falls through as not
                // favorited.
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
                    default:
                        break;
                }
                if (ChangeFavrioutSprite != null)
                {
                    ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
                }
                // Writes the backing field directly, so the setter does not send a new favorite
                // request.
                favrioutSate = state;
            }));
        }
        else
        {
            favrioutSate = false;
            copyBtn.gameObject.SetActive(false);
        }

        titleText.text = CType.paramsAry.productID;
        UIBaseManger.AddPop(this);
        // Enum.Parse throws when "a" plus the stored mirror value names no MirrorEnum member,
        // which stops the rest of Open.
        EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
        // F0 rounds to whole numbers, so 1200.6 shows as "1201".
        widthInput.text = CType.paramsAry.width.ToString("F0");
        heightIput.text = CType.paramsAry.height.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");
        ThickValue = thickInput.text;
    }

    private void CombineMethod(string method, ChangeType ctype)
    {
        // For example, "mirror" becomes "mirror_2DDoorAndWindow" before the object is serialized
        // and sent.
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        string temp = Newtonsoft.Json.JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce2D(temp);
    }

    private ChangeType CType
    {
        get
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }
    public string[] TempValue //墙的厚度 与 房子的高度
    {
        get
        {
            // Makes a new call on each read and splits the result on '_'. Callers read indexes 0
            // to 2, so the result must have at least three parts.
            return CUserInterface.userInterface.fnGetWallLengthAndRoomHeight("1").Split('_');
        }
    }

    string Tip
    {
        get
        {
            // A third part of "1" picks the first message key; any other value picks the second.
            return TempValue[2].Equals("1") ? MultilingualController.GetLocalizationStringByKey("厚度指门和把手的整体厚度") : MultilingualController.GetLocalizationStringByKey("若您选择的窗户有把手，厚度指窗户和把手的整体厚度");
        }
    }
}
