/*
 * Turns a room product whose data has finished loading into scene objects, and keeps those objects
 * in step with the product's data record afterwards. The CreateProductGobj coroutine takes a
 * product GUID from waitingLoadDic and may build a 2D object. For the 3D side it either builds a
 * flat textured "PinHua" object through createPinHuaGobjIn3D, or clones a cached model through
 * CreateProductGobjSubFun_Create3D, which tags, textures, mirrors, places, scales and groups the
 * model. The setPinHua methods later change size, position, angle or texture; each finds the
 * object's 2D or 3D counterpart by name or GUID, depending on ShareMethods.is3D, and writes the
 * change back to the RoomProductDto. Positions pass between 2D units and 3D units by dividing or
 * multiplying by ShareMethods.exceptNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using autocad;
using DilitechDownloadManage;
using DG.Tweening;
using Ookii.Dialogs;
using System;
using DilitechUnityShare;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Builds the full 3D model for a product that is not a PinHua product. It clones the template
    /// cached under the first model's U3DFileUrl. It links the clone to the 2D object `pro` (which
    /// may be null) through FurnitureInfo3D, places the clone at the 3D loading box, and scales it
    /// from the ratio of real size to original size. Depending on the product sort, it also fits
    /// ceilings, covers gypsum lines, tints beams and columns, and attaches the model to its group.
    /// </summary>
    private void CreateProductGobjSubFun_Create3D(Products proDto, string waitingGUID, RoomProductDto _roomProDto, string key, string cFilpStatus, GameObject pro, GameObject _3DBox)
    {
        // Both size strings are underscore-joined in the order length_width_height. Both need at
        // least two parts here, and the original size needs three parts for the height check
        // further down. float.Parse uses the current culture.
        string[] orSizeArr = _roomProDto.originalSize.Split('_'); //原始尺寸
        string[] reSizeArr = _roomProDto.realSize.Split('_'); //真实尺寸
        float shopWidth = float.Parse(reSizeArr[0]);//实际要放在场景中的长
        float shopHight = float.Parse(reSizeArr[1]);//实际要放在场景中的宽
        Vector3 _pageCenterPos = new Vector3(0, 0, 0);
        // Nothing in this method sets _isPin to true, so _pageCenterPos is read only inside the
        // `if (_isPin)` branch below.
        bool _isPin = false;

        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua proDto = " + proDto.ID);

        string _3DDtoFileURL = null;
        // Only the first entry of ModelList is used as the model source. With no models, the URL
        // stays null and no 3D object is created.
        if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            _3DDtoFileURL = proDto.ModelList[0].U3DFileUrl;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create url = " + _3DDtoFileURL);
        // The model is built only when its file has already been loaded into loaderObjectDic. If
        // it has not, the method skips straight to ShowModelMeshList at the end.
        if (_3DDtoFileURL != null && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(_3DDtoFileURL))
        {
            // Instantiate clones the cached template, so later tagging, scaling and collider
            // changes affect this copy and leave the template as it was.
            GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[_3DDtoFileURL]) as GameObject;
            if (_3DGObj != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create _3DGObj != null");

                ShareMethods.setModeTag(_3DGObj); //将模型的tag设为Furniture
                                                  //将原始模型mikerf的collider删掉，添加一个box 3D碰撞
                ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                // The FurnitureInfo3D found on the model or one of its children carries the
                // product GUID, sort, DTO and owning wall. Other code uses it to get from a scene
                // object back to its data.
                FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                if (_furInfo3D != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create _furInfo3D != null");
                    _furInfo3D.myType = 0;
                    _furInfo3D.myProGUID = _roomProDto.gUID;
                    _furInfo3D.myProSort = proDto.proSort;
                    _furInfo3D.furniture = _3DGObj;
                    _furInfo3D.dtoParms = proDto;
                    // A wallGUID longer than five characters is taken as a real wall reference.
                    // Shorter or null values leave parentWall unset.
                    if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                    {
                        RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                        if (_wallDto != null)
                        {
                            _furInfo3D.parentWall = ShareMethods.GetWallGObj(_wallDto);
                        }
                    }

                    if (pro != null)
                    {
                        // The 2D object gets its own FurnitureInfo3D whose furniture field points
                        // at the same 3D clone, which ties the 2D and 3D representations of one
                        // product together.
                        FurnitureInfo3D _furInfo3D2 = pro.AddComponent<FurnitureInfo3D>();
                        _furInfo3D2.myType = 0;
                        _furInfo3D2.myProGUID = _roomProDto.gUID;
                        _furInfo3D2.myProSort = proDto.proSort;
                        _furInfo3D2.furniture = _3DGObj;
                        _furInfo3D2.dtoParms = proDto;
                        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                        {
                            _furInfo3D2.parentWall = _furInfo3D.parentWall;
                        }
                        //设置入墙物品显示的碰撞体大小
                        DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, pro, DrawRoomScript.drawRoomScript.IsLengthShow);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create _roomProDto.gUID = " + _roomProDto.gUID);
                // The "<GUID>_3D" name is the key that other lookups use to find this product's 3D
                // object.
                _3DGObj.name = _roomProDto.gUID + "_3D";

                // The decorative-wall size routine runs only when the stored real size still
                // equals the original size, that is, when the product has not been resized.
                if (proDto.proSort == ProduceSortList.defaultZaoXinQiang && _roomProDto.originalSize == _roomProDto.realSize)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create SetMyZaoXingQiangSize");
                    SetMyZaoXingQiangSize(_roomProDto, _3DGObj);
                }

                // Because && binds tighter than ||, each sort is checked against its own category
                // ID. Only those two sort-and-category pairs take the special route, and they skip
                // both texture paths below.
                if (proDto.proSort == ProduceSortList.defaultZaoXinQiang && proDto.CategoryID == 22290
                    || proDto.proSort == ProduceSortList.defaultDiaoDing && proDto.CategoryID == 22300)//造型墙的桂子泥的categoryid是22290，吊顶的长条形铝扣板形同桂子泥，categoryID是22300，所以做同样处理
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create createGuiZaoNiZaoXingQiangOrDiaoDing");
                    createGuiZaoNiZaoXingQiangOrDiaoDing(proDto, _roomProDto, _3DGObj);
                }
                else if (proDto.isMiniVersion)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create proDto.isMiniVersion");
                    CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create !!!proDto.isMiniVersion");
                    StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                }

                /////////////在此处解决左右镜像的问题//////////////////
                ChangeProduct.Instance.FurnitureMirrorImage(cFilpStatus, _3DGObj, true);//此处bitch设置为false，表示不需要重新设置升级版中嵌入墙里的产品物品z轴
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create FurnitureMirrorImage");

                // The loading-box placeholder marks where the product belongs, so the model takes
                // over its local position.
                Vector3 tempPos = new Vector3(_3DBox.transform.localPosition.x, _3DBox.transform.localPosition.y, _3DBox.transform.localPosition.z);
                if (_isPin)
                {
                    _3DGObj.transform.position = _pageCenterPos; //居中
                    if (pro != null)
                    {
                        pro.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum, pro.transform.localPosition.z);
                        _roomProDto.coordinate = pro.transform.localPosition.x.ToString() + "_" + pro.transform.localPosition.y.ToString() + "_" + pro.transform.localPosition.z.ToString();
                    }
                    else
                    {
                        _roomProDto.coordinate = (_3DGObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (pro.transform.localPosition.y * ShareMethods.exceptNum).ToString() + "_" + (pro.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                    }
                    _roomProDto.setProMarginFloor(ShareMethods.exceptNum * _3DGObj.transform.localPosition.y);
                }
                else
                {
                    // A carpet sits 0.003 above the floor. Every other product gets its height
                    // from marginFloor, converted to 3D units through exceptNum in the same way as
                    // coordinates.
                    _3DGObj.transform.localPosition = tempPos;
                    if (proDto.proSort == ProduceSortList.defaultDiTanID)
                    {
                        _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0.003f, _3DGObj.transform.localPosition.z);
                    }
                    else
                    {
                        _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z); //get from index1
                    }
                }

                // In Unity, assigning transform.parent keeps the world position. Since the clone
                // had no parent before, the position set above becomes its world position, and
                // Set3DGObjPointAndRotation is then called under the panel.
                _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;
                Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, false);
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua 222");
                // Worked example: an original size of "100_50_200" and a real size of "200_50_300"
                // give numLength = 2, numWidth = 1 and numHight = 1.5. An original height of "0"
                // leaves numHight at 1, which avoids a division by zero.
                float numLength = shopWidth / float.Parse(orSizeArr[0]); //计算缩放比
                float numHight = 1;//高度不再变化
                if (orSizeArr[2] != "0")
                {
                    numHight = float.Parse(reSizeArr[2]) / float.Parse(orSizeArr[2]);
                }
                float numWidth = shopHight / float.Parse(orSizeArr[1]);
                // Wall-mounted products (wallGUID set and not containing "_3DFloor") and category
                // IDs 7333 or 22300 are scaled on the root. All other products are scaled on their
                // first child, so that child must exist.
                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && _roomProDto.wallGUID.Contains("_3DFloor") == false)
                {
                    _3DGObj.transform.localScale = new Vector3(numLength, numHight, numWidth);//按比例缩小
                }
                else if (_roomProDto.categoryID == 7333 || _roomProDto.categoryID == 22300) //如果是天花制作的物品，就循环子节点给缩放值
                {
                    _3DGObj.transform.localScale = new Vector3(numLength, numHight, numWidth);//按比例缩小
                }
                else
                {
                    _3DGObj.transform.GetChild(0).localScale = new Vector3(numLength, numHight, numWidth);//按比例缩小
                }
                // If the saved model ID, or the saved makeup ID, differs from the first model and
                // first makeup in the product data, a coroutine swaps them in. The swap needs
                // productPriceID to parse as an int.
                if (_roomProDto.ModelID != proDto.ModelList[0].ID || (proDto.ModelList[0].ModelMakeUPList.Count > 0 && _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID))
                {
                    StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), _3DGObj));
                }

                //比较特殊，吊顶的长方体碰撞，x和z缩放要调换
                if (proDto.proSort == ProduceSortList.defaultDiaoDing)//吊顶
                {
                    if ((Mathf.Abs(((_3DGObj.transform.GetChild(0)).localEulerAngles.y + 0.1f) % 180) > 5))//存在旋转0或180度以上
                    {
                        _3DGObj.transform.localScale = new Vector3(float.Parse(reSizeArr[0]) / float.Parse(orSizeArr[1]), numHight, float.Parse(reSizeArr[1]) / float.Parse(orSizeArr[0]));
                    }
                    else
                    {
                        _3DGObj.transform.localScale = new Vector3(numLength, numHight, numWidth);//按比例缩小
                    }
                    // For an unresized ceiling, isBeFullOf = 1 is passed as the fill mode.
                    // currentChooseProduct is pointed at this model before the call is made.
                    if (_roomProDto.originalSize == _roomProDto.realSize)
                    {
                        //设置铺满方式为 【横向铺满】
                        Params _params = new Params();
                        _params.isBeFullOf = 1;
                        CHouse3D.cHouse3D.currentChooseProduct = _3DGObj;
                        ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(_params, _3DGObj, false, true);
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua 222 aaa");
                    // Normally the room is the one currently clicked. When the program has exactly
                    // one room, that room is used instead.
                    RoomDto _roomDtoOB = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                    if (ShareMethods.currentProgramData.RoomList != null && ShareMethods.currentProgramData.RoomList.Count == 1)
                    {
                        _roomDtoOB = ShareMethods.currentProgramData.RoomList[0];
                    }

                    if (_roomDtoOB != null && _roomDtoOB.CeilingPartitionList != null)
                    {
                        foreach (CeilingPartitionDto _ceilintPartition in _roomDtoOB.CeilingPartitionList)
                        {
                            // The ceiling is moved to the centroid of the partition whose
                            // productGUID matches this product, and only the first match is used.
                            // Example: the points (0,0), (4,0), (4,2) and (0,2) give (2,1). An
                            // empty point list would divide 0 by 0 and give NaN.
                            if (_ceilintPartition != null && _ceilintPartition.productGUID == _roomProDto.gUID)
                            {
                                float _averageX = 0;
                                float _averageY = 0;
                                foreach (CeilingPartitionPointDto _partitionPointDto in _ceilintPartition.CeilingPartitionPointList)
                                {
                                    _averageX = _averageX + (float)_partitionPointDto.x;
                                    _averageY = _averageY + (float)_partitionPointDto.y;
                                }
                                _averageX = _averageX / _ceilintPartition.CeilingPartitionPointList.Count;
                                _averageY = _averageY / _ceilintPartition.CeilingPartitionPointList.Count;
                                _3DGObj.transform.localPosition = new Vector3(_averageX, _3DGObj.transform.localPosition.y, _averageY);
                                // The centroid is written back in 2D units as "x_y", so any third
                                // part the coordinate had is dropped.
                                _roomProDto.coordinate = (_averageX * ShareMethods.exceptNum).ToString() + "_" + (_averageY * ShareMethods.exceptNum).ToString();
                                break;
                            }
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua 222 bbb");
                //给实景图创建一个隔板线图层，用来遮挡模型
                if (proDto.proSort == ProduceSortList.defaultShiGaoXian)
                {
                    //设置孵化产品的贴图，这个贴图是可以被设置的
                    setShiGaoXian(_3DGObj, _roomProDto);
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua 333");
                HouseGroupProduct level1Group = null;
                HouseGroupProduct subGroup = null;
                // The call returns, through out parameters, the top-level group and the sub-group
                // that contain this product. Both are null when the product is not grouped.
                GroupController.Instance.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out level1Group, out subGroup);

                if (level1Group != null)//如果属于某个成组
                {
                    // The group's 3D parent node is created the first time any of its members is
                    // built, and members built later reuse it.
                    if (GroupController.Instance.getGroupNodeObjIn3D(level1Group.GUID) == null)
                    {
                        GroupController.Instance.addGroupParentNodeIn3D(level1Group);//如果该成组在3D中还没孵化出来，将孵化出成组父节点对象
                    }

                    GameObject groupObj = GroupController.Instance.getGroupNodeObjIn3D(level1Group.GUID);
                    // Reparenting in Unity keeps the world scale by changing localScale, so the
                    // scale is saved here and put back after the move into the group.
                    Vector3 scale = new Vector3(_3DGObj.transform.localScale.x, _3DGObj.transform.localScale.y, _3DGObj.transform.localScale.z);

                    if (groupObj != null)
                    {
                        _3DGObj.transform.parent = groupObj.transform;//将该产品对象添加到成组中
                    }

                    // Inside a group, the position is rebuilt from the stored coordinate relative
                    // to the group node. The rotation is reset and mirroring is applied again. The
                    // coordinate needs at least two parts.
                    string[] coordinateStr = _roomProDto.coordinate.Split('_');
                    _3DGObj.transform.localPosition = new Vector3(float.Parse(coordinateStr[0]) / ShareMethods.exceptNum, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, float.Parse(coordinateStr[1]) / ShareMethods.exceptNum);
                    _3DGObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                    _3DGObj.transform.localScale = scale;
                    ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true);//此处bitch设置为false，表示不需要重新设置升级版中嵌入墙里的产品物品z轴
                    // Only sub-groups with AutoAttract trigger the end-of-move snap, and the snap
                    // is applied to the sub-group rather than to this object.
                    if (subGroup != null && subGroup.AutoAttract)
                    {
                        CHouse3D_Drag.current.onEndMoveOnMesh(null, null, null, subGroup, true);
                    }
                }
                else if (_roomProDto.IsChangeHeight == false)//在自动吸附地面的地方如果吊顶下有吊灯，会调用到该方法，运行到此处，修改了物品的吸附方式，多次执行导致没有触发添加吊顶灯饰的流程，所以此处必须改
                {
                    // An ungrouped product whose height is not flagged as changed is snapped as if
                    // a drag had just ended, using its own DTO and info.
                    CHouse3D_Drag.current.onEndMoveOnMesh(_roomProDto, _furInfo3D, _3DGObj, null, true);
                }

                //修改射灯光带颜色
                if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)
                {
                    // For beams and columns, the first child holds the pieces that get tinted. The
                    // column's first child is renamed "zhuzi_M".
                    GameObject guangdaiObj = _3DGObj.transform.GetChild(0).gameObject;
                    if (proDto.proSort == ProduceSortList.defaultZhuZi)
                    {
                        guangdaiObj.name = "zhuzi_M";
                    }
                    Color color = new Color(240 / 255.0f, 240 / 255.0f, 240 / 255.0f);
                    // Every child of that object whose name does not contain "_xnt" (checked
                    // case-insensitively) gets a light grey color of 240/255 on each channel.
                    // Reading .material gives each renderer its own material instance, so the
                    // shared material is not changed.
                    for (int i = 0; i < guangdaiObj.transform.childCount; i++)
                    {
                        GameObject tempObj = guangdaiObj.transform.GetChild(i).gameObject;
                        if (!tempObj.name.ToLower().Contains("_xnt"))
                        {
                            tempObj.GetComponent<Renderer>().material.color = color;
                        }
                    }
                }
                if (ShareMethods.is3D && proDto != null)
                {
                    // In 3D mode, the scene controller is told that this product ID has finished
                    // downloading.
                    CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua 444");
            }
        }
        // This runs whether or not a model was created above.
        CHouse3D.cHouse3D.ShowModelMeshList();
    }
    //将配置出来的模型显示在二维和3D中，并根据数据进行缩放和旋转
    //创建产品的二维图片图层和3D图层（二维可能没图层）
    public IEnumerator CreateProductGobj(Products proDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj begin");

        // Membership is checked against a snapshot, so the entries removed from waitingLoadDic
        // below do not affect that check.
        Dictionary<string, string> tempWaitingLoadDic = new Dictionary<string, string>(waitingLoadDic);
        if (proDto != null)
        {
            string key = waitingGUID;
            RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(waitingGUID);
            // A GUID with no product data, or one that is no longer waiting, skips all creation
            // and cleanup and only yields.
            if (_roomProDto != null && tempWaitingLoadDic.ContainsKey(waitingGUID))//当前添加的产物品是否在待添加的产品列表中
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto!=null");
                // The key is handed to each of the three waiting and loading-box containers before
                // anything is built, so the same GUID is not handled twice.
                waitingLoadDic.Destroy(key);
                _2DLoadingBoxDic.AfterDownload(key);
                _3DLoadingBoxDic.AfterDownload(key);
                GameObject proGObj = null;
                //获取物品是否已镜像
                string cFilpStatus = _roomProDto.FlipStatus;

                // A product marked deleted (DeleteStatus 1) gets no objects. Only its loading
                // placeholders are destroyed.
                if (_roomProDto.DeleteStatus == 1)//如果产品已经被删除了
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto.DeleteStatus == 1");
                    _2DLoadingBoxDic.Destroy(key);
                    _3DLoadingBoxDic.Destroy(key);
                    loadingBoxs.Destroy(key);
                }
                else
                {
                    // A 2D object is built only for floor products, meaning those with no
                    // wallGUID, and only when the category is not limited to 3D. Otherwise proGObj
                    // stays null.
                    if (string.IsNullOrEmpty(_roomProDto.wallGUID) && !ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.CategoryID))//不是墙上的物品，并且不是储物柜的物品，储物柜的物品是没有2D模型的
                    {
                        proGObj = CreateProductGobjSubFun_Create2D(proDto, waitingGUID, _roomProDto, key, cFilpStatus);
                    }

                    // No 3D object is built unless a non-null 3D loading box exists for this key,
                    // because the box supplies the model's position.
                    if (_3DLoadingBoxDic.ContainsKey(key) && _3DLoadingBoxDic[key] != null)
                    {
                        GameObject _3DBox = _3DLoadingBoxDic[key];
                        // PinHua products get the flat textured object built by
                        // createPinHuaGobjIn3D instead of a cloned model.
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_roomProDto))//是孵化产品
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create isPinhua");
                            GameObject product3DObj = createPinHuaGobjIn3D(_roomProDto, proDto);
                            if (proGObj != null)
                            {
                                if (proGObj != null)
                                {
                                    // Marks the 2D object's info with isNewPinHua and links it to
                                    // the PinHua 3D object.
                                    FurnitureInfo3D _furInfo3D2 = proGObj.AddComponent<FurnitureInfo3D>();
                                    _furInfo3D2.myType = 0;
                                    _furInfo3D2.myProGUID = _roomProDto.gUID;
                                    _furInfo3D2.myProSort = proDto.proSort;
                                    _furInfo3D2.furniture = product3DObj;
                                    _furInfo3D2.isNewPinHua = true;
                                    _furInfo3D2.dtoParms = proDto;
                                }
                            }
                        }
                        else
                        {
                            CreateProductGobjSubFun_Create3D(proDto, waitingGUID, _roomProDto, key, cFilpStatus, proGObj, _3DBox);
                        }
                    }

                    //新增家装品类ID "22180":"地台"
                    if (proDto.CategoryID == 22180)
                    {
                        // The count grows once for each non-deleted product of this category that
                        // reaches this point, whether or not a 3D object was built.
                        DrawRoomScript.drawRoomScript.CurRoomhasDiTai++;
                    }

                    // The placeholders are released only after both representations exist, because
                    // the 3D box was read for positioning.
                    _2DLoadingBoxDic.Destroy(key);
                    _3DLoadingBoxDic.Destroy(key);
                    loadingBoxs.Destroy(key);
                }
                yield return 0;//add,2017-07-19,以便处理 掉  yield break 打破迭代造成死循环导致 安卓闪回
                // Wall-point checks queued for this GUID run after a frame has passed, on the 3D
                // object looked up by GUID, and the GUID is removed from the queue before the
                // check runs.
                if (checkPointWallProList.Contains(_roomProDto.gUID))
                {
                    checkPointWallProList.Remove(_roomProDto.gUID);
                    GameObject obj3d = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
                    ShareMethods.shareMethods.check3DQiangShiPoint(obj3d, _roomProDto);
                }
                //如果是2D直接进3D的，就不进行此操作了
                if (!DrawRoomScript.drawRoomScript.load2DOrGo3DScene)
                    CheckCabinetCollider.checkCurDragCabinetCollider(_roomProDto);
            }
            yield return 0;
        }
        //都添加完之后，将装载用的缓存清空
        yield return 0;
        tempWaitingLoadDic = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj end");
        // Once the product is handled, the visibility of the combine button is recomputed.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    //孵化中出隔板线阴影层，覆盖在最上层，防止实景图要去掉定制的模型的时候，将整面墙画出来，隔板线在实景图背景下显示也不正常
    public void setShiGaoXian(GameObject _3DGObj, RoomProductDto _roomProDto)
    {
        // 在孵化出来的实景图的上层放置一个最高层的层，用来盖住模型，
        GameObject floor = CHouse3D_Drag.getFloor(_3DGObj);
        // The tag lets other code pick this layer out from ordinary floors.
        floor.tag = "SGXFloor";
        floor.AddComponent<MeshCollider>();
        // Removing the texture, using a transparent shader and setting alpha to 0 makes the layer
        // invisible while its MeshCollider still receives hits.
        floor.GetComponent<Renderer>().material.mainTexture = null;
        floor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
        floor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);

        // Wallpaper is applied only when the floor product ID is non-null, non-empty and not "0".
        if (_roomProDto.ProductFloor != null && _roomProDto.ProductFloor.ProductID != null && _roomProDto.ProductFloor.ProductID != "0" && _roomProDto.ProductFloor.ProductID.Length > 0)
        {
            Products _productDato = CSencesController.Instance.fnGetProducts(_roomProDto.ProductFloor.ProductID);
            ModificationWallPaperData(_productDato, floor);
        }
    }

    

    //生成孵化产品
    public GameObject createPinHuaGobjIn3D(RoomProductDto _roomProDto, Products proDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D begin");
        // The real size, given in 2D units, is first divided by furnitureScale. The mesh size
        // below is then divided by exceptNum and halved.
        float pinLengthOr = float.Parse(_roomProDto.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
        float pinHightOr = float.Parse(_roomProDto.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
        GameObject _3DGObj = null;
        // The coordinate is stored as "x_y" in 2D units. Dividing by exceptNum turns it into 3D x
        // and z.
        float tempPosX = float.Parse(_roomProDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
        float tempPosZ = float.Parse(_roomProDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
        if (ShareMethods.GetProduct3DGObj(_roomProDto.gUID) != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D have 3DGobj");
            _3DGObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D new 3DGobj");
            // New objects are registered in CHouse3D.FurnitureInfoList and named "<GUID>_3D", so
            // GetProduct3DGObj can find them and reuse them on later calls.
            _3DGObj = Instantiate(GlobalObject.tijiaoxian) as GameObject;
            _3DGObj.transform.localPosition = new Vector3(0, 0, 0);
            FurnitureInfo3D _furInfo3D = _3DGObj.AddComponent<FurnitureInfo3D>();
            string cFilpStatus = _roomProDto.FlipStatus;
            _furInfo3D.myType = 0;
            _furInfo3D.myProGUID = _roomProDto.gUID;
            _furInfo3D.myProSort = proDto.proSort;
            _furInfo3D.furniture = _3DGObj;
            _furInfo3D.dtoParms = proDto;
            _furInfo3D.isNewPinHua = true;
            CHouse3D.FurnitureInfoList.Add(_furInfo3D);
            _3DGObj.name = _roomProDto.gUID + "_3D";
            _3DGObj.tag = "Furniture";
            _3DGObj.transform.localScale = new Vector3(1, 1, 1);
            ChangeProduct.Instance.FurnitureMirrorImage(cFilpStatus, _3DGObj, true);//此处bitch设置为false，表示不需要重新设置升级版中嵌入墙里的产品物品z轴
            _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;
            // Any BoxCollider or MeshCollider from the prefab is removed and a fresh MeshCollider
            // is added, so clicks follow the generated quad mesh.
            if (_3DGObj.GetComponent<BoxCollider>() != null)
            {
                MonoBehaviour.Destroy(_3DGObj.GetComponent<BoxCollider>());
            }
            if (_3DGObj.GetComponent<MeshCollider>() != null)
            {
                MonoBehaviour.Destroy(_3DGObj.GetComponent<MeshCollider>());
            }

            _3DGObj.AddComponent<MeshCollider>();
            // The texture comes from ProductDtoTextureURL and arrives later through
            // createPinHuaTextureCallBack, which receives this object.
            DownloadManage.downloadManage.downloadTestureAsset2(_roomProDto.ProductDtoTextureURL, 0, null, 0, null, 0, createPinHuaTextureCallBack, _3DGObj, proDto); //timestamp这里可以直接用productdto，因为已经下载过
            RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(_roomProDto.RoomDtoGuid);
            RefulshBoDaXianLayer(_roomDto);

            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D new 3DGobj end");
            if (ShareMethods.is3D && proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }
        // The mesh is built around the origin from half extents. A size of "400_200" gives half
        // extents of 400/furnitureScale/exceptNum/2 and 200/furnitureScale/exceptNum/2.
        List<Vector2> meshPoints = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0), pinLengthOr / ShareMethods.exceptNum / 2, pinHightOr / ShareMethods.exceptNum / 2);
        RefreshPinHuaMesh(_3DGObj, meshPoints, _roomProDto);
        // PinHua objects always sit at y = 0.
        _3DGObj.transform.localPosition = new Vector3(tempPosX, 0, tempPosZ);
        // The 3D Y rotation is the negative of the stored angle, the same convention
        // setPinHuaAngle uses, where the 2D object rotates by +angle about Z.
        _3DGObj.transform.localEulerAngles = new Vector3(0, -(float)_roomProDto.angle, 0);
        ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D end");
        return _3DGObj;
    }

    //生成的时候给贴图进行回调
    public void createPinHuaTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createPinHuaTextureCallBack");
        if (obj != null && tex != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
            RoomProductDto tempProDto = ShareMethods.GetProductDataByGUID(obj.name);
            if (tempProDto != null)
            {
                GameObject pro2DGobj = ShareMethods.GetProductGObj(tempProDto.gUID);
                if (pro2DGobj != null)
                {
                    if (pro2DGobj.GetComponent<UITexture>() != null)
                    {
                        pro2DGobj.GetComponent<UITexture>().mainTexture = tex;
                    }
                }
            }
        }
    }


    //设置孵化产品的宽和高
    public void setPinHuaSize(GameObject cObj, float width, float height)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaSize");
        // The object's name is used as the product GUID. In 3D mode cObj is the 3D object,
        // otherwise it is the 2D object, and the other one is looked up.
        RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject _3DGObj = null;
        GameObject _2DGObj = null;
        if (ShareMethods.is3D)
        {
            _3DGObj = cObj;
            _2DGObj = ShareMethods.GetProductGObj(_roomProDto.gUID);
        }
        else
        {
            _2DGObj = cObj;
            _3DGObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }
        float _width = width;
        float _height = height;
        _roomProDto.realSize = _width.ToString() + "_" + _height.ToString() + "_0";
        if (_3DGObj != null)
        {
            float tempPosX = float.Parse(_roomProDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
            float tempPosZ = float.Parse(_roomProDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
            // The half extents are computed in the same order as in createPinHuaGobjIn3D: size /
            // exceptNum / furnitureScale / 2.
            List<Vector2> meshPoints = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0), _width / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2, _height / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2);
            RefreshPinHuaMesh(_3DGObj, meshPoints, _roomProDto);
        }

        if (_2DGObj != null)
        {
            // The widget size is cast to int, which truncates the value, so 123.9 becomes 123. The
            // collider keeps the unrounded size.
            _2DGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)(_width / ShareMethods.furnitureScale);
            _2DGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)(_height / ShareMethods.furnitureScale);
            _2DGObj.GetComponent<BoxCollider>().size = new Vector3(_width / ShareMethods.furnitureScale, _height / ShareMethods.furnitureScale, 1);
        }
    }

    //设置孵化产品的位置
    public void setPinHuaPos(GameObject cObj, float moveX, float moveY)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaPos");
        RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject _3DGObj = null;
        GameObject _2DGObj = null;
        if (ShareMethods.is3D)
        {
            _3DGObj = cObj;
            _2DGObj = ShareMethods.GetProductGObj(_roomProDto.gUID);
        }
        else
        {
            _2DGObj = cObj;
            _3DGObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }

        // These starting values come from the 3D position converted into 2D units. If a 2D object
        // exists, its own position takes over below.
        float z = (_3DGObj != null) ? _3DGObj.transform.localPosition.x * ShareMethods.exceptNum + moveX : 0f;
        float y = (_3DGObj != null) ? _3DGObj.transform.localPosition.z * ShareMethods.exceptNum + moveY : 0f;
        if (_2DGObj != null)
        {
            // Example: a 2D object at (100, 50) moved by (10, -5) ends at (110, 45). The 3D object
            // then goes to (110/exceptNum, 0, 45/exceptNum).
            z = (_2DGObj.transform.localPosition.x + moveX);
            y = (_2DGObj.transform.localPosition.y + moveY);

            _2DGObj.transform.localPosition = new Vector3(z, y, ShareMethods.default2DZNum);
        }

        if (_3DGObj != null)
        {
            _3DGObj.transform.localPosition = new Vector3(z / ShareMethods.exceptNum, 0, y / ShareMethods.exceptNum);
        }

        // Coordinate is saved as "x_y" in 2D units.
        _roomProDto.coordinate = z.ToString() + "_" + y.ToString();
    }
    // 设置孵化产品的方向--给后端传数据的时候
    public void setPinHuaAngle(GameObject cObj, float angle)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaAngle");
        RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject _3DGObj = null;
        GameObject _2DGObj = null;

        if (ShareMethods.is3D)
        {
            _3DGObj = cObj;
            _2DGObj = ShareMethods.GetProductGObj(_roomProDto.gUID);
        }
        else
        {
            _2DGObj = cObj;
            _3DGObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }

        if (_3DGObj != null)
        {
            _3DGObj.transform.localEulerAngles = new Vector3(0, -angle, 0);
        }

        if (_2DGObj != null)
        {
            _2DGObj.transform.localEulerAngles = new Vector3(0, 0, angle);
        }
        _roomProDto.angle = angle;
    }

    //设置孵化产品的贴图
    public void setPinHuaTexture(GameObject cObj, string cGuid, string cID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaTexture");
        RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        Products _productDato = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
        ProductPriceOptionDetails _priceBean = null;
        GameObject pro3DGObj = null;
        GameObject pro2DGObj = null;
        if (ShareMethods.is3D)
        {
            pro3DGObj = cObj;
            pro2DGObj = ShareMethods.GetProductGObj(_roomProDto.gUID);
        }
        else
        {
            pro2DGObj = cObj;
            pro3DGObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }


        // "0" marks an argument as absent, and the GUID takes precedence over the ID. When both
        // are "0", or no option is found, nothing changes.
        if (cGuid != "0")
        {
            _priceBean = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(null, cGuid);
        }
        else if (cID != "0")
        {
            _priceBean = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(cID);
        }

        string tempURL = null;
        if (_priceBean != null)//3D贴图
        {
            tempURL = _priceBean.ImageU3DUrl;
            // The DTO is updated before the download begins, so it holds the new URL even while
            // the texture is still loading.
            _roomProDto.ProductDtoTextureURL = tempURL;
            _roomProDto.PriceOptionalDetailGUID = cGuid;
            _roomProDto.PriceOptionDetailID = cID;
            if (pro3DGObj != null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(tempURL, 0, null, 0, null, 0, setPinHuaTextureCallBack, pro3DGObj, _productDato);// highUrl = tempURL timestamp  = ver
            }
            else if (pro2DGObj != null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(tempURL, 0, null, 0, null, 0, setPinHuaTextureCallBack, pro2DGObj, _productDato);// highUrl = tempURL timestamp = ver
            }
            return;
        }
    }

    //孵化产品的贴图回调
    public void setPinHuaTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL)
    {
        if (obj != null && tex != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaTextureCallBack");
            GameObject pro3DGObj = null;
            GameObject pro2DGObj = null;
            // The role of obj depends on ShareMethods.is3D, in the same way as in the setPinHua
            // methods.
            if (ShareMethods.is3D)
            {
                pro3DGObj = obj;
                pro2DGObj = ShareMethods.GetProductGObj(obj.name);
            }
            else
            {
                pro2DGObj = obj;
                pro3DGObj = ShareMethods.GetProduct3DGObj(obj.name);
            }

            if (pro3DGObj != null)
            {
                obj.GetComponent<Renderer>().material.mainTexture = tex;
            }

            if (pro2DGObj != null)
            {
                pro2DGObj.GetComponent<UITexture>().mainTexture = tex;
            }
        }


    }
}
