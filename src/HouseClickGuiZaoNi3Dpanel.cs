/*
 * Drives the edit popup for a selected GuiZaoNi item. Open shows its product ID, length and height
 * from the ChangeType JSON in JsonValue. Confirm, delete and the four fine-tune directions each
 * serialize a ChangeType with an action-tagged methodType and pass it to
 * CUserInterface.userInterface.fnModifyProduce3D. The fill button instead calls fnSetGuiZaoNiFull
 * directly.
 */
using ZalviRexSDK;
using Ookii.Dialogs;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System;

public class HouseClickGuiZaoNi3Dpanel : UIBase
{
    //3D商品后缀
    private const string exterion = "_3DWallShi";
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
    public InputField heightInput;
    //删除按钮
    public Button delBtn;
    //铺满按钮
    public Button fullBtn;

    public override void Init() {
        closeBtn.onClick.AddListener(() => {
            Close();
        });
        //确定按钮
        sureBtn.onClick.AddListener(() => {
            // Length must pass 10 to 100000000 and height 10 to 9999999 (checked under the "宽"
            // label) before anything is sent.
            if (!ZFTools.JudgeInput(lengthInput, 10, 100000000, MultilingualController.GetLocalizationStringByKey("长")) || !ZFTools.JudgeInput(heightInput, 10, 9999999, MultilingualController.GetLocalizationStringByKey("宽")))
                return;
            ChangeType type = new ChangeType();
            type.paramsAry.length = double.Parse(lengthInput.text);
            type.paramsAry.height = double.Parse(heightInput.text);
            // The margin is copied unchanged from the incoming JSON, since the panel has no box
            // for it.
            type.paramsAry.margin = DCPType.paramsAry.margin;
            CombineMethod("sure", type);
            Close();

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
            CombineMethod("delete", new ChangeType());
            Close();
        });
        //铺满按钮
        fullBtn.onClick.AddListener(()=> {
            // Fill leaves the panel open, unlike confirm and delete.
            CUserInterface.userInterface.fnSetGuiZaoNiFull();
        });

    }

    /// <summary>
    /// 进行微调
    /// </summary>
    private void FineTurning(string dir) {
        // Only the direction is sent; no position is tracked locally here.
        ChangeType type = new ChangeType();
        type.paramsAry.changeType = dir;
        CombineMethod("finetuning", type);
    }


    private void CombineMethod(string method, ChangeType ctype) {
        // "sure" becomes "sure_GuiZaoNi", while other actions take the _3DWallShi suffix, e.g.
        // "finetuning_3DWallShi".
        if (method.Equals("sure")) {
            ctype.methodType = method + "_GuiZaoNi";
        } else {
            ctype.methodType = string.Format("{0}{1}", method, exterion);
        }
        string modifiedlist = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(modifiedlist);
    }


    public override void Open(string str) {
        base.Open(str);
        Initialized();
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    private void Initialized() {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = DCPType.paramsAry.productID;
        // The doubles are shown with default ToString, so the current culture decides the decimal
        // format.
        lengthInput.text = DCPType.paramsAry.length.ToString();
        heightInput.text = DCPType.paramsAry.height.ToString();
    }

    /// <summary>
    /// Deserializes JsonValue on every read, so Initialized parses it three times.
    /// </summary>
    private ChangeType DCPType {
        get {
            ChangeType m_backData = Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(JsonValue);
            return m_backData;
        }
    }
}
