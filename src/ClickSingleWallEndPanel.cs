/*
 * Edits the length and angle of a drawn wall end. Open fills both fields from the JSON it is
 * given, rounded to whole numbers, and confirming checks them with ZFTools.JudgeInput, writes them
 * into a freshly parsed ChangeType with an empty methodType and sends it to fnModifyDrawWallEdit.
 */
using Newtonsoft.Json;
using UnityEngine.UI;

public class ClickSingleWallEndPanel : UIBase
{
    public Button closeBtn, sureBtn;
    public InputField lengthInput, angleInput;


    public override void Init()
    {

        IsPopup = true;
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            ChangeType type = CType;
            if (ZFTools.JudgeInput(lengthInput, 0, "长度") && ZFTools.JudgeInput(angleInput, 0, "角度"))
            {
                type.paramsAry.length = double.Parse(lengthInput.text);
                type.paramsAry.angle = double.Parse(angleInput.text);
                type.methodType = "";
                string Value = JsonConvert.SerializeObject(type);
                CUserInterface.userInterface.fnModifyDrawWallEdit(Value);
                Close();
            }
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        lengthInput.text = CType.paramsAry.length.ToString("F0");
        angleInput.text = CType.paramsAry.angle.ToString("F0");
    }

    /// <summary>
    /// Parses JsonValue on each read, so every access returns a separate object.
    /// </summary>
    public ChangeType CType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }




}
