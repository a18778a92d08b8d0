using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirmation bar of the furniture-align mode, built like CombinePanel: TopOpratePanel turns
/// the mode on (fnOpenOrCloseSetAlign("0")) and opens this panel; "complete" applies the
/// alignment, "cancel" turns the mode off ("1") and closes.
/// </summary>
public class AlignPanel : UIBase
{
    public Button completBtn;
    public Button desBtn;

    public override void Init()
    {
        if (completBtn != null)
        {
            completBtn.onClick.AddListener(() =>
            {
                CSencesController.Instance.fnSetAlignOK();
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
