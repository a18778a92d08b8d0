using UnityEngine.UI;

/// <summary>
/// Phone form of DrawWayPanel: how to start the plan. Free drawing opens the house-shape choice
/// (MobileSelectHouseType), search opens the community search (MobileSearchTypePanel), tracing
/// asks the host for an image (CSencesController.OpenFacimileWithPath follows), and closing goes
/// back to the host's view.
/// </summary>
public class MobileDrawWay : MobileUIBase
{
    public Button closeBtn;
    public Button freeBtn;
    public Button searchBtn;
    public Button FasBtn;

    public override void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(() =>
            {
                Close();
                PCController.isNewBuildBtnClick = false;
                PCController.isDesignBtnClick = false;
                PCController.saveStatus = 0;
                PCController.backExitDesign = true;
                CUserInterface.fnBackToIosView();
            });
        }
        if (freeBtn != null)
        {
            freeBtn.onClick.AddListener(() =>
            {
                MobileUIManager.GetWindow<MobileSelectHouseType>().Open();
                Close();
            });
        }
        if (searchBtn != null)
        {
            searchBtn.onClick.AddListener(() =>
            {
                if (ZFTools.IsConnectInternet())
                {
                    MobileUIManager.GetWindow<MobileSearchTypePanel>().Open();
                    Close();
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("请检查网络"));
                }
            });
        }
        if (FasBtn != null)
        {
            FasBtn.onClick.AddListener(() =>
            {
                PCController.backExitDesign = false;
                CSencesController.Instance.fnClickHomePageLevel();
            });
        }
    }
}
