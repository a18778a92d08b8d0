/*
 * Edits a room's function, style and height in 2D. The room data arrives as JSON in JsonValue and
 * is read back into a ChangeType on every CType access. Open fills the dropdowns and height field
 * from that data. SureClick validates the height and writes style, name, type code and height
 * back. CombineMethod then tags the object with a methodType and sends it as JSON through
 * fnModify2DWall. Delete asks for confirmation and sends the same data tagged "delete_Room". The
 * last function option is a custom entry that reveals a text field and slides movingObj down.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomChickMessage2DPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public Dropdown functionDrop;//选择功能
    public Dropdown styleDrop;//选择风格
    public InputField heigtInput;//墙体高度
    public Button delBtn;
    public InputField CustomField;//选择自定义的输入框
    public GameObject movingObj;//移动的对象
    /// <summary>
    /// Each read deserializes JsonValue anew, so changes made to one returned object are lost
    /// unless that object is kept, as SureClick does with CType1.
    /// </summary>
    private ChangeType CType
    {
        get { return JsonConvert.DeserializeObject<ChangeType>(JsonValue); }
    }

    public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener(() =>
        {
            // movingObj returns to -38, the position used when no custom field is shown, before
            // closing.
            movingObj.transform.DOLocalMoveY(-38, 0.3f);
            Close();
        });

        sureBtn.onClick.AddListener(SureClick);

        heigtInput.onEndEdit.AddListener((a) =>
        {
            // The height is checked by ZFTools.JudgeInput against 10 and 1e+08. The result is
            // ignored here, and SureClick checks it again.
            ZFTools.JudgeInput(heigtInput, 10d, 1e+08, MultilingualController.GetLocalizationStringByKey("层高"));
        });

        delBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该房间?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", IsClickBack, false);
        });

        // Style options are built once, one per CurrentRangeStyle entry in order. Function options
        // are filled later by setType.
        functionDrop.ClearOptions();
        styleDrop.ClearOptions();
        List<string> styles = new List<string>();
        foreach (var item in RoomStyleAndType.Instance.CurrentRangeStyle)
        {
            styles.Add(MultilingualController.GetLocalizationStringByKey(item));
        }
        styleDrop.AddOptions(styles);

        functionDrop.onValueChanged.AddListener((a) =>
        {
            // Index 0 is the "请选择" placeholder; its caption is replaced by the room's name or by
            // "未命名".
            if (functionDrop.value == 0)
            {
                if (string.IsNullOrEmpty(CType.paramsAry.RoomName))
                {
                    functionDrop.captionText.text = MultilingualController.GetLocalizationStringByKey("未命名");
                }
                else
                {
                    functionDrop.captionText.text = CType.paramsAry.RoomName;
                }
            }
            // The last option is the custom entry. movingObj slides to -94 to make room for
            // CustomField, and Sure is enabled only while that field has text.
            if (functionDrop.value == functionDrop.options.Count - 1)
            {
                movingObj.transform.DOLocalMoveY(-94, 0.3f);
                CustomField.gameObject.SetActive(true);
                CustomField.ActivateInputField();
                if (!string.IsNullOrEmpty(CustomField.text))
                {
                    sureBtn.interactable = true;
                }
                else
                {
                    sureBtn.interactable = false;
                }
            }
            else
            {
                // Any other choice hides the custom field and re-enables Sure.
                movingObj.transform.DOLocalMoveY(-38, 0.3f);
                CustomField.gameObject.SetActive(false);
                sureBtn.interactable = true;
            }
        });

        CustomField.onValueChanged.AddListener((a) =>
        {
            if (!string.IsNullOrEmpty(CustomField.text))
            {
                sureBtn.interactable = true;
            }
            else
            {
                sureBtn.interactable = false;
            }
        });
    }

    void IsClickBack(bool state)
    {
        // Only a confirmed dialog deletes; a cancel leaves the panel open and the room unchanged.
        if (state)
        {
          CombineMethod("delete_Room", CType);
            Close();//close界面
        }
    }
    public void setType()
    {
        // Options are filled only while the list holds at most one entry, so repeated opens do not
        // add duplicates. If room types are not loaded yet, a loading panel is shown, GetRoomType
        // is requested, and the dropdown stays unfilled for this opening.
        if(functionDrop.options.Count <= 1)
        {
            List<string> functions = new List<string>();
            functions.Add(MultilingualController.GetLocalizationStringByKey("请选择"));
            if(RoomStyleAndType.Instance.CurrentRangeType.Count == 0)
            {
                ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在获取房间类型"));
                RoomStyleAndType.Instance.GetRoomType();
            }
            else
            {
                foreach (var item in RoomStyleAndType.Instance.CurrentRangeType)
                {
                    functions.Add(MultilingualController.GetLocalizationStringByKey(item));
                }
                // The custom entry is added last, matching the options.Count - 1 check in the
                // value listener.
                functions.Add(MultilingualController.GetLocalizationStringByKey("自定义+"));
                functionDrop.AddOptions(functions);
            }
        }
    }
    public override void Open(string str)
    {
        base.Open(str);
        UIBaseManger.AddPop(this);
        setType();

        styleDrop.captionText.text = RoomStyleAndType.Instance.FindRoomStyleByCode(CType.paramsAry.roomStyleID);

        string tempstyle = RoomStyleAndType.Instance.FindRoomStyleByCode(CType.paramsAry.roomStyleID);//风格的名称
        styleDrop.value = 0;
        // Index i matches the dropdown option index because Init added one option per
        // CurrentRangeStyle entry in the same order. If no entry matches, the value stays 0.
        for (int i = 0; i < RoomStyleAndType.Instance.CurrentRangeStyle.Count; i++)
        {
            if (RoomStyleAndType.Instance.CurrentRangeStyle[i].Equals(tempstyle))
            {
                styleDrop.value = i;
                break;
            }
        }
        // Resetting the value to 0 fires the value listener only if the value changed; that
        // listener also rewrites the caption.
        functionDrop.captionText.text = null;
        functionDrop.value = 0;
        CustomField.gameObject.SetActive(false);

        movingObj.transform.DOLocalMoveY(-38, 0.3f);//默认一个选项的情况


        if (string.IsNullOrEmpty(CType.paramsAry.RoomName))
        {
            functionDrop.captionText.text = MultilingualController.GetLocalizationStringByKey("未命名");
        }
        else
        {
            functionDrop.captionText.text = CType.paramsAry.RoomName;
        }

        // The function option is selected by matching the room name against the localized option
        // text, and only when the room has a name and a non-zero type code.
        if (!string.IsNullOrEmpty(CType.paramsAry.RoomName))
        {
            if (CType.paramsAry.romeTypeCode != 0)
            {
                for (int i = 0; i < functionDrop.options.Count; i++)
                {
                    if (functionDrop.options[i].text.Equals(CType.paramsAry.RoomName))
                    {
                        functionDrop.value = i;
                        break;
                    }
                }
            }
        }
        // F0 shows the height rounded to a whole number.
        heigtInput.text = CType.paramsAry.RoomHeight.ToString("F0");
    }

    void SureClick()
    {
        if (!ZFTools.JudgeInput(heigtInput, 10d, 1e+08, MultilingualController.GetLocalizationStringByKey("层高")))
        {
            return;
        }
        // One copy is kept so all the following edits land on the same object that gets sent.
        ChangeType CType1 = CType;
        CType1.paramsAry.roomStyleID = RoomStyleAndType.Instance.FindRStyleCodeByName(styleDrop.captionText.text);

        // A visible custom field means the custom option is chosen: its text becomes the name, the
        // type code becomes 9999, and the field is emptied for the next opening.
        if (CustomField.gameObject.activeSelf)//自定义情况
        {
            CType1.paramsAry.RoomName = CustomField.text;
            CType1.paramsAry.romeTypeCode = 9999;
            CustomField.text = null;
        }
        else
        {
            // The name and type code change only when the caption is a real choice that differs
            // from the current name; empty, "未命名" and "请选择" captions are ignored.
            if (!string.IsNullOrEmpty(functionDrop.captionText.text) && functionDrop.captionText.text != MultilingualController.GetLocalizationStringByKey("未命名") && functionDrop.captionText.text != MultilingualController.GetLocalizationStringByKey("请选择") && CType1.paramsAry.RoomName != functionDrop.captionText.text)
            {
                CType1.paramsAry.RoomName = functionDrop.captionText.text;
                CType1.paramsAry.romeTypeCode = RoomStyleAndType.Instance.FindRTypeCodeByName(functionDrop.captionText.text);
            }
        }
        // The same validated input is written to both height and RoomHeight.
        CType1.paramsAry.height = double.Parse(heigtInput.text);
        CType1.paramsAry.RoomHeight = double.Parse(heigtInput.text);
        CombineMethod("sure_ChangeRoom", CType1);
        movingObj.transform.DOLocalMoveY(-38, 0.3f);//关闭面板
        Close();
    }
    /// <summary>
    /// 给收口接口传值需要拼接一个methodType属性
    /// </summary>
    /// <param name="str">methodType</param>
    /// <param name="ct">ChangeType类型</param>
    void CombineMethod(string str, ChangeType ct)
    {
        // methodType is set on the object passed in, so the caller's ChangeType is changed too.
        ct.methodType = str;
        string json = JsonConvert.SerializeObject(ct);
        CUserInterface.userInterface.fnModify2DWall(json);
    }
}
