/*
 * Panel shown while drawing by hand. Its close button asks through GlobalAlterPanel whether to go
 * back, and a false answer cancels the drawing through CSencesController, reopens the left menu
 * and top panel, shows the bottom-right panel and closes this one.
 */
using UnityEngine.UI;

public class ClickShowBoDaXianPanel : UIBase
{
    public Button closeBtn;

    public UnityEngine.GameObject tipGObj;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("返回之后您未完成的波打线就会删除"),
                            MultilingualController.GetLocalizationStringByKey("返回"), MultilingualController.GetLocalizationStringByKey("继续绘制"),
                            "", CallBack, false);
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Rebuilds the tip layout at once so its size matches its content when the panel opens.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(tipGObj.transform.GetComponent<UnityEngine.RectTransform>());
    }


    private void CallBack(bool state)
    {
        if (!state)
        {
            CSencesController.Instance.fnCancelHandBoDaXian();
            UIBaseManger.GetWindow<LeftMenuManger>().Open("");
            UIBaseManger.GetWindow<TopOpratePanel>().Open("");
            UIBaseManger.GetWindow<RightBottomPanel>().gameObject.SetActive(true);
            Close();
        }
    }
}
