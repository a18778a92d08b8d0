/*
 * Shows a product thumbnail that follows the mouse while the user drags a product from a catalogue
 * or a favourites group into the 2D plan or the 3D scene. ShowItem loads the product's identity
 * and sprite and arms the drag. After that, either Update or the EventSystem drag callbacks move
 * the image and forward its positions to CUserInterface, picking the 2D or 3D calls from
 * ShareMethods.is3D. On release, OnEndDrag either reports the drop or hides the image, and
 * DragEndHide or Hide reset the state. Orbit rotation of the 3D camera is turned off while a drag
 * runs and turned back on at its end or on cancel.
 */
using System;
using System.Collections.Generic;
using LantaviaUnityData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DragImage : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// 产品Id
    /// </summary>
    private int m_Id;

    /// <summary>
    /// 类别ID
    /// </summary>
    private int m_CategoryID;

    /// <summary>
    /// 类别tag
    /// </summary>
    private string m_categoryTag;

    /// <summary>
    /// 收藏夹groupGuid
    /// </summary>
    private string guid;
    /// <summary>
    /// 拖拽结束后调用
    /// </summary>
    public Action<int> OnDragEnd;

    /// <summary>
    /// CanvasGroup on dragimage. Its blocksRaycasts is off during a drag, so raycasts at the
    /// pointer reach what lies under the image, and it is turned back on when the drag ends.
    /// </summary>
    private CanvasGroup group;

    /// <summary>
    /// Assigned in Awake so other scripts can reach this overlay; if several instances exist, the
    /// last one to wake wins.
    /// </summary>
    public static DragImage Instance;
    /// <summary>
    /// Reports activeSelf of this component's own GameObject, not of dragimage, which Hide toggles.
    /// </summary>
    public bool IsClcikHide
    {
        get { return gameObject.activeSelf; }
    }

    public GameObject dragimage;              // 拖动图片
    public Button buyBtn;                     // 购买按钮
    public Button cancelBtn;                     // 取消按钮
    public Text alertText;          // 提示文字
    public GameObject alertGObj;        // 弹出框Gobj
    public GameObject alertArrowGObj;        // 弹出框箭头Gobj


    /// <summary>
    /// Copied from ShowItem's state argument; while true, Update makes the image follow the mouse
    /// without needing EventSystem drag events.
    /// </summary>
    bool beginDrag;

    /// <summary>
    /// Stops Update from following the mouse. It is set by Update on release or by End, and cleared
    /// by ShowItem, OnBeginDrag and Hide.
    /// </summary>
    bool endDrag;

    /// <summary>
    /// Copied from buyBtnState. When true the image is full colour, the buy button is hidden, and
    /// the drag is forwarded to CUserInterface; when false, a release only hides the image.
    /// </summary>
    private bool canShow;

    // image组件
    Image image;

    void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        // dragimage must carry both an Image and a CanvasGroup. ShowItem and OnBeginDrag use these
        // fields, so they fail if called before Start.
        image = dragimage.GetComponent<Image>();
        group = dragimage.GetComponent<CanvasGroup>();
        buyBtn.onClick.AddListener(() =>
        {
            ZFTools.HideMarkLine();
            VipRequestPanel.Instance.Open();
            Hide();
        });
        // Cancel restores orbit rotation and the camera controls in 3D, hides the image and clears
        // the drag status of DrawRoomScript.
        cancelBtn.onClick.AddListener(() =>
        {
            if (ShareMethods.is3D)
            {
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
                //开启3Dcamera的拖拽等操作
                ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);

            }

            Hide();
            DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
        });

    }

    /// <summary>
    /// 显示右下角取消按钮
    /// </summary>
    /// <param name="display"></param>
    public void changeCancelBtn(bool display)
    {
        // A visible cancel button selects the "drag it to a surface" hint; a hidden one selects
        // the release hint.
        cancelBtn.gameObject.SetActive(display);
        changeAlertTextByCategoryTag(!display);
    }
    /// <summary>
    /// 产品拖拽方法
    /// </summary>
    /// <param name="id"></param>
    /// <param name="sprite"></param>
    /// <param name="state"></param>
    /// <param name="buyBtnState"></param>
    /// <param name="guid"></param>
    /// <param name="CategoryID"></param>
    /// <param name="categoryTag"></param>
    public void ShowItem(int id, Sprite sprite, bool state, bool buyBtnState, string guid, int CategoryID, string categoryTag)
    {
        m_Id = id;
        this.guid = guid;
        m_CategoryID = CategoryID;
        m_categoryTag = categoryTag;
        dragimage.SetActive(true);
        image.sprite = sprite;
        // Moves the overlay to the end of its parent's children so it draws above its siblings.
        transform.SetAsLastSibling();
        beginDrag = state;
        canShow = buyBtnState;
        // An unusable product is drawn in an equal-RGB grey tint.
        image.color = canShow ? new Color(1f, 1f, 1f, 1f) : new Color(0.56078434f, 0.56078434f, 0.56078434f, 1f);
        buyBtn.gameObject.SetActive(!buyBtnState);
        endDrag = false;
        // A new drag always starts with the placement hint for the product's surface.
        changeAlertTextByCategoryTag(false);
    }



    /// <summary>
    /// 根据cateGoryTag和是否可拖拽显示文案
    /// </summary>
    /// <param name="canUse"></param>
    private void changeAlertTextByCategoryTag(bool canUse)
    {
        if (canUse)
        {
            alertText.text = MultilingualController.GetLocalizationStringByKey("可以松手了");
            // In 3D, for the four listed category ids, the release hint changes to the
            // apply-to-all-walls key when DragProductToU3D has no current hit object and
            // lastoverList holds more than one entry.
            if (ShareMethods.is3D && (m_CategoryID == 2340 || m_CategoryID == 2345 || m_CategoryID == 7393 || m_CategoryID == 7392) && DragProductToU3D.dragProductToU3D.curHitObj == null && DragProductToU3D.dragProductToU3D.lastoverList.Count > 1)
            {
                alertText.text = MultilingualController.GetLocalizationStringByKey("松手应用到所有墙面");
            }

        }
        else
        {
            // The tag picks the target surface: "wallparent" or "wall" means a wall, "celling"
            // means the ceiling, and any other tag, null included, means the floor.
            if (m_categoryTag == "wallparent" || m_categoryTag == "wall")
            {
                alertText.text = MultilingualController.GetLocalizationStringByKey("请把它拖动到墙面");

            }
            else if (m_categoryTag == "wall")
            {
                alertText.text = MultilingualController.GetLocalizationStringByKey("请把它拖动到墙面");

            }
            else if (m_categoryTag == "celling")
            {
                alertText.text = MultilingualController.GetLocalizationStringByKey("请把它拖动到房顶");
            }
            else
            {
                alertText.text = MultilingualController.GetLocalizationStringByKey("请把它拖动到地面");
            }

        }
    }

    public void changeSpritePosition(Vector2 v2)
    {
        transform.position = v2;
    }
    /// <summary>
    /// Passing true stops Update from following the mouse; passing false lets it follow again,
    /// provided beginDrag is set.
    /// </summary>
    public void End(bool flag)
    {
        endDrag = flag;
    }

    // 拖动中
    void Update()
    {
        // After ShowItem with state true, the image tracks the mouse every frame. Once the left
        // button is no longer held, endDrag is set first so this fires once, and OnEndDrag
        // receives null, which skips its overlap check.
        if (beginDrag && !endDrag)
        {
            transform.position = Input.mousePosition;
            // 用户松开鼠标后
            if (!Input.GetMouseButton(0))
            {
                endDrag = true;
                OnEndDrag(null);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ShareMethods.is3D)
        {
            //禁止3D视角旋转
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }

        transform.SetAsLastSibling();
        group.blocksRaycasts = false;
        if (canShow)
        {
            if (!ShareMethods.is3D)
            {
                // Sends the favourites guid when one is set, otherwise the id, for example "42"
                // for id 42 with an empty guid.
                CUserInterface.userInterface.fnDragProduce2DStart(!string.IsNullOrEmpty(guid) ? guid : m_Id.ToString());
            }
            else
            {
                CUserInterface.userInterface.fnDragProduce3DStart(!string.IsNullOrEmpty(guid) ? guid : m_Id.ToString());
            }
        }
        // Clears endDrag so that Update follows the mouse again if beginDrag is set.
        endDrag = false;

        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
    }
    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
        // Parts are joined with underscores. Id 42 at mouse (100, 200) gives "42_100_200";
        // favourites use the guid in place of the id; a 3D move sends only "100_200".
        string jsonString = string.Format("{0}_{1}_{2}", m_Id, Input.mousePosition.x, Input.mousePosition.y);
        string jsonStringX = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
        string jsonStringCollectionProduct = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);
        if (canShow)
        {
            if (!ShareMethods.is3D)
            {
                CUserInterface.userInterface.fnMoveingProduce2D(!string.IsNullOrEmpty(guid) ? jsonStringCollectionProduct : jsonString);
            }
            else
            {
                CUserInterface.userInterface.fnMoveingProduce3D(jsonStringX);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        string jsonString = string.Format("{0}_{1}_{2}", m_Id, Input.mousePosition.x, Input.mousePosition.y);
        string jsonStringCollectionproduct = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);
        // Set when the raycast at release hits more than one UI element. The drop is then treated
        // like an unusable product and the image is hidden instead of reported.
        bool isPointerOrom = false;
        //eventData.pointerEnter属性为鼠标进入的ui组件,如果没有进入任何ui组件，则为空
        if (eventData != null && eventData.pointerEnter != null)
        {
            List<RaycastResult> reList = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, reList);
            if (reList.Count > 1)
            {
                isPointerOrom = true;//多个ui相互重叠
            }
        }

        if (canShow && !isPointerOrom)
        {
            //点击收藏夹下的产品
            if (!string.IsNullOrEmpty(guid))
            {
                // For a favourites group, fetches the group detail; on success it is stored in
                // PCDatabase and CUserInterface is told the group is downloaded.
                PCController.pcController.personGroupsDetailOnline(guid, ((bool NetState, FavrioutGroupsDetailReponseData tempData) =>
                {
                    if (NetState && tempData.IsOperationSuccess)
                    {
                        PCDatabase.pcDatabase.InsertFavrioutGroup(tempData.Result);

                        CUserInterface.userInterface.GruopDownloaded(guid);

                    }
                }));
            }
            if (!ShareMethods.is3D)
            {
                CUserInterface.userInterface.fnDragProduce2DEnd(!string.IsNullOrEmpty(guid) ? jsonStringCollectionproduct : jsonString);
            }
            else
            {
                CUserInterface.userInterface.fnDragProduce3DEnd(!string.IsNullOrEmpty(guid) ? jsonStringCollectionproduct : jsonString);
            }

        }
        else
        {
            // The drop is not reported here. A reported drop leaves the image visible until
            // DragEndHide or Hide runs.
            if (ShareMethods.is3D)
            {
                //开启3Dcamera的拖拽等操作
                ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
            }
            Hide();
        }

        // Restored on both branches, so raycasts and the camera work again after every release.
        group.blocksRaycasts = true;
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
    }

    /// <summary>
    /// A false state hides the image and, for a non-favourites product, passes the id to OnDragEnd
    /// first. A true state leaves everything as it is.
    /// </summary>
    public void DragEndHide(bool state)
    {
        if (!state)
        {
            if (OnDragEnd != null && string.IsNullOrEmpty(guid))
            {
                OnDragEnd(m_Id);
            }
            Hide();

        }
    }
    /// <summary>
    /// Disarms both drag flags, hides the image and clears isPauseUnity when
    /// ShareMethods.shareMethods exists.
    /// </summary>
    public void Hide()
    {
        beginDrag = false;
        endDrag = false;
        dragimage.SetActive(false);
        if (ShareMethods.shareMethods != null)
            ShareMethods.shareMethods.isPauseUnity = false;
    }
}
