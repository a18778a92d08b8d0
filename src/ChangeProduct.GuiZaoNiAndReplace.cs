/*
 * Covers two jobs. The first is resizing, rotating, stretching and colouring wall-covering
 * products of the GuiZaoNi kind. The second is swapping a placed product for another product ID.
 * The GuiZaoNi methods find the product's RoomProductDto through the FurnitureInfo3D on its xnt
 * root (or through the chosen product's GUID) and rewrite fields such as realSize, coordinate,
 * margin floor and GuiZaoNiAngel. Most of them then rebuild the covering through
 * createGuiZaoNiShangPinMesh. Replacement runs replaceProduct, then the service callbacks when the
 * data is not yet created, then the replaceProductCreateGObj coroutine. The coroutine destroys the
 * old objects, rewrites the DTO from the new product's first model and starts the asset download
 * under the same GUID. The shared state read here includes CHouse3D.cHouse3D.currentChooseProduct,
 * ShareMethods.currentClickRoomGUID and ShareMethods.is3D.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Collections;
using System;
using DG.Tweening;
using Newtonsoft.Json;
public partial class ChangeProduct : MonoBehaviour
{
    /// <summary>
    /// Applies new dimensions to a GuiZaoNi product. It returns without doing anything if the
    /// object, its xnt root, the FurnitureInfo3D or the DTO is missing. The texture tiling follows
    /// the scale of the object's first child, then the DTO size is stored and the covering mesh is
    /// rebuilt.
    /// </summary>
    public void ModificationGuiZaoNiScale(Params paramsAry, GameObject _3dObj, bool insertUndoRedo = true)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 111");
        if (_3dObj == null)
        {
            return;
        }
        GameObject _xnt = CHouse3D_Drag.getXNT(_3dObj);
        if (_xnt == null)
        {
            return;
        }
        FurnitureInfo3D _tmpInfo = _xnt.GetComponent<FurnitureInfo3D>();
        if (_tmpInfo == null)
        {
            return;
        }
        RoomProductDto _roomProDto = _tmpInfo.GetMyProductDto();
        if (_roomProDto == null)
        {
            return;
        }
        // The undo entry is recorded before any field changes, so an undo has the state from
        // before this resize to go back to.
        if (insertUndoRedo)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, _roomProDto);
        }

        // Furniture01 is searched under the first child of the passed object, not under the xnt
        // root, so _3dObj needs at least one child.
        GameObject furniture01 = ShareMethods.GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture01");
        if (_tmpInfo.myProSort == ProduceSortList.defaultGuiZaoNiSuCai && furniture01 != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 111");
            // The display type is looked up by productID and only types 0 and 1 change the
            // material. Any other value leaves the tiling as it was.
            int _displayType = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(_roomProDto.productID);
            if (_displayType == 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 222");
                // Tiling matches the child's local scale. For example, a child scaled (2, 3, 1)
                // repeats the main texture and the _BumpMap twice across and three times up.
                furniture01.GetComponent<Renderer>().material.mainTextureScale = new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y);
                furniture01.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y));
            }
            else if (_displayType == 1)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 333");
                // Display type 1 stretches a single copy of the texture over the whole surface,
                // whatever the scale.
                furniture01.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, 1f);
                furniture01.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(1f, 1f));
            }
        }
        else if (furniture01 != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 444");
            furniture01.GetComponent<Renderer>().material.mainTextureScale = new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y);
            furniture01.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y));
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 444");
        // realSize is stored as length_width_height joined by underscores, for example
        // 1200_10_2600.
        _roomProDto.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height;

        // The layer is set by wall GUID before the mesh is rebuilt from the wall data and the
        // updated DTO.
        ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_roomProDto.wallGUID);
        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID), _roomProDto, _3dObj);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale end");
    }
    /// <summary>
    /// Rotates the chosen GuiZaoNi product to an absolute angle in degrees about its local Z axis.
    /// The angle is stored on the DTO and the covering mesh is rebuilt.
    /// </summary>
    public void RotateGuiZaoNi(double angle)
    {
        GameObject proGObj = CHouse3D.cHouse3D.currentChooseProduct; if (proGObj == null) { return; }
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin");
        GameObject goXnt = null;
        FurnitureInfo3D targetInfo = null;
        RoomProductDto roomProDto = null;
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is3D");
        goXnt = proGObj;
        GameObject _xnt = CHouse3D_Drag.getXNT(goXnt);
        // Falls back to the chosen object's own FurnitureInfo3D when getXNT finds no xnt root.
        if (_xnt != null)
            targetInfo = _xnt.GetComponent<FurnitureInfo3D>();
        else if (goXnt != null)
            targetInfo = goXnt.GetComponent<FurnitureInfo3D>();
        if (targetInfo == null)
        {
            return;
        }

        roomProDto = targetInfo.GetMyProductDto();
        if (roomProDto == null)
            return;

        // Relative positions are recorded before the rotation changes the transform.
        CHouse2D_API.RecordOnProductsRelativePos(goXnt, true);

        if (goXnt != null)
        {
            // The angle replaces the previous one instead of adding to it, and the X and Y
            // rotations are set to zero.
            goXnt.transform.GetChild(0).transform.localEulerAngles = new Vector3(0f, 0f, (float)angle);
        }
        roomProDto.angle = goXnt.transform.localRotation.z;
        // GuiZaoNiAngel keeps the angle in degrees as given. BespreadGuiZaoNi resets it to zero.
        roomProDto.GuiZaoNiAngel = angle;
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct end");

        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(ShareMethods.GetWallDataByGUID(roomProDto.wallGUID), roomProDto, proGObj);
    }
    /// <summary>
    /// Works out the size and placement a GuiZaoNi product needs to cover one whole side of _wall.
    /// It writes the results to the DTO only and moves no GameObject. The side is the one whose
    /// room GUID equals currentClickRoomGUID. If neither room matches, width stays 0 and the centre
    /// stays at the origin.
    /// </summary>
    public void BespreadGuiZaoNiWithAllWall(RoomWallDto _wall, RoomProductDto _productDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BespreadGuiZaoNiWithAllWall start");
        RoomDto room_A = null;
        RoomDto room_B = null;
        ShareMethods.Get2DWallMeshInRoom(_wall, out room_A, out room_B, 0f);

        float tmpWidth = 0f;
        float tmpHeight = 1f;
        // The available height starts as the house height, and the TiJiaoXian and DingXian heights
        // are taken off it below.
        float tmpLength = (float)ShareMethods.currentProgramData.houseHeight;
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 33");
        Vector3 v3 = Vector3.zero;
        GameObject wallGObj = ShareMethods.GetWall3DGObj(_wall); if (wallGObj == null) { return; }
        float tiJiaoXianHeight = 0f;
        if (room_A != null && room_A.gUID == ShareMethods.currentClickRoomGUID)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 44");
            MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_A").GetComponent<MeshFilter>();

            // The wall width is the distance between vertices 2 and 3 of that side's mesh, and the
            // centre is their midpoint on the XZ plane.
            Vector3 point1 = meshFilter.mesh.vertices[2];
            Vector3 point2 = meshFilter.mesh.vertices[3];
            tmpWidth = Vector3.Distance(point1, point2);
            Vector2 v2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(point1.x, point1.z), new Vector2(point2.x, point2.z));
            v3 = new Vector3(v2.x, 0, v2.y);
            // A height is subtracted only when its ID string parses as a nonzero integer. A null,
            // non-numeric or "0" ID leaves the full height in place. The TiJiaoXian height also
            // becomes the offset from the floor.
            if (_wall.WallMeshATiJiaoXianID != null)
            {
                int _tiJiaoXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshATiJiaoXianID, out _tiJiaoXianHeight);
                if (fl && _tiJiaoXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                    tiJiaoXianHeight = _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                }
            }
            if (_wall.WallMeshADingXianID != null)
            {
                int _dingXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshADingXianID, out _dingXianHeight);
                if (fl && _dingXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshADingXianHeight / ShareMethods.exceptNum;
                }
            }
        }
        else if (room_B != null && room_B.gUID == ShareMethods.currentClickRoomGUID)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 55");
            MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_B").GetComponent<MeshFilter>();

            Vector3 point1 = meshFilter.mesh.vertices[2];
            Vector3 point2 = meshFilter.mesh.vertices[3];
            tmpWidth = Vector3.Distance(point1, point2);
            Vector2 v2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(point1.x, point1.z), new Vector2(point2.x, point2.z));
            v3 = new Vector3(v2.x, 0, v2.y);
            if (_wall.WallMeshBTiJiaoXianID != null)
            {
                int _tiJiaoXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshBTiJiaoXianID, out _tiJiaoXianHeight);
                if (fl && _tiJiaoXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                    tiJiaoXianHeight = _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                }
            }
            if (_wall.WallMeshBDingXianID != null)
            {
                int _dingXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshBDingXianID, out _dingXianHeight);
                if (fl && _dingXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshBDingXianHeight / ShareMethods.exceptNum;
                }
            }
        }
        // realSizeStrAry is filled here and not read again below.
        string[] realSizeStrAry = _productDto.realSize.Split(new char[] { '_' });

        // The width is padded by 0.024 and rounded up to millimetres, while the depth is tmpHeight
        // × 1000. For example, a 3.5 wall with a 2.65 span gives realSize 3524_1000_2650.
        int productWidth = Mathf.CeilToInt((tmpWidth + 0.024f) * 1000f);
        int productHeight = Mathf.CeilToInt(tmpLength * 1000f);
        _productDto.realSize = productWidth + "_" + Mathf.CeilToInt(tmpHeight * 1000f) + "_" + productHeight;
        _productDto.coordinate = (v3.x * ShareMethods.exceptNum).ToString() + "_" + (v3.z * ShareMethods.exceptNum).ToString();
        // The margin floor is the centre of the covered span. For example, a house height of 2.8,
        // a TiJiaoXian height of 0.1 and a DingXian height of 0.05 give a span of 2.65 and a
        // centre at 1.325 + 0.1 = 1.425 before scaling by exceptNum.
        _productDto.setProMarginFloor((float)(tmpLength / 2 + tiJiaoXianHeight) * ShareMethods.exceptNum);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BespreadGuiZaoNiWithAllWall end");
    }
    /// <summary>
    /// Stretches the chosen GuiZaoNi product over the whole side of its parent wall. It uses the
    /// same span calculation as BespreadGuiZaoNiWithAllWall, but picks the side by the product's
    /// RoomDtoGuid. It also moves and unrotates the object, reports the new size to the host and
    /// rebuilds the mesh.
    /// </summary>
    public void BespreadGuiZaoNi()
    {
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 11");
        GameObject proGObj = CHouse3D.cHouse3D.currentChooseProduct; if (proGObj == null) { return; }

        GameObject _xnt = CHouse3D_Drag.getXNT(proGObj); if (_xnt == null) { return; }
        FurnitureInfo3D _tmpInfo = _xnt.GetComponent<FurnitureInfo3D>();
        if (_tmpInfo == null || _tmpInfo.parentWall == null)
        {
            return;
        }
        RoomProductDto _productDto = ShareMethods.GetProductDataByGUID(_tmpInfo.myProGUID); if (_productDto == null) { return; }

        // The stored angle is reset to match the zero rotation applied to the first child further
        // down.
        _productDto.GuiZaoNiAngel = 0f;
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_tmpInfo.parentWall.name); if (_wall == null) { return; }
        GameObject wallGObj = ShareMethods.GetWall3DGObj(_wall); if (wallGObj == null) { return; }

        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 22");
        RoomDto room_A = null;
        RoomDto room_B = null;
        // room_A and room_B are the rooms on the wall's A and B sides. If the product's room
        // matches neither, the width stays 0 and the position stays at the origin.
        ShareMethods.Get2DWallMeshInRoom(_wall, out room_A, out room_B, 0f);

        float tmpWidth = 0f;
        float tmpHeight = 1f;
        float tmpLength = (float)ShareMethods.currentProgramData.houseHeight;

        ChangeType _changeType;
        string returnStr;
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 33");
        Vector3 v3 = Vector3.zero;
        float tiJiaoXianHeight = 0f;
        if (room_A != null && room_A.gUID == _productDto.RoomDtoGuid)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 44");
            MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_A").GetComponent<MeshFilter>();
            Vector3 point1 = meshFilter.mesh.vertices[2];
            Vector3 point2 = meshFilter.mesh.vertices[3];
            tmpWidth = Vector3.Distance(point1, point2);
            Vector2 v2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(point1.x, point1.z), new Vector2(point2.x, point2.z));
            v3 = new Vector3(v2.x, 0, v2.y);
            if (_wall.WallMeshATiJiaoXianID != null)
            {
                int _tiJiaoXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshATiJiaoXianID, out _tiJiaoXianHeight);
                if (fl && _tiJiaoXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                    tiJiaoXianHeight = _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                }
            }
            if (_wall.WallMeshADingXianID != null)
            {
                int _dingXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshADingXianID, out _dingXianHeight);
                if (fl && _dingXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshADingXianHeight / ShareMethods.exceptNum;

                }
            }
        }
        else if (room_B != null && room_B.gUID == _productDto.RoomDtoGuid)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 55");
            MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_B").GetComponent<MeshFilter>();
            Vector3 point1 = meshFilter.mesh.vertices[2];
            Vector3 point2 = meshFilter.mesh.vertices[3];
            tmpWidth = Vector3.Distance(point1, point2);
            Vector2 v2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(point1.x, point1.z), new Vector2(point2.x, point2.z));
            v3 = new Vector3(v2.x, 0, v2.y);
            if (_wall.WallMeshBTiJiaoXianID != null)
            {
                int _tiJiaoXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshBTiJiaoXianID, out _tiJiaoXianHeight);
                if (fl && _tiJiaoXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                    tiJiaoXianHeight = _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                }
            }
            if (_wall.WallMeshBDingXianID != null)
            {
                int _dingXianHeight = 0;
                bool fl = int.TryParse(_wall.WallMeshBDingXianID, out _dingXianHeight);
                if (fl && _dingXianHeight != 0)
                {
                    tmpLength -= _wall.WallMeshBDingXianHeight / ShareMethods.exceptNum;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 66");
        // The first child's rotation is cleared so the stretched covering lines up with the wall
        // again.
        proGObj.transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 0, 0);
        string[] originalSizeStrAry = _productDto.originalSize.Split(new char[] { '_' });
        string[] realSizeStrAry = _productDto.realSize.Split(new char[] { '_' });
        // originalSize is read as three underscore-separated millimetre values and converted to
        // metres. A string with fewer than three parts makes the indexing throw.
        float _boundsX = float.Parse(originalSizeStrAry[0]) / 1000;
        float _boundsZ = float.Parse(originalSizeStrAry[1]) / 1000;
        float _boundsY = float.Parse(originalSizeStrAry[2]) / 1000;

        float _scaleX = tmpWidth / _boundsX;
        float _scaleY = tmpHeight / _boundsZ;
        float _scaleZ = tmpLength / _boundsY;


        // The object's centre is placed halfway up the available span, raised by the TiJiaoXian
        // height, so it sits between the TiJiaoXian and DingXian heights.
        proGObj.transform.localPosition = new Vector3(v3.x, (float)tmpLength / 2 + tiJiaoXianHeight, v3.z);
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 77");

        GameObject furniture01 = ShareMethods.GetSubGameObjectBySubName(proGObj.transform.GetChild(0).gameObject, "Furniture01");
        // Unlike BespreadGuiZaoNiWithAllWall, the width gets no 0.024 padding here. Width and
        // height are rounded up to whole millimetres and the depth (tmpHeight × 1000) is not
        // rounded.
        float productWidth = Mathf.Ceil(tmpWidth * 1000f);
        float productHeight = Mathf.Ceil(tmpLength * 1000f);
        _productDto.realSize = productWidth + "_" + (tmpHeight * 1000f) + "_" + productHeight;
        // Coordinate and margin floor are taken from the transform just set, so the DTO and the
        // scene object agree.
        _productDto.coordinate = (proGObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (proGObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
        _productDto.setProMarginFloor((float)((proGObj.transform.localPosition.y) * ShareMethods.exceptNum));
        ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_productDto.wallGUID);

        // The message sent to the host carries the new width as length, a width of 1, the height,
        // a zero angle and marginFloor × 10 as margin, along with the product ID.
        _changeType = new ChangeType
        {
            methodType = "",
            paramsAry = { length = productWidth, width = 1, height = productHeight, angle = 0, margin = _productDto.marginFloor * 10, productID = _productDto.productID }
        };
        returnStr = JsonConvert.SerializeObject(_changeType);
        CSencesController.Instance.fnReturnGuiZaoNiWH(returnStr);

        // The mesh is rebuilt last, after the DTO holds the new size and position.
        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(_wall, _productDto, proGObj);
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi end");
    }
    /// <summary>
    /// Sets the tint of the chosen product's Furniture01 renderer from an "r_g_b" string of 0–255
    /// values, for example "255_128_0" → (1, 0.502, 0). The raw string is kept on the DTO found by
    /// the object's name.
    /// </summary>
    public void setGuiZaoNiColorSuCai(string color)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiColorSuCai start color=" + color);
        GameObject proObj = ShareMethods.GetSubGameObjectBySubName(CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).gameObject, "Furniture01");
        string[] colorAry = color.Split('_');
        proObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorAry[0]) / 255, float.Parse(colorAry[1]) / 255, float.Parse(colorAry[2]) / 255);

        RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
        _roomProDto.guiZaoNiSuCaiColor = color;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiColorSuCai end");
    }
    /// <summary>
    /// Sends a size change to the 3D or 2D resize path, depending on ShareMethods.is3D. In both
    /// cases it acts on that view's currently chosen product and records undo.
    /// </summary>
    public void ClickToModifyTheProductSize(Params paramsAry)
    {
        if (ShareMethods.is3D)
        {
            Instance.ModificationSucaiScale(paramsAry, CHouse3D.cHouse3D.currentChooseProduct, true);
        }

        else
        {
            Instance.Modification2DProductScale(paramsAry, DrawRoomScript.drawRoomScript.currentChooseProduct, true, true);
        }
    }
    /// <summary>
    /// Does nothing unless productID is positive and an object is given. A priceID of 0 leaves the
    /// price unchanged.
    /// </summary>
    public void replaceProduct(int productID, GameObject currentChooseProduct, int priceID, bool mobileReplacePro = false)
    {
        if (productID > 0 && currentChooseProduct != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("replaceProduct start productID =" + productID);
            if (priceID != 0)
            {
                ChangeCurProPriceID(priceID, currentChooseProduct);
            }
            Products proDto = CSencesController.Instance.fnGetProducts(productID.ToString());
            
            // When the product data is already created, the replacement starts at once. Otherwise
            // the details are fetched first, with the loading indicator on.
            bool isCreate = DragEndCreateLoadingBox.CheckProDataIsCreate(proDto);
            ShareMethods.shareMethods.AddLogStrMessage("replaceProduct isCreate =" + isCreate);
            if (isCreate)
            {
                StartCoroutine(replaceProductCreateGObj(proDto, currentChooseProduct));
                return;
            }
            CUserInterface.fnSetLoading("1");
            List<string> productIds = new List<string>();
            productIds.Add(productID.ToString());
            // The chosen object's name is passed as user data and comes back as userInfoStr, which
            // the success callback uses to find the object again.
            UnityToService.unityToService.GetProductDetailsService(productIds, ZFTools.GetCustomerID(), new UnityToService.RequestSuccessCallback(GetProductModelsSuccessCallback), new UnityToService.RequestFailCallback(GetProductModelsFailCallback), currentChooseProduct.name);
        }
    }
    /// <summary>
    /// Handles the product-details reply. Only the models of the first returned product are
    /// checked. Every path turns the loading indicator off at the end.
    /// </summary>
    void GetProductModelsSuccessCallback(string str, string userInfoStr = "")
    {
        GetProductDetailsResponseData getProductDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (getProductDetailsResponseData.IsOperationSuccess)
        {
            List<ServiceResponseProductModelData> products = null;
            if (getProductDetailsResponseData.Result.Products != null && getProductDetailsResponseData.Result.Products.Count > 0)
            {
                products = getProductDetailsResponseData.Result.Products[0].Models;
            }
            if (products != null)
            {
                // The reply is stored in the local database first, so that fnGetProducts can then
                // return the new product.
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(getProductDetailsResponseData.Result.Products);
                Products proDto = CSencesController.Instance.fnGetProducts(getProductDetailsResponseData.Result.Products[0].ID.ToString());

                // userInfoStr is the object name sent by replaceProduct, and the 3D object is
                // looked up by that name.
                GameObject go2D = ShareMethods.GetProduct3DGObj(userInfoStr);
                StartCoroutine(replaceProductCreateGObj(proDto, go2D));
            }
            else
            {
                replaceProductGetDataError();
            }
        }
        else
        {
            replaceProductGetDataError();
        }
        CUserInterface.fnSetLoading("0");
    }
    /// <summary>
    /// A failed request shows the same error toast as a bad reply and also clears the loading
    /// indicator.
    /// </summary>
    void GetProductModelsFailCallback(string str, string userInfoStr = "")
    {
        replaceProductGetDataError();
        CUserInterface.fnSetLoading("0");
    }
    void replaceProductGetDataError()
    {
        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("获取模型数据失败,请重新尝试.", 0);
    }
    /// <summary>
    /// Swaps the placed product for proDto while keeping its GUID, position and margin floor. It
    /// needs an xnt root with a FurnitureInfo3D, a non-empty model list and an existing DTO, and
    /// otherwise ends without changes.
    /// </summary>
    IEnumerator replaceProductCreateGObj(Products proDto, GameObject currentChooseProduct)
    {
        GameObject goXnt = CHouse3D_Drag.getXNT(currentChooseProduct);
        if (goXnt != null && goXnt.GetComponent<FurnitureInfo3D>() != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            FurnitureInfo3D _tmpInfo = goXnt.GetComponent<FurnitureInfo3D>();
            RoomProductDto _roomPro = _tmpInfo.GetMyProductDto();
            if (_roomPro != null)
            {
                // The old objects are destroyed immediately rather than at the end of the frame,
                // so lookups by GUID no longer find them once the new box takes the same name.
                DestroyImmediate(currentChooseProduct);
                GameObject _tmpGObj = ShareMethods.GetProductGObj(_roomPro.gUID);
                if (_tmpGObj != null)
                {
                    DestroyImmediate(_tmpGObj);
                }
                yield return new WaitForEndOfFrame();
                // Only the first model is used, with its first makeup, or "0" when it has none.
                string modelID = proDto.ModelList[0].ID + "";
                string makeupID = "0";
                if (proDto.ModelList[0].ModelMakeUPList.Count > 0)
                {
                    makeupID = proDto.ModelList[0].ModelMakeUPList[0].ID + "";
                }
                _roomPro.ModelID = modelID;
                _roomPro.MakeupID = makeupID;
                _roomPro.productID = proDto.ID;
                _roomPro.isUserCreate = proDto.CanUseIn3D;
                _roomPro.categoryID = proDto.CategoryID;
                // originalSize and realSize are both reset to the new model's
                // Length_Weight_Height, so any earlier resize of the replaced product is not
                // carried over.
                _roomPro.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                _roomPro.realSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                _roomPro.isMiniVersion = proDto.isMiniVersion;
                // The stored coordinate is read as x_y, so the new box appears where the old
                // product was.
                float coordinateX = float.Parse(_roomPro.coordinate.Split('_')[0]);
                float coordinateY = float.Parse(_roomPro.coordinate.Split('_')[1]);

                GameObject _2DObj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
                Model3DLayer.set2DGObjLayer(_2DObj.transform.GetChild(0).gameObject);
                // The 2D depth depends on the product sort: DiTan and ShiPin each have their own Z
                // value, and every other sort uses the JiaJu value.
                if (proDto.proSort == ProduceSortList.defaultDiTanID)
                {
                    _2DObj.transform.localPosition = new Vector3(coordinateX, coordinateY, ShareMethods.defaultDiTan2DZNum);
                }
                else if (proDto.proSort == ProduceSortList.defaultShiPinID)
                {
                    _2DObj.transform.localPosition = new Vector3(coordinateX, coordinateY, ShareMethods.defaultShiPin2DZNum);
                }
                else
                {
                    _2DObj.transform.localPosition = new Vector3(coordinateX, coordinateY, ShareMethods.defaultJiaJu2DZNum);
                }
                _2DObj.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
                // The 2D footprint is the model length and width divided by furnitureScale and cut
                // to whole numbers.
                int _xLength = (int)((proDto.ModelLength) / ShareMethods.furnitureScale);
                int _yLength = (int)((proDto.ModelWidth) / ShareMethods.furnitureScale);
                _2DObj.transform.localScale = new Vector3(_xLength, 5f, _yLength);
                _2DObj.name = _roomPro.gUID;
                _2DObj.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                // The box is registered in the loading dictionaries under its GUID only if no
                // entry exists yet. waitingLoadDic gets an entry only when the 2D box is newly
                // added.
                if (DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(_roomPro.gUID) == false)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(_roomPro.gUID, "product");
                }
                if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(_roomPro.gUID) == false)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Add(_roomPro.gUID, _2DObj);
                    if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(_roomPro.gUID) == false) { DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(_roomPro.gUID, _roomPro.productID); }
                }
                // In 3D mode a matching 3D loading box is created at the same 2D position and
                // margin floor and registered under the same GUID.
                if (ShareMethods.is3D )
                {
                    GameObject _3DObj;
                    Vector2 pos = new Vector2((float)_2DObj.transform.localPosition.x, (float)_2DObj.transform.localPosition.y);
                    CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, pos, null, out _3DObj, _2DObj.name, (float)_roomPro.marginFloor, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
                    _3DObj.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                    if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(_roomPro.gUID) == false) { DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(_roomPro.gUID, _3DObj); }
                }
                yield return new WaitForEndOfFrame();
                // The download is started after another frame. It is keyed by the GUID, and
                // downloadAssetEnd receives the result to replace the loading boxes.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd), null, _roomPro.gUID);
            }
        }
    }
    [HideInInspector]
    private Vector3 copy3DWallDecorLastV3 = Vector3.zero;
    [HideInInspector]
    private bool copy3DWallDecorMoveLeft = true;
    /// <summary>
    /// Public, but HideInInspector keeps it out of the Unity Inspector.
    /// </summary>
    [HideInInspector]
    public Vector2 lastCopyV2 = Vector2.zero;
    List<Vector3> proScaleVec = new List<Vector3>();
    List<GameObject> proDtoPart = new List<GameObject>();
    List<GameObject> proDtoOwn = new List<GameObject>();
}
