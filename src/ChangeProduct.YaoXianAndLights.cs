/*
 * Editing handlers for one scene element at a time. Each looks up the live data record behind a
 * selected object, or behind the clicked room and light held in ShareMethods static state, changes
 * its fields, and then rebuilds or moves the matching Unity objects. YaoXian edits and deletions
 * go through one of two routes: a product route when the parent object is tagged "Furniture", or a
 * wall route that can cover every wall of the room. On the wall route, each affected entry is
 * serialized to JSON before it changes, and the list is handed to the undo stack. The sun and
 * light handlers only act after selection code has set ShareMethods.currentClickRoomGUID and
 * curClickLight. They turn a stored marginFloor into a local height by dividing it by exceptNum
 * and then by furnitureScale.
 */
using DG.Tweening;
using Dilitech.Linov.Log;
using DilitechUnity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;


public partial class ChangeProduct : MonoBehaviour
{

    #region 修改腰线   

    /// <summary>
    /// Applies paramsAry.width and paramsAry.margin to the YaoXian attached to _3dObj. It returns
    /// without logging "end" if the object, its FurnitureInfo3D, the component's yaoXianDto or the
    /// stored record is missing.
    /// </summary>
    public void ModifyYaoXian(Params paramsAry, GameObject _3dObj, bool insertUndoRedo)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian start");
        // The component's yaoXianDto is used only for its GUID. The record that is edited is
        // fetched again by GUID, so the changes land on the stored data rather than on the
        // component's reference.
        if (_3dObj == null || _3dObj.GetComponent<FurnitureInfo3D>() == null || _3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto == null)
        {
            return;
        }

        YaoXianDto yaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
        if (yaoXianDto == null)
        {
            return;
        }

        // Product route: the YaoXian belongs to a "Furniture" object whose name is used as the
        // product GUID. The undo entry is inserted before width and margin change, and
        // CreateYaoXianGObjToZhuZi then rebuilds the YaoXian from the product.
        if (_3dObj.GetComponent<FurnitureInfo3D>().parentWall != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 1");
            RoomProductDto prouctDto = ShareMethods.GetProductDataByGUID(_3dObj.GetComponent<FurnitureInfo3D>().parentWall.name);
            if (insertUndoRedo)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, prouctDto);
            }
            yaoXianDto.Width = paramsAry.width;
            yaoXianDto.MarginFloor = paramsAry.margin;
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(prouctDto);
        }
        else
        {
            // Holds the JSON of every YaoXian this route touches, each serialized before its width
            // or margin is assigned. The list becomes the wall-route undo entry.
            List<string> yaoxianListStr = new List<string>();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 2");
            // isUseAllRoom is true only when paramsAry.isUseAllRoom equals 1; any other value
            // edits just this one YaoXian.
            bool isUseAllRoom = true;
            if (paramsAry.isUseAllRoom == 1)
            {
                isUseAllRoom = true;
            }
            else
            {
                isUseAllRoom = false;
            }


            // If the YaoXian's wall cannot be found, the method returns without an undo entry.
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(yaoXianDto.WallGUID);
            if (wallDto == null)
            {
                return;
            }

            if (isUseAllRoom)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 3");
                GameObject wall3DObj = ShareMethods.GetWall3DGObj(wallDto);
                GameObject meshObj1 = null;
                if (wall3DObj != null)
                {
                    // "a" in WallMeshName selects side WallMesh_A and anything else selects
                    // WallMesh_B, matching the "a"/"b" names that getWallMeshName produces. For
                    // example, "b" resolves to WallMesh_B.
                    if (yaoXianDto.WallMeshName.Contains("a"))
                    {
                        meshObj1 = ShareMethods.GetSubGameObjectBySubName(wall3DObj, "WallMesh_A");
                    }
                    else
                    {
                        meshObj1 = ShareMethods.GetSubGameObjectBySubName(wall3DObj, "WallMesh_B");
                    }
                }
                // The room is found from the wall side, and meshObj1 stays null when the wall
                // object is missing. If no room is found, nothing changes, but the undo entry is
                // still inserted with an empty list.
                var roomDto = ShareMethods.GetWallMeshInRoom(wallDto, meshObj1);
                if (roomDto != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 4");
                    // Visits every wall of the room so that each one ends up carrying a member of
                    // the edited YaoXian's group.
                    for (int k = 0; k < roomDto.WallGUIDList.Count; k++)
                    {
                        RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(roomDto.WallGUIDList[k]);
                        // Walls with DeleteStatus 1 are skipped entirely, including the refresh
                        // calls.
                        if (_wallDto.DeleteStatus != 1)
                        {
                            // A wall with no YaoXian gets a fresh list and a new entry created
                            // with the edited one's MyGroupGUID and the new margin. The entry is
                            // serialized before its width is set, so the snapshot has the margin
                            // but not the new width.
                            if (_wallDto.YaoXianList.Count == 0)
                            {
                                _wallDto.YaoXianList = new List<YaoXianDto>();
                                Products product = CSencesController.Instance.fnGetProducts(yaoXianDto.YaoXianTex.ProductID);
                                YaoXianDto _yaoXianDto = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(roomDto, _wallDto, product, yaoXianDto.MyGroupGUID, paramsAry.margin);
                                yaoxianListStr.Add(JsonConvert.SerializeObject(_yaoXianDto));
                                _yaoXianDto.Width = paramsAry.width;
                                _wallDto.YaoXianList.Add(_yaoXianDto);
                            }
                            else if (_wallDto.YaoXianList.Count > 0)
                            {
                                //检测移动过墙的腰线 
                                List<string> _yaoXianGUIDList = new List<string>();
                                YaoXianDto _yaoXianDto2 = null;
                                // Looks for a non-deleted entry of the same group. Until one is
                                // found, it collects the distinct GUIDs of the other non-deleted
                                // entries on this wall.
                                for (int j = 0; j < _wallDto.YaoXianList.Count; j++)
                                {
                                    if (_wallDto.YaoXianList[j].DeleteStatus != 1)
                                    {
                                        if (_wallDto.YaoXianList[j].MyGroupGUID == yaoXianDto.MyGroupGUID)
                                        {
                                            _yaoXianDto2 = _wallDto.YaoXianList[j];
                                            break;
                                        }
                                        else
                                        {
                                            if (!_yaoXianGUIDList.Contains(_wallDto.YaoXianList[j].GUID))
                                            {
                                                _yaoXianGUIDList.Add(_wallDto.YaoXianList[j].GUID);
                                            }
                                        }
                                    }
                                }

                                // An existing group member on this wall is snapshotted and then
                                // given the new width and margin.
                                if (_yaoXianDto2 != null)
                                {
                                    yaoxianListStr.Add(JsonConvert.SerializeObject(_yaoXianDto2));
                                    _yaoXianDto2.Width = paramsAry.width;
                                    _yaoXianDto2.MarginFloor = paramsAry.margin;
                                }
                                else
                                {
                                    // With no group member here, a new one is added only when the
                                    // wall holds fewer than two other distinct live YaoXian. For
                                    // example, one other entry means one is added; two others
                                    // means the wall is left out of the group.
                                    if (_yaoXianGUIDList != null && _yaoXianGUIDList.Count < 2)
                                    {
                                        Products product = CSencesController.Instance.fnGetProducts(yaoXianDto.YaoXianTex.ProductID);
                                        // The new entry takes paramsAry.margin as its floor
                                        // margin, as on the empty-wall path.
                                        YaoXianDto productData = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(roomDto, _wallDto, product, yaoXianDto.MyGroupGUID, paramsAry.margin);
                                        yaoxianListStr.Add(JsonConvert.SerializeObject(productData));
                                        productData.Width = paramsAry.width;
                                        _wallDto.YaoXianList.Add(productData);
                                    }
                                }
                            }
                            // Each non-deleted wall of the room is refreshed and its window and
                            // door mesh rebuilt, whether or not any of its entries changed.
                            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_wallDto);
                            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
                        }
                    }
                }

            }
            else
            {
                // Single-wall case: the snapshot is taken before the assignment, and only this
                // YaoXian and its own wall are rebuilt.
                yaoxianListStr.Add(JsonConvert.SerializeObject(yaoXianDto));
                yaoXianDto.Width = paramsAry.width;
                yaoXianDto.MarginFloor = paramsAry.margin;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 5");
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(yaoXianDto);
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
            }


            // The wall-route undo entry is inserted once, after all changes, with the collected
            // snapshots.
            if (insertUndoRedo)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, null, null, null, yaoxianListStr);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian end");
    }
    /// <summary>
    /// 获取墙面mesh 名称
    /// </summary>
    /// <param name="wallGUID"></param>
    public string getWallMeshName(string cRoomGUID, string wallGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName start");
        // "a" is the default result, returned when the wall object is missing or when neither
        // side's room has the GUID cRoomGUID. If both sides match, side A wins.
        string name = "a";
        GameObject wallObj = ShareMethods.getWallObjectByGUID(wallGUID);
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomDto roomADto = null;
        RoomDto roomBDto = null;
        GameObject meshAObj = null;
        GameObject meshBObj = null;

        if (wallObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName 1");
            // The two loops below then take the first direct child with exactly the side's name.
            // They override these results only when such a child exists.
            meshAObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
            meshBObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");
            for (int i = 0; i < wallObj.transform.childCount; i++)
            {
                if (wallObj.transform.GetChild(i).name == "WallMesh_A")
                {
                    meshAObj = wallObj.transform.GetChild(i).gameObject;
                    break;
                }
            }
            for (int i = 0; i < wallObj.transform.childCount; i++)
            {
                if (wallObj.transform.GetChild(i).name == "WallMesh_B")
                {
                    meshBObj = wallObj.transform.GetChild(i).gameObject;
                    break;
                }
            }


            // Each wall side is mapped to the room it faces, and that room's gUID is compared with
            // cRoomGUID below.
            roomADto = ShareMethods.GetWallMeshInRoom(wallDto, meshAObj);
            roomBDto = ShareMethods.GetWallMeshInRoom(wallDto, meshBObj);
        }
        if (roomADto != null && roomADto.gUID == cRoomGUID)
        {
            name = "a";
        }
        else if (roomBDto != null && roomBDto.gUID == cRoomGUID)
        {
            name = "b";
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName end");
        return name;
    }

    /// <summary>
    /// Deletes the YaoXian named by _3dObj, or clears a wall texture that belongs to it.
    /// _3dObj.name doubles as the lookup key, so the object's name must resolve through
    /// getYaoXianDtoByGUID.
    /// </summary>
    public void ModifyDeleteYaoXian(Params paramsAry, GameObject _3dObj, bool insertUndoRedo)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian start");
        if (_3dObj == null)
        {
            return;
        }

        YaoXianDto yaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.name);
        if (yaoXianDto == null)
        {
            return;
        }
        // A name containing the YaoXian's own GUID selects deletion. A name containing its WallTex
        // GUID selects texture clearing. Any other name changes nothing.
        if (_3dObj.name.Contains(yaoXianDto.GUID))
        {
            if (_3dObj.GetComponent<FurnitureInfo3D>() != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
            {
                if (_3dObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian 1");
                    // The product is looked up by yaoXianDto.WallGUID, and the undo entry is
                    // inserted before DeleteYaoxianByRoomProDto removes the YaoXian.
                    RoomProductDto prouctDto = ShareMethods.GetProductDataByGUID(yaoXianDto.WallGUID);
                    if (insertUndoRedo)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, prouctDto);
                    }
                    DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(prouctDto, true, yaoXianDto);
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian 2");
                bool isUseAllRoom = false;
                // A null paramsAry is accepted here and treated as a single deletion.
                if (paramsAry != null && paramsAry.isUseAllRoom == 1)
                {
                    isUseAllRoom = true;
                }
                else
                {
                    isUseAllRoom = false;
                }
                List<string> yaoxianListStr = new List<string>();
                if (isUseAllRoom)
                {
                    // All-room deletion removes every member of the YaoXian's group. If the group
                    // lookup returns nothing, it falls back to deleting just this YaoXian.
                    List<YaoXianDto> yaoxianList = ShareMethods.getGroupYaoXianDto(yaoXianDto.MyGroupGUID);
                    if (yaoxianList != null && yaoxianList.Count > 0)
                    {
                        for (int m = 0; m < yaoxianList.Count; m++)
                        {
                            // Each member is serialized before deleteYaoXian runs, so the undo
                            // list holds the state from before deletion.
                            yaoxianListStr.Add(JsonConvert.SerializeObject(yaoxianList[m]));
                            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxianList[m]);
                        }
                    }
                    else
                    {
                        yaoxianListStr.Add(JsonConvert.SerializeObject(yaoXianDto));
                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXianDto);
                    }
                }
                else
                {
                    yaoxianListStr.Add(JsonConvert.SerializeObject(yaoXianDto));
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXianDto);
                }
                if (insertUndoRedo)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, null, null, null, yaoxianListStr);
                }
            }
        }
        else if (yaoXianDto.WallTex != null && !string.IsNullOrEmpty(yaoXianDto.WallTex.GUID) && _3dObj.name.Contains(yaoXianDto.WallTex.GUID))
        {
            // The texture fields are set to empty strings and the wall object gets its default
            // material. This branch inserts no undo entry.
            yaoXianDto.WallTex.ProductID = "";
            yaoXianDto.WallTex.ProductTexURL = "";
            yaoXianDto.WallTex.TexColor = "";
            CHouse3D.cHouse3D.setWallDefMat(_3dObj, null);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian end");

    }
    #endregion

    #region 修改波打线       
    /// <summary>
    /// Marks a BoDaXian as deleted and destroys its 3D and 2D group objects. It uses _3dObj when it
    /// is given, and otherwise the product currently chosen in DrawRoomScript.
    /// </summary>
    public void modifyDeleteBoDaXian(Params paramsAry, GameObject _3dObj, bool isUndoRedo = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian start");
        if (_3dObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian 1");

            FurnitureInfo3D fInfo = _3dObj.GetComponent<FurnitureInfo3D>();
            if (fInfo != null)
            {
                if (fInfo.boDaXianDto != null)
                {
                    BoDaXianDto boDaXian = ShareMethods.GetBoDaXianDtoByGUID(fInfo.boDaXianDto.GUID);
                    if (boDaXian != null)
                    {
                        // The stored record is only flagged with DeleteStatus 1. It stays in the
                        // data, which is what lets undo restore it.
                        boDaXian.DeleteStatus = 1;
                        if (!isUndoRedo)
                        {
                            // Only this _3dObj route records undo, and only when isUndoRedo is
                            // false. The chosen-product route below never inserts an entry.
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeBoDaXian, null, fInfo.boDaXianDto, "", null, "");
                        }
                    }
                    // The group objects are gathered from the component's boDaXianDto, so they are
                    // destroyed even when the stored-record lookup returned null. Null entries are
                    // skipped.
                    List<GameObject> productGObjList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(fInfo.boDaXianDto, false);
                    for (int i = 0; i < productGObjList.Count; i++)
                    {
                        if (productGObjList[i] != null)
                        {
                            Destroy(productGObjList[i]);
                        }
                    }
                    List<GameObject> productGObjList2D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(fInfo.boDaXianDto, false);
                    for (int i = 0; i < productGObjList2D.Count; i++)
                    {
                        if (productGObjList2D[i] != null)
                        {
                            Destroy(productGObjList2D[i]);
                        }
                    }
                }
            }
        }
        else if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian 2");
            FurnitureInfo3D fInfo = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
            if (fInfo != null)
            {
                if (fInfo.boDaXianDto != null)
                {
                    BoDaXianDto boDaXian = ShareMethods.GetBoDaXianDtoByGUID(fInfo.boDaXianDto.GUID);
                    if (boDaXian != null)
                    {
                        boDaXian.DeleteStatus = 1;
                    }
                    // This route destroys the 2D objects before the 3D ones. Unity's Destroy takes
                    // effect at the end of the frame, so the order has no effect within this call.
                    List<GameObject> productGObjList2D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(fInfo.boDaXianDto, false);
                    for (int i = 0; i < productGObjList2D.Count; i++)
                    {
                        if (productGObjList2D[i] != null)
                        {
                            Destroy(productGObjList2D[i]);
                        }
                    }
                    List<GameObject> productGObjList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(fInfo.boDaXianDto, false);
                    for (int i = 0; i < productGObjList.Count; i++)
                    {
                        if (productGObjList[i] != null)
                        {
                            Destroy(productGObjList[i]);
                        }
                    }
                }
            }
        }
        // Drag and BoDaXian line-drawing state is reset on every call, even when no BoDaXian was
        // found.
        CHouse3D_Drag.current.isDrag = false;
        DrawWallSizeInfo.current.isBoDaXianDrawLine = false;
        DrawWallSizeInfo.current.currentXNT = null;



        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian end");
    }


    #endregion




    #region 修改组合角度（围绕桌椅部分）
    /// <summary>
    /// 围绕桌椅改变角度
    /// </summary>
    /// <param name="mainProGUID">主产品GUID</param>
    /// <param name="angle">角度</param>
    public void ChangeSurroundDeskChairRadian(string mainProGUID, float angle, bool insertUndoRedo = true)
    {
        // Rotates the surround-desk-chair arrangement that contains the product mainProGUID. If no
        // scene object exists for that GUID, only the log line runs.
        GameObject productObj = ShareMethods.GetProductGObj(mainProGUID);
        ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian");
        if (productObj != null)
        {
            RoomProductDto productDto = ShareMethods.GetProductDataByGUID(mainProGUID);
            HouseProAround proAround = null;
            HouseGroupProduct groupProduct = null;
            if (ShareMethods.currentProgramData.proAroundList != null && ShareMethods.currentProgramData.proAroundList.Count > 0)
            {
                // Takes the first non-deleted HouseProAround whose comma-joined SubProGUIDs string
                // contains the product GUID as a substring.
                foreach (HouseProAround item in ShareMethods.currentProgramData.proAroundList)
                {
                    if (item.DeleteStatus != 1)
                    {
                        if (item.SubProGUIDs.Contains(productDto.gUID))
                        {
                            proAround = item;
                            break;
                        }
                    }
                }
            }
            if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
            {
                // Takes the first non-deleted group whose Products array holds the GUID as an
                // exact element. This group's coordinate, size and node are updated further down.
                foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
                {
                    if (item != null && item.DeleteStatus != 1 && item.Products != null && item.Products.Length > 0)
                    {
                        if (item.Products.Contains(productDto.gUID))
                        {
                            groupProduct = item;
                            break;
                        }
                    }
                }
            }
            if (proAround != null)
            {
                // The undo entry gets the group and the HouseProAround before anything is rotated
                // or moved.
                if (insertUndoRedo)
                {
                    List<HouseGroupProduct> groupProList = new List<HouseGroupProduct>();
                    groupProList.Add(groupProduct);
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeAroundChair, null, groupProList, null, null, proAround);
                }
                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕角度");
                List<RoomProductDto> productDtoList = new List<RoomProductDto>();
                List<string> subProList = new List<string>();
                // Splits SubProGUIDs on commas into product records and GUIDs. The first listed
                // product is passed to the layout call separately.
                string[] strListTemp = proAround.SubProGUIDs.Split(',');
                foreach (string item in strListTemp)
                {
                    RoomProductDto productDtoTemp = ShareMethods.GetProductDataByGUID(item);
                    productDtoList.Add(productDtoTemp);
                    subProList.Add(item);
                }
                // The angle is cast to int, which truncates: 45.7 becomes 45. The spacings are
                // divided by furnitureScale, and the AroundType string is converted to an int.
                CHouse2D.cHouse2D.changeAroundyiziRotationwith(proAround.MainProX, proAround.MainProY,
                proAround.MainProLength, proAround.MainProWidth, (int)angle,
                productDtoList[0], (float)proAround.AroundProSpace / ShareMethods.furnitureScale,
                (float)proAround.MainProSpace / ShareMethods.furnitureScale,
                Convert.ToInt32(proAround.AroundType), productDtoList);
                // The stored AroundRadian keeps the untruncated float angle.
                proAround.AroundRadian = angle;

                Vector2 maxPoint;
                Vector2 minPoint;
                Vector2 center;
                // Computes the world-space bounds and centre of all sub-products after the layout
                // call has moved them.
                GroupController.Instance.getMinAndMaxPointInGroup(null, subProList, out maxPoint, out minPoint, out center);

                Vector3 centerLocal = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector3(center.x, center.y, 0));

                // The group centre is stored relative to houseAnchor as "x_y_0".
                groupProduct.coordinate = centerLocal.x + "_" + centerLocal.y + "_" + 0;

                Vector3 localMinPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(minPoint);
                Vector3 localMaxPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxPoint);
                float widthlocal2 = Mathf.Abs(localMinPoint.x - localMaxPoint.x);
                float lengthlocal2 = Mathf.Abs(localMinPoint.y - localMaxPoint.y);

                // The group size is the absolute local extent of the bounds. For example, min
                // (1,2) and max (4,7) give "3_5_0".
                groupProduct.realSize = widthlocal2 + "_" + lengthlocal2 + "_0";

                GameObject parentObj = GroupController.Instance.getGroupNodeObjIn2D(groupProduct.GUID);
                List<GameObject> gameObjectList = new List<GameObject>();

                // Members are detached to houseAnchor before the group node moves. Setting a Unity
                // parent keeps world position, so the members stay where the layout put them.
                foreach (RoomProductDto item in productDtoList)
                {
                    GameObject gObj = ShareMethods.GetProductGObj(item.gUID);
                    gObj.transform.parent = GlobalObject.houseAnchor.transform;
                    gameObjectList.Add(gObj);
                }
                // The centre marker is detached in the same way so that moving the node does not
                // drag it, and it is reattached afterwards.
                GameObject mainProCenterPoint = parentObj.transform.Find("MainProCenterPoint").gameObject;
                mainProCenterPoint.transform.parent = GlobalObject.houseAnchor.transform;
                parentObj.transform.localPosition = new Vector3(centerLocal.x, centerLocal.y, parentObj.transform.localPosition.z);
                mainProCenterPoint.transform.parent = parentObj.transform;

                // Members are reattached to the moved node with scale reset to 1.
                foreach (GameObject gObj in gameObjectList)
                {
                    gObj.transform.parent = parentObj.transform;
                    gObj.transform.localScale = new Vector3(1, 1, 1);
                }
                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕组合设置角度");
            }
        }
    }
    #endregion
    #region 太阳

    /// <summary>
    /// 保存修改的太阳
    /// </summary>
    /// <param name="changeSunDto"></param>
    public void saveChangeSun(SunDto changeSunDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun start");
        // The room comes from ShareMethods.currentClickRoomGUID, and the marker moved is
        // ShareMethods.curClickLight. Both must already be set by selection.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        // Copies four fields from changeSunDto onto the room's stored sunDto. Any other field of
        // changeSunDto is ignored.
        roomDto.sunDto.isOpen = changeSunDto.isOpen;
        roomDto.sunDto.status = changeSunDto.status;
        roomDto.sunDto.waiJing = changeSunDto.waiJing;
        roomDto.sunDto.marginFloor = changeSunDto.marginFloor;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun 1");
        // The marker keeps its x and z. Its height is marginFloor divided by exceptNum and then by
        // furnitureScale.
        Vector3 localPos = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, roomDto.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);
        ShareMethods.curClickLight.transform.localPosition = localPos;
        // The sun's light (the lamp of its marker, the scene's directional light) shines from the
        // sun onto the room's centre on the floor, so its height turns it; it is lit while the sun is on.
        Light sunLight = GlobalObject.taiYang.GetComponentInChildren<Light>(true);
        if (sunLight != null)
        {
            float maxRange;
            Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out maxRange);
            sunLight.transform.LookAt(new Vector3(roomCenter.x / ShareMethods.exceptNum, 0, roomCenter.y / ShareMethods.exceptNum));
            // enabled and an intensity of 1 or 0 both follow isOpen.
            sunLight.enabled = roomDto.sunDto.isOpen;
            sunLight.intensity = roomDto.sunDto.isOpen ? 1f : 0f;
        }

        // The first child of the sun object shows the open or closed image and colour, according
        // to isOpen.
        if (roomDto.sunDto.isOpen)
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunOpenImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunOpenColor;
        }
        else
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunCloseImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunCloseColor;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun end");
    }

    #endregion

    #region 灯光
    /// <summary>
    /// 保存修改的灯光
    /// </summary>
    /// <param name="changeLightDto"></param>
    public void saveChangeLight(ChangeLightDto changeLightDto)
    {
        // Applies a light edit from the panel to the clicked light. Nothing happens if no light is
        // clicked or its name does not match a light in the room.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto ld = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (ld != null)
            {
                // With isUseAll, only brightness is copied, and only to the room's other lights of
                // the same lightType.
                if (changeLightDto.isUseAll)
                {
                    foreach (LightDto item in roomDto.addLightList)
                    {
                        if (item != null && item.GUID != ld.GUID)
                        {
                            if (item.lightType == ld.lightType)
                            {
                                item.brightness = changeLightDto.brightness;
                            }
                        }
                    }
                }
                bool isReCreate = false;
                // Rebuilding is considered only on device types other than iPad, Windows, MacOS
                // and WebGL. There it is triggered by a change of size or marginFloor, so this
                // comparison must run before the fields are overwritten.
                if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows
                    && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.WebGL)
                {
                    if (ld.size != changeLightDto.size || ld.marginFloor != changeLightDto.marginFloor)
                    {
                        isReCreate = true;
                    }
                }

                ld.brightness = changeLightDto.brightness;
                ld.size = changeLightDto.size;
                ld.marginFloor = changeLightDto.marginFloor;
                ld.color = changeLightDto.color;

                // Moves the light to its new floor margin and moves the 3D arrow to the same local
                // position.
                Vector3 localPos = new Vector3(ShareMethods.curClickLight.transform.localPosition.x,
                    (float)(ld.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale), ShareMethods.curClickLight.transform.localPosition.z);
                ShareMethods.curClickLight.transform.localPosition = localPos;
                GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;
                // For types 201 to 204, the first child is scaled from size "width_length" in
                // thousandths. For example, "1200_600" gives (1.2, 1, 0.6), so both parts must be
                // present.
                if (ld.lightType == "201" || ld.lightType == "202" || ld.lightType == "203" || ld.lightType == "204")
                {

                    GameObject shadowPlane = ShareMethods.curClickLight.transform.GetChild(0).gameObject;
                    string[] tempAry = ld.size.Split('_');
                    float width = float.Parse(tempAry[0]) / 1000;
                    float length = float.Parse(tempAry[1]) / 1000;
                    if (shadowPlane != null)
                    {
                        shadowPlane.transform.localScale = new Vector3(width, 1, length);
                    }
                }
                // The selection is cleared only after the new values are stored and the objects
                // moved.
                if (isReCreate)
                {
                    CHouse3D.cHouse3D.clearTapOneSelectLight();
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }

    /// <summary>
    /// 灯光应用到同款
    /// </summary>
    /// <param name="changeLightDto"></param>
    public void lightUseSame(ChangeLightDto changeLightDto)
    {
        // Copies on/off state, colour, temperatures and brightness to every light of the clicked
        // light's type that is not HideInEdit, including the clicked light itself.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto ld = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (ld != null)
            {
                // In HomeMode the copy covers the whole program's light list; otherwise it covers
                // only the clicked room.
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {
                    foreach (LightDto item in ShareMethods.currentProgramData.addLightList)
                    {
                        if (item != null && !item.HideInEdit)
                        {
                            if (item.lightType == ld.lightType)
                            {
                                item.isOff = changeLightDto.isOff;
                                item.color = changeLightDto.color;
                                item.userTemperature = changeLightDto.userTemperature;
                                item.brightness = changeLightDto.brightness;
                                item.temperature = changeLightDto.temperature;
                            }
                        }
                    }
                }
                else
                {
                    if (roomDto != null)
                    {
                        foreach (LightDto item in roomDto.addLightList)
                        {
                            if (item != null && !item.HideInEdit)
                            {
                                if (item.lightType == ld.lightType)
                                {
                                    item.isOff = changeLightDto.isOff;
                                    item.color = changeLightDto.color;
                                    item.userTemperature = changeLightDto.userTemperature;
                                    item.brightness = changeLightDto.brightness;
                                    item.temperature = changeLightDto.temperature;
                                }
                            }
                        }
                    }
                }
            }
            // The success toast shows whenever a light is clicked, even if its record was not
            // found.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("成功应用到同款", 1);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }


    /// <summary>
    /// Stores on/off state, colour, temperatures and brightness on the clicked light's record only.
    /// It does not change the scene object.
    /// </summary>
    public void lightColorOrLight(ChangeLightDto changeLightDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto ld = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (ld != null)
            {
                ld.isOff = changeLightDto.isOff;
                ld.color = changeLightDto.color;
                ld.userTemperature = changeLightDto.userTemperature;
                ld.brightness = changeLightDto.brightness;
                ld.temperature = changeLightDto.temperature;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }

    /// <summary>
    /// 灯光摆放角度
    /// </summary>
    /// <param name="changeLightDto"></param>
    public void lightRotate(ChangeLightDto changeLightDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto ld = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (ld != null)
            {
                // The angles are stored first and then applied to the first child.
                ld.angle = changeLightDto.angle;
                ld.angleX = changeLightDto.angleX;
                ld.angleZ = changeLightDto.angleZ;
                
                // The Euler vector is (angleX, angle, angleZ), so angle is the turn about the
                // vertical Y axis.
                ShareMethods.curClickLight.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)ld.angleX,(float)ld.angle,(float)ld.angleZ));
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }

    /// <summary>
    /// 灯光尺寸
    /// </summary>
    /// <param name="changeLightDto"></param>
    public void lightSize(ChangeLightDto changeLightDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto ld = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (ld != null)
            {
                // Size is always stored, but only types 201 to 204 rescale the first child.
                ld.size = changeLightDto.size;
                if (ld.lightType == "201" || ld.lightType == "202" || ld.lightType == "203" || ld.lightType == "204")
                {
                    GameObject shadowPlane = ShareMethods.curClickLight.transform.GetChild(0).gameObject;
                    string[] tempAry = ld.size.Split('_');
                    float width = float.Parse(tempAry[0]) / 1000;
                    if (shadowPlane != null)
                    {
                        // Type 203 needs just the first size part and scales uniformly: "500"
                        // gives (0.5, 0.5, 0.5). The other types need "width_length".
                        if (ld.lightType == "203")
                        {
                            shadowPlane.transform.localScale = new Vector3(width, width, width);
                        }
                        else
                        {
                            float length = float.Parse(tempAry[1]) / 1000;
                            shadowPlane.transform.localScale = new Vector3(width, 1, length);
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }

    /// <summary>
    /// 灯光离地
    /// </summary>
    /// <param name="changeLightDto"></param>
    public void lightMarginFloor(ChangeLightDto changeLightDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto ld = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (ld != null)
            {
                // Stores the new marginFloor and raises or lowers the light using the same
                // division as saveChangeLight.
                ld.marginFloor = changeLightDto.marginFloor;
                Vector3 localPos = new Vector3(ShareMethods.curClickLight.transform.localPosition.x,
                    (float)(ld.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale), ShareMethods.curClickLight.transform.localPosition.z);
                ShareMethods.curClickLight.transform.localPosition = localPos;

                // The drag arrow, if one exists, is re-placed so it follows the light's new
                // height.
                if (ShareMethods.shareMethods.my3DDragArrow != null)
                {
                    ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }
    #endregion
}
