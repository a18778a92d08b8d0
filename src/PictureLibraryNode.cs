/*
 * Controls one thumbnail in a picture library. The main button reports clicks through CallBack,
 * while selectBtn toggles the State property, which swaps the mask sprite and border and then
 * reports through SelectCallBack. Hovering shows a large-image tip, plus an info button for cloud
 * renders whose ShareMethods light-package entry is above zero. The info button's own hover
 * handlers ask PictureLibraryPanel to show or hide a label for that render. Main images refuse
 * selection and keep their mask hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
/// <summary>
/// 供图片库使用的脚本
/// </summary>
public class PictureLibraryNode : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    /// <summary>
    /// 图片库节点的回调
    /// </summary>
    public Action<GameObject> CallBack;
    /// <summary>
    /// 图片选择的回调
    /// </summary>
    public Action<GameObject, bool> SelectCallBack;
    /// <summary>
    /// 图片索引
    /// </summary>
    public int index;
    /// <summary>
    /// 图片类型 0 户型图 1 效果图 2布置图 3平面布局图
    /// </summary>
    public int type;
    /// <summary>
    /// 图片GUID
    /// </summary>
    public string guid;
    /// <summary>
    /// 云渲染ID
    /// </summary>
    public int cloudRenderID;
    /// <summary>
    /// 云渲染中的房间ID
    /// </summary>
    public string roomgGUid;
    /// <summary>
    /// 云渲染中的方案ID
    /// </summary>
    public string soltionGuid;
    /// <summary>
    /// 加载的文字
    /// </summary>
    public GameObject LoadText;
    /// <summary>
    /// 加载中图标
    /// </summary>
    public GameObject LoadingImage;
    /// <summary>
    /// 加载中服务器图标
    /// </summary>
    public Image loadingServeImage;
    /// <summary>
    /// 加载失败图标
    /// </summary>
    public Sprite DefualtLoadSprite;

    /// <summary>
    /// 显示大图的提示文字
    /// </summary>
    public GameObject ShowBigTip;
    /// <summary>
    /// 边框
    /// </summary>
    public GameObject borderGObj;


    /// <summary>
    /// 图片层级
    /// </summary>
    public GameObject infoBtn;

    public Sprite infoDefImage;
    public Sprite infoSelectedImage;
    /// <summary>
    /// 显示的图片
    /// </summary>
    public Image ImageShow;
    /// <summary>
    /// 选中的遮罩
    /// </summary>
    public Image maskImage;
    /// <summary>
    /// 图片脚本的按钮对象
    /// </summary>
    public Button button;
    /// <summary>
    /// 用于选择的按钮
    /// </summary>
    public Button selectBtn;

   

    /// <summary>
    /// 默认遮罩图片
    /// </summary>
    public Sprite DefualtSprite;
    /// <summary>
    /// 选中遮罩图片
    /// </summary>
    public Sprite selectSprite;
    /// <summary>
    /// 图片本地路径
    /// </summary>
    public string imagePath;

    /// <summary>
    /// 是否为主图
    /// </summary>
    public bool isMainImage;

    /// <summary>
    /// 图片上的文字
    /// </summary>
    public Text ShowType;


    /// <summary>
    /// The backing field defaults to false, and only this class can change it through the private
    /// setter.
    /// </summary>
    private bool  state;
    public bool State
    {
        get
        {
            return state;
        }

        private set
        {
            // Returning when the value is unchanged skips sprite and border updates. As a result,
            // setting false on a fresh node leaves the mask and border exactly as the scene left
            // them.
            if (state == value)
            {
                return;
            }
            state = value;
            if (!value)
            {
                maskImage.sprite = DefualtSprite;
                borderGObj.SetActive(false);
            }
            else
            {
                maskImage.sprite = selectSprite;
                borderGObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 选取图片完成状态，打开删除按钮
    /// </summary>
    public void  SelectImageState(bool flag)
    {
        // Shows or hides the select button and clears any selection. The mask is hidden for the
        // main image and shown for all others.
        selectBtn.gameObject.SetActive(flag);
        State = false;
        maskImage.gameObject.SetActive(!isMainImage);
    }

    private void Start()
    {
        // Listeners are attached in Start, and the callbacks are read at click time, so CallBack
        // and SelectCallBack can be assigned any time before the first click.
        button.onClick.AddListener(() =>
        {
            if (CallBack != null)
            {
                CallBack(gameObject);
            }
        });
        selectBtn.onClick.AddListener(() =>
        {
            if (isMainImage)
            {
                // Returning here leaves State untouched, so SelectCallBack never fires for the
                // main image.
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("主图无法选择"),1f);
                return;
            }
             State = !State;
            if (SelectCallBack != null)
            {
                SelectCallBack(gameObject, State);
            }
        });
        // 初始化选中状态
        SelectImageState( false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The tip appears only when the image is not loading and the select button is hidden, so
        // it never shows during selection mode.
        if(LoadingImage.activeSelf==false && selectBtn.gameObject.activeSelf == false)
        {
            ShowBigTip.SetActive(true);
            // ContainsKey is checked first so the indexer cannot throw for a render ID with no
            // entry. An entry of 0 or less keeps the info button hidden.
            if (ShareMethods.shareMethods.renderedImageLightPackageDic.ContainsKey(cloudRenderID) && ShareMethods.shareMethods.renderedImageLightPackageDic[cloudRenderID] > 0)
            {
                infoBtn.SetActive(true);
            }
        }    
    }

    /// <summary>
    /// ShowBigTip must carry a ButtonFadeAnimiEvent component, or GetComponent returns null and
    /// this handler throws before the info button is hidden.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        //隐藏按钮和提示框
        ShowBigTip.GetComponent<ButtonFadeAnimiEvent>().CloseWithAnmi();
        infoBtn.SetActive(false);
    }
    
    /// <summary>
    /// Swaps in the selected info sprite and passes true, the info button and this node's
    /// cloudRenderID to PictureLibraryPanel. infoOnPointerExit mirrors this with the default sprite
    /// and false.
    /// </summary>
    public void infoOnPointerEnter()
    {
        infoBtn.GetComponent<Image>().sprite = infoSelectedImage;
        UIBaseManger.GetWindow<PictureLibraryPanel>().showOrHiddenLightPackageInfoLabel(true, infoBtn, cloudRenderID);
    }

    public void infoOnPointerExit()
    {
        infoBtn.GetComponent<Image>().sprite = infoDefImage;
        UIBaseManger.GetWindow<PictureLibraryPanel>().showOrHiddenLightPackageInfoLabel(false, infoBtn, cloudRenderID);
    }

}
