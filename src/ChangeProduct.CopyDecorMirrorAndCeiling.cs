/*
 * Copies a wall or ceiling decoration product, mirrors furniture by setting the signs of its local
 * scale, and resizes or rotates ceiling models. The copy path clones the product record and its
 * material-change entries, and registers the clone in the program data and its room. It then
 * instantiates the 3D object with the source's material properties and offsets it by one model
 * size from either the source or the previous copy. The fields lastCopyGUID,
 * copy3DWallDecorLastV3, copy3DWallDecorMoveLeft and copy3DCeilDecorAddWidth carry that placement
 * state from call to call. FurnitureMirrorImage finds the product from the object name's prefix,
 * hands grouped items to GroupController, and otherwise flips the 2D and 3D views through
 * MirrorOverturn and stores the code in FlipStatus. The ceiling methods write a new scale,
 * position or angle to the model and echo it into the product's size, coordinate and angle fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class ChangeProduct : MonoBehaviour
{
    /// <summary>
    /// Builds a copy of _oldPro with a new GUID, duplicates _3dGObj beside it, and places the
    /// duplicate one model size away. When the same source is copied again, the duplicate steps on
    /// from the previous copy's stored local position, so repeated copies form a row. furData3D
    /// supplies the type, sort, parameters and parent wall given to the copy's info components.
    /// </summary>
    void copy3DWallDecorAndCeilDecor(RoomProductDto _oldPro, GameObject _3dGObj, FurnitureInfo3D furData3D)
    {
        ShareMethods.shareMethods.AddLogStrMessage("copy3DWallDecorAndCeilDecor 1");
        RoomProductDto roomProductDtoNew = new RoomProductDto();
        // The Clone result replaces the empty instance made on the line above. Assigning a fresh
        // GUID right after keeps the copy from sharing the source's identity in the product list,
        // the room list and the object name.
        roomProductDtoNew = _oldPro.Clone();
        roomProductDtoNew.gUID = Guid.NewGuid().ToString();

        // The copy gets its own list, filled with a Clone of each non-null entry of the source's
        // list; null entries are skipped rather than carried over.
        roomProductDtoNew.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
        foreach (RoomProductMiniModelChangeMat planPart in _oldPro.miniModelChangeMat)
        {
            if (planPart != null)
            {
                roomProductDtoNew.miniModelChangeMat.Add(planPart.Clone());
            }
        }

        ShareMethods.shareMethods.addProToUsed(roomProductDtoNew.productID);
        // The copy starts without the source's links: the bedding GUID, the on-product GUID list
        // and the up-product GUID are all cleared before the copy is registered.
        roomProductDtoNew.BeddingGUID = "";
        roomProductDtoNew.clearOnProductGUIDList();
        roomProductDtoNew.UpProductGUID = "";

        // The copy joins the global product list and, when its room is found, that room's GUID
        // list. The room's list is created on demand, and the Contains check keeps the GUID from
        // being added twice.
        ShareMethods.currentProgramData.RoomProductDtoList.Add(roomProductDtoNew);
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomProductDtoNew.RoomDtoGuid);
        if (roomDto != null)
        {
            if (roomDto.RoomProductDtoGUIDList == null)
                roomDto.RoomProductDtoGUIDList = new List<string>();

            if (!roomDto.RoomProductDtoGUIDList.Contains(roomProductDtoNew.gUID))
                roomDto.RoomProductDtoGUIDList.Add(roomProductDtoNew.gUID);
        }
        // The three '_'-separated parts of realSize are read in the order length, width, height,
        // and each is divided by furnitureScale and then exceptNum to reach scene units. x is the
        // sideways step, z the depth step for ceilings and y the downward step for wall items. For
        // example, if furnitureScale were 10 and exceptNum 100, "1200_600_300" would give x 1.2, z
        // 0.6 and y 0.3. Fewer than three parts throws IndexOutOfRangeException.
        string[] strSizeArr = roomProductDtoNew.realSize.Split('_');
        //长
        float x = (float.Parse(strSizeArr[0]) / ShareMethods.furnitureScale) / ShareMethods.exceptNum;
        //宽
        float z = (float.Parse(strSizeArr[1]) / ShareMethods.furnitureScale) / ShareMethods.exceptNum;
        //高
        float y = (float.Parse(strSizeArr[2]) / ShareMethods.furnitureScale) / ShareMethods.exceptNum;

        ShareMethods.shareMethods.AddLogStrMessage("copy3DWallDecorAndCeilDecor 2");
        // When _3dGObj is null, no model is created, and the record keeps the coordinate and
        // marginFloor cloned from the source.
        GameObject G3dNew = null;
        FurnitureInfo3D f3NOld = null;
        if (_3dGObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 16");
            //Loop through all the source material and add (if does not exist) to dictionary
            Renderer[] renderers = _3dGObj.GetComponentsInChildren<Renderer>();
            Dictionary<string, Material> OldMaterials = new Dictionary<string, Material>();
            for (int i = 0; i < renderers.Length; i++)
            {
                foreach (var mat in renderers[i].materials)
                {
                    if (!OldMaterials.ContainsKey(mat.name))
                    {
                        OldMaterials.Add(mat.name, mat);
                    }
                }
            }

            // Instantiate duplicates the whole hierarchy. For each clone material, the loop copies
            // the properties of the first dictionary key found inside the material's name, then
            // stops searching for that material.
            G3dNew = Instantiate(_3dGObj);
            Renderer[] renderers2 = G3dNew.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers2)
            {
                var materials = renderer.materials;
                foreach (var mat in materials)
                {
                    //go through each saved materials and see if the current material contain the key one. (materials can eg. be: Marble_Black(Instance), with key: Marble_Black)
                    foreach (string oldMatName in OldMaterials.Keys)
                    {
                        if (mat.name.Contains(oldMatName))
                        {
                            mat.CopyPropertiesFromMaterial(OldMaterials[oldMatName]);
                            break;
                        }
                    }
                }
            }

            // The name starts with the product GUID followed by "_3D". FurnitureMirrorImage splits
            // object names at '_' and uses the first part as the GUID, so this format must be
            // kept. Sharing the source's parent puts the copy's localPosition in the same space as
            // the source's.
            G3dNew.name = roomProductDtoNew.gUID + "_3D";
            G3dNew.transform.parent = _3dGObj.transform.parent;
            // f3NOld is the info component that receives the source's type, sort and wall below,
            // and the one added to FurnitureInfoList at the end. The getXNT part's component is
            // preferred over one on the root.
            GameObject basexnt = CHouse3D_Drag.getXNT(G3dNew);
            if (basexnt != null)
            {
                f3NOld = basexnt.GetComponent<FurnitureInfo3D>();
            }
            else if (G3dNew.GetComponent<FurnitureInfo3D>() != null)
            {
                f3NOld = G3dNew.GetComponent<FurnitureInfo3D>();
            }
            // The new info takes the source's type, sort, parameters and wall. Every info of the
            // copy (its root's and its model's Furniture_XNT part's, which a pick hits once the
            // root's box is off) points at the new product GUID and holds its parameters, which
            // Instantiate leaves behind (no serialized field).
            f3NOld.myType = furData3D.myType;
            // Passing true includes inactive children, so hidden parts also carry the new GUID and
            // the source's parameters.
            foreach (FurnitureInfo3D info in G3dNew.GetComponentsInChildren<FurnitureInfo3D>(true))
            {
                info.myProGUID = roomProductDtoNew.gUID;
                info.dtoParms = furData3D.dtoParms;
            }
            f3NOld.myProSort = furData3D.myProSort;
            f3NOld.dtoParms = furData3D.dtoParms;
            f3NOld.parentWall = furData3D.parentWall;

            // For the defaultLiang and defaultZhuZi sorts, each direct child of the clone's first
            // child gets the Transparent/Diffuse shader. Accessing .material gives each renderer
            // its own material instance, so the source's materials are not changed.
            if (G3dNew != null && G3dNew.transform.childCount > 0)
            {
                if (f3NOld.myProSort == ProduceSortList.defaultLiang || f3NOld.myProSort == ProduceSortList.defaultZhuZi)
                {
                    GameObject G3dShowMaterials = G3dNew.transform.GetChild(0).gameObject;
                    if (G3dShowMaterials.transform.childCount > 0)
                    {
                        for (int i = 0; i < G3dShowMaterials.transform.childCount; i++)
                        {
                            G3dShowMaterials.transform.GetChild(i).gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                        }
                    }
                }
            }

            // A repeated copy of the same source starts from the last copy's local position. A new
            // source resets the flags to AddWidth false and MoveLeft true, and starts from the
            // source's world position.
            if (lastCopyGUID != null && lastCopyGUID == _oldPro.gUID)
            {
                G3dNew.transform.localPosition = copy3DWallDecorLastV3;
            }
            else
            {
                copy3DCeilDecorAddWidth = false;
                copy3DWallDecorMoveLeft = true;
                G3dNew.transform.position = _3dGObj.transform.position;
            }

            // For categoryID 3305 and 10110, the meaning of copy3DWallDecorMoveLeft is reversed
            // compared with other categories. Translate works in local space by default, so the
            // step follows the model's own rotation. Example: for another category, with MoveLeft
            // true and x 1.2, the copy moves 1.2 along its local −X.
            if (roomProductDtoNew.categoryID == 3305 || roomProductDtoNew.categoryID == 10110)
            {
                if (copy3DWallDecorMoveLeft)
                {
                    G3dNew.transform.Translate(Vector3.right * x);
                }
                else
                {
                    G3dNew.transform.Translate(Vector3.left * x);
                }
            }
            else
            {
                if (copy3DWallDecorMoveLeft)
                {
                    G3dNew.transform.Translate(Vector3.left * x);
                }
                else
                {
                    G3dNew.transform.Translate(Vector3.right * x);
                }
            }

            //如果家具离开当前房间则试着从当前家具原位置取变换做取值
            if (roomProductDtoNew.categoryID == 3305 || roomProductDtoNew.categoryID == 10110)
            {
                // The floor point is the local x and z multiplied by exceptNum. When
                // TriangleInPolygonOuter returns true for this point against the room's walls, the
                // copy goes back to its start point. It is then shifted along local z by +z or −z,
                // depending on copy3DCeilDecorAddWidth, instead of along x.
                Vector2 curFurnitureCoorV2 = new Vector2(G3dNew.transform.localPosition.x * ShareMethods.exceptNum, G3dNew.transform.localPosition.z * ShareMethods.exceptNum);
                if (roomDto != null && ShareMethods.TriangleInPolygonOuter(roomDto.WallGUIDList, curFurnitureCoorV2))
                {
                    if (lastCopyGUID != null && lastCopyGUID == _oldPro.gUID)
                    {
                        G3dNew.transform.localPosition = copy3DWallDecorLastV3;
                    }
                    else
                    {
                        G3dNew.transform.position = _3dGObj.transform.position;
                    }
                    if (copy3DCeilDecorAddWidth)
                    {
                        G3dNew.transform.localPosition = new Vector3(G3dNew.transform.localPosition.x, G3dNew.transform.localPosition.y, G3dNew.transform.localPosition.z + z);
                    }
                    else
                    {
                        G3dNew.transform.localPosition = new Vector3(G3dNew.transform.localPosition.x, G3dNew.transform.localPosition.y, G3dNew.transform.localPosition.z - z);
                    }

                    // Flipping MoveLeft makes the next copy of the same source step the other way
                    // along x.
                    copy3DWallDecorMoveLeft = !copy3DWallDecorMoveLeft;

                    curFurnitureCoorV2 = new Vector2(G3dNew.transform.localPosition.x * ShareMethods.exceptNum, G3dNew.transform.localPosition.z * ShareMethods.exceptNum);
                    // If the depth-shifted point still tests true, AddWidth flips and MoveLeft is
                    // set to its negation. The copy then returns to the source's world position,
                    // not the last copy's, and steps along x. Example: AddWidth false with the
                    // test true gives AddWidth true and MoveLeft false, so in this category the
                    // copy translates left by x.
                    if (ShareMethods.TriangleInPolygonOuter(roomDto.WallGUIDList, curFurnitureCoorV2))
                    {
                        copy3DCeilDecorAddWidth = !copy3DCeilDecorAddWidth;
                        copy3DWallDecorMoveLeft = !copy3DCeilDecorAddWidth;
                        G3dNew.transform.position = _3dGObj.transform.position;

                        if (copy3DWallDecorMoveLeft)
                        {
                            G3dNew.transform.Translate(Vector3.right * x);
                        }
                        else
                        {
                            G3dNew.transform.Translate(Vector3.left * x);
                        }
                    }
                }
            }
            else
            {
                // Items in other categories are checked against their wall segment. If the floor
                // point does not lie on the segment between the wall's begin and end points, the
                // copy returns to its start point and drops by one height y, so further copies
                // stack downward.
                RoomWallDto roomWallToModel = ShareMethods.GetWallDataByGUID(roomProductDtoNew.wallGUID);
                if (roomWallToModel != null)
                {
                    RoomPointDto roomPoint1;
                    RoomPointDto roomPoint2;
                    ShareMethods.GetWallBeginAndEndPoint(roomWallToModel, out roomPoint1, out roomPoint2);
                    if (roomPoint1 != null && roomPoint2 != null)
                    {
                        Vector2 curFurnitureCoorV2 = new Vector2(G3dNew.transform.localPosition.x * ShareMethods.exceptNum, G3dNew.transform.localPosition.z * ShareMethods.exceptNum);
                        if (!DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(roomPoint1.MyV2(), roomPoint2.MyV2(), curFurnitureCoorV2))
                        {
                            if (lastCopyGUID != null && lastCopyGUID == _oldPro.gUID)
                            {
                                G3dNew.transform.localPosition = copy3DWallDecorLastV3;
                            }
                            else
                            {
                                G3dNew.transform.position = _3dGObj.transform.position;
                            }

                            G3dNew.transform.localPosition = new Vector3(G3dNew.transform.localPosition.x, G3dNew.transform.localPosition.y - y, G3dNew.transform.localPosition.z);
                            copy3DWallDecorMoveLeft = !copy3DWallDecorMoveLeft;
                            // A drop below local y 0 wraps to the top: the copy is placed at the
                            // room height minus half its own height. For example, if
                            // returnRoomHeight gave 2.8 and y were 0.4, the new local y would be
                            // 2.6.
                            if (G3dNew.transform.localPosition.y < 0)
                            {
                                G3dNew.transform.localPosition = new Vector3(G3dNew.transform.localPosition.x, ShareMethods.returnRoomHeight(roomDto) - y / 2, G3dNew.transform.localPosition.z);
                            }
                        }
                    }
                }
            }


            // The source GUID and the final floor position are handed on. The final local position
            // is also kept in copy3DWallDecorLastV3, which the next copy of the same source starts
            // from.
            setLastCopyGUIDAndV2(_oldPro.gUID, new Vector2(G3dNew.transform.localPosition.x, G3dNew.transform.localPosition.z));

            copy3DWallDecorLastV3 = G3dNew.transform.localPosition;
            // coordinate and marginFloor are written back from the final local position scaled by
            // exceptNum, so the record matches where the model was placed. For example, with
            // exceptNum 100, local (1.5, 0.2, 2) gives "150_200" and marginFloor 20.
            roomProductDtoNew.coordinate = (G3dNew.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (G3dNew.transform.localPosition.z * ShareMethods.exceptNum).ToString();
            roomProductDtoNew.marginFloor = G3dNew.transform.localPosition.y * ShareMethods.exceptNum;
        }

        CHouse3D.FurnitureInfoList.Add(f3NOld);

        // Adding the copy is recorded as one AddFurniture undo operation for the new record. The
        // cabinet collider check then runs on that record.
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFurniture, null, null, roomProductDtoNew);
        CheckCabinetCollider.checkCurDragCabinetCollider(roomProductDtoNew);
    }

    #region 3D中的家具镜像控制方法

    /// <summary>
    /// 核心方法：家具镜像方法
    /// </summary>
    /// <param name="MirrorType">镜像类型 01表示沿X轴  10沿Z轴  11沿X和Z轴 00 初始状态  </param>
    /// <param name="_Obj">镜像的物体</param>
    /// <param name="Is3D">true镜像3D里的 false镜像2D图里的</param>
    public void FurnitureMirrorImage(string MirrorType, GameObject _Obj, bool Is3D, bool IsRecord = false)
    {
        // The product is found from the part of _Obj's name before the first '_'; if no product
        // matches, nothing happens. A grouped product with IsRecord true is mirrored as a whole
        // group by GroupController. Otherwise the picked view is mirrored and the other view (2D
        // or 3D) is given the same code. Only 3D calls refresh the wall size labels at the end.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureMirrorImage start MirrorType =" + MirrorType);
        if (_Obj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage begin");
        GameObject _2DObj = null;
        GameObject _3DObj = null;
        FurnitureInfo3D _3DObjInfo = null;
        RoomProductDto Product = ShareMethods.GetProductDataByGUID(_Obj.name.Split('_')[0]);
        if (Product != null)
        {
            HouseGroupProduct topGroup = null;//最顶层组
            HouseGroupProduct parentGroup = null;//包含的第二级组
            // The single-object path below runs whenever parentGroup is null or IsRecord is false,
            // even for a product that belongs to a group.
            GroupController.Instance.GetProductInGroupAndLevel1Group(Product.gUID, out topGroup, out parentGroup);
            if (parentGroup != null && IsRecord)
            {
                GroupController.Instance.mirrorGroup(MirrorType, topGroup, parentGroup, Is3D, IsRecord);
                FurnitureSize2D.Instance.GroupSetLabels(parentGroup);
            }
            else
            {
                if (Is3D == true)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage Is3D");
                    _3DObj = _Obj;
                    // A FurnitureInfo3D on the getXNT part or on the root is what allows the 3D
                    // change. Without one, the 2D view is still mirrored, but FlipStatus and the
                    // 3D model stay as they were.
                    GameObject basexnt = CHouse3D_Drag.getXNT(_3DObj);
                    if (basexnt != null)
                    {
                        _3DObjInfo = basexnt.GetComponent<FurnitureInfo3D>();
                    }
                    else if (_3DObj.GetComponent<FurnitureInfo3D>() != null)
                    {
                        _3DObjInfo = _3DObj.GetComponent<FurnitureInfo3D>();
                    }

                    _2DObj = ShareMethods.GetProductGObj(Product.gUID);
                    //2D显示模型
                    if (_2DObj != null)
                    {
                        MirrorOverturn(MirrorType, _2DObj, false, false);
                        FurnitureSize2D.Instance.SetFurnitureLabel(_2DObj.transform);
                    }

                    //3D中改变模型
                    if (_3DObjInfo != null && Product != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureMirrorImage 1");
                        if (IsRecord)
                        {
                            // The undo entry is inserted before FlipStatus and the model scale
                            // change, and only when IsRecord is true.
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, Product);
                        }
                        Product.FlipStatus = MirrorType;
                        MirrorOverturn(MirrorType, _3DObj, true, false);
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D");
                    _2DObj = _Obj;
                    // In the 2D path, the 3D model is looked up by the 2D object's full name. The
                    // 2D undo entry, FlipStatus and the 2D scale are updated even when no 3D model
                    // is found.
                    _3DObj = ShareMethods.GetProduct3DGObj(_2DObj.name);
                    MirrorOverturn(MirrorType, _2DObj, false, false);
                    FurnitureInfo3D _3dNewInfo = _2DObj.GetComponent<FurnitureInfo3D>();
                    if (IsRecord)
                    {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorFurniture, null, null, null, Product);
                    }

                    if (Product != null)
                    {
                        Product.FlipStatus = MirrorType;
                    }
                    if (_3DObj != null)
                    {
                        MirrorOverturn(MirrorType, _3DObj, true, false);
                    }
                    FurnitureSize2D.Instance.SetFurnitureLabel(_2DObj.transform);
                }
            }
            if (Is3D == true)
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D 111");
                DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
            }
        }
    }
    /// <summary>
    /// 镜像反转
    /// </summary>
    /// <param name="MirrorValue">镜像值 (01表示沿X轴镜像   10沿Z轴镜像  11沿X和Z轴反转   00覆原状态 ) </param>
    /// <param name="_Obj"></param>
    /// <param name="Is3D"></param>
    public void MirrorOverturn(string MirrorValue, GameObject _Obj, bool Is3D, bool isGroup)
    {
        // MirrorValue is an absolute state, not a toggle. Scale magnitudes are taken first and
        // then signed, so repeating a code gives the same result and "00" restores all positive
        // axes. In 3D, "01" negates z, "10" negates x and "11" negates both; in 2D, "01" and "11"
        // negate y instead of z. Example: a 3D handle with scale (−1, 1, 2) and "01" becomes (1,
        // 1, −2). Any other code leaves the scale unchanged.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn start " + " MirrorValue =" + MirrorValue);
        if (_Obj == null)
        {
            return;
        }
        GameObject _ObjHandle = null;
        if (Is3D == true)
        {
            if (isGroup)
            {
                _ObjHandle = _Obj;
            }
            else
            {
                // For a single 3D object, the first child is scaled, so the root's position and
                // rotation are not affected. Groups, childless objects and 2D objects are scaled
                // directly.
                if (_Obj.transform.childCount > 0)
                {
                    _ObjHandle = _Obj.transform.GetChild(0).gameObject;
                }
                else
                {
                    _ObjHandle = _Obj;
                }
            }
        }
        else
        {
            _ObjHandle = _Obj;
        }

        float x = Mathf.Abs(_ObjHandle.transform.localScale.x);
        float y = Mathf.Abs(_ObjHandle.transform.localScale.y);
        float z = Mathf.Abs(_ObjHandle.transform.localScale.z);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 1");
        if (Is3D == true)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 2");
            if (MirrorValue == "01")
            {
                _ObjHandle.transform.localScale = new Vector3(x, y, -z);
            }
            else if (MirrorValue == "00")
            {
                _ObjHandle.transform.localScale = new Vector3(x, y, z);
            }
            else if (MirrorValue == "11")
            {
                _ObjHandle.transform.localScale = new Vector3(-x, y, -z);
            }
            else if (MirrorValue == "10")
            {
                _ObjHandle.transform.localScale = new Vector3(-x, y, z);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 3");
            if (MirrorValue == "01")
            {
                _ObjHandle.transform.localScale = new Vector3(x, -y, z);
            }
            else if (MirrorValue == "00")
            {
                _ObjHandle.transform.localScale = new Vector3(x, y, z);
            }
            else if (MirrorValue == "11")
            {
                _ObjHandle.transform.localScale = new Vector3(-x, -y, z);
            }
            else if (MirrorValue == "10")
            {
                _ObjHandle.transform.localScale = new Vector3(-x, y, z);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn end");
    }
    #endregion

    #region 3D中吊顶的长宽调整/角度调整方法
    /// <summary>
    /// 修改吊顶的长和宽
    /// </summary>
    /// <param name="paramsData">吊顶传过来的长宽参数信息</param>
    /// <param name="_3dObj">要操作的吊顶物体</param>
    /// <param name="isInfoIOS">是否IOS端调用,IOS端修改长宽方法区分自身非全屋吊顶和全屋吊顶</param>
    public void ModificationFurredCeilingWidthAndLength(Params paramsData, GameObject _3dObj, bool isInfoIOS, bool isCreate = false)
    {
        // Each of four checks fails the same way: the null params or object, the missing getXNT
        // part, the missing FurnitureInfo3D, and the missing product record. The failure closes
        // the ceiling message panel if it is open and enabled, shows a toast, and returns before
        // anything changes.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength begin");
        if (paramsData == null || _3dObj == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null &&
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }

            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.");
            return;
        }
        GameObject _3dModelTypeObj = CHouse3D_Drag.getXNT(_3dObj);
        if (_3dModelTypeObj == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null &&
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }

            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.");
            return;
        }
        FurnitureInfo3D _3dObjNewInfo = _3dModelTypeObj.GetComponent<FurnitureInfo3D>();
        if (_3dObjNewInfo == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null &&
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }

            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.");
            return;
        }
        RoomProductDto dataFurr = _3dObjNewInfo.GetMyProductDto();
        if (dataFurr == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null &&
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }

            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.");
            return;
        }
        // With isCreate true, no undo entry is recorded; every other successful call records
        // ChangeFurniture before the model changes.
        if (!isCreate)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, dataFurr);
        }



        //非全屋吊顶修调整长和宽的时候走的方法.修改自身长宽适应当前房间
        if (paramsData.isBeFullOf == 1)
        {
            // With isBeFullOf 1, the ceiling is fitted to its room. The world-space bounds corners
            // of each wall face mesh that belongs to the product's room are collected as x,z
            // points, and their extents give the ceiling's size and centre.
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1");
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByProduct(dataFurr.gUID);//获取到家具所在哪个房间
            List<Vector2> inRoomPoints = new List<Vector2>();//存储所有坐标点

            //寻找当前房间所有的墙
            if (roomDto != null && roomDto.WallGUIDList.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1 aaa");
                for (int i1 = 0; i1 < roomDto.WallGUIDList.Count; i1++)
                {
                    RoomWallDto wallData = ShareMethods.GetWallDataByGUID(roomDto.WallGUIDList[i1]);//得到墙的数据
                    if (wallData != null)
                    {
                        // Walls with DeleteStatus 1 are skipped. Each face (WallMesh_A and
                        // WallMesh_B) counts only when GetWallMeshInRoom returns the room with the
                        // product's room GUID. List.Contains compares Vector2 values exactly, so
                        // only identical points are removed as duplicates.
                        if (wallData.DeleteStatus != 1)
                        {
                            GameObject wallObj = CHouse3D.cHouse3D.getWallByGUID(roomDto.WallGUIDList[i1]);//得到3D下墙的模型
                            if (wallObj != null)
                            {
                                GameObject wall1 = null;//A面墙
                                if (wallObj.transform.Find("WallMesh_A") != null)
                                {
                                    wall1 = wallObj.transform.Find("WallMesh_A").gameObject;
                                }
                                if (wall1 != null)
                                {
                                    RoomDto roomDto1 = ShareMethods.GetWallMeshInRoom(wallData, wall1);
                                    if (roomDto1 != null && roomDto1.gUID == roomDto.gUID)//只有当墙的A面模型属于当前家具所在房间时才计算坐标点
                                    {
                                        Vector2 wallMax1 = new Vector2(wall1.GetComponent<Renderer>().bounds.max.x, wall1.GetComponent<Renderer>().bounds.max.z);//外部坐标点
                                        Vector2 wallMin1 = new Vector2(wall1.GetComponent<Renderer>().bounds.min.x, wall1.GetComponent<Renderer>().bounds.min.z);//内部坐标点
                                        if (!inRoomPoints.Contains(wallMax1))
                                        {
                                            inRoomPoints.Add(wallMax1);
                                        }
                                        if (!inRoomPoints.Contains(wallMin1))
                                        {
                                            inRoomPoints.Add(wallMin1);
                                        }
                                    }
                                }

                                GameObject wall2 = null;//B面墙
                                if (wallObj.transform.Find("WallMesh_B") != null)
                                {
                                    wall2 = wallObj.transform.Find("WallMesh_B").gameObject;
                                }
                                if (wall2 != null)
                                {
                                    RoomDto roomDto2 = ShareMethods.GetWallMeshInRoom(wallData, wall2);
                                    if (roomDto2 != null && roomDto2.gUID == roomDto.gUID)//只有当墙的B面模型属于当前家具所在房间时才计算坐标点
                                    {
                                        Vector2 wallMax2 = new Vector2(wall2.GetComponent<Renderer>().bounds.max.x, wall2.GetComponent<Renderer>().bounds.max.z);//外部坐标点
                                        Vector2 wallMin2 = new Vector2(wall2.GetComponent<Renderer>().bounds.min.x, wall2.GetComponent<Renderer>().bounds.min.z);//内部坐标点
                                        if (!inRoomPoints.Contains(wallMax2))
                                        {
                                            inRoomPoints.Add(wallMax2);
                                        }
                                        if (!inRoomPoints.Contains(wallMin2))
                                        {
                                            inRoomPoints.Add(wallMin2);
                                        }
                                    }
                                }

                            }
                        }
                    }

                }
            }

            //根据坐标点计算产生所有的坐标点计算得到xMax/xMin/yMax/yMin
            if (inRoomPoints.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1 inRoomPoints.Count ");
                // Seeding all four bounds with the first point and scanning every point gives the
                // bounding rectangle. Example: the points (0, 0), (4, 0.2) and (−0.2, 3) give xMin
                // −0.2, xMax 4, yMin 0 and yMax 3.
                float xMax = (float)inRoomPoints[0].x;
                float xMin = (float)inRoomPoints[0].x;
                float yMax = (float)inRoomPoints[0].y;
                float yMin = (float)inRoomPoints[0].y;
                for (int i = 0; i < inRoomPoints.Count; i++)
                {
                    Vector2 p = inRoomPoints[i];
                    if (xMin > p.x)
                    {
                        xMin = (float)p.x;
                    }
                    if (xMax < p.x)
                    {
                        xMax = (float)p.x;
                    }
                    if (yMin > p.y)
                    {
                        yMin = (float)p.y;
                    }
                    if (yMax < p.y)
                    {
                        yMax = (float)p.y;
                    }
                }

                //得到房间最远坐标点+墙厚
                float width = Mathf.Abs(xMax - xMin) * ShareMethods.furnitureScale * ShareMethods.exceptNum;//宽=最大x点-最小x点
                float length = Mathf.Abs(yMax - yMin) * ShareMethods.furnitureScale * ShareMethods.exceptNum;//长=最大y点-最小y点

                //注意缩放比
                string[] originalArr = dataFurr.originalSize.Split('_'); //文件大小
                string[] realArr = dataFurr.realSize.Split('_');//变化后大小
                // The y scale is the current real height over the original height, so fitting the
                // ceiling to the room keeps its present height.
                float _scaleHnight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realArr[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalArr[2]);//y轴的缩放应该只看房间高度,保持原本的高度数值不变
                // For an exact multiple of 90°, the test (angle + 0.1) % 180 < 5 separates about
                // 0° or 180°, where width maps to model X, from 90° or 270°, where width and
                // length swap. Example: 90 gives 90.1, which is not below 5, so they swap; 180
                // gives 0.1, so they do not. Any other angle resets the rotation to identity and
                // the stored angle to 0.
                if(_3dObj.transform.localEulerAngles.y % 90 == 0f)
                {
                    if (Mathf.Abs((_3dObj.transform.localEulerAngles.y+ 0.1f) % 180) < 5)
                    {
                        _3dObj.transform.localScale = new Vector3(width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalArr[0]), _scaleHnight, length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalArr[1]));
                    }
                    else
                    {
                        _3dObj.transform.localScale = new Vector3(length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalArr[0]), _scaleHnight, width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalArr[1]));
                    }
                }
                else
                {
                    _3dObj.transform.localScale = new Vector3(width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalArr[0]), _scaleHnight, length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalArr[1]));
                    _3dObj.transform.localRotation = Quaternion.identity;
                    dataFurr.angle = 0;
                }

                // The ceiling is centred on the rectangle, keeping its y. Every entry in
                // RoomProductDtoList with the same GUID then gets the new size and the centre
                // scaled by exceptNum.
                _3dObj.transform.localPosition = new Vector3((xMax + xMin) / 2, _3dObj.transform.localPosition.y, (yMax + yMin) / 2);
                dataFurr.coordinate = ((xMax + xMin) / 2).ToString() + "_" + ((yMax + yMin) / 2).ToString();
                dataFurr.realSize = width.ToString() + "_" + length.ToString() + "_" + realArr[2];
                foreach(RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (dto.gUID == dataFurr.gUID)
                    {
                        dto.realSize = width.ToString() + "_" + length.ToString() + "_" + realArr[2];
                        dto.coordinate = (((xMax + xMin) / 2) * ShareMethods.exceptNum).ToString() + "_" + (((yMax + yMin) / 2) * ShareMethods.exceptNum).ToString();
                    }
                }


                // Only iOS callers re-run TwoClickDiaoDing with the updated record.
                if (isInfoIOS)
                {
                    CHouse3D.cHouse3D.TwoClickDiaoDing(dataFurr);
                }
            }
        }
        else
        {//普通吊顶修改长宽
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingWidthAndLength 1");
            //调整模型y轴位置
            _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsData.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
            if (paramsData.margin == 0)
            {
                dataFurr.setProMarginFloor(0);
            }
            else
            {
                dataFurr.setProMarginFloor(paramsData.margin / ShareMethods.furnitureScale);
            }
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf != 1");
            string[] arrayTmp = dataFurr.realSize.Split('_');
            string[] strOriginalSize = dataFurr.originalSize.Split('_');  //文件大小

            // The y scale is the requested height over the original height. The axis swap works as
            // in the room-fit branch, but here a rotation that is not a multiple of 90° is kept
            // and not reset.
            float _scaleHnight2 = (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strOriginalSize[2]);//y轴的缩放应该只看高度
            if (_3dObj.transform.localEulerAngles.y % 90 == 0f)
            {
                if (Mathf.Abs((_3dObj.transform.localEulerAngles.y + 0.1f) % 180) < 5)
                {
                    _3dObj.transform.localScale = new Vector3((float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strOriginalSize[0]), _scaleHnight2, (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strOriginalSize[1]));
                }
                else
                {
                    _3dObj.transform.localScale = new Vector3((float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strOriginalSize[0]), _scaleHnight2, (float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strOriginalSize[1]));
                }
            }
            else
            {
                _3dObj.transform.localScale = new Vector3((float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strOriginalSize[0]), _scaleHnight2, (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strOriginalSize[1]));
            }

            // realSize is rewritten in length_width_height order from the params, matching the
            // order read elsewhere.
            dataFurr.realSize = paramsData.length.ToString() + "_" + paramsData.width.ToString() + "_" + paramsData.height.ToString();
        }

        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf end");
    }

    /// <summary>
    /// 修改吊顶的角度
    /// </summary>
    /// <param name="paramsData"></param>
    /// <param name="_3dObj"></param>
    public void ModificationFurredCeilingAngle(Params paramsData, GameObject _3dObj)
    {
        // Each call turns the ceiling a further 90°. Example: 270 becomes 360, which Unity reads
        // back as 0. The undo entry is recorded first, and every list entry with the same GUID
        // gets the new angle.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle start");
        if (_3dObj == null)
        {
            return;
        }
        RoomProductDto dataFurr = CHouse3D_Drag.getXNT(_3dObj).GetComponent<FurnitureInfo3D>().GetMyProductDto();
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, dataFurr);
        float jiaodu = _3dObj.transform.localEulerAngles.y + 90;
        _3dObj.transform.localEulerAngles = new Vector3(0, jiaodu, 0);

        foreach(RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (dto.gUID == dataFurr.gUID)
            {
                dto.angle = jiaodu;
            }
        }

        // realSize is rebuilt from its first three '_'-separated parts before TwoClickDiaoDing
        // runs with the record.
        string[] realArr = dataFurr.realSize.Split('_');
        dataFurr.realSize = realArr[0] + "_" + realArr[1] + "_" + realArr[2];
        CHouse3D.cHouse3D.TwoClickDiaoDing(dataFurr);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle end");
    }
    /// <summary>
    /// 当修改角度的时候,改变3D模型的角度
    /// </summary>
    /// <param name="_angle"></param>
    /// <param name="_3dObj"></param>
    public void ModificationFurredCeilingAngleHandle(double _angle, GameObject _3dObj)
    {
        // Sets the model's yaw from an external angle as 180 minus that angle. Example: 30 gives
        // 150 and 0 gives 180. No undo entry is recorded and the stored angle is not updated.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle start");
        if (_3dObj == null)
        {
            return;
        }
        RoomProductDto dataFurr = CHouse3D_Drag.getXNT(_3dObj).GetComponent<FurnitureInfo3D>().GetMyProductDto();
        float jiaodu = -(float)_angle + 180;
        _3dObj.transform.localEulerAngles = new Vector3(0, jiaodu, 0);

        string[] realArr = dataFurr.realSize.Split('_');
        dataFurr.realSize = realArr[0] + "_" + realArr[1] + "_" + realArr[2];
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle end");
    }
    #endregion
}
