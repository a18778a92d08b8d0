/*
 * Edits the 2D floor plan: deleting a wall with everything attached to it, splitting a wall,
 * deleting a middle point, nudging a wall or point, setting the last drawn wall's length,
 * thickness and angle, and adding a door or window. Removed walls, points and attached items are
 * soft-deleted: their DTOs are marked with DeleteStatus 1 (custom images with State 1) and their
 * GameObjects are hidden, not destroyed. SplitWall and DeleteSinglePoint change the Athena layout
 * first, then rebuild the room DTOs with CreateRoomDtoByAthenaRoom and DeleteObj. Each edit
 * captures AthenaJsonStr before changing anything, so the undo record holds the earlier layout.
 * Each edit then redraws only the affected walls through ReloadAllWall.
 */
using System.Collections;
using System.Collections.Generic;
using LantaviaUnityShare;
using Newtonsoft.Json;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 删除墙面DeleteWall
    /// </summary>
    /// <param name="deleteWall"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    /// <param name="reloadAllWall"></param>
    public void DeleteWall(GameObject deleteWall, bool isInsertUndoAndRedo, bool reloadAllWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall start");

        // A null wall returns at once, so the selection, the help message and the redraw are left
        // untouched.
        if (deleteWall == null)
        {
            return;
        }

        //先清除关联墙体范围
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();

        // Collects the deleted wall plus every live wall that shares either of its endpoints; only
        // this list is redrawn by ReloadAllWall at the end.
        List<RoomWallDto> dhImage = new List<RoomWallDto>();

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 start deleteWall.name= " + deleteWall.name);

        // Deleting a wall ends any drawing in progress, which also stops the closing-path refresh
        // in SetWallLengthseThinknessAngle.
        isDrawRoom = false;
        if (gaOrigenPoint != null) gaOrigenPoint = null;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 1");

        // Wall GameObjects are named by their GUID. If no DTO matches, only the tail runs: the
        // selection is cleared, the empty list is reloaded and the help message is reset.
        RoomWallDto delwdto = ShareMethods.GetWallDataByGUID(deleteWall.name);
        if (delwdto != null)
        {
            dhImage.Add(delwdto);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 2");

            string WallJsonStr = null;
            // The snapshot is taken before any state changes, so undo restores the layout as it
            // was before the delete.
            if (isInsertUndoAndRedo)
            {
                WallJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            }

            RoomPointDto pointPath1;
            RoomPointDto pointPath2;
            ShareMethods.GetWallBeginAndEndPoint(delwdto, out pointPath1, out pointPath2);
            if (pointPath1 != null)
            {
                List<RoomWallDto> rif1 = ShareMethods.GetPointAllRelationWalls(pointPath1); // 获得点的所有关联墙体
                foreach (RoomWallDto wdto in rif1)
                {
                    // The deleted wall appears in the relation list of both its endpoints, and the
                    // Contains check keeps it from being added twice.
                    if (wdto != null && wdto.DeleteStatus != 1 && !dhImage.Contains(wdto))
                    {
                        dhImage.Add(wdto);
                    }
                }
            }

            if (pointPath2 != null)
            {
                // 获取第二个点的点Objectlist
                List<RoomWallDto> rif2 = ShareMethods.GetPointAllRelationWalls(pointPath2); // 获得点的所有关联墙体
                foreach (RoomWallDto wdto in rif2)
                {
                    if (wdto != null && wdto.DeleteStatus != 1 && !dhImage.Contains(wdto))
                    {
                        dhImage.Add(wdto);
                    }
                }
            }

            List<RoomPointDto> points1 = null;
            List<RoomPointDto> points2 = null;
            ShareMethods.GetDragPointObtainOtherPoint(pointPath1, out points1); //得到所有依附点的对象
            ShareMethods.GetDragPointObtainOtherPoint(pointPath2, out points2); //得到所有依附点的对象
            // An endpoint is hidden, marked deleted and removed from the Athena point list only
            // when exactly one entry comes back for it; otherwise the point stays.
            if (points1.Count == 1)
            {
                GameObject go1 = ShareMethods.GetPointGObj(pointPath1);
                if (go1 != null)
                {
                    go1.SetActive(false);
                }

                pointPath1.DeleteStatus = 1;
                // Only the first endpoint's branch resets _lastPoint and the DrawRoom last point;
                // the second endpoint's branch leaves them as they are.
                _lastPoint = null;
                DORBERIX.DrawRoom.ClearLastPoint();

                AthenaPoint pointOne = AthenaPoint.getAthenaPointByGUID(pointPath1.gUID);
                if (pointOne != null) DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(pointOne);
            }

            if (points2.Count == 1)
            {
                GameObject go2 = ShareMethods.GetPointGObj(pointPath2);
                if (go2 != null)
                {
                    go2.SetActive(false);
                }

                pointPath2.DeleteStatus = 1;

                AthenaPoint pointTwo = AthenaPoint.getAthenaPointByGUID(pointPath2.gUID);
                if (pointTwo != null) DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(pointTwo);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 3");

            GameObject go3 = ShareMethods.GetWallGObj(delwdto);
            if (go3 != null)
            {
                // The colour is reset to defaultWallColor before hiding, so the hidden object no
                // longer carries a selection colour.
                if (go3.GetComponent<Renderer>() != null && go3.GetComponent<Renderer>().material != null)
                    go3.GetComponent<Renderer>().material.color = drawRoomScript.defaultWallColor;

                go3.SetActive(false);
            }

            // Soft delete: the DTO stays in WallList with DeleteStatus 1, and the loops in this
            // file skip such entries.
            delwdto.DeleteStatus = 1;

            AthenaWall a = AthenaWall.GetAthenaWallByGUID(delwdto.gUID);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(a);

            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 隐藏完");

            List<string> deleteProGUIDs = null;
            List<string> deleteYaoXianGUIDs = null;
            List<string> deleteTiJiaoXianGUIDs = null;
            List<string> deleteDingXianGUIDs = null;
            List<string> deleteCustomImageGUIDs = null;

            // The GUID lists returned here go into the undo record, so undo knows which attached
            // items were removed with the wall.
            deleteOnTheWallObj(delwdto, out deleteProGUIDs, out deleteYaoXianGUIDs, out deleteTiJiaoXianGUIDs, out deleteDingXianGUIDs, out deleteCustomImageGUIDs);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 6");

            // The selection marker is hidden by moving it far off screen rather than deactivating
            // it.
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
            if (isInsertUndoAndRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DeleteWall, null, null, WallJsonStr, null, deleteProGUIDs, deleteYaoXianGUIDs, deleteTiJiaoXianGUIDs, deleteDingXianGUIDs, deleteCustomImageGUIDs, delwdto.gUID);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end");
        // The selection is cleared even when no DTO was found.
        currentChooseWall = null;

        if (reloadAllWall)
        {
            // When reloadAllWall is false nothing is redrawn here, and the caller must reload the
            // walls itself.
            DrawHouseImage.current.ReloadAllWall(true, true, dhImage, false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end 222222");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall end");
        setDrawWallHelpMessage();
    }

    /// <summary>
    /// 删除墙体上的物件，踢脚线，顶线，
    /// </summary>
    /// <param name="_wall"></param>
    private void deleteOnTheWallObj(RoomWallDto _wall, out List<string> deleteProGUIDs, out List<string> deleteYaoXianGUIDs, out List<string> deleteTiJiaoXianGUIDs, out List<string> deleteDingXianGUIDs, out List<string> deleteCustomImageGUIDs)
    {
        // All five lists start empty, so callers always get lists, empty when nothing is attached.
        deleteProGUIDs = new List<string>();
        deleteYaoXianGUIDs = new List<string>();
        deleteTiJiaoXianGUIDs = new List<string>();
        deleteDingXianGUIDs = new List<string>();
        deleteCustomImageGUIDs = new List<string>();

        foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pDto != null && pDto.DeleteStatus != 1 && pDto.wallGUID != null)
            {
                // Products are matched with Contains on wallGUID, while custom images below need
                // an exact WallGUID match.
                if (pDto.wallGUID.Contains(_wall.gUID))
                {
                    deleteProGUIDs.Add(pDto.gUID);
                    pDto.DeleteStatus = 1;
                    // The 3D object is looked up by GUID plus "_3D"; SplitDeleteWall uses the
                    // plain GUID instead.
                    GameObject product3DGObj = ShareMethods.GetProduct3DGObj(pDto.gUID + "_3D");
                    if (product3DGObj != null)
                    {
                        product3DGObj.SetActive(false);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 4");
        foreach (HouseUsedCustomImage hud in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (hud != null && hud.State != 1)
            {
                // State 1 is the deleted marker for custom images, the way DeleteStatus 1 is for
                // DTOs.
                if (hud.WallGUID == _wall.gUID)
                {
                    hud.State = 1;
                    deleteCustomImageGUIDs.Add(hud.gUID);
                    // Only JuZhong images are looked up by GUID as a scene object and hidden;
                    // other show types are only marked.
                    if (hud.ShowType == CustomImageType.JuZhong && GameObject.Find(hud.gUID) != null)
                    {
                        GameObject ob = GameObject.Find(hud.gUID);
                        if (ob != null)
                        {
                            ob.SetActive(false);
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 5");
        GameObject outatTiJiaoXian = null;
        GameObject outatDingXian = null;
        GameObject inatTiJiaoXian = null;
        GameObject inatDingXian = null;

        GameObject system_tijiaoxian = null;
        GameObject system_dingxian = null;

        // Called once for side "a" and once for side "b". Only the two out* objects have their
        // names recorded for undo; the inner and system ones are only hidden.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out outatTiJiaoXian, out outatDingXian, out inatTiJiaoXian, out inatDingXian, out system_tijiaoxian, out system_dingxian);
        if (outatTiJiaoXian != null)
        {
            outatTiJiaoXian.SetActive(false);
            deleteTiJiaoXianGUIDs.Add(outatTiJiaoXian.name);
        }

        if (outatDingXian != null)
        {
            outatDingXian.SetActive(false);
            deleteDingXianGUIDs.Add(outatDingXian.name);
        }

        if (inatTiJiaoXian != null)
        {
            inatTiJiaoXian.SetActive(false);
        }

        if (inatDingXian != null)
        {
            inatDingXian.SetActive(false);
        }

        if (system_tijiaoxian != null)
        {
            system_tijiaoxian.SetActive(false);
        }

        if (system_dingxian != null)
        {
            system_dingxian.SetActive(false);
        }

        // The same out variables are reused, so the side "a" results are overwritten here after
        // they have been handled.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out outatTiJiaoXian, out outatDingXian, out inatTiJiaoXian, out inatDingXian, out system_tijiaoxian, out system_dingxian);
        if (outatTiJiaoXian != null)
        {
            outatTiJiaoXian.SetActive(false);
            deleteTiJiaoXianGUIDs.Add(outatTiJiaoXian.name);
        }

        if (outatDingXian != null)
        {
            outatDingXian.SetActive(false);
            deleteDingXianGUIDs.Add(outatDingXian.name);
        }

        if (inatTiJiaoXian != null)
        {
            inatTiJiaoXian.SetActive(false);
        }

        if (inatDingXian != null)
        {
            inatDingXian.SetActive(false);
        }

        if (system_tijiaoxian != null)
        {
            system_tijiaoxian.SetActive(false);
        }

        if (system_dingxian != null)
        {
            system_dingxian.SetActive(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 踢脚线顶线");

        // Each live YaoXian on the wall is marked deleted, and both its own object and its WallTex
        // object are hidden by GUID.
        if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
        {
            foreach (YaoXianDto yDto in _wall.YaoXianList)
            {
                if (yDto != null && yDto.DeleteStatus != 1)
                {
                    deleteYaoXianGUIDs.Add(yDto.GUID);
                    yDto.DeleteStatus = 1;
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(yDto.WallGUID);
                    GameObject goYaoXian = ShareMethods.GetProduct3DGObj(yDto.GUID);
                    GameObject goYaoXianTex = ShareMethods.GetProduct3DGObj(yDto.WallTex.GUID);
                    if (goYaoXian != null)
                    {
                        goYaoXian.SetActive(false);
                    }

                    if (goYaoXianTex != null)
                    {
                        goYaoXianTex.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// OnClickFineTuning 左右微调 room or point
    /// </summary>
    /// <param name="changetype"></param>
    public void OnClickFineTuning(string changetype)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning start");
        // isFineTuningWallAndPoint decides whether the selected wall or the selected point is
        // nudged; changetype is passed on unchanged as the direction.
        if (isFineTuningWallAndPoint)
        {
            FineTuningWall(currentChooseWall, changetype);
        }
        else
        {
            FineTuningPoint(currentChoosePoint, changetype);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning end");
    }

    /// <summary>
    /// 上下左右微调墙面
    /// </summary>
    /// <param name="fineTuningWall"></param>
    /// <param name="fineTuningType"></param>
    public void FineTuningWall(GameObject fineTuningWall, string fineTuningType)
    {
        if (fineTuningWall != null)
        {
            // The snapshot and the MoveWall undo entry come before the move, so each nudge becomes
            // its own undo step.
            var WallJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            //移动墙体保存Undo历史
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MoveWall, null, null, WallJsonStr, null, null, null, null, null, null, null);

            // A zero-delta OnDragBeing starts a drag on the wall so that MoveFineTuningWall can
            // shift it; unlike FineTuningPoint, no OnDragEnd follows here.
            DragPoingOrWall.current.OnDragBeing(fineTuningWall, Vector2.zero, true);
            DragPoingOrWall.current.MoveFineTuningWall(fineTuningType);
        }
    }

    /// <summary>
    /// 上下左右微调点
    /// </summary>
    /// <param name="fineTuningPoint"></param>
    /// <param name="fineTuningType"></param>
    public void FineTuningPoint(GameObject fineTuningPoint, string fineTuningType)
    {
        if (fineTuningPoint != null)
        {
            // The begin, move and end calls run as one sequence on the shared
            // DragPoingOrWall.current, so a point nudge finishes within this call.
            DragPoingOrWall.current.OnDragBeing(fineTuningPoint, Vector2.zero, true);
            DragPoingOrWall.current.MoveFineTuningPoint(fineTuningType);
            DragPoingOrWall.current.OnDragEnd(Vector2.zero, true);
        }
    }

    public void SplitDeleteWall(RoomWallDto _wall)
    {
        // A lighter delete that only hides and marks: there is no undo record, no GUID lists, no
        // Athena change and no redraw here.
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall begin ");
        GameObject goWall = ShareMethods.GetWallGObj(_wall);
        if (goWall != null)
        {
            goWall.SetActive(false);
        }

        foreach (YaoXianDto yDto in _wall.YaoXianList)
        {
            // YaoXian entries are removed through deleteYaoXian instead of being marked and hidden
            // in place as in deleteOnTheWallObj.
            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yDto, true);
        }

        _wall.DeleteStatus = 1;
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian ");
        foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Unlike deleteOnTheWallObj, already-deleted products are not skipped here, and the 3D
            // object is looked up without the "_3D" suffix.
            if (pDto != null && pDto.wallGUID != null && pDto.wallGUID.Contains(_wall.gUID))
            {
                pDto.DeleteStatus = 1;
                GameObject product3DGObj = ShareMethods.GetProduct3DGObj(pDto.gUID);
                if (product3DGObj != null)
                {
                    product3DGObj.SetActive(false);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian end");

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian");
        GameObject t1 = null;
        GameObject t2 = null;
        GameObject t3 = null;
        GameObject t4 = null;
        GameObject t5 = null;
        GameObject t6 = null;

        // For both sides, all six objects are hidden and none are recorded.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out t1, out t2, out t3, out t4, out t5, out t6);
        if (t1 != null)
        {
            t1.SetActive(false);
        }

        if (t2 != null)
        {
            t2.SetActive(false);
        }

        if (t3 != null)
        {
            t3.SetActive(false);
        }

        if (t4 != null)
        {
            t4.SetActive(false);
        }

        if (t5 != null)
        {
            t5.SetActive(false);
        }

        if (t6 != null)
        {
            t6.SetActive(false);
        }

        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out t1, out t2, out t3, out t4, out t5, out t6);
        if (t1 != null)
        {
            t1.SetActive(false);
        }

        if (t2 != null)
        {
            t2.SetActive(false);
        }

        if (t3 != null)
        {
            t3.SetActive(false);
        }

        if (t4 != null)
        {
            t4.SetActive(false);
        }

        if (t5 != null)
        {
            t5.SetActive(false);
        }

        if (t6 != null)
        {
            t6.SetActive(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian end");
    }

    /// <summary>
    /// 墙体切分
    /// </summary>
    public void SplitWall(GameObject splitWall, double thickness)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall start");

        if (splitWall == null)
        {
            return;
        }

        // The wall's relation status is cleared with state 0 before the wall is split.
        WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(splitWall, 0);

        AthenaWall selectAthenaWall = AthenaWall.GetAthenaWallByGUID(splitWall.name);
        // The old DTO is kept so that its thickness can be copied onto the new walls.
        RoomWallDto selectWalldto = ShareMethods.GetWallDataByGUID(splitWall.name);
        if (selectAthenaWall != null)
        {
            // The snapshot is taken before the split for the SplitWall undo entry.
            string athenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;

            //切分墙体
            List<string> athenaWallList;
            AthenaPoint newCenterPoint;
            // If the Athena split fails, nothing else changes apart from the relation status
            // cleared above. On success it returns the GUIDs of the new walls and the new middle
            // point.
            if (selectAthenaWall.SplitWall(out athenaWallList, out newCenterPoint))
            {
                List<string> deleteProGUIDs = null;
                List<string> deleteYaoXianGUIDs = null;
                List<string> deleteTiJiaoXianGUIDs = null;
                List<string> deleteDingXianGUIDs = null;
                List<string> deleteCustomImageGUIDs = null;
                //删除原来的墙体
                deleteOnTheWallObj(ShareMethods.GetWallDataByGUID(selectAthenaWall.GUID), out deleteProGUIDs, out deleteYaoXianGUIDs, out deleteTiJiaoXianGUIDs, out deleteDingXianGUIDs, out deleteCustomImageGUIDs);

                //athenaRoom 2 house data 
                DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
                // DeleteObj runs after the DTOs have been rebuilt from the Athena rooms, before
                // the new walls are looked up.
                DrawHouseV2SenseController.Instance.DeleteObj();

                List<RoomWallDto> dhImage = new List<RoomWallDto>();

                foreach (string guid in athenaWallList)
                {
                    // The lookup includes deleted entries, so each new wall is found whatever its
                    // status. Each one inherits the old thickness; for example, splitting a wall
                    // of thickness 24 gives two walls of thickness 24.
                    RoomWallDto newWallDto = ShareMethods.GetWallDataByGUIDContainDelete(guid);
                    if (newWallDto != null)
                    {
                        if (selectWalldto != null) newWallDto.thickness = selectWalldto.thickness;
                        dhImage.Add(newWallDto);
                    }
                }

                // The undo entry holds the layout from before the split and the split wall's GUID,
                // which is its GameObject name.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.SplitWall, null, null, athenaJsonStr, null, deleteProGUIDs, deleteYaoXianGUIDs, deleteTiJiaoXianGUIDs, deleteDingXianGUIDs, deleteCustomImageGUIDs, splitWall.name);

                DrawHouseImage.current.ReloadAllWall(true, true, dhImage, false);
                
                clearWallSelectedStatusGObj();
                // The new middle point is selected by a coroutine, after the redraw has had a
                // frame to finish.
                StartCoroutine(selectSplitePoint(newCenterPoint, null));
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall end");
    }

    /// <summary>
    /// 墙面添加门窗
    /// </summary>
    /// <param name="addDoor"></param>
    public void WallAddWinOrDoor(bool addDoor = true)
    {
        // addDoor chooses between two fixed product IDs, one for a door and one for a window.
        string ID = "141934";
        if (!addDoor)
        {
            ID = "141161";
        }

        // The product is read from the local store first. If it is missing or has no ID, its
        // details are fetched from the service, inserted into PCDatabase and read again.
        Products proDto = CSencesController.Instance.fnGetProducts(ID);
        if (proDto == null || string.IsNullOrEmpty(proDto.ID))
        {
            List<string> productIds = new List<string>();
            productIds.Add(ID);
            UnityToService.unityToService.GetProductDetailsService(productIds, ZFTools.GetCustomerID(),
                delegate (string str, string userInfoStr)
                {
                    GetProductDetailsResponseData responseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
                    if (responseData != null && responseData.IsOperationSuccess && responseData.Result.Products != null && responseData.Result.Products.Count > 0)
                    {
                        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(responseData.Result.Products);
                        proDto = CSencesController.Instance.fnGetProducts(ID);
                        if (proDto != null)
                        {
                            DoorWinHoleEnum holeType = addDoor ? DoorWinHoleEnum.Door : DoorWinHoleEnum.Window;
                            // Runs inside the callback, so the hole is placed using the selected
                            // wall and the UICamera hit point as they are when the response
                            // arrives.
                            DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(proDto, false, drawRoomScript.currentChooseWall, UICamera.lastHit.point, ID, holeType);
                        }
                    }
                    else
                    {
                        // Both an unsuccessful response and the error callback show the same
                        // download-failed toast.
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("下载模型失败，请重试", 0);
                    }
                }, delegate (string str, string userInfoStr)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("下载模型失败，请重试", 0);
                }, "");
        }
        else
        {
            // Cached products are placed at once, with no service call.
            DoorWinHoleEnum holeType = addDoor ? DoorWinHoleEnum.Door : DoorWinHoleEnum.Window;
            DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(proDto, false, drawRoomScript.currentChooseWall, UICamera.lastHit.point, ID, holeType);
        }
    }

    public IEnumerator selectSplitePoint(AthenaPoint point, AthenaWall athenaWall)
    {
        yield return new WaitForEndOfFrame(); //等待一帧的删除时间

        GameObject gameObject = ShareMethods.GetPointGObj(point);
        // SplitWall passes a null wall here, so only the point is tapped.
        WallCenterLineDrawScript.current.OnTapPoint(gameObject, athenaWall);
    }

    /// <summary>
    /// 设置墙体的  长宽 高，角度，
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void SetWallLengthseThinknessAngle(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle start");
        ChangeType c = new ChangeType();
        // The JSON's paramsAry holds Thickness, length and angle; the ChangeType created above is
        // replaced by this result.
        c = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);
        List<RoomWallDto> dhImage = new List<RoomWallDto>();
        // Works on the wall that ends at _lastPoint. Without _lastPoint, only an empty reload
        // runs.
        if (_lastPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 1");
            RoomPointDto roomp = null;
            // roomp is the start point of the wall that ends at _lastPoint, and that wall's DTO is
            // then found from the pair.
            ShareMethods.GetWallBeginPointByEndPoint(_lastPoint, out roomp);
            RoomWallDto wallDto = null;
            ShareMethods.GetWallBeginAndEndPointByWall(out wallDto, roomp, _lastPoint);

            dhImage.Add(wallDto);

            // Thickness is divided by 10, so an input of 240 becomes 24.
            wallDto.thickness = c.paramsAry.Thickness / 10d;
            float posix;
            float posiz;

            // Both angles are cut to whole degrees and reduced with Abs and % 360 before they are
            // compared.
            int _cwallangle = Mathf.Abs((int)shareMathD.anglefromLine(new Vector2((float)roomp.x, (float)roomp.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y))) % 360; // 当前墙的角度
            int _settingAngle = Mathf.Abs((int)c.paramsAry.angle) % 360; // 设置的角度
            // Within 3 degrees, including the wrap-around (359 against 1 gives 358, which is over
            // 357), the direction is kept and only the length changes. For example, length 3000
            // with Scale 10 puts the end 300 units from roomp along the current line.
            if (Mathf.Abs(_cwallangle - _settingAngle) < 3 || Mathf.Abs(_cwallangle - _settingAngle) > 357)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 2");
                Vector2 wallVector2 = shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)roomp.x, (float)roomp.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y), (float)c.paramsAry.length / (float)ShareMethods.currentProgramData.Scale);
                posix = wallVector2.x;
                posiz = wallVector2.y;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 3");
                // Otherwise the end is placed from roomp at the given angle, at length/scale. x
                // moves right when _lastPoint lies right of roomp and left otherwise, and y moves
                // the other way. For example, 90°, roomp (0,0), length 1000, scale 10 and
                // _lastPoint to the right give (0, -100).
                float angle = (float)c.paramsAry.angle * Mathf.PI / 180;
                float scale = (float)ShareMethods.currentProgramData.Scale;
                if (angle > 0)
                {
                    if (_lastPoint.x > roomp.x)
                    {
                        posix = (float)roomp.x + Mathf.Cos(angle) * (float)c.paramsAry.length / scale;
                        posiz = (float)roomp.y - Mathf.Sin(angle) * (float)c.paramsAry.length / scale;
                    }
                    else
                    {
                        posix = (float)roomp.x - Mathf.Cos(angle) * (float)c.paramsAry.length / scale;
                        posiz = (float)roomp.y + Mathf.Sin(angle) * (float)c.paramsAry.length / scale;
                    }
                }
                else
                {
                    if (_lastPoint.x > roomp.x)
                    {
                        posix = (float)roomp.x + Mathf.Cos(angle) * (float)c.paramsAry.length / scale;
                        posiz = (float)roomp.y - Mathf.Sin(angle) * (float)c.paramsAry.length / scale;
                    }
                    else
                    {
                        posix = (float)roomp.x - Mathf.Cos(angle) * (float)c.paramsAry.length / scale;
                        posiz = (float)roomp.y + Mathf.Sin(angle) * (float)c.paramsAry.length / scale;
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 4");
            // The edit is rejected if the new end lies on another live wall AB: the check |AB - AP
            // - PB| < 5 holds only when P is nearly on the segment. It returns without moving
            // anything or redrawing.
            foreach (RoomWallDto wdto in ShareMethods.currentProgramData.WallList)
            {
                if (wdto.DeleteStatus != 1 && wallDto.gUID != wdto.gUID)
                {
                    RoomPointDto point1;
                    RoomPointDto point2;
                    ShareMethods.GetWallBeginAndEndPoint(wdto, out point1, out point2);
                    if (point1 != null && point1.DeleteStatus != 1 && point2 != null && point2.DeleteStatus != 1)
                    {
                        Vector2 pointOne = new Vector2((float)point1.x, (float)point1.y);
                        Vector2 pointTwo = new Vector2((float)point2.x, (float)point2.y);
                        if (Mathf.Abs(Vector2.Distance(pointOne, pointTwo) - Vector2.Distance(pointOne, new Vector2(posix, posiz)) - Vector2.Distance(new Vector2(posix, posiz), pointTwo)) < 5)
                        {
                            return;
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 5");
            // The edit is also rejected if any other live point lies on the new segment from roomp
            // to the new end, using the same distance test.
            foreach (RoomPointDto pDto in ShareMethods.currentProgramData.PointList)
            {
                if (pDto.DeleteStatus != 1 && pDto.gUID != _lastPoint.gUID && pDto.gUID != roomp.gUID)
                {
                    Vector2 pointOne = new Vector2((float)pDto.x, (float)pDto.y);
                    Vector2 pointTwo = new Vector2((float)_lastPoint.x, (float)_lastPoint.y);
                    if (Mathf.Abs(Vector2.Distance(new Vector2((float)roomp.x, (float)roomp.y), new Vector2(posix, posiz)) - Vector2.Distance(pointOne, new Vector2(posix, posiz)) - Vector2.Distance(new Vector2((float)roomp.x, (float)roomp.y), pointOne)) < 5)
                    {
                        return;
                    }
                }
            }

            // The point moves only after both checks have passed; its GameObject gets the same x
            // and y at z -15.
            _lastPoint.x = posix;
            _lastPoint.y = posiz;

            ShareMethods.GetPointGObj(_lastPoint).transform.localPosition = new Vector3((float)posix, (float)posiz, (float)-15);
            if (isDrawRoom)
            {
                // The closing-path suggestion is refreshed only while room drawing is active.
                DrawHouseImage.current.RefreshSuggestionClosingPath(_lastPoint);
            }
        }

        DrawHouseImage.current.ReloadAllWall(true, true, dhImage, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle end");
    }

    public void clearPointSelectedStatusGObj()
    {
        // Selection markers are hidden by moving them off screen, and the wall marker textures are
        // shrunk to width 1.
        magnifierObj.SetActive(false);
        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 100000, 0);
        UITexture[] uitexList = GlobalObject.wallChooseState.GetComponentsInChildren<UITexture>();
        foreach (UITexture t in uitexList)
        {
            t.width = 1;
        }
    }

    public void clearWallSelectedStatusGObj()
    {
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 100000, 0);
    }

    /// <summary>
    /// 删除单个点
    /// </summary>
    /// <param name="_2dObj"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    public void DeleteSinglePoint(GameObject _2dObj, bool isInsertUndoAndRedo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint begin");
        if (_2dObj == null)
        {
            return;
        }

        // Point GameObjects are named by their GUID.
        AthenaPoint selectAthenaPoint = AthenaPoint.getAthenaPointByGUID(_2dObj.name);
        if (selectAthenaPoint != null)
        {
            string athenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;

            //删除中间点
            List<string> athenaWallList;
            // Nothing changes unless the Athena model accepts removing the point as a middle
            // point; on success it returns the GUIDs of the affected walls.
            if (selectAthenaPoint.deleteCenterPoint(out athenaWallList))
            {
                DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
                DrawHouseV2SenseController.Instance.DeleteObj();

                List<RoomWallDto> dhImage = new List<RoomWallDto>();

                foreach (string guid in athenaWallList)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUIDContainDelete(guid);
                    if (wallDto != null)
                    {
                        dhImage.Add(wallDto);
                    }
                }

                // The undo entry stores the layout captured before the point was removed.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DeletePoint, null, null, athenaJsonStr, null, null, null, null, null, null, null);
                
                DrawHouseImage.current.ReloadAllWall(true, true, dhImage, false);
                clearPointSelectedStatusGObj();
                // On iOS and Android, while the top panel is in DrawWall mode, the tip panel's
                // anchor button is reset after the delete.
                if(ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    if(MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.DrawWall)
                    {
                        if(MobileUIManager.GetWindow<MobileTipPanel>() != null)
                        {
                            MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtnAction();
                        }
                    }
                }
            }
        }

        // This only clears the local parameter; the caller's reference is not changed.
        _2dObj = null;
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint end");
    }
}
