/*
 * Edits a placed 3D door, window or opening. Open takes the item's JSON, fills the size fields and
 * asks whether the product is a favourite. Each button builds a command that CombineMethod tags
 * with a method name and sends to fnModifyDoorAndWindow3D. CType parses the JSON anew on every
 * read, so changes to one copy never reach the next. Confirming checks the fields and may ask for
 * a second confirmation when the thickness changed; SureAgain then copies the fields into the
 * parsed record.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickWinsowAndDoorMessag3DPanel : UIBase
{
    public Button closeBtn, sureBtn;
    public Text IDText;
    public InputField widthInput, heightIput, disLandInput, thickInput;
    public Button delBtn, mirrorBtn, copyBtn, editMatBtn, favroiteBtn, ApplySameBtn, ReplaceBtn;
    /// <summary>
    /// Thickness text as shown at Open, compared on confirm to see whether the user changed it.
    /// </summary>
    string ThickValue;
    /// <summary>
    /// Position in MirrorEnum; Open sets it from the item's MirrorValue, and each mirror press
    /// advances it.
    /// </summary>
    public int EnumIndex
    {
        get; private set;
    }

    public Sprite unFavrioutSprite, favrioutSprite;
    Image favSprtie;
    bool favrioutSate;
    Coroutine returnDetial;

    /// <summary>
    /// Only the favourite button goes through the setter; Open writes the field directly, so
    /// loading a state does not send it back.
    /// </summary>
    public bool FavrioutState
    {
        get { return favrioutSate; }
        private set
        {
            // No request is sent when the state is unchanged or the productID is not an integer.
            if (value == favrioutSate)
            {
                return;
            }
            int Productid = 0;
            if (!int.TryParse(CType.paramsAry.productID, out Productid))
            {
                return;
            }
            ZFTools.SetFavrioutState(Productid, value, (bool n) =>
            {
                if (n)
                {
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                    }
                }
            }, 1);
            // The field changes at once, while the icon changes only if the request reports
            // success.
            favrioutSate = value;
        }
    }

    /// <summary>
    /// Finds the Image child of the favourite button once and caches it; returns null when there is
    /// no button.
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

    /// <summary>
    /// Suffix for every method name, e.g. delete becomes delete_3DDoorAndWindow.
    /// </summary>
    const string exterion = "_3DDoorAndWindow";

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            ChangeType ct = CType;
            float Height = float.Parse(TempValue[1]);
            float Width = float.Parse(TempValue[0]);
            // Height from floor must lie between 0 and the room height, height and width between
            // 10 and 100000000, and thickness between 20 and 2000.
            if (ZFTools.JudgeInput(disLandInput, 0, CType.paramsAry.RoomHeight, MultilingualController.GetLocalizationStringByKey("离地高"))
            && ZFTools.JudgeInput(heightIput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("高"))
                  && ZFTools.JudgeInput(widthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("宽"))
                        && ZFTools.JudgeInput(thickInput, 20, 2000, MultilingualController.GetLocalizationStringByKey("厚")))
            {
                // A third part of 3 in the native answer skips the thickness prompt. Otherwise a
                // changed thickness needs a second yes in the dialog, whose note covers the
                // handle, before SureAgain runs.
                if (TempValue[2].Equals("3"))
                {
                    SureAgain(ct);
                }
                else
                {
                    if (!ThickValue.Equals(thickInput.text))
                    {

                        GlobalAlterPanel.Instance.Open(Tip, MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (bool n) =>
                            {
                                if (n)
                                {
                                    SureAgain(ct);
                                }
                            }, false);

                    }
                    else
                    {
                        SureAgain(ct);
                    }
                }
            }
        });

        // Each field is checked when editing ends, with the same ranges as on confirm, except that
        // the height from floor is capped at 9999999 instead of the room height.
        widthInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(widthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("宽"));
        });
        heightIput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(heightIput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("高"));
        });
        thickInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(thickInput, 20, 2000, MultilingualController.GetLocalizationStringByKey("厚"));
        });
        disLandInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(disLandInput, 0, 9999999, MultilingualController.GetLocalizationStringByKey("离地高"));
        });



        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });

        mirrorBtn.onClick.AddListener(() =>
        {
            // EnumIndex keeps counting, and % 4 cycles through four values; the member name loses
            // its first character because Initialized adds an a prefix when parsing MirrorValue.
            EnumIndex++;
            string value = (MirrorEnum)(EnumIndex % 4) + "";
            string Key = value.Substring(1, value.Length - 1);
            Mirror(Key);
        });

        // Copy leaves the panel open, while delete closes it.
        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", CType);
        });

        editMatBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });

        ApplySameBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnSetMatSameAs();
        });

        ReplaceBtn.onClick.AddListener(() =>
        {
            Debug.Log("doorGUID = " + CType.paramsAry.doorGUID + "winGUID = " + CType.paramsAry.winGUID + "holeGUID = " + CType.paramsAry.holeGUID + " CType.paramsAry productID = " + CType.paramsAry.productID);
            OpenReplaceProductData data = new OpenReplaceProductData();
            // A door GUID takes precedence over a window GUID, which takes precedence over a hole
            // GUID, giving type 1, 2 or 3; with none set, only the original product ID is sent.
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
                data.type = 3;
            }

            data.originalProductID = CType.paramsAry.productID;
            CUserInterface.userInterface.fnOpenReplaceProduct(JsonConvert.SerializeObject(data));
            Products _Products = CSencesController.Instance.fnGetProducts(CType.paramsAry.productID, null, null);
            // The left menu then shows the replacement list for the original product's category.
            UIBaseManger.GetWindow<LeftMenuManger>().displayReplaceViewByCategoryID(_Products.CategoryID);
            Close();
        });
    }

    /// <summary>
    /// Each field is copied only when it parses as a number, so unparsable text keeps the earlier
    /// value; thickness goes into length and height from floor into margin.
    /// </summary>
    private void SureAgain(ChangeType ct)
    {
        double Value1, Value2, Value3;
        double Value4 = 0;
        if (double.TryParse(heightIput.text, out Value1))
        {
            ct.paramsAry.height = Value1;
        }
        if (double.TryParse(widthInput.text, out Value2))
        {
            ct.paramsAry.width = Value2;
        }
        if (double.TryParse(thickInput.text, out Value3))
        {
            ct.paramsAry.length = Value3;
        }
        if (double.TryParse(disLandInput.text, out Value4))
        {
            ct.paramsAry.margin = Value4;
        }
        CombineMethod("sure", ct);
        Close();
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        if (!string.IsNullOrEmpty(CType.paramsAry.productID))
        {
            // Copy is offered only for a productID that is set and is not 0.
            copyBtn.gameObject.SetActive(CType.paramsAry.productID != "0");
            returnDetial = ZFTools.GetProductFavrioutState(CType.paramsAry.productID, (int n) =>
            {
                bool Value = false;
                // 0 marks a favourite, 1 marks not a favourite, and 2 leaves the shown state as it
                // is.
                switch (n)
                {
                    case 0:
                        Value = true;
                        break;
                    case 1: Value = false; break;
                    case 2:
                        return;
                }
                if (ChangeFavrioutSprite != null)
                {
                    ChangeFavrioutSprite.sprite = Value ? favrioutSprite : unFavrioutSprite;
                }
                favrioutSate = Value;
            });

        }
        else
        {
            copyBtn.gameObject.SetActive(false);
            favrioutSate = false;
        }
        // The edit-material and apply-same buttons follow the isMiniVersion and ShowMatSameAs
        // flags in the JSON.
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        ApplySameBtn.gameObject.SetActive(CType.paramsAry.ShowMatSameAs);
    }

    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        IDText.text = CType.paramsAry.productID;
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");

        ThickValue = thickInput.text;

        // Looks up the member named a followed by MirrorValue; Enum.Parse throws when no such
        // member exists.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);


    }

    private void Mirror(string value)
    {
        // The mirror command carries only the new MirrorValue in a fresh ChangeType, not the
        // item's other parameters.
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    private void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        string Value = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyDoorAndWindow3D(Value);
    }

    private ChangeType CType
    {
        get { return JsonConvert.DeserializeObject<ChangeType>(JsonValue); }
    }

    /// <summary>
    /// Calls the native side on every read and splits its answer at underscores; the part at index
    /// 2 decides the prompt and the Tip text.
    /// </summary>
    public string[] TempValue
    {
        get
        {
            return CUserInterface.userInterface.fnGetWallLengthAndRoomHeight("1").Split('_');
        }
    }

    string Tip
    {
        get
        {
            // Any value other than 1 gives the note about window handles; 1 gives the note about
            // door handles.
            if (!TempValue[2].Equals("1"))
            {
                return MultilingualController.GetLocalizationStringByKey("若您选择的窗户有把手，厚度指窗户和把手的整体厚度");
            }
            return MultilingualController.GetLocalizationStringByKey("厚度指门和把手的整体厚度");
        }
    }
}
