/*
 * Handles one product thumbnail in a list: a tap places the product at a screen point the code
 * picks, and a drag passes the pointer path to the scene controllers. Both paths first set
 * beginDrag from whether the scene is in 3D or the category may be created in 2D; if neither
 * holds, a toast is shown instead. A tap picks one placement routine by group guid, category,
 * product sort and tag. Most routines either create the product directly through
 * DragEndCreateLoadingBox.DragEnd on a floor or ceiling object they find, or show the drag image
 * with a cancel button so the user finishes placement. The drag handlers show the drag image on
 * begin, send encoded pointer positions while dragging, and on end send the final position, fetch
 * group data when guid is set, and turn camera rotation back on.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 产品大图 缩略列表中 单个产品脚本
/// 可用于拖拽到场景  设置 （颜色 组合物品 图集物品均可拖拽
/// </summary>
public class DragProductItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Optional; Start wires the tap handler only when this is assigned.
    /// </summary>
    public Button ClickBtn;
    /// <summary>
    /// Product id, sent to the scene calls as a string and used as the prefix of the encoded
    /// pointer strings.
    /// </summary>
    public int ID;
    /// <summary>
    /// Checked by isOnlyCreateIn3D to decide whether the product may be placed in 2D, and compared
    /// with 7391 to route taps to clickBoDaXian.
    /// </summary>
    public int CategoryID;
    /// <summary>
    /// Passed to ShowItem; in the drag handlers it also decides whether the scene start, move and
    /// end calls are made at all.
    /// </summary>
    public bool canShow;
    public System.Action<int> OnDragEnd;
    /// <summary>
    /// A non-empty value marks a group: taps go to clickGroup, and the drag handlers send this
    /// value instead of ID.
    /// </summary>
    public string guid;
    Sprite sprite;
    /// <summary>
    /// Set by the eligibility check at the start of a tap or drag; OnDrag and OnEndDrag do nothing
    /// scene-related unless it is true.
    /// </summary>
    private bool beginDrag;
    [HideInInspector]
    public bool isDisplayReplace;

    void Start()
    {
        // Needs a child named "Image" with an Image component; Find returns null otherwise and
        // this line throws. Placement routines read the sprite again before ShowItem, so later
        // sprite changes are picked up.
        sprite = transform.Find("Image").GetComponent<Image>().sprite;
        if (ClickBtn != null)
        {
            ClickBtn.onClick.AddListener(() =>
            {
                clickMyPro();
            });
        }
    }

    /// <summary>
    /// Handles a tap as a placement without dragging: checks eligibility, then routes to a
    /// placement routine by mode, group guid, category, product sort and tag, and always clears
    /// beginDrag at the end.
    /// </summary>
    void clickMyPro()
    {
        if (isDisplayReplace)
        {
            return;
        }
        if (ShareMethods.is3D)
        {
            // beginDrag is cleared when the tap is handled, so later taps and drags pass the
            // 2D-only check again.
            beginDrag = true;
        }
        else
        {
            // In 2D, only categories not restricted to 3D pass; otherwise beginDrag stays false
            // and the else branch shows the toast.
            if (!ShareMethods.shareMethods.isOnlyCreateIn3D(CategoryID))
            {
                beginDrag = true;
            }
        }
        if (beginDrag)
        {
            // temp ends as 0 or 1 because the loop breaks at the first non-deleted room; it only
            // tells whether any room exists.
            int temp = 0; 
            foreach (RoomDto temproom in ShareMethods.currentProgramData.RoomList)
            {
                if (temproom != null && temproom.DeleteStatus != 1)
                {
                    temp++;
                    break;
                }
            }
            // The toast does not return, so routing below still runs when there are no rooms.
            if(temp == 0)
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先绘制闭合房间后再添加产品!", 0);
            // The sort chooses between texture, ceiling and other routines, and its tag chooses
            // among wall, door/window and floor routines.
            ProduceSortList tempSort = CSencesController.Instance.fnGetProductSortByProductID(ID.ToString());
            string tempTag = TypeManager.getTag(tempSort);
            // Default target is the horizontal centre at 80% of the height from the bottom, e.g.
            // (960, 864) on a 1920x1080 screen; ceiling and floor products move y to half height.
            float x = Screen.width * 0.5f;
            float y = Screen.height * 0.8f;
            if (ShareMethods.is3D)
            {
                // Stops orbit rotation while placing; the ceiling, floor and BoDaXian routines
                // turn it back on.
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
                // A group guid takes precedence over category and sort routing.
                if (!string.IsNullOrEmpty(guid))
                {
                    clickGroup(x, y, tempTag);
                    
                }
                else
                {
                    if (CategoryID == 7391)
                    {
                        clickBoDaXian(x, y, tempTag);
                    }
                    else
                    {
                        switch (tempSort)
                        {
                            case ProduceSortList.defaultDiBanID:
                            case ProduceSortList.defaultDiZhuanID:
                            case ProduceSortList.defaultDiJiaoID:
                                click3DFloorTexture();

                                break;
                            default:
                                // Ceiling lights, ceiling and beam sorts aim at the screen centre
                                // and raycast for the ceiling.
                                if (tempSort == ProduceSortList.defaultXiDingDengID || tempSort == ProduceSortList.defaultDiaoDengID ||
                                    tempSort == ProduceSortList.defaultDiaoDing || tempSort == ProduceSortList.defaultLiang)
                                {
                                    y = Screen.height * 0.5f;
                                    click3DCeilPro(x, y, tempTag);

                                }
                                else
                                {
                                    switch (tempSort)
                                    {

                                        case ProduceSortList.defaultTianHuaBanID:
                                        case ProduceSortList.defaultDingQi:
                                        case ProduceSortList.defaultKouBan:

                                            click3DCeilTexture();

                                            break;
                                        default:
                                            // Tags other than these three match no branch, so the
                                            // tap ends without placing anything.
                                            if (tempTag == "wallparent")
                                            {
                                                clickDoorWinHolePro(x, y, tempTag);

                                            }
                                            else if (tempTag == "wall")
                                            {
                                                click3DWallPro(x, y, tempTag);

                                            }
                                            else if (tempTag == "floor")
                                            {
                                                y = Screen.height * 0.5f;
                                                click3DFloorPro(x, y, tempTag);

                                            }

                                            break;

                                    }
                                }



                                break;

                        }
                    }

                }
            }
            else
            {
                // The 2D branch has fewer cases: ceiling sorts and the "wall" tag are not routed
                // here and end without placement.
                if (!string.IsNullOrEmpty(guid))
                {
                    clickGroup(x, y, tempTag);
                    
                }
                else
                {
                    if (CategoryID == 7391)
                    {
                        clickBoDaXian(x, y, tempTag);
                    }
                    else
                    {
                        switch (tempSort)
                        {

                            case ProduceSortList.defaultDiBanID:
                            case ProduceSortList.defaultDiZhuanID:
                            case ProduceSortList.defaultDiJiaoID:
                                click2DFloorTexture(x, y, tempTag);

                                break;

                            default:
                                if (tempTag == "wallparent")
                                {
                                    clickDoorWinHolePro(x, y, tempTag);
                                    
                                }
                                else if (tempTag == "floor")
                                {
                                    y = Screen.height * 0.5f;
                                    click2DFloorPro(x, y, tempTag);

                                }


                                break;

                        }
                    }


                }
            }
           
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("此类产品不可以拖到2D平面图,请进入3D后重试", 0);

        }
        beginDrag = false;

    }

    /// <summary>
    /// Wall products are never created directly; this shows the drag image at the target, starts a
    /// 3D drag with the ID and shows the cancel button, so the user finishes placement.
    /// </summary>
    void click3DWallPro(float xNum, float yNum, string categoryTag)
    {
        sprite = transform.Find("Image").GetComponent<Image>().sprite;
        DragImage.Instance.ShowItem(ID, sprite, false, canShow, guid, CategoryID, categoryTag);
        DragImage.Instance.changeSpritePosition(new Vector2(xNum, yNum));
        CUserInterface.userInterface.fnDragProduce3DStart(ID.ToString());
        DragImage.Instance.changeCancelBtn(true);
    }

    /// <summary>
    /// Encodes the tap as "ID_x_y" (ID 12 at (960, 540) gives "12_960_540") and sends it as a 2D
    /// start and move.
    /// </summary>
    void click2DFloorPro(float xNum, float yNum, string categoryTag)
    {
        string productGuid = $"{ID}_{xNum}_{yNum}";
        CUserInterface.userInterface.fnDragProduce2DStart(productGuid);
        CUserInterface.userInterface.fnMoveingProduce2D(productGuid);
        // curHitObj is checked right after the move call; when it is set, the 2D drag is ended
        // with the same encoded string.
        if (DragProductToU3D.dragProductToU3D.curHitObj != null)
        {
            CUserInterface.userInterface.fnDragProduce2DEnd(productGuid);
        }
        else
        {
                // Otherwise the first non-deleted room's floor is used to create the product
                // directly; with no room, nothing is created.
                RoomDto temproom = null;
                foreach (RoomDto temp in ShareMethods.currentProgramData.RoomList)
                {
                    if (temp != null && temp.DeleteStatus != 1)
                    {
                        temproom = temp;
                        break;
                    }
                }
                if(temproom != null)
                {
                    GameObject hitObj = ShareMethods.GetFloorGObj(temproom.gUID);
                    if (hitObj != null)
                    {

                        DragProductToU3D.dragProductToU3D.changeCurHitGObj(hitObj);
                        DragEndCreateLoadingBox.DragEnd(ID.ToString(), false);
                    }
                    else
                    {
                        // The room has no floor object, so the user places the product by hand
                        // instead.
                        sprite = transform.Find("Image").GetComponent<Image>().sprite;
                        DragImage.Instance.ShowItem(ID, sprite, false, canShow, guid, CategoryID, categoryTag);
                        CUserInterface.userInterface.fnMoveingProduce2D(ID.ToString());
                        DragImage.Instance.changeCancelBtn(true);

                    }
                }


        }
        // Reached on every path of this routine, so the cursor drag status is always cleared after
        // a 2D floor tap.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);

    }

    /// <summary>
    /// Door, window and hole products always go to manual placement; only the start call differs
    /// between 3D and 2D.
    /// </summary>
    void clickDoorWinHolePro(float xNum, float yNum, string categoryTag)
    {
        sprite = transform.Find("Image").GetComponent<Image>().sprite;
        DragImage.Instance.ShowItem(ID, sprite, false, canShow, guid, CategoryID, categoryTag);
        DragImage.Instance.changeSpritePosition(new Vector2(xNum, yNum));
        if (ShareMethods.is3D)
        {
            CUserInterface.userInterface.fnDragProduce3DStart(ID.ToString());
        }
        else
        {
            CUserInterface.userInterface.fnDragProduce2DStart(ID.ToString());
        }
        DragImage.Instance.changeCancelBtn(true);
    }

    /// <summary>
    /// In 3D it creates the product directly on the floor of the currently clicked room and turns
    /// rotation back on; in 2D it starts a manual drag.
    /// </summary>
    void clickBoDaXian(float xNum, float yNum, string categoryTag)
    {
        if (ShareMethods.is3D)
        {         
            GameObject hitObj = ShareMethods.GetFloorGObj(ShareMethods.currentClickRoomGUID);
            DragProductToU3D.dragProductToU3D.changeCurHitGObj(hitObj);
            DragEndCreateLoadingBox.DragEnd(ID.ToString(), true);
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }
        else
        {
            sprite = transform.Find("Image").GetComponent<Image>().sprite;
            DragImage.Instance.ShowItem(ID, sprite, false, canShow, guid, CategoryID, categoryTag);
            DragImage.Instance.changeSpritePosition(new Vector2(xNum, yNum));
            CUserInterface.userInterface.fnDragProduce2DStart(ID.ToString());
            DragImage.Instance.changeCancelBtn(true);
        }  
    }

    /// <summary>
    /// Caps idealPitch at -75 (a pitch of -60 becomes -75, -80 is kept) before raycasting for the
    /// ceiling.
    /// </summary>
    void click3DCeilPro(float xNum, float yNum, string categoryTag)
    {
        //3D地图中点击天花板类产品
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch>-75)
        {
            CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = -75;
        }       
        StartCoroutine(click3DCeilOrFloorProCheckMeshCreatePro(xNum, yNum, categoryTag, false));
}

    /// <summary>
    /// Raises idealPitch to at least 65 (a pitch of 30 becomes 65, 80 is kept), then raycasts for
    /// the floor.
    /// </summary>
    void click3DFloorPro(float xNum, float yNum, string categoryTag)
    {
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        //精裝樣板中，點擊plane了，但是上側角度會顯示牆， xNum == camera.screenWidth/2
        if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch < 65f)
        {
            CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 65f;
        }
        StartCoroutine(click3DCeilOrFloorProCheckMeshCreatePro(xNum, yNum, categoryTag, true));

    }

    /// <summary>
    /// Finds a floor or ceiling surface under the screen point and creates the product there; if
    /// none is hit, it aims a second ray at the centre of the room ceiling's on-screen area, and if
    /// no usable ceiling exists it falls back to manual drag.
    /// </summary>
    IEnumerator click3DCeilOrFloorProCheckMeshCreatePro(float xNum, float yNum, string categoryTag, bool isFloor)
    {
        // Waits 0.3 s after the pitch change, so the ray uses the camera pose at that time rather
        // than the one before the change.
        yield return new WaitForSeconds(0.3f);
        // RaycastAll returns hits in no guaranteed order, so the loop takes the first tagged hit
        // in the array, not necessarily the nearest.
        RaycastHit[] rays = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(new Vector2(xNum, yNum), GlobalObject.camera3D), 10000f);
        GameObject hitObj = null;
        Vector3 hitPoint = Vector3.zero;
        foreach (RaycastHit item in rays)
        {
            // The tags are matched as spelled here: "Floor" or "Celling".
            if (isFloor ? item.transform.CompareTag("Floor") : item.transform.CompareTag("Celling"))
            {
                hitObj = item.transform.gameObject;
                hitPoint = item.point;

                break;
            }
        }
        if (hitObj != null)
        {
            DragProductToU3D.dragProductToU3D.changeCurHitGObj(hitObj);
            DragProductToU3D.dragProductToU3D.changeCurHitPoint(hitPoint);
            DragEndCreateLoadingBox.DragEnd(ID.ToString(), true);
        }
        else
        {
            // The fallback uses the ceiling object of the current room for both floor and ceiling
            // calls.
            ShareMethods.GetRoom3DCeilByRoomGUID(ShareMethods.currentClickRoomGUID, out hitObj);
            // The ceiling must have WallMeshInfo marked visible in the camera and a MeshCollider
            // before the second ray is tried.
            if (hitObj != null && hitObj.GetComponent<WallMeshInfo>() != null && hitObj.GetComponent<WallMeshInfo>().IsVisableInCamera && hitObj.GetComponent<MeshCollider>() != null)
            {
                Vector3[] planeVertices = GetPlaneVertices(hitObj);
                Vector3[] screenVertices = new Vector3[planeVertices.Length];
                // 将顶点坐标转换为屏幕坐标
                for (int i = 0; i < planeVertices.Length; i++)
                {
                    screenVertices[i] = GlobalObject.camera3D.WorldToScreenPoint(planeVertices[i]);
                }

                // 计算屏幕上的投影区域
                Rect projectionArea = CalculateProjectionArea(screenVertices);
                // 屏幕矩形区域
                Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
                // Clips the projected box to the screen; with no overlap it becomes a zero rect at
                // the origin.
                projectionArea = RectIntersection(projectionArea, screenRect);
                // 计算目标点
                Vector2 target = new Vector2(projectionArea.x + projectionArea.width / 2, projectionArea.y + projectionArea.height / 2);
                // 计算原始点到矩形的最近点
                Vector2 origin = new Vector2(xNum, yNum);
                //射线检测第二次,这两个参数为最近点和target,
                RaycastHit[] rays2 = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(CalculateNearestPoint(origin, target, projectionArea), GlobalObject.camera3D), 10000f);
                hitPoint = Vector3.zero;
                hitObj = null;
                foreach (RaycastHit item in rays2)
                {
                    if (isFloor ? item.transform.CompareTag("Floor") : item.transform.CompareTag("Celling"))
                    {
                        hitObj = item.transform.gameObject;
                        hitPoint = item.point;

                        break;
                    }
                }
                // When the second ray also misses, nothing is created and no drag image is shown.
                if (hitObj != null)
                {
                    DragProductToU3D.dragProductToU3D.changeCurHitGObj(hitObj);
                    DragProductToU3D.dragProductToU3D.changeCurHitPoint(hitPoint);
                    DragEndCreateLoadingBox.DragEnd(ID.ToString(), true);
                }

            }
            else
            {
                // No usable ceiling object, so the user places the product by hand.
                sprite = transform.Find("Image").GetComponent<Image>().sprite;

                DragImage.Instance.ShowItem(ID, sprite, false, canShow, guid, CategoryID, categoryTag);
                DragImage.Instance.changeSpritePosition(new Vector2(xNum, yNum));
                CUserInterface.userInterface.fnDragProduce3DStart(ID.ToString());
                DragImage.Instance.changeCancelBtn(true);
            }
        }
    }

    /// <summary>
    /// Same pitch cap as click3DCeilPro, then applies the item straight to the current room's
    /// ceiling without any raycast.
    /// </summary>
    void click3DCeilTexture()
    {
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch > -75)
        {
            CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = -75;
        }

        GameObject hitObj = null;
        ShareMethods.GetRoom3DCeilByRoomGUID(ShareMethods.currentClickRoomGUID,out hitObj);
        DragProductToU3D.dragProductToU3D.changeCurHitGObj(hitObj);
        DragEndCreateLoadingBox.DragEnd(ID.ToString(), true);
    }

    /// <summary>
    /// Applies the item directly to the current room's floor, without a raycast or a pitch change.
    /// </summary>
    void click3DFloorTexture()
    {
        GameObject hitObj2 = ShareMethods.GetFloorGObj(ShareMethods.currentClickRoomGUID);
        DragProductToU3D.dragProductToU3D.changeCurHitGObj(hitObj2);
        DragEndCreateLoadingBox.DragEnd(ID.ToString(), true);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

    }

    /// <summary>
    /// Counts non-deleted rooms. Only with exactly one room that has a floor object is the texture
    /// applied directly; with zero or several rooms (e.g. 2 gives temp 2), or no floor object, a
    /// manual 2D drag starts.
    /// </summary>
    void click2DFloorTexture(float xNum, float yNum, string categoryTag)
    {
            RoomDto temproom = null;
            int temp = 0;
            foreach (RoomDto temp0 in ShareMethods.currentProgramData.RoomList)
            {
                if (temp0 != null && temp0.DeleteStatus != 1)
                {
                    temproom = temp0;
                    temp++;
                }
            }
            bool isPassReplace = true;
            if (temp == 1 && temproom != null)
            {
                GameObject hitObj = ShareMethods.GetFloorGObj(temproom.gUID);
                if (hitObj != null)
                {
                    DragProductToU3D.dragProductToU3D.changeCurHitGObj(hitObj);
                    DragEndCreateLoadingBox.DragEnd(ID.ToString(), false);
                    isPassReplace = false;
                }

            }
            if (isPassReplace)
            {
                sprite = transform.Find("Image").GetComponent<Image>().sprite;

                DragImage.Instance.ShowItem(ID, sprite, false, canShow, guid, CategoryID, categoryTag);
                DragImage.Instance.changeSpritePosition(new Vector2(xNum, yNum));
                CUserInterface.userInterface.fnDragProduce2DStart(ID.ToString());
                DragImage.Instance.changeCancelBtn(true);
            }


    }

    /// <summary>
    /// Like the door/window routine, but the start call sends guid instead of ID.
    /// </summary>
    void clickGroup(float xNum, float yNum, string categoryTag)
    {
        sprite = transform.Find("Image").GetComponent<Image>().sprite;
        DragImage.Instance.ShowItem(ID, sprite, false, canShow, guid, CategoryID, categoryTag);
        DragImage.Instance.changeSpritePosition(new Vector2(xNum, yNum));
        if (ShareMethods.is3D)
        {
            CUserInterface.userInterface.fnDragProduce3DStart(guid);
        }
        else
        {
            CUserInterface.userInterface.fnDragProduce2DStart(guid);
        }

        DragImage.Instance.changeCancelBtn(true);
    }


    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Same eligibility check as a tap; beginDrag stays true until OnEndDrag, so OnDrag and
        // OnEndDrag follow this decision.
        if (ShareMethods.is3D)
        {
            beginDrag = true;
        }
        else
        {
            if (!ShareMethods.shareMethods.isOnlyCreateIn3D(CategoryID))
            {
                beginDrag = true;
            }
        }
        if (beginDrag)
        {
            if (ShareMethods.is3D)
            {
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
            }
            sprite = transform.Find("Image").GetComponent<Image>().sprite;
            string tempTag = TypeManager.getTag(CSencesController.Instance.fnGetProductSortByProductID(ID.ToString()));
            //显示镜像的图片
            DragImage.Instance.ShowItem(ID, sprite, true, canShow, guid, CategoryID, tempTag);
            if (canShow)
            {
                if (!ShareMethods.is3D)
                {
                    // A group sends its guid and a single product sends its ID, matching what
                    // OnEndDrag sends.
                    string productGuId = string.IsNullOrEmpty(guid) ? ID.ToString() : guid;
                    CUserInterface.userInterface.fnDragProduce2DStart(productGuId);      
                }
                else
                {
                    string productGuId = string.IsNullOrEmpty(guid) ? ID.ToString() : guid;
                    CUserInterface.userInterface.fnDragProduce3DStart(productGuId);
                }
            }

        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("此类产品不可以拖到2D平面图,请进入3D后重试", 0);

        }



    }
    /// <summary>
    /// 拖拽中
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (beginDrag)
        {
            // Encodes the pointer position: "ID_x_y" for a product, "guid_x_y" for a group, and
            // only "x_y" for 3D moves. ID 12 at (300.5, 200) gives "12_300.5_200".
            var productGuid = $"{ID}_{Input.mousePosition.x}_{Input.mousePosition.y}";
            var produceguid = $"{Input.mousePosition.x}_{Input.mousePosition.y}";
            var groupProduct = $"{guid}_{Input.mousePosition.x}_{Input.mousePosition.y}";
            if (canShow)
            {
                if (!ShareMethods.is3D)
                {
                    CUserInterface.userInterface.fnMoveingProduce2D(string.IsNullOrEmpty(guid) ? productGuid : groupProduct);
                }
                else
                {
                    CUserInterface.userInterface.fnMoveingProduce3D(produceguid);
                }
            }

            // Set on every drag event; it is cleared in OnEndDrag and in click2DFloorPro.
            DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
        }
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (beginDrag)
        {
            var productGuid = $"{ID}_{Input.mousePosition.x}_{Input.mousePosition.y}";
            var groupProduct = $"{guid}_{Input.mousePosition.x}_{Input.mousePosition.y}";
            if (canShow)
            {
                if (!string.IsNullOrEmpty(guid))
                {
                    // Group details are fetched asynchronously; on success they are stored and
                    // GruopDownloaded is raised, separately from the end call below.
                    PCController.pcController.personGroupsDetailOnline(guid, (bool n, FavrioutGroupsDetailReponseData tempData) =>
                      {
                          if (n && tempData.IsOperationSuccess)
                          {
                              PCDatabase.pcDatabase.InsertFavrioutGroup(tempData.Result);
                              CUserInterface.userInterface.GruopDownloaded(guid);
                          }
                      });
                }
                if (!ShareMethods.is3D)
                {
                    CUserInterface.userInterface.fnDragProduce2DEnd(string.IsNullOrEmpty(guid) ? productGuid : groupProduct);
                }
                else
                {
                    CUserInterface.userInterface.fnDragProduce3DEnd(string.IsNullOrEmpty(guid) ? productGuid : groupProduct);
                }
            }

            // Raycasts the UI under the release point: at most one UI hit ends with End(true), and
            // more hits only hide the drag image.
            if (eventData.pointerEnter != null)
            {
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);
                if (results.Count <= 1)
                {
                    DragImage.Instance.End(true);//拖拽结束时，true--生成相应产品的图片；false--取消拖拽产生的图片
                }
                else
                {
                    DragImage.Instance.Hide();
                }
            }
            if (ShareMethods.is3D)
            {
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
            }
            beginDrag = false;
        }

        // Cleared even when beginDrag was false.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);

    }

    /// <summary>
    /// Returns the overlap of two rects. Example: (-50, 200, 400, 300) with the screen (0, 0, 1920,
    /// 1080) gives (0, 200, 350, 300). Touching edges give a zero-size rect at the shared edge, and
    /// disjoint rects give (0, 0, 0, 0).
    /// </summary>
    Rect RectIntersection(Rect a, Rect b)
    {
        // 计算相交矩形的左下角坐标和右上角坐标
        float x = Mathf.Max(a.x, b.x);
        float xMax = Mathf.Min(a.x + a.width, b.x + b.width);

        // 计算相交矩形的宽度和高度
        float width = xMax - x;
        float y = Mathf.Max(a.y, b.y);
        float yMax = Mathf.Min(a.y + a.height, b.y + b.height);
        // 计算相交矩形的宽度和高度
        float height = yMax - y;
        // 如果宽度和高度都为非负数，则返回相交矩形，否则返回一个空矩形
        if (width >= 0 && height >= 0)
        {
            return new Rect(x, y, width, height);
        }
        else
        {
            return new Rect(0, 0, 0, 0);
        }
    }

    // 计算原始点到矩形的最近点
    Vector2 CalculateNearestPoint(Vector2 origin, Vector2 target, Rect targetRect)
    {
        float x = Mathf.Clamp(target.x, targetRect.x, targetRect.x + targetRect.width);
        float y = Mathf.Clamp(target.y, targetRect.y, targetRect.y + targetRect.height);
        return new Vector2(x, y);

    }

    // 获取屏幕上的平面顶点
    Vector3[] GetPlaneVertices(GameObject planeObject)
    {
        // MeshFilter.mesh returns the filter's own mesh instance, and its vertices are in the
        // object's local space; without a MeshFilter the method logs an error and returns null.
        MeshFilter meshFilter = planeObject.GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            return meshFilter.mesh.vertices;
        }
        else
        {
            Debug.LogError("MeshFilter not found on the plane object.");
            return null;
        }
    }

    // 计算平面在屏幕上的投影区域矩形
    Rect CalculateProjectionArea(Vector3[] screenVertices)
    {
        // 计算屏幕顶点的最小和最大坐标
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;

        for (int i = 0; i < screenVertices.Length; i++)
        {
            Vector3 vertex = screenVertices[i];

            minX = Mathf.Min(minX, vertex.x);
            minY = Mathf.Min(minY, vertex.y);
            maxX = Mathf.Max(maxX, vertex.x);
            maxY = Mathf.Max(maxY, vertex.y);
        }

        // 根据最小和最大坐标创建投影区域矩形
        Rect projectionArea = new Rect(minX, minY, maxX - minX, maxY - minY);

        return projectionArea;
    }
}
