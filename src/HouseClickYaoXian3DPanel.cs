/*
 * Edits the waistline (腰线) of a 3D product from a popup. Open fills the inputs from the JSON in
 * JsonValue and fetches the product's favourite state. The confirm button validates width and
 * ground distance and sends a "modifyYaoXian" request, and the delete button sends
 * "deleteYaoXian". Every request goes through CombineMethod, which stamps the method name on a
 * ChangeType and forwards it as JSON to CUserInterface. CType deserializes JsonValue anew on each
 * read, so edits must be made on one held copy.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 腰线属性界面
///腰线下分为对应的材质属性和窗口属性（这里仅考虑腰线材质的属性编辑）
/// </summary>
public class HouseClickYaoXian3DPanel : UIBase
{
    public Button closeBtn;
    public Text text;

    public Button sureBtn; 

    public InputField widthInput, disLandInput;
    public Toggle toggle;
    public Button delBtn;
    public Button favroiteBtn;

    private int isFull = 0;   //交互标志    

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    private Image favSprtie;

    private bool favrioutSate = false;

    /// <summary>
    /// Looks up the child named "Image" under the favourite button once and caches it. Returns null
    /// when no favourite button is assigned.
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
        get
        {
            return favrioutSate;
        }
        private set
        {
            // An unchanged value sends no request. The product ID is parsed as an int, so a
            // non-numeric ID throws here. The icon is swapped only when the callback reports
            // success, but the field takes the new value whatever the callback reports.
            if (value == favrioutSate) { return; }

            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, (n) =>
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

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("deleteYaoXian", CType);

            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            // The cast truncates the room height, so 280.9 gives an upper bound of 280.
            int maxDisLand = (int)CType.paramsAry.RoomHeight;

            //判断输入值，禁止空值
            if (
                ZFTools.JudgeInput(widthInput, 20, 100, MultilingualController.GetLocalizationStringByKey("腰线粗细"))  //宽度设置限制
                &&
                ZFTools.JudgeInput(disLandInput, 0, maxDisLand, MultilingualController.GetLocalizationStringByKey("离地高")) //设置离地距离 比房间高度好一点
                )
            {

            }
            else
            {
                // Reached when either check fails. Because of the &&, a failed width check skips
                // the ground-distance check.
                return;
            }


            //截面宽度等属性
            ChangeType ctype = CType;
            // Held in a local because each CType read yields a fresh object, so writes made
            // straight to CType would be lost. Both inputs passed JudgeInput, so double.Parse
            // expects numeric text here.
            ctype.paramsAry.width = double.Parse(widthInput.text);
            ctype.paramsAry.margin = double.Parse(disLandInput.text);
            // Stored as 1 when on and 0 when off, the same form Initialized reads back into the
            // toggle.
            ctype.paramsAry.isUseAllRoom = toggle.isOn ? 1 : 0;

            // The method name travels inside the serialized ChangeType, so the receiver tells
            // modify from delete by that field.
            CombineMethod("modifyYaoXian", ctype);

            Close();
        });


        //显示数字键盘(限制范围20-100)
        widthInput.onEndEdit.AddListener((a) =>
        {
            // Checks the range when editing ends, before confirming; the result is not used here.
            ZFTools.JudgeInput(widthInput, 20, 100, MultilingualController.GetLocalizationStringByKey("腰线粗细"));
        });

        //显示数字键盘(限制范围0-房间高)
        disLandInput.onEndEdit.AddListener((a) =>
        {
            // Read from CType on each edit, so the bound follows the current JSON.
            int maxDisLand = (int)CType.paramsAry.RoomHeight;
            ZFTools.JudgeInput(disLandInput, 0, maxDisLand, MultilingualController.GetLocalizationStringByKey("离地高"));
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });

    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();

        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, (n) =>
        {
            // Reply 0 marks the product as favourite and 1 as not. Reply 2 leaves icon and state
            // untouched, and any other value falls through as not favourite.
            bool state = false;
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

            // Set through the field, not FavrioutState, so no new favourite request is sent.
            favrioutSate = state;
        });
    }

    private void Initialized()
    {
        IsPopup = true;

        UIBaseManger.AddPop(this as UIBase);

        text.text = CType.paramsAry.productID;
        // "F0" rounds to a whole number, so 35.6 shows as "36".
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        toggle.isOn = CType.paramsAry.isUseAllRoom == 1;
    }

    private void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = method;

        string str = JsonConvert.SerializeObject(ctype);

        CUserInterface.userInterface.fnModifyProduce3D(str);
    }

    private ChangeType CType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }
}
