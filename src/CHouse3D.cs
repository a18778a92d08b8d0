using UnityEngine;
using DATracker;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;
#if UNITY_IOS || UNITY_XBOX360
#endif
public partial class CHouse3D : MonoBehaviour
{
    #region tap 点击
    /// <summary>
    /// 点击物品
    /// </summary>
    /// <param name="gesture"></param>
    void OnTap(TapGesture gesture)
    {
        //tap 时时间的控制
        t2 = Time.realtimeSinceStartup;
        if (t2 - t1 < 0.25f && Vector2.Distance(LastTapgesture, gesture.Position) < ShareMethods.tapPointDistanceNum)
        {
            LastTapgesture = gesture.Position;
            t1 = t2;
            return;
        }
        else
        {
            LastTapgesture = gesture.Position;
            t1 = t2;
        }

        if (quanJingObj.activeSelf)
        {
            return;
        }
        if (CSencesController.Instance.IsOpenRelplacView)
        {
            return;
        }
        //物品添加成物品组

        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            if (PanelManger.IsClickOnUGUI)
            {
                return;
            }
            DrawLineTo2D.current.onTapAddProductToGroup3D(gesture.Position);
            return;
        }

        if (DrawWallSizeInfo.current.LoadingBOX != null && DrawWallSizeInfo.current.LoadingBOX.GetComponent<BoxCollider>() != null
            && DrawWallSizeInfo.current.LoadingBOX.transform.GetChild(0).name == "Cube")
        {
            DrawWallSizeInfo.current.LoadingBOX = null;
        }

        if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            if (PanelManger.IsClickOnUGUI)
            {
                if (ShareMethods.curDeviceType==MyDeviceType.iPhone || ShareMethods.curDeviceType ==  MyDeviceType.Android)
                {
                    MobileMiniPanel.Instance.ShowMenu();
                    return;
                }

                return;
            }
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                if (HouseUIManger.Instance != null && HouseUIManger.Instance.MiniMatNodePanel != null
                    && HouseUIManger.Instance.MiniMatNodePanel.gameObject.activeSelf)
                {
                    HouseUIManger.Instance.MiniMatNodePanel.Close();
                }
            }
            else if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
            {
                UIBaseManger.GetWindow<ChangeMatNodePanel>().Close();
            }
            else if (MobileMiniPanel.Instance != null && MobileMiniPanel.Instance.gameObject.activeSelf)
            {
                MobileMiniPanel.Instance.unSelect();
            }
        }
        else if (PanelManger.IsClickOnUGUI)
        {
            return;
        }

        ChangeProduct.Instance.Close3DMarginLine();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap start ");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 2 ");

        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 3 ");
        if (curIsLongPress)
        {
            curIsLongPress = false;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 4 ");
            return;
        }

        if (isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 5 ");
            onTapLight();
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS
                  && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            {
                myTapTwoLightAction();
            }
        }
        else if (cloudRenderStatus)
        {
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS
            && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin");
        if (CSencesController.Instance.IsLock3D)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 6 ");

            if (!cloudRenderStatus && !isSetQuanJingCamera)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }


            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                if (isSetQuanJingCamera)
                {
                    if (GlobalObject.quanJingXiangJi != null && GlobalObject.quanJingXiangJi.activeSelf)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                    }
                }
            }
            return;
        }

        if (!cloudRenderStatus || curIsLongPress == false)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 7 ");
            if (!isBeginDrawBoDaXian && !DrawCeilingPartition.current.isDrawCeilingState && !FastLoadShowRoom.current.isFastLoad
                && !EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
            {
                if (AccurateDrawShareMathods.current.showEditDoorWinHole3D || AccurateDrawShareMathods.current.showEditWallMark3D)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                }
                else
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }


        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            DrawCeilingPartition.current.currentChooseCeilingObj = null;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 8 ");
            CSencesController.Instance.fnCloseCeilingDrawView();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 9 ");
        if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
        {
            DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 10 ");
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            EditSculptureFurredCeiling.Instance.onTapFurniture();
            return;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 11 ");
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 12 ");
                //2.x精确绘制模式
                AccurateDrawShareMathods.current.OnTap3D(gesture.Position);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 13 ");
                GameObject tapGObj;
                Vector3 tapPoint;
                OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out tapGObj, out tapPoint);

                if (tapGObj != null)
                {
                    if (tapGObj.layer != 15)
                    {
                        if (tapGObj.CompareTag("Furniture"))
                        {
                            bool istag = true;
                            FurnitureInfo3D furnitureInfo3D = tapGObj.GetComponent<FurnitureInfo3D>();
                            if (furnitureInfo3D!=null)
                            {
                                RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(furnitureInfo3D.myProGUID);
                                Beam beam = AccurateDrawShareMathods.current.GetBeamDataByGUID(furnitureInfo3D.myProGUID);
                                if (roomFloorMark!=null)
                                {
                                    istag = false;
                                }else if (beam!=null)
                                {
                                    istag = false;
                                }
                            }
                            if (istag)
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");
                                DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, tapGObj);
                            }

                        }
                        else if (tapGObj.CompareTag("CeilingPartition") || tapGObj.CompareTag("CeilingPartitionFloor"))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 14 ");
                            DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, tapGObj);
                        }
                        else if (tapGObj.CompareTag("boDaXian"))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin bodaxian");
                            DrawWallSizeInfo.current.OnTapChooseBoDaXian(1, tapGObj);
                        }
                        else
                        {
                            if (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1
                                && (tapGObj.CompareTag("3DDefaultDoorTag") || tapGObj.CompareTag("3DDefaultWinTag")
                                   || tapGObj.CompareTag("3DDefaultYaKouTag")))
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");
                                DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, tapGObj);
                            }
                            else if (tapGObj.CompareTag("LoadingBox"))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = tapGObj.name;

                                CSencesController.Instance.fnDeleteLoadingBoxMessage();
                                DrawWallSizeInfo.current.LoadingBOX = tapGObj;
                            }
                            else if (tapGObj.transform.CompareTag("3DDragArrow"))
                            {
                            }
                            else if (tapGObj.transform.CompareTag("Wall") || tapGObj.transform.CompareTag("yaoxianfenqu"))
                            {
                                RoomWallDto roomwalldto = ShareMethods.GetWallDataByGUID(tapGObj.transform.parent.name);
                                if (tapGObj.transform.CompareTag("yaoxianfenqu")
                                    && tapGObj.GetComponent<FurnitureInfo3D>() != null
                                    && tapGObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                                {
                                    YaoXianDto dto = ShareMethods.shareMethods.getYaoXianDtoByGUID(tapGObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                                    if (dto != null)
                                    {
                                        roomwalldto = ShareMethods.GetWallDataByGUID(dto.WallGUID);
                                    }
                                }
                                Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
                                //发出射线
                                RaycastHit[] hits;
                                hits = Physics.RaycastAll(ray, 10000);

                                foreach (RaycastHit hit in hits)
                                {
                                    if (hit.collider != null && hit.collider.CompareTag("Furniture"))
                                    {
                                        bool chooseTag = false;

                                        FurnitureInfo3D furnitureInfo3D = hit.transform.GetComponent<FurnitureInfo3D>();
                                        if (furnitureInfo3D != null && furnitureInfo3D.myType > 0)
                                        {
                                            if (furnitureInfo3D.GetMyDoorDto(false) != null && roomwalldto != null && furnitureInfo3D.GetMyDoorDto(false).wallGUID == roomwalldto.gUID)
                                            {
                                                chooseTag = true;
                                            }
                                            else if (furnitureInfo3D.GetMyWinDto(false) != null && roomwalldto != null && furnitureInfo3D.GetMyWinDto(false).wallGUID == roomwalldto.gUID)
                                            {
                                                chooseTag = true;
                                            }
                                            else if (furnitureInfo3D.GetMyHoleDto(false) != null && roomwalldto != null && furnitureInfo3D.GetMyHoleDto(false).wallGUID == roomwalldto.gUID)
                                            {
                                                chooseTag = true;
                                            }
                                        }

                                        if (chooseTag == true)
                                        {
                                            BoxCollider boxCollider = hit.transform.gameObject.GetComponent<BoxCollider>();
                                            if (boxCollider != null && roomwalldto != null)
                                            {
                                                Vector3 boxColllderSize = boxCollider.size;
                                                float boxColliderHeight = boxCollider.size.y;
                                                if (boxColliderHeight < (roomwalldto.thickness * 2 / ShareMethods.exceptNum) + 0.02f)
                                                {
                                                    boxColliderHeight = boxColliderHeight + (float)(roomwalldto.thickness * 2 / ShareMethods.exceptNum) + 0.02f;
                                                }
                                                boxCollider.size = new Vector3(boxColllderSize.x, boxColliderHeight, boxColllderSize.z);
                                            }
                                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");
                                            DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, hit.transform.gameObject);
                                            tapGObj = hit.transform.gameObject;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin other");
                                DrawWallSizeInfo.current.OnTapChooseEnd();
                            }
                        }
                        if (isBeginDrawBoDaXian)
                        {
                            if (tapGObj.CompareTag("Floor"))
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin isBeginDrawBoDaXian Floor");
                                CSencesController.Instance.fnHandBoDaXianComplete("0");
                                ShareMethods.currentClickRoomGUID = tapGObj.name;

                                CreateBoDaXianDto(tapPoint * 100, true);
                            }
                            else if (tapGObj.CompareTag("boDaXian")||tapGObj.CompareTag("boDaXianFenQu"))
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin isBeginDrawBoDaXian bodaxian");
                                CSencesController.Instance.fnHandBoDaXianComplete("0");
                                ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(tapGObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);

                                CreateBoDaXianDto(tapPoint * 100, true);
                            }
                        }
                    }

                    if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
                    {
                        if (currentChooseProduct != null && currentChooseProduct == tapGObj)
                        {
                            DrawWallSizeInfo.current.OnTapChooseEnd();
                            currentChooseProduct = null;
                        }
                        else if (currentChooseProduct != null && tapGObj.transform.parent != null && currentChooseProduct == tapGObj.transform.parent.gameObject)
                        {
                            DrawWallSizeInfo.current.OnTapChooseEnd();
                            currentChooseProduct = null;
                        }
                        else if (currentChooseProduct != null && tapGObj.transform.parent != null && tapGObj.transform.parent.parent != null
                            && currentChooseProduct == tapGObj.transform.parent.parent.gameObject)
                        {
                            DrawWallSizeInfo.current.OnTapChooseEnd();
                            currentChooseProduct = null;
                        }
                        else
                        {
                            mobilePhoneTapAction(gesture, tapGObj);
                        }
                    }
                    else if ((ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                        && (tapGObj.GetComponent<FurnitureInfo3D>() != null && tapGObj.GetComponent<FurnitureInfo3D>().furniture != null))
                    {
                        currentChooseProduct = tapGObj.GetComponent<FurnitureInfo3D>().furniture;
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin OnTapChooseEnd");
                    DrawWallSizeInfo.current.OnTapChooseEnd();
                    currentChooseProduct = null;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap end");
    }

    private void mobilePhoneTapAction(TapGesture gesture, GameObject hitGObj)
    {
        onDoubleTapAndLongPressActive(gesture.Position, false, hitGObj);

    }
    #endregion
    #region longpress 长按
    /// <summary>
    /// 长按手势处理函数，当前不做处理
    /// </summary>
    /// <param name="gesture"></param>
    void OnLongPress(LongPressGesture gesture)
    {
    }
    #endregion


    #region doubletap 双击
    void OnDoubleTap(TapGesture gesture)
    {
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }
        if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS
            && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
        {
            return;
        }
        onDoubleTapAndLongPressActive(gesture.Position, false);
       
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap end ");
    }
    /// <summary>
    /// 双击和长按事件的处理
    /// </summary>
    private void onDoubleTapAndLongPressActive(Vector2 gesturePosition, bool isLongPress, GameObject mobileOnTapGObj = null)
    {
        if (ShareMethods.curIsYeZhuGuide == 1)
        {
            return;
        }

        //基础模式
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode || quanJingObj.activeSelf)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
            {
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && isSetCloudLight)
                {
                    myTapTwoLightAction();
                }
            }
            return;
        }
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            return;
        }



        //长按产品和它的三维箭头要交互
        if ((ShareMethods.shareMethods.my3DDragArrow != null && ShareMethods.shareMethods.my3DDragArrow.isOpen && ShareMethods.shareMethods.my3DDragArrow.isOverArrow) & isLongPress)
        {
            return;
        }

        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }

        //样板间模式
        if (AppMode.HomeMode == DrawRoomScript.drawRoomScript.AppCurrentMode)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 1 ");

        if (AccurateDrawShareMathods.current.showEditWallMark3D)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 2 ");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 4 ");
        //快速加载效果图，不触发手势
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 5 ");
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        if (isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 6 ");
            myTapTwoLightAction();
        }

        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnDoubleTap");
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
             ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 7 ");
            EditSculptureFurredCeiling.Instance.onDoubleTapAndLongpressFurniture();
        }
        else
        {

            DrawWallSizeInfo.current.onTapChooseBegin(2, gesturePosition);
            if (!isSetCloudLight && !isSetQuanJingCamera)
            {
                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 8 ");
                    //2.x精确绘制模式
                    AccurateDrawShareMathods.current.OnDoubleTap3D(gesturePosition);
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 9 ");
                    myTapTwoAction(mobileOnTapGObj);
                }
            }
        }


    }

    #region 双击后调光

    /// <summary>
    /// 双击后，对屏幕指定点调用射线检测，，如果碰到的是灯光，则检测是什么灯光，然后调用js端，返回灯光的属性
    /// </summary>
    private void myTapTwoLightAction()
    {

        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction start ");

        Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
        //发出射线
        RaycastHit[] hits;
        hits = Physics.RaycastAll(ray, 10000);
        string json = null;
        bool isSunClicked = false;
        bool isLightClicked = false;

        foreach (RaycastHit hit in hits)
        {
            if (hit.collider != null && hit.collider.CompareTag("MyLightTag"))
            {
                RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (hit.collider.name == "taiyang")
                {
                    if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                    {
                        break;
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 1 ");
                    if (currentRoomDto == null)
                    {
                        break;
                    }
                    ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
                    if (currentRoomDto.sunDto.waiJing == 0)
                    {
                        if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                        {
                            currentRoomDto.sunDto.waiJing = 5;
                        }
                        else
                        {
                            currentRoomDto.sunDto.waiJing = 1;
                        }

                    }
                    json = JsonConvert.SerializeObject(currentRoomDto.sunDto);
                    isSunClicked = true;
                    break;
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 2 ");
                    GlobalObject.threeDJianTou.SetActive(false);
                    GlobalObject.threeDJianTou.transform.localPosition = hit.collider.transform.parent.transform.localPosition;
                    DoubleTapLightDto doubleTapLightDto = new DoubleTapLightDto();
                    ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
                    doubleTapLightDto.clickLight = ShareMethods.getLightByName(currentRoomDto, hit.transform.parent.name);
                    doubleTapLightDto.roomHeight = ShareMethods.returnRoomHeight(currentRoomDto) * ShareMethods.exceptNum *
                        ShareMethods.furnitureScale;
                    bool first = true;
                    double xMin = 0f;
                    double yMin = 0f;
                    double xMax = 0f;
                    double yMax = 0f;
                    if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                    {
                        foreach (RoomPointDto temp in ShareMethods.currentProgramData.PointList)
                        {
                            if (temp != null)
                            {
                                if (temp.DeleteStatus != 1)
                                {
                                    if (first)
                                    {
                                        first = false;
                                        xMin = temp.x;
                                        yMin = temp.y;
                                        xMax = temp.x;
                                        yMax = temp.y;
                                    }
                                    if (xMin > temp.x)
                                    {
                                        xMin = temp.x;
                                    }
                                    if (yMin > temp.y)
                                    {
                                        yMin = temp.y;
                                    }
                                    if (xMax < temp.x)
                                    {
                                        xMax = temp.x;
                                    }
                                    if (yMax < temp.y)
                                    {
                                        yMax = temp.y;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (currentRoomDto != null)
                        {
                            foreach (string pGuid in currentRoomDto.PointGUIDList)
                            {
                                RoomPointDto temp = ShareMethods.GetPointDataByGUID(pGuid);
                                if (first)
                                {
                                    first = false;
                                    xMin = temp.x;
                                    yMin = temp.y;
                                    xMax = temp.x;
                                    yMax = temp.y;
                                }
                                if (xMin > temp.x)
                                {
                                    xMin = temp.x;
                                }
                                if (yMin > temp.y)
                                {
                                    yMin = temp.y;
                                }
                                if (xMax < temp.x)
                                {
                                    xMax = temp.x;
                                }
                                if (yMax < temp.y)
                                {
                                    yMax = temp.y;
                                }
                            }
                        }
                    }

                    doubleTapLightDto.roomLength = System.Math.Abs(xMax - xMin) * ShareMethods.furnitureScale;
                    doubleTapLightDto.roomWidth = System.Math.Abs(yMax - yMin) * ShareMethods.furnitureScale;

                    json = JsonConvert.SerializeObject(doubleTapLightDto);
                    isLightClicked = true;
                    break;
                }
            }
        }
        if (isSunClicked)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            CSencesController.Instance.fnClickSun(json);
        }
        else if (isLightClicked)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            CSencesController.Instance.fnClickLight(json);
        }
        else if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS
            && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
        {
            clearTapOneSelectLight();
            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction end ");
    }

    public void myCopyLightAction(GameObject lightObj)
    {
        curTapOneSelectLight = lightObj.transform.gameObject;

        if (GlobalObject.threeDJianTou.activeSelf)
        {
            GlobalObject.threeDJianTou.transform.localPosition = curTapOneSelectLight.transform.localPosition;
        }

        DrawWallSizeInfo.current.OnTapChooseLight();

        if (ShareMethods.shareMethods.my3DDragArrow != null)
        {
            LightDto lightDto = ShareMethods.getLightByName(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID), curTapOneSelectLight.name);
            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, curTapOneSelectLight, null, lightDto);
            curTapOnSelectLightDto = lightDto;
        }



        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 2 ");
        GlobalObject.threeDJianTou.SetActive(false);
        GlobalObject.threeDJianTou.transform.localPosition = lightObj.transform.transform.localPosition;
        DoubleTapLightDto doubleTapLightDto = new DoubleTapLightDto();
        ShareMethods.curClickLight = lightObj.transform.gameObject;
        var currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        doubleTapLightDto.clickLight = ShareMethods.getLightByName(currentRoomDto, lightObj.name);
        doubleTapLightDto.roomHeight = ShareMethods.returnRoomHeight(currentRoomDto) * ShareMethods.exceptNum *
            ShareMethods.furnitureScale;
        var first = true;
        double xMin = 0f;
        double yMin = 0f;
        double xMax = 0f;
        double yMax = 0f;
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            foreach (RoomPointDto temp in ShareMethods.currentProgramData.PointList)
            {
                if (temp != null)
                {
                    if (temp.DeleteStatus != 1)
                    {
                        if (first)
                        {
                            first = false;
                            xMin = temp.x;
                            yMin = temp.y;
                            xMax = temp.x;
                            yMax = temp.y;
                        }
                        if (xMin > temp.x)
                        {
                            xMin = temp.x;
                        }
                        if (yMin > temp.y)
                        {
                            yMin = temp.y;
                        }
                        if (xMax < temp.x)
                        {
                            xMax = temp.x;
                        }
                        if (yMax < temp.y)
                        {
                            yMax = temp.y;
                        }
                    }
                }
            }
        }
        else
        {
            if (currentRoomDto != null)
            {
                foreach (string pGuid in currentRoomDto.PointGUIDList)
                {
                    RoomPointDto temp = ShareMethods.GetPointDataByGUID(pGuid);
                    if (first)
                    {
                        first = false;
                        xMin = temp.x;
                        yMin = temp.y;
                        xMax = temp.x;
                        yMax = temp.y;
                    }
                    if (xMin > temp.x)
                    {
                        xMin = temp.x;
                    }
                    if (yMin > temp.y)
                    {
                        yMin = temp.y;
                    }
                    if (xMax < temp.x)
                    {
                        xMax = temp.x;
                    }
                    if (yMax < temp.y)
                    {
                        yMax = temp.y;
                    }
                }
            }
        }

        doubleTapLightDto.roomLength = System.Math.Abs(xMax - xMin) * ShareMethods.furnitureScale;
        doubleTapLightDto.roomWidth = System.Math.Abs(yMax - yMin) * ShareMethods.furnitureScale;

        string json = JsonConvert.SerializeObject(doubleTapLightDto);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
        UIBaseManger.GetWindow<RenderImageLightSettingPanel>().CloseLightSetting();
        CSencesController.Instance.fnClickLight(json);

    }
    #endregion
    #endregion

}
