/*
 * Drives the hover behaviour and buttons of one product item. Pointer enter shows the Tip panel
 * and, depending on ShowFavBtn and showTestBtn, the favourite and QC test buttons, while hiding
 * the NewTag, MutMat and Logo overlays; pointer exit reverses this. Start hooks the buttons: the
 * favourite button toggles FavrioutState, which asks ZFTools to change the favourite for ID, and
 * the test buttons open a confirmation or rejection panel before sending a pass or fail request to
 * PCController for the record id stored under the child named recordID. The result callbacks show
 * a message and, on success, keep the test buttons from appearing again.
 */
using Unity.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ShowProductTip : MonoBehaviour,  IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// Latches true the first time MutMat is found visible on pointer enter and is never cleared,
    /// because enter hides MutMat and a later activeSelf check could no longer tell that it belongs
    /// to this item.
    /// </summary>
    private bool isMulit=false;
    public bool ShowFavBtn = true;
    public bool showTestBtn = false;
    public bool ShowNewTag = false;//显示new 标签

    public GameObject Tip;
    public Button Fav;
    
    public Button testPassBtn;
    public Button testNotPassBtn;
    public GameObject MutMat;

    private bool favrioutSate = false;


    public bool FavrioutState
    {
        get { return favrioutSate; }
        private set
        {
            // Assigning the current value does nothing, so no duplicate request is sent.
            if (value == favrioutSate) return;
            ZFTools.SetFavrioutState(ID, value, (n) => {
                if (n)
                {
                    if (Fav != null && (Fav.transform).GetComponent<Image>() != null)
                    {
                        (Fav.transform).GetComponent<Image>().sprite = value ? favrioutSprite : unFavrioutSprite;
                    }
                }
                else
                {
                    //不能收藏
                }
            });
            // The backing field takes the new value at once, whether or not the callback later
            // reports success; only the sprite waits for a true result.
            favrioutSate = value;
        }
    }
    /// <summary>
    /// Sets the icon and state directly without calling ZFTools and without the setter's change
    /// check, so no request is sent.
    /// </summary>
    public void SetFavSprite(bool isFav) 
    {
        (Fav.transform).GetComponent<Image>().sprite = isFav ? favrioutSprite : unFavrioutSprite;
        favrioutSate = isFav;
    }
    public Sprite favrioutSprite;
    public Sprite unFavrioutSprite;
    [HideInInspector]
    public int ID;

    public GameObject Logo;
    public GameObject NewTag;
    public void OnPointerEnter(PointerEventData eventData)
    {
        Tip.SetActive(true);
        if (ShowFavBtn)
        {
            Fav.gameObject.SetActive(true);
        }
        if(showTestBtn)
        {
            testPassBtn.gameObject.SetActive(true);
            testNotPassBtn.gameObject.SetActive(true);
        }
        
        if(NewTag != null && NewTag.activeSelf)
        {
            NewTag.SetActive(false);
        }
        if (isMulit)
        {
            MutMat.SetActive(false);
        }
        else
        {
            if (MutMat.activeSelf)
            {
                isMulit = true;
                MutMat.SetActive(false);
            }
        }
        // 提示框展示的时候不展示logo标签
        if (Logo.transform.Find("logo").GetComponent<RawImage>().texture != null)
        {
            Logo.SetActive(false);
        }
       
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // The coroutine is started on this component, not on Tip, so deactivating Tip on the next
        // line does not stop it.
        StartCoroutine(Tip.GetComponent<MouseEnterOrExit>().waitClose());
        Tip.SetActive(false);
        Fav.gameObject.SetActive(false);
        testPassBtn.gameObject.SetActive(false);
        testNotPassBtn.gameObject.SetActive(false);
        // NewTag returns only when ShowNewTag is set, so hiding it on enter is permanent for items
        // without that flag.
        if (ShowNewTag)
        {
            NewTag.gameObject.SetActive(true);
        }

        //MutMat 是代表当前产品是组合或者换色列表
        if (isMulit)
        {
            MutMat.SetActive(true);
        }
        //提示框隐藏的时候 判断 非空代表是 有图片
        if(Logo!= null && Logo.transform.Find("logo") != null && Logo.transform.Find("logo").GetComponent<RawImage>()!= null && Logo.transform.Find("logo").GetComponent<RawImage>().texture != null)
        {
            Logo.SetActive(true);
        }
    }

    public void Start()
    {
        Fav.onClick.AddListener(() => {
            FavrioutState = !FavrioutState;
        });
        
        testPassBtn.onClick.AddListener(() => {
            testPass();
        });
        testNotPassBtn.onClick.AddListener(() => {
            testNotPass();
        });
    }

    private void testPass()
    {
        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定完成检测?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) => {
            if (n)
            {
                // Any exception from the recordID lookup or int.Parse, such as a child name that
                // is not a number, is caught and ignored, so no request is sent.
                try
                {
                    if (transform != null && transform.Find("recordID") != null && transform.Find("recordID").GetChild(0) != null)
                    {
                        // The record id is the name of the first child of the recordID child,
                        // parsed as an int, e.g. a child named 42 sends 42.
                        PCController.pcController.personProductModelQCTestSuccess(int.Parse(transform.Find("recordID").GetChild(0).name), ProductModelQCTestSuccessCallback);
                    }
                }
                catch
                {
                }
            }
            else
            {
                return;
            }
        });
    }

    [HideInInspector]
    public string testFailedStr = "";
    private void testNotPass()
    {
        NotPassCommitPanel.Instance.Open((n, str) =>
        {
            if (n)
            {
                if (transform.Find("recordID") != null && transform.Find("recordID").GetChild(0) != null)
                {
                    // str, the text returned by the panel, is forwarded unchanged alongside the
                    // record id; this parse is not wrapped in try/catch.
                    PCController.pcController.personProductModelQCTestFailed(int.Parse(transform.Find("recordID").GetChild(0).name), str, ProductModelQCTestFailedCallback);
                }
            }
        });
    }

    private void ProductModelQCTestSuccessCallback(bool IsSuccess, ProductModelQCTestSuccessResponseData data)
    {
        // Success needs both IsSuccess and data.IsOperationSuccess; clearing showTestBtn stops
        // OnPointerEnter from showing the test buttons again.
        if (IsSuccess && data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("质检通过成功"), 2.5f);
            if (testPassBtn != null && testPassBtn.gameObject != null)
            {
                testPassBtn.gameObject.SetActive(false);
            }
            if (testNotPassBtn != null && testNotPassBtn.gameObject != null)
            {
                testNotPassBtn.gameObject.SetActive(false);
            }
            showTestBtn = false;
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("质检通过失败,请重新尝试"), 2.5f);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("质检通过失败 : " + data.ErrorMessage);
        }
    }

    private void ProductModelQCTestFailedCallback(bool IsSuccess, ProductModelQCTestFailedResponseData data)
    {
        if (IsSuccess && data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("质检否决成功"), 2.5f);
            testPassBtn.gameObject.SetActive(false);
            testNotPassBtn.gameObject.SetActive(false);
            showTestBtn = false;
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("提交失败,请重新尝试"), 2.5f);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("质检否决失败 : " + data.ErrorMessage);
        }
    }
}
