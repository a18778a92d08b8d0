using UnityEngine.UI;

/// <summary>
/// Phone tracing screen, shown once the image to trace is loaded (CSencesController
/// .OpenFacimileWithPath). Its close button hides the tracing tip with it.
/// </summary>
public class MobileFacsimilePanel : MobileUIBase
{
    public Button closeBtn;

    public override void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(Close);
        }
    }

    public override void Close()
    {
        MobileTipPanel tip = MobileUIManager.GetWindow<MobileTipPanel>();
        if (tip != null && tip.FascimileTip != null)
        {
            tip.FascimileTip.SetActive(false);
        }
        base.Close();
    }
}
