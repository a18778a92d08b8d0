using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up for a double-clicked surround-chair group (a group of type 2), built like
/// ClickFurnitureGroupPanel: its buttons send the group commands to the design engine
/// (fnModifyProduce2D/3D with a ChangeType whose methodType ends in _2DProduct or _3DProduct),
/// or ask to split the group. Is3D is set before Open.
/// </summary>
public class PutChairGroupPanel : UIBase
{
    public Button closeBtn;
    public Button delBtn;
    public Button copyBtn;
    public Button mirrorBtn;
    /// <summary>Splits the group (the host asks to confirm).</summary>
    public Button UndoGroupBtn;

    /// <summary>Whether the group was double-clicked in the 3D view.</summary>
    public bool Is3D { get; set; }

    /// <summary>Mirror state, as an index into MirrorEnum.</summary>
    public int EnumIndex { get; private set; }

    const string exterion = "_3DProduct";
    const string exterion2d = "_2DProduct";

    public override void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(Close);
        }
        if (delBtn != null)
        {
            delBtn.onClick.AddListener(() =>
            {
                CombineMethod("delete", new ChangeType());
                Close();
            });
        }
        if (copyBtn != null)
        {
            copyBtn.onClick.AddListener(() => CombineMethod("copy", new ChangeType()));
        }
        if (mirrorBtn != null)
        {
            mirrorBtn.onClick.AddListener(() =>
            {
                EnumIndex++;
                string tempMirrorEnum = ((MirrorEnum)(EnumIndex % 4)).ToString();
                ChangeType changeType = new ChangeType();
                changeType.paramsAry.MirrorValue = tempMirrorEnum.Substring(1, tempMirrorEnum.Length - 1);
                CombineMethod("mirror", changeType);
            });
        }
        if (UndoGroupBtn != null)
        {
            UndoGroupBtn.onClick.AddListener(() =>
            {
                CSencesController.Instance.fnSplitGroupAlert();
                Close();
            });
        }
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        EnumIndex = 0;
        DoubleClickProduct dcp = string.IsNullOrEmpty(str) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<DoubleClickProduct>(str);
        if (dcp != null && dcp.RoomProduct != null && !string.IsNullOrEmpty(dcp.RoomProduct.FlipStatus))
        {
            // FlipStatus names a MirrorEnum value after its "a" prefix.
            object parsed;
            try
            {
                parsed = System.Enum.Parse(typeof(MirrorEnum), "a" + dcp.RoomProduct.FlipStatus);
                EnumIndex = (int)parsed;
            }
            catch (System.ArgumentException)
            {
                EnumIndex = 0;
            }
        }
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = string.Format("{0}{1}", method, Is3D ? exterion : exterion2d);
        string temp = Newtonsoft.Json.JsonConvert.SerializeObject(ctype);
        if (Is3D)
        {
            CUserInterface.userInterface.fnModifyProduce3D(temp);
        }
        else
        {
            CUserInterface.userInterface.fnModifyProduce2D(temp);
        }
    }
}
