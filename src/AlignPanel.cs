using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar of the furniture-align mode, built like CombinePanel: TopOpratePanel turns the mode on
/// (fnOpenOrCloseSetAlign("0")) and opens this panel; the furniture is picked in the plan, an
/// alignment button chooses how it is lined up (fnSetAlign), "complete" lines it up, "cancel"
/// turns the mode off ("1") and closes.
/// </summary>
public class AlignPanel : UIBase
{
    public Button completBtn;
    public Button desBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button topBtn;
    public Button bottomBtn;
    public Button horizontalBtn;
    public Button verticalBtn;

    public override void Init()
    {
        if (completBtn != null)
        {
            completBtn.onClick.AddListener(() =>
            {
                CSencesController.Instance.fnSetAlignOK();
                Close();
            });
        }
        if (desBtn != null)
        {
            desBtn.onClick.AddListener(() =>
            {
                CSencesController.Instance.fnOpenOrCloseSetAlign("1");
                Close();
            });
        }
        AlignButton(leftBtn, "left");
        AlignButton(rightBtn, "right");
        AlignButton(topBtn, "top");
        AlignButton(bottomBtn, "bottom");
        AlignButton(horizontalBtn, "horizontal");
        AlignButton(verticalBtn, "vertical");
    }

    /// <summary>The button chooses its alignment (SetAlignType.alignType).</summary>
    void AlignButton(Button button, string alignType)
    {
        if (button != null)
        {
            button.onClick.AddListener(() =>
            {
                CSencesController.Instance.fnSetAlign(JsonConvert.SerializeObject(new SetAlignType { alignType = alignType }));
            });
        }
    }

    /// <summary>Closes the open panel and the camera-scale panel first, so the align bar shows alone.</summary>
    public override void Open(string str)
    {
        UIBaseManger.CloseOpenPane();
        UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
        base.Open(str);
    }

    /// <summary>Reopens the manager's main view before closing.</summary>
    public override void Close()
    {
        UIBaseManger.Instance.Open();
        base.Close();
    }
}
