/*
 * Wires the click handlers of the bottom-right menu shown in 3D mode. Most handlers first collapse
 * the menu by clearing MenuTog, then open a window or call into CUserInterface. Start registers
 * all handlers once. Update collapses the menu on any left click outside UI elements while this
 * object is active. RightBottomPanel switches this object on and off, and it reads
 * ShoppingOrderBtn, shareHouseBtn and moveYEvent to hide buttons and set the slide distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightBottom3DPanel : MonoBehaviour
{
    public Button renderBtn;//渲染
    public Button GeneratePanoBtn;//全景图
    public Button captureBtn;//截图
    public Button libraryBtn;//图纸库
    public Button CADBtn;//CAD文件
    public Button saveBtn;//保存
    public Button quotaionBtn;//报价
    public Button ShoppingOrderBtn; //采购订单
    public Button shareHouseBtn;//分享作品

    public Toggle MenuTog;

    /// <summary>
    /// RightBottomPanel.SetButton sets its moveY from the number of active children of this panel.
    /// </summary>
    public UiappearAnmiEvent moveYEvent;

    private void Start()
    {
        renderBtn.onClick.AddListener(() =>//渲染
        {
            MenuTog.isOn = false;
            // Rendering needs a network connection and either VIP status or the YeZhu identity.
            // Without VIP it opens the VIP request panel; without a network it shows a tip for 2.5
            // seconds.
            if (ZFTools.IsConnectInternet())
            {
                if (ZFTools.IsVip||ZFTools.PersonIdentity==CustomerIdentity.YeZhu)
                {
                    UIBaseManger.GetWindow<RenderImagePanel>().Open("Normal");//不开Pro渲染了,所以此处还是开普通渲染窗口 
                }
                else
                {
                    VipRequestPanel.Instance.Open();
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有检查到网络，请检查网络"), 2.5f);
            }

        });

        GeneratePanoBtn.onClick.AddListener(() =>//全景图
        {
            MenuTog.isOn = false; 
            UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>().Open("");
        });

        captureBtn.onClick.AddListener(() =>//截图
        {
            // Unlike the other handlers, capture does not clear MenuTog; it only hides alerts
            // before requesting the capture.
            ZFTools.HideAlert();
            CUserInterface.userInterface.fnProCaptureEffectPicture("");
        });

        libraryBtn.onClick.AddListener(() =>//图纸库
        {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");//打开作品库
        });

        CADBtn.onClick.AddListener(() =>//CAD文件
        {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<CADCommitAndDownloadPanel>().OpenWithType(null);
        });

        saveBtn.onClick.AddListener(() =>//保存
        {
            MenuTog.isOn = false;
            // saveStatus is set to 1 before the save request goes out through
            // fnModifySaveDataBase.
            PCController.saveStatus = 1;
            SaveDataBaseDto sdbd = new SaveDataBaseDto(1, 1);
            CUserInterface.userInterface.fnModifySaveDataBase(sdbd.toJsonStr());
        });

        quotaionBtn.onClick.AddListener(() =>//报价
        {
            MenuTog.isOn = false;
            CUserInterface.userInterface.fnGetPrintData();
        });
        ShoppingOrderBtn.onClick.AddListener(() =>//ShoppingOrder
        {
            MenuTog.isOn = false;
            QuotationOrderPanel.Instance.Open();
        });
        shareHouseBtn.onClick.AddListener(() =>//分享作品
        {
            // Sharing is refused while ClickPhotoPanel still holds render task IDs. The check runs
            // before MenuTog is cleared, so a refused click leaves the menu as it was.
            if (ClickPhotoPanel.Instance.renderTaskIDs.Count > 0)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("正在渲染中,请渲染完成后再分享."), 2.5f);
                return;
            }
            MenuTog.isOn = false;
            // The loading indicator is shown before the save coroutine starts. The coroutine runs
            // on this MonoBehaviour, so deactivating this GameObject stops it.
            CUserInterface.fnSetLoading("1");
            StartCoroutine(DrawRoomScript.drawRoomScript.saveAsNewHouse());
        });
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (gameObject.activeSelf)
            {
                // IsPointerOverGameObject is true over any UI element, so clicks on the menu's own
                // buttons do not collapse it, while clicks in the scene do.
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    MenuTog.isOn = false;
                }
            }
        }
    }
}
