/*
 * Shows one persistent popup that explains why an action is not allowed and offers an upgrade
 * path. The Instance getter builds the popup from a Resources prefab on first use and keeps it
 * across scene loads. Open hides every content block, shows the main panel and enables the block
 * chosen by AlertType. Close animates the panel and form out and resets state. The confirm button
 * hands off to VipRequestPanel, and OpenOnlyForm opens an enquiry page in the system browser.
 */
using Newtonsoft.Json;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZXing;
using ZXing.Common;

/// <summary>
/// 无权限提示框
/// </summary>
public class NoPermissionPanel : MonoBehaviour
{
    private static NoPermissionPanel instance;
    public static NoPermissionPanel Instance
    {
        get
        {
            // Unity's null check also treats a destroyed panel as null, so a fresh copy is loaded
            // from the prefab.
            if (instance == null)
            {
                instance = GameObject.Instantiate(Resources.Load<GameObject>("PC/3D/NoPermissionPanel")).GetComponent<NoPermissionPanel>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    //关闭按钮
    public Button closeBtn;
    //确认按钮
    public Button SureBtn;
    //主界面
    public GameObject MainPanel;
    //询价表单
    public GameObject FormPanel;
    //关闭询价表单
    public Button CloseFormBtn;

    public GameObject SolutionFullContent;//项目已满提示
    public GameObject TimeOutContent;//授权码过期
    public GameObject AddLicenceContent;//未找到当前工厂授权码
    public GameObject UnUseContent;//无权限使用体验店
    public GameObject FullRoomContent;//房间已满
    public GameObject Loadimage;//菊花动画

    public Text SetText;
    public Text TitleText;

    /// <summary>
    /// Decides what the form's close button does: true closes the whole panel, while false only
    /// slides the form away. Open and Close both reset it to false.
    /// </summary>
    private bool OnlyShowForm = false;

    public void Awake()
    {
        closeBtn.onClick.AddListener(() => { Close(); }); 
        SureBtn.onClick.AddListener(() => { Close(); VipRequestPanel.Instance.Open(); }); 
        CloseFormBtn.onClick.AddListener(() => {
            // The button does nothing while the form is hidden.
            if (FormPanel.activeSelf)
            {
                if (OnlyShowForm)
                {
                    Close();
                }
                else
                    FormPanel.GetComponent<PanelMoveYEvent>().CloseWithAnmi();
            }
        }); 
    }

    /// <summary>
    /// 打开
    /// </summary>
    /// <param name="AlertType"></param>
    public void Open(int AlertType = 0)
    {
        OnlyShowForm = false;
        //不可见所有内容
        if (TimeOutContent != null && TimeOutContent.gameObject != null) { TimeOutContent.gameObject.SetActive(false); }
        if (SolutionFullContent != null && SolutionFullContent.gameObject != null) { SolutionFullContent.gameObject.SetActive(false); }
        if (AddLicenceContent != null && AddLicenceContent.gameObject != null) { AddLicenceContent.gameObject.SetActive(false); }
        if (UnUseContent != null && UnUseContent.gameObject != null) { UnUseContent.gameObject.SetActive(false); }
        if (FullRoomContent != null && FullRoomContent.gameObject != null) { FullRoomContent.gameObject.SetActive(false); }

        if (MainPanel != null) { MainPanel.SetActive(true); }
        if (this != null && this.gameObject != null) this.gameObject.SetActive(true);

        // Values outside 0 to 4 leave every block hidden and the title unchanged, so only the main
        // panel shows.
        switch (AlertType)
        {
            case 0://全屋方案已满
                if (SolutionFullContent != null && SolutionFullContent.gameObject != null) { SolutionFullContent.gameObject.SetActive(true); }
                // The limit in the message depends on identity: a YeZhu user sees 10 and everyone
                // else sees 1.
                int MaxCount = ZFTools.PersonIdentity == CustomerIdentity.YeZhu ? 10 : 1;
                if (SetText != null)
                {
                    SetText.text = MultilingualController.GetLocalizationStringByKey("当前为免费版，最多支持") + " "+ MaxCount + " "+ MultilingualController.GetLocalizationStringByKey("个项目");
                }
                if (TitleText != null) { TitleText.text = MultilingualController.GetLocalizationStringByKey("升级扩容"); }
                break;
            case 1://授权码已过期提示
                if (TimeOutContent != null && TimeOutContent.gameObject != null) { TimeOutContent.gameObject.SetActive(true); }
                if (TitleText != null) { TitleText.text = MultilingualController.GetLocalizationStringByKey("升级扩容"); }
                break;
            case 2:
                if (AddLicenceContent != null && AddLicenceContent.gameObject != null) { AddLicenceContent.gameObject.SetActive(true); }
                if (TitleText != null) { TitleText.text = MultilingualController.GetLocalizationStringByKey("添加工厂授权码"); }
                break;
            case 3://无权限使用体验店
                if (UnUseContent != null && UnUseContent.gameObject != null) { UnUseContent.gameObject.SetActive(true); }
                if (TitleText != null) { TitleText.text = MultilingualController.GetLocalizationStringByKey("会员专享"); }
                break;
            case 4://房间已满
                if (FullRoomContent != null && FullRoomContent.gameObject != null) { FullRoomContent.gameObject.SetActive(true); }
                if (TitleText != null) { TitleText.text = MultilingualController.GetLocalizationStringByKey("房间已满"); }
                break;
        }
        
    }
    public void OpenOnlyForm()
    {
        Close();
        try
        {
            // The customer ID is appended as a query parameter to the enquiry page under OrderUrl.
            // If Process.Start throws, a localized tip is shown for one second instead.
            Process.Start(UnityToService.unityToService.OrderUrl + "/pagehtml/enquiryform.aspx?customerID=" + ZFTools.GetCustomerID().ToString());
        }
        catch (System.Exception)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请重试"), 1.0f);
        }
    }
    public void Close()
    {
        // Unlike Open, Close does no null checks. It needs the UiappearAnmiEvent component on this
        // object, an assigned MainPanel, and a PanelMoveYEvent on FormPanel.
        this.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        MainPanel.SetActive(false);
        FormPanel.GetComponent<PanelMoveYEvent>().CloseWithAnmi();
        OnlyShowForm = false;
        if (Loadimage != null && Loadimage.activeSelf) { Loadimage.SetActive(false); }
    }
}
