/*
 * Edits a 2D wall from a popup whose JsonValue is a serialized ChangeType. Every action
 * deserializes a fresh copy through CType, sets a method name, and sends it as JSON to
 * CUserInterface.userInterface.fnModify2DWall. The shown thickness lives in the slider and the
 * input. It is stored as shown/20, and UndoRedoValue carries the opened Thickness/10 on the same
 * scale. For example, an opened Thickness of 120 is shown as 240, and its undo value is 12, which
 * equals 240/20.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class Click2dWallpanel : UIBase
{
    public Button closeBtn;
    public Button delBtn;
    public Button splitBtn;
    public Text text;

    public MySlider thicknessSlider;
    public InputField thicknessInput;

    public Button thickness100Btn;
    public Button thickness240Btn;

    public Button thickness100LineBtn;
    public Button thickness240LineBtn;

    private Color textUnSelectColor = new Color(0.6f, 0.6f, 0.6f);
    private Color textSelectColor = new Color(0.4f, 0.4f, 0.4f);

    private Color lineUnSelectColor = new Color(0.88235295f, 0.88235295f, 0.88235295f);
    private Color lineSelectColor = new Color(0.2f, 0.2f, 0.2f);

    //记录滑动条拖动前的宽度
    private double BeginDragThickness = 0;

    private double beginSliderValue = 0;
    public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener(() => { Close(); });
        splitBtn.onClick.AddListener(() =>
        {
            // The copy is taken before validation. Because CType deserializes anew each time,
            // changes to it never alter JsonValue.
            var changetype = CType;
            if (!ZFTools.JudgeInput(thicknessInput, 10, 1000, MultilingualController.GetLocalizationStringByKey("厚度")))
                return;
            double thick = 0;
            double.TryParse(thicknessInput.text, out thick);
            // The shown thickness is divided by 20 when stored; the wall's click sends the stored
            // value times 10, which Open shows times 2, so an input of 240 is shown again as 240.
            changetype.paramsAry.Thickness = thick / 20;
            CombineMethod("separate_WallAndPoint", changetype);
            Close();
        });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete_WallAndPoint", CType);
            Close();
        });

        thickness100Btn.onClick.AddListener(() =>
        {
            changeThickness(100);
        });

        thickness100LineBtn.onClick.AddListener(() =>
        {
            changeThickness(100);
        });

        thickness240Btn.onClick.AddListener(() =>
        {
            changeThickness(240);
        });

        thickness240LineBtn.onClick.AddListener(() =>
        {
            changeThickness(240);
        });

        thicknessSlider.onValueChanged.AddListener((float a) =>
        {
            thicknessInput.text = thicknessSlider.value.ToString();
            // Open sets isOpen just before it seeds the slider, so the first change after Open
            // only clears the flag. Later changes, including each step of a drag, send
            // sure_WallAndPoint with an undo value of 0 and update the 240 button colours.
            if (!isOpen)
            {
                var changetype = CType;
                double thick = 0;
                double.TryParse(thicknessInput.text, out thick);
                changetype.paramsAry.Thickness = thick / 20;
                changetype.paramsAry.UndoRedoValue = 0;
                CombineMethod("sure_WallAndPoint", changetype);
                changeBtnColorByThickness(thick);
            }
            else
            {
                isOpen = false;
            }
        });

        thicknessSlider.beiginDrag = OnSliderBeginDrag;
        thicknessSlider.endDrag = OnSliderEndDrag;

        thicknessInput.onEndEdit.AddListener((a) =>
        {
            if (!ZFTools.JudgeInput(thicknessInput, 10, 1000, MultilingualController.GetLocalizationStringByKey("厚度")))
                return;
            double thick = 0;
            double.TryParse(thicknessInput.text, out thick);
            // Setting the slider fires its listener, which rewrites the input from the slider and
            // sends once without an undo value. The command below then sends again with the opened
            // thickness as the undo value.
            thicknessSlider.value = (float)thick;
            var changetype = CType;
            changetype.paramsAry.UndoRedoValue = changetype.paramsAry.Thickness / 10;
            changetype.paramsAry.Thickness = thick / 20;

            CombineMethod("sure_WallAndPoint", changetype);
        });
    }

    /// <summary>
    /// Records the opened thickness on the undo scale, so the end of the drag can send one command
    /// that carries the value from before the drag.
    /// </summary>
    public void OnSliderBeginDrag()
    {
        BeginDragThickness = CType.paramsAry.Thickness / 10;
    }

    public void OnSliderEndDrag()
    {
        var changetype = CType;
        double thick = 0;
        double.TryParse(thicknessInput.text, out thick);
        changetype.paramsAry.Thickness = thick / 20;
        changetype.paramsAry.UndoRedoValue = BeginDragThickness;
        CombineMethod("sure_WallAndPoint", changetype);
        changeBtnColorByThickness(thick);
    }


    private void changeThickness(int thicknessNum)
    {
        // This also fires the slider listener. The second send carries the undo value.
        thicknessSlider.value = thicknessNum;
        double num = thicknessNum;
        var changetype = CType;
        changetype.paramsAry.UndoRedoValue = changetype.paramsAry.Thickness / 10;
        changetype.paramsAry.Thickness = num / 20;

        CombineMethod("sure_WallAndPoint", changetype);
    }

    private void changeBtnColorByThickness(double thicknessNum)
    {
        // Only the 240 button changes colour: below 240 it shows the unselected colours, and from
        // 240 up it shows the selected ones.
        if (thicknessNum < 240)
        {
            thickness240Btn.GetComponent<Text>().color = textUnSelectColor;
            thickness240LineBtn.GetComponent<Image>().color = lineUnSelectColor;
        }
        else
        {
            thickness240Btn.GetComponent<Text>().color = textSelectColor;
            thickness240LineBtn.GetComponent<Image>().color = lineSelectColor;
        }
    }

    /// <summary>
    /// These form a second begin/confirm pair that works like the drag handlers. beginSliderValue
    /// is cleared after each confirm.
    /// </summary>
    public void SliderBegin()
    {
        beginSliderValue = CType.paramsAry.Thickness / 10;
    }

    public void SliderExitConfirm()
    {
        thicknessInput.text = thicknessSlider.value.ToString();
        var changetype = CType;
        changetype.paramsAry.Thickness = double.Parse(thicknessInput.text) / 20;
        changetype.paramsAry.UndoRedoValue = beginSliderValue;

        CombineMethod("sure_WallAndPoint", changetype);

        beginSliderValue = 0;
    }

    private bool isOpen = false;
    public override void Open(string str)
    {
        base.Open(str);
        UIBaseManger.AddPop(this);
        isOpen = true;
        thicknessInput.text = ((int)(CType.paramsAry.Thickness * 2)).ToString();
        thicknessSlider.value = (float)(CType.paramsAry.Thickness) * 2;
        changeBtnColorByThickness(thicknessSlider.value);
    }

    public override void Close()
    {
        base.Close();
        isOpen = false;
    }

    private void CombineMethod(string str, ChangeType ct)
    {
        ct.methodType = str;
        string temp = JsonConvert.SerializeObject(ct);
        CUserInterface.userInterface.fnModify2DWall(temp);
    }

    private ChangeType CType
    {
        // Each read deserializes JsonValue again, so Thickness here is always the value the panel
        // was opened with, not the last one sent.
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(base.JsonValue);
        }
    }
}
