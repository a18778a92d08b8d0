using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Members of DownloadAndCreateAssect that its pieces use and that no piece declares: the door
/// records and wall-product checks waiting for their downloads, the download end callback, and
/// the creators it hands on to. Creators whose work the sources do not show keep the least body.
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>Door records whose model is downloading, by door GUID (CreateDoorLoadingBox).</summary>
    public Dictionary<string, RoomWallDoorDto> _doorDtoDic = new Dictionary<string, RoomWallDoorDto>();

    /// <summary>Wall products whose 3D points are checked once they are made (CreateProductGobj).</summary>
    public List<string> checkPointWallProList = new List<string>();

    /// <summary>
    /// End of a product's asset download: a product waiting by this GUID is made
    /// (CreateProductGobj). When its model could not be loaded, it no longer waits, and its
    /// loading boxes stop their loading animation and stay in the plan as the product's
    /// placeholder (named by its GUID, so it can still be selected, moved or deleted). A door
    /// waiting here (_doorDtoDic) no longer waits and keeps its boxes; its 2D box, in its wall's
    /// object, becomes its plan symbol as a replaced door's does (turned along the wall, as long as
    /// the door, as deep as the wall: Set2DPlanDoorWindowHoleTopImage_New) and is picked as the
    /// plan picks a door; in the 3D house it is made in place as the 3D build makes it
    /// (CreateDoorWinHoleIn3D).
    /// </summary>
    public void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        RoomWallDoorDto door;
        GameObject doorBox2D;
        if (_doorDtoDic.TryGetValue(waitingGUID, out door) && _2DLoadingBoxDic.TryGetValue(waitingGUID, out doorBox2D) && doorBox2D != null)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(door.wallGUID);
            RoomPointDto begin;
            RoomPointDto end;
            ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
            if (begin != null && end != null)
            {
                doorBox2D.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2((float)(end.y - begin.y), (float)(end.x - begin.x)) * Mathf.Rad2Deg);
                Set2DPlanDoorWindowHoleTopImage_New(ref doorBox2D, 0, (int)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(door.realSize.Split('_')[0]), 0, wall.thickness);
                doorBox2D.transform.localScale = Vector3.one;
            }
            SetOpening2DInfo(doorBox2D, wall, door.gUID, 1);
        }
        if (isError)
        {
            waitingLoadDic.Remove(waitingGUID);
            // With no model (and so no 3D object), the placeholders carry the product's info
            // themselves, as the edit steps (fnRotateProduct …) look for it there; the 2D one is tagged
            // Furniture as the product's 2D object is (taps, picking for a group or alignment).
            GameObject box2D;
            if (roomProDto != null && proDto != null && _2DLoadingBoxDic.TryGetValue(waitingGUID, out box2D) && box2D != null
                && box2D.GetComponent<FurnitureInfo3D>() == null)
            {
                box2D.tag = "Furniture";
                FurnitureInfo3D info = box2D.AddComponent<FurnitureInfo3D>();
                info.myType = 0;
                info.myProGUID = roomProDto.gUID;
                info.myProSort = proDto.proSort;
                info.dtoParms = proDto;
                GameObject box3D;
                if (_3DLoadingBoxDic.TryGetValue(waitingGUID, out box3D) && box3D != null && box3D.GetComponent<FurnitureInfo3D>() == null)
                {
                    FurnitureInfo3D info3D = box3D.AddComponent<FurnitureInfo3D>();
                    info3D.myType = 0;
                    info3D.myProGUID = roomProDto.gUID;
                    info3D.myProSort = proDto.proSort;
                    info3D.dtoParms = proDto;
                }
            }
            // then settled and counted as CreateProductGobj ends for a built product: a ceiling
            // product hung under its ceiling, the group and align buttons shown for two products
            GameObject placed3D;
            if (roomProDto != null && proDto != null && !roomProDto.IsChangeHeight && _3DLoadingBoxDic.TryGetValue(waitingGUID, out placed3D) && placed3D != null)
            {
                CHouse3D_Drag.current.onEndMoveOnMesh(roomProDto, placed3D.GetComponent<FurnitureInfo3D>(), placed3D, null, true);
            }
            ShareMethods.CheckZuHeBtnShowOrHidden();
            _2DLoadingBoxDic.AfterDownload(waitingGUID);
            _3DLoadingBoxDic.AfterDownload(waitingGUID);
            _doorDtoDic.Remove(waitingGUID);
            return;
        }
        if (_doorDtoDic.Remove(waitingGUID))
        {
            waitingLoadDic.Remove(waitingGUID);
            _2DLoadingBoxDic.AfterDownload(waitingGUID);
            _3DLoadingBoxDic.AfterDownload(waitingGUID);
            CreateDoorWinHoleIn3D(waitingGUID);
            return;
        }
        StartCoroutine(CreateProductGobj(proDto, waitingGUID));
    }

    /// <summary>
    /// The 2D loading box of a door on a rebuilt wall (CreateDoorLoadingBox); a window's or
    /// opening's plan box as the plan's read makes it (Create2DRoomGObjScript.createOnWall).
    /// </summary>
    public void CreateDoorWinLoadingBoxIn2D(RoomWallDoorDto door, RoomWallWindowDto window, RoomWallHoleDto hole, Products product)
    {
        if (door != null && product != null)
        {
            StartCoroutine(CreateDoorLoadingBox(door, product));
        }
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(window != null ? window.wallGUID : hole != null ? hole.wallGUID : null);
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        if (wall == null || begin == null || end == null)
        {
            return;
        }
        if (window != null)
        {
            Create2DRoomGObjScript.createOnWall(this, wall, begin, end, window.doorProductID, window.gUID, 1, window.FlipStatus, window.realSize, window.distanceFromStart);
        }
        if (hole != null)
        {
            Create2DRoomGObjScript.createOnWall(this, wall, begin, end, hole.doorProductID, hole.gUID, 2, hole.FlipStatus, hole.realSize, hole.distanceFromStart);
        }
    }

    /// <summary>
    /// A favourite group dropped into the plan (its loading box's place, groupPos in plan units):
    /// its products are placed as they were favourited around the group's centre, moved to
    /// groupPos, in the room there, each with its loading box (their details fetched first when
    /// the local store lacks them); its groups come back with new GUIDs around them, keeping the
    /// favourite's GUID (zuheGUID). The drop is recorded for undo (DragAddFavGroup). (is2D: set by
    /// the callers when the drop made a 3D box, the group's 3D nodes are made too.)
    /// </summary>
    public void CreateFavoritesGroup(FavoritesGroup favoritesGroup, Vector2 groupPos, bool is2D, string zuheGUID)
    {
        StartCoroutine(CreateFavoritesGroupWhenKnown(favoritesGroup, groupPos, is2D, zuheGUID));
    }

    IEnumerator CreateFavoritesGroupWhenKnown(FavoritesGroup favoritesGroup, Vector2 groupPos, bool with3D, string zuheGUID)
    {
        if (favoritesGroup == null || favoritesGroup.groupList.Count == 0 || favoritesGroup.groupProList.Count == 0 || ShareMethods.currentProgramData == null)
        {
            yield break;
        }
        string roomGUID = ShareMethods.GetLoactionInRoomInside(groupPos);
        if (roomGUID == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            yield break;
        }
        List<string> missing = favoritesGroup.groupProList.Select(p => p.productID)
            .Where(id => !DragEndCreateLoadingBox.CheckProDataIsCreate(CSencesController.Instance.fnGetProducts(id))).Distinct().ToList();
        if (missing.Count > 0)
        {
            bool answered = false;
            UnityToService.unityToService.GetProductDetailsService(missing, ZFTools.GetCustomerID(), (str, info) =>
            {
                GetProductDetailsResponseData response = Newtonsoft.Json.JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
                if (response != null && response.IsOperationSuccess && response.Result != null && response.Result.Products != null)
                {
                    PCDatabase.pcDatabase.insertProductByServiceResponseDatas(response.Result.Products, false);
                    foreach (ServiceResponseProductData product in response.Result.Products)
                    {
                        if (product.Models != null)
                        {
                            PCDatabase.pcDatabase.insertProductModelByModelsData(product.Models, product.ID);
                        }
                    }
                }
                answered = true;
            }, (str, info) => { answered = true; });
            while (!answered)
            {
                yield return null;
            }
        }
        HouseGroupProduct top = favoritesGroup.groupList.FirstOrDefault(g => g.Level == 1) ?? favoritesGroup.groupList[0];
        Vector2 origin;
        string[] c = string.IsNullOrEmpty(top.coordinate) ? new string[0] : top.coordinate.Split('_');
        if (c.Length >= 2)
        {
            origin = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(c[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(c[1]));
        }
        else
        {
            // no centre kept: the middle of the products' places
            origin = Vector2.zero;
            foreach (RoomProductDto dto in favoritesGroup.groupProList)
            {
                string[] p = dto.coordinate.Split('_');
                origin += new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(p[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(p[1]));
            }
            origin /= favoritesGroup.groupProList.Count;
        }
        Vector2 offset = groupPos - origin;
        Dictionary<string, string> newGUIDs = new Dictionary<string, string>();
        List<RoomProductDto> products = new List<RoomProductDto>();
        foreach (RoomProductDto dto in favoritesGroup.groupProList)
        {
            string[] p = dto.coordinate.Split('_');
            Vector2 at = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(p[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(p[1])) + offset;
            dto.RoomDtoGuid = roomGUID;
            RoomProductDto placed = GroupController.Instance.AddProductCopy(dto, at, dto.angle);
            newGUIDs[dto.gUID] = placed.gUID;
            products.Add(placed);
        }
        foreach (HouseGroupProduct group in favoritesGroup.groupList)
        {
            newGUIDs[group.GUID] = Guid.NewGuid().ToString();
        }
        List<HouseGroupProduct> groups = new List<HouseGroupProduct>();
        foreach (HouseGroupProduct group in favoritesGroup.groupList)
        {
            HouseGroupProduct copy = group.Clone();
            copy.GUID = newGUIDs[group.GUID];
            copy.ParentGUID = !string.IsNullOrEmpty(group.ParentGUID) && newGUIDs.ContainsKey(group.ParentGUID) ? newGUIDs[group.ParentGUID] : null;
            copy.Products = favoritesGroup.groupProList.Where(p => p.GroupGUID == group.GUID).Select(p => newGUIDs[p.gUID]).ToArray();
            copy.RoomDtoGUID = roomGUID;
            copy.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
            copy.FavoriteGroupGUID = group == top ? zuheGUID : null;
            copy.DeleteStatus = 0;
            copy.FlipStatus = string.IsNullOrEmpty(group.FlipStatus) ? "00" : group.FlipStatus;
            string[] gc = string.IsNullOrEmpty(group.coordinate) ? new string[0] : group.coordinate.Split('_');
            Vector2 gAt = gc.Length >= 2 ? new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(gc[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(gc[1])) + offset : groupPos;
            copy.coordinate = gAt.x + "_" + gAt.y;
            groups.Add(copy);
        }
        foreach (RoomProductDto placed in products)
        {
            HouseGroupProduct owner = groups.FirstOrDefault(g => g.Products.Contains(placed.gUID));
            placed.GroupGUID = owner != null ? owner.GUID : null;
        }
        ShareMethods.currentProgramData.groupProductList.AddRange(groups);
        GroupController.Instance.setGroupLevel2D();
        if (with3D)
        {
            foreach (HouseGroupProduct group in groups)
            {
                GroupController.Instance.addGroupParentNodeIn3D(group);
            }
        }
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DragAddFavGroup, groups, products);
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        CSencesController.Instance.fnDragProDontAdd(false);
    }
    /// <summary>
    /// The 2D object of a loaded product, after its 3D twin (CreateProductGobjSubFun_Create3D): it
    /// takes the place, angle and size of the product's 2D loading box, is named by the product's
    /// GUID and tagged Furniture (with a collider) so taps and the edit commands find it, shows the
    /// product's top image when it has one, is mirrored by its flip status and gets its size label.
    /// The caller removes the loading box. No box (the product was not waiting in 2D): null.
    /// </summary>
    public GameObject CreateProductGobjSubFun_Create2D(Products proDto, string waitingGUID, RoomProductDto roomProDto, string key, string flipStatus)
    {
        GameObject box2D;
        if (!_2DLoadingBoxDic.TryGetValue(key, out box2D) || box2D == null || roomProDto == null)
        {
            return null;
        }
        GameObject pro = new GameObject(roomProDto.gUID);
        pro.transform.parent = box2D.transform.parent;
        pro.transform.localPosition = box2D.transform.localPosition;
        pro.transform.localEulerAngles = box2D.transform.localEulerAngles;
        pro.transform.localScale = box2D.transform.localScale;
        pro.tag = "Furniture";
        pro.layer = box2D.layer;
        box2D.name = roomProDto.gUID + "_LoadingBox";
        // a floor pattern piece shows its own texture (its record's, as the replace shows it)
        bool isPinHua = ShareMethods.shareMethods.CheckRoomProductIsPinHua(roomProDto);
        Texture topImage = proDto != null ? ShareMethods.searchDownLoadTexture(isPinHua ? roomProDto.ProductDtoTextureURL : proDto.ButtonImageUrl) : null;
        if (topImage != null)
        {
            pro.AddComponent<UITexture>().mainTexture = topImage;
        }
        pro.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        if (isPinHua && topImage != null)
        {
            // at scale one, its texture and collider as large as the piece (plan units), as setPinHuaSize sizes them
            UITexture image = pro.GetComponent<UITexture>();
            image.width = (int)box2D.transform.localScale.x;
            image.height = (int)box2D.transform.localScale.y;
            pro.GetComponent<BoxCollider>().size = new Vector3(image.width, image.height, 1f);
            pro.transform.localScale = Vector3.one;
        }
        ChangeProduct.Instance.FurnitureMirrorImage(flipStatus, pro, false);
        DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, pro, DrawRoomScript.drawRoomScript.IsLengthShow);
        return pro;
    }
    /// <summary>
    /// Puts a finish product's texture on an object's material: from the texture cache when it is
    /// there, else downloaded (downloadTestureAsset2) and put on when it comes.
    /// </summary>
    public void ModificationWallPaperData(Products product, GameObject floor)
    {
        if (product == null || floor == null || floor.GetComponent<Renderer>() == null || string.IsNullOrEmpty(product.FloorTexturedownloadURL))
        {
            return;
        }
        Texture2D tex;
        if (ShareMethods.shareMethods.textureAssetDic.TryGetValue(product.FloorTexturedownloadURL, out tex) && tex != null)
        {
            floor.GetComponent<Renderer>().material.mainTexture = tex;
            return;
        }
        DownloadManage.downloadManage.downloadTestureAsset2(product.FloorTexturedownloadURL, product.FloorTextureResourceSize, null, 0, null, 0,
            (t, obj, pro, url) =>
            {
                if (t != null && obj != null && obj.GetComponent<Renderer>() != null)
                {
                    obj.GetComponent<Renderer>().material.mainTexture = t;
                }
            }, floor, product);
    }
    /// <summary>
    /// The border lines of a room show as its 3D floor does: not rendered (layer 15) while the
    /// floor is not (another room's single-room view), on the default layer otherwise.
    /// </summary>
    public void RefulshBoDaXianLayer(RoomDto room)
    {
        if (room == null || room.BoDaXianList == null)
        {
            return;
        }
        GameObject floor3D;
        ShareMethods.GetRoom3DFloorByRoomGUID(room.gUID, out floor3D);
        bool hidden = floor3D != null && floor3D.layer == 15;
        foreach (BoDaXianDto boDaXian in room.BoDaXianList)
        {
            foreach (GameObject obj in getBoDaXianGroupObjs(boDaXian, false))
            {
                if (hidden)
                {
                    Model3DLayer.setModel3DLayerToNotRender(obj, false);
                }
                else
                {
                    Model3DLayer.setModel3DDefaultLayer(obj, false, false);
                }
            }
        }
    }
    public void createGuiZaoNiZaoXingQiangOrDiaoDing(Products proDto, RoomProductDto roomProDto, GameObject product3D) { }

    /// <summary>Every live wall moulding (YaoXian) of the house.</summary>
    public List<YaoXianDto> allYaoXianDtoList
    {
        get
        {
            List<YaoXianDto> list = new List<YaoXianDto>();
            if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.WallList == null)
            {
                return list;
            }
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall != null && wall.DeleteStatus != 1 && wall.YaoXianList != null)
                {
                    list.AddRange(wall.YaoXianList.Where(y => y != null && y.DeleteStatus != 1));
                }
            }
            return list;
        }
    }

    /// <summary>The corner of a skirting band (BoDaXian) with this GUID, or null.</summary>
    public BoDaXianPointDto getBoDaXianPointDto(string pointGUID, BoDaXianDto boDaXian)
    {
        if (boDaXian == null || boDaXian.BoDaXianPoints == null)
        {
            return null;
        }
        return boDaXian.BoDaXianPoints.FirstOrDefault(p => p != null && p.GUID == pointGUID);
    }

    /// <summary>The live side of a skirting band with this GUID, or null.</summary>
    public BoDaXianWallDto getBoDaXianWallDto(string wallGUID, BoDaXianDto boDaXian)
    {
        if (boDaXian == null || boDaXian.BoDaXianWalls == null)
        {
            return null;
        }
        return boDaXian.BoDaXianWalls.FirstOrDefault(w => w != null && w.DeleteStatus != 1 && w.GUID == wallGUID);
    }

    /// <summary>A new wall moulding record on a wall face of a room, in a group, at a height above the floor.</summary>
    public YaoXianDto NewYaoXianDto(RoomDto room, RoomWallDto wall, Products product, string groupGUID, double marginFloor)
    {
        YaoXianDto dto = new YaoXianDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.RoomGUID = room != null ? room.gUID : null;
        dto.WallGUID = wall != null ? wall.gUID : null;
        dto.MyGroupGUID = groupGUID;
        dto.MarginFloor = marginFloor;
        dto.DeleteStatus = 0;
        if (room != null && wall != null)
        {
            dto.WallMeshName = wall.WallmeshBRoomGuid == room.gUID && wall.WallmeshARoomGuid != room.gUID ? "b" : "a";
        }
        if (product != null)
        {
            // The band is as high as the product's model is wide; its texture is the product's.
            ProductModels model = product.ModelList != null && product.ModelList.Count > 0 ? product.ModelList[0] : null;
            dto.Width = model != null && model.Weight > 0 ? model.Weight : defaultYaoXianWidth;
            dto.YaoXianTex = new MyTextureDto { GUID = Guid.NewGuid().ToString(), ParentGUID = dto.GUID, ProductID = product.ID, TexOffset = "0_0", TexSize = "2048_2048", ProductTexURL = product.FloorTexturedownloadURL };
        }
        return dto;
    }

    /// <summary>Height above the floor (mm) of a waist line dropped on a wall, and its band's height when its product gives none.</summary>
    public const double defaultYaoXianMarginFloor = 900;
    public const double defaultYaoXianWidth = 80;

    /// <summary>The border-line product dropped on a room, waiting for the way to draw it (automatic or by hand).</summary>
    [HideInInspector]
    public Products curBoDaXianProduct;

    /// <summary>
    /// Builds (or rebuilds) a waist line's 3D band: a box on its wall's face (A: left of the
    /// wall's begin→end, B: right; the face lies the wall's kept half thickness from its centre
    /// line), at its height above the floor, as high as its width, under the
    /// waist-line parent, named by its GUID, tag "yaoxian", carrying its record; with its texture.
    /// A deleted one loses its object.
    /// </summary>
    public void RefulshYaoXian(YaoXianDto yaoXian, bool isAll = false)
    {
        if (yaoXian == null)
        {
            return;
        }
        if (isAll && !string.IsNullOrEmpty(yaoXian.MyGroupGUID))
        {
            foreach (YaoXianDto item in allYaoXianDtoList.Where(y => y.MyGroupGUID == yaoXian.MyGroupGUID && y != yaoXian).ToList())
            {
                RefulshYaoXian(item, false);
            }
        }
        GameObject parent = GlobalObject.yaoXianParent;
        GameObject obj = parent != null ? ShareMethods.GetSubGameObjectOnAllChildrenBySubName(parent, yaoXian.GUID) : null;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(yaoXian.WallGUID);
        RoomPointDto b = null;
        RoomPointDto e = null;
        if (wall != null)
        {
            ShareMethods.GetWallBeginAndEndPoint(wall, out b, out e);
        }
        if (yaoXian.DeleteStatus == 1 || wall == null || wall.DeleteStatus == 1 || b == null || e == null)
        {
            if (obj != null)
            {
                Destroy(obj);
            }
            return;
        }
        if (obj == null)
        {
            obj = new GameObject(yaoXian.GUID);
            obj.tag = "yaoxian";
            if (parent != null)
            {
                obj.transform.SetParent(parent.transform, false);
            }
            obj.AddComponent<MeshFilter>();
            obj.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            obj.AddComponent<MeshCollider>();
            FurnitureInfo3D info = obj.AddComponent<FurnitureInfo3D>();
            info.myType = 0;
            info.furniture = obj;
            info.parentWall = ShareMethods.GetWall3DGObj(wall);
        }
        obj.GetComponent<FurnitureInfo3D>().yaoXianDto = yaoXian;
        Vector2 bv = b.MyV2();
        Vector2 ev = e.MyV2();
        Vector2 dir = (ev - bv).normalized;
        Vector2 left = new Vector2(-dir.y, dir.x);
        Vector2 normal = yaoXian.WallMeshName != null && yaoXian.WallMeshName.ToLower().Contains("b") ? left * -1f : left;
        float face = (float)wall.thickness;   // a wall's thickness is kept as its half thickness
        float depth = 10f;
        // its height as its panel shows it (the room's height times exceptNum and the design's Scale), its width in mm
        float y0 = (float)(yaoXian.MarginFloor / ShareMethods.currentProgramData.Scale) / ShareMethods.exceptNum;
        float y1 = y0 + (float)yaoXian.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        Vector2[] corners = { bv + normal * face, ev + normal * face, ev + normal * (face + depth), bv + normal * (face + depth) };
        if (!DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(corners.ToList()))
        {
            corners = corners.Reverse().ToArray();   // the triangles below face out when the corners run clockwise in (x, z) (side A's run anticlockwise)
        }
        List<Vector3> vertices = new List<Vector3>();
        foreach (Vector2 c in corners)
        {
            vertices.Add(new Vector3(c.x / ShareMethods.exceptNum, y0, c.y / ShareMethods.exceptNum));
        }
        foreach (Vector2 c in corners)
        {
            vertices.Add(new Vector3(c.x / ShareMethods.exceptNum, y1, c.y / ShareMethods.exceptNum));
        }
        int[] triangles = { 0, 1, 5, 0, 5, 4, 1, 2, 6, 1, 6, 5, 2, 3, 7, 2, 7, 6, 3, 0, 4, 3, 4, 7, 4, 5, 6, 4, 6, 7, 0, 3, 2, 0, 2, 1 };
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles;
        mesh.uv = vertices.Select(v => new Vector2(v.x + v.z, v.y)).ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        obj.GetComponent<MeshFilter>().mesh = mesh;
        obj.GetComponent<MeshCollider>().sharedMesh = mesh;
        if (yaoXian.YaoXianTex != null && !string.IsNullOrEmpty(yaoXian.YaoXianTex.ProductID))
        {
            ModificationWallPaperData(CSencesController.Instance.fnGetProducts(yaoXian.YaoXianTex.ProductID), obj);
        }
    }

    /// <summary>Rebuilds the waist lines of a wall (isAll: with their groups).</summary>
    public void RefulshYaoXian(RoomWallDto wall, bool isAll = false)
    {
        if (wall == null || wall.YaoXianList == null)
        {
            return;
        }
        foreach (YaoXianDto yaoXian in wall.YaoXianList.ToList())
        {
            RefulshYaoXian(yaoXian, isAll);
        }
    }

    /// <summary>Deletes a wall moulding: marked deleted and its 3D object (named by its GUID) removed.</summary>
    public void deleteYaoXian(YaoXianDto yaoXian, bool isDeleteGObj = true)
    {
        if (yaoXian == null)
        {
            return;
        }
        yaoXian.DeleteStatus = 1;
        if (!isDeleteGObj)
        {
            return;
        }
        GameObject obj = GlobalObject.yaoXianParent != null
            ? ShareMethods.GetSubGameObjectOnAllChildrenBySubName(GlobalObject.yaoXianParent, yaoXian.GUID)
            : null;
        if (obj != null)
        {
            Destroy(obj);
        }
    }

    /// <summary>Removes every loading box still waiting, in 2D and 3D.</summary>
    public void DeleteLoadingBox()
    {
        foreach (string key in _2DLoadingBoxDic.Keys.ToList())
        {
            _2DLoadingBoxDic.Destroy(key);
        }
        foreach (string key in _3DLoadingBoxDic.Keys.ToList())
        {
            _3DLoadingBoxDic.Destroy(key);
        }
        waitingLoadDic.Clear();
        loadingBoxs.Clear();
        _doorDtoDic.Clear();
    }

    // Steps whose work the sources do not show: least bodies.
    /// <summary>
    /// The loading box of a placed product, made as CreateDoorLoadingBox makes a door's: a 2D box
    /// (CHouse2D.ga2DBox) under the plan, named by the product's GUID, at its coordinate
    /// ("x_y" in plan units), sized by its realSize (length_width_height) and turned by its angle;
    /// the 3D box from it (CHouse2D.fnStartLoadBoxIn3D); both registered by GUID, then the models
    /// are downloaded and downloadAssetEnd makes the product. A product that already has its box
    /// or object gets no second one. (isCheck: the callers' check flag; nothing here depends on it.)
    /// </summary>
    public void CreateProLoadingBoxIn2D(RoomProductDto roomProDto, Products proDto, bool isCheck = true)
    {
        if (roomProDto == null || proDto == null || roomProDto.IsNullOrDeleted())
        {
            return;
        }
        string guid = roomProDto.gUID;
        if (string.IsNullOrEmpty(guid) || _2DLoadingBoxDic.ContainsKey(guid) || ShareMethods.GetProductGObj(guid) != null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateProLoadingBoxIn2D " + guid, false);
        Vector2 pos2D;
        int length, width, height;
        PlaceAndSize(roomProDto, out pos2D, out length, out width, out height);

        GameObject box2D = CHouse2D.cHouse2D.ga2DBox != null
            ? NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox)
            : new GameObject();
        if (box2D.transform.parent == null && DrawRoomScript.drawRoomScript.houseParent != null)
        {
            box2D.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        }
        if (box2D.transform.childCount > 0)
        {
            Model3DLayer.set2DGObjLayer(box2D.transform.GetChild(0).gameObject);
        }
        box2D.name = guid;
        box2D.transform.localEulerAngles = new Vector3(0f, 0f, (float)roomProDto.angle);
        box2D.transform.localScale = new Vector3(length > 0 ? length / ShareMethods.furnitureScale : 100f, width > 0 ? width / ShareMethods.furnitureScale : 100f, 5f);
        box2D.transform.localPosition = new Vector3(pos2D.x, pos2D.y, ShareMethods.default2DZNum);
        box2D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);

        GameObject box3D;
        if (_3DLoadingBoxDic.TryGetValue(guid, out box3D) && box3D != null)
        {
            // made in 3D first (CreateProLoadingBoxIn3D): the 2D box joins it, and when its download
            // has ended already (the model not loaded), it is the placeholder that end makes
            _2DLoadingBoxDic[guid] = box2D;
            if (!waitingLoadDic.ContainsKey(guid))
            {
                downloadAssetEnd(proDto, roomProDto, true, guid);
            }
            return;
        }
        CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, pos2D, box2D, out box3D, guid, (float)roomProDto.marginFloor, length, width, height);
        box3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);

        _2DLoadingBoxDic[guid] = box2D;
        _3DLoadingBoxDic[guid] = box3D;
        waitingLoadDic[guid] = roomProDto.productID;
        loadingBoxs[guid] = "product";
        // As for doors, the download starts once every entry exists, so its end finds them.
        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, roomProDto, guid);
    }
    /// <summary>A placed product's plan point (coordinate "x_y") and real size (length_width_height), 0 where a part is missing.</summary>
    static void PlaceAndSize(RoomProductDto roomProDto, out Vector2 pos2D, out int length, out int width, out int height)
    {
        string[] pos = string.IsNullOrEmpty(roomProDto.coordinate) ? new string[0] : roomProDto.coordinate.Split('_');
        pos2D = new Vector2(pos.Length > 0 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(pos[0]) : 0f,
            pos.Length > 1 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(pos[1]) : 0f);
        string[] size = string.IsNullOrEmpty(roomProDto.realSize) ? new string[0] : roomProDto.realSize.Split('_');
        length = size.Length > 0 ? (int)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]) : 0;
        width = size.Length > 1 ? (int)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]) : 0;
        height = size.Length > 2 ? (int)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]) : 0;
    }
    /// <summary>
    /// The loading box of a product placed while the scene is in 3D (an AI sample room dropped in
    /// 3D): a box of its real size (length_width_height) under the 3D furniture
    /// (CHouse2D.fnStartLoadBoxIn3D) at its coordinate and height, turned by its angle, named as
    /// its 3D object ("&lt;GUID&gt;_3D", tag Furniture, with its FurnitureInfo3D), so it stands for
    /// the product and can be tapped when its model cannot be loaded; registered by GUID, then the
    /// models are downloaded and downloadAssetEnd makes the product. The 2D box is added when the
    /// plan is drawn (CreateProLoadingBoxIn2D joins this one). A product that already has its box
    /// or 3D object gets no second one.
    /// </summary>
    public void CreateProLoadingBoxIn3D(RoomProductDto roomProDto, Products proDto)
    {
        if (roomProDto == null || proDto == null || roomProDto.IsNullOrDeleted())
        {
            return;
        }
        string guid = roomProDto.gUID;
        if (string.IsNullOrEmpty(guid) || _3DLoadingBoxDic.ContainsKey(guid) || ShareMethods.GetProduct3DGObj(guid) != null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateProLoadingBoxIn3D " + guid, false);
        Vector2 pos2D;
        int length, width, height;
        PlaceAndSize(roomProDto, out pos2D, out length, out width, out height);

        GameObject box3D;
        CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, pos2D, null, out box3D, guid + "_3D", (float)roomProDto.marginFloor, length, width, height);
        box3D.transform.localEulerAngles = new Vector3(0f, -(float)roomProDto.angle, 0f);
        box3D.tag = "Furniture";
        // the model's place (child 0), where a loaded model goes, read as the product's by the 3D steps
        new GameObject(guid + "_model").transform.SetParent(box3D.transform, false);
        // its size is its contents' (a loaded model's is its original size), so size changes scale it as a product
        Vector3 size = box3D.transform.localScale;
        box3D.transform.localScale = Vector3.one;
        BoxCollider collider = box3D.AddComponent<BoxCollider>();
        collider.size = size;
        collider.center = new Vector3(0f, size.y / 2f, 0f);
        FurnitureInfo3D info = box3D.AddComponent<FurnitureInfo3D>();
        info.myType = 0;
        info.myProGUID = guid;
        info.myProSort = proDto.proSort;
        info.furniture = box3D;
        info.dtoParms = proDto;
        if (!string.IsNullOrEmpty(roomProDto.wallGUID))
        {
            info.parentWall = ShareMethods.GetWall3DGObjByWallGUID(roomProDto.wallGUID);
        }
        CHouse3D.FurnitureInfoList.Add(info);
        DrawRoomScript.CreateModelXNT(box3D.transform.GetChild(0), info, size);

        _3DLoadingBoxDic[guid] = box3D;
        waitingLoadDic[guid] = roomProDto.productID;
        loadingBoxs[guid] = "product";
        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, roomProDto, guid);
    }

    /// <summary>
    /// A door's or window's object in the 3D house (the room's walls stand already): as the 3D
    /// build makes it, "&lt;GUID&gt;_3D" on its wall's 3D object, tagged Furniture, with its
    /// FurnitureInfo3D (type 1 door, 2 window, the product) and a box collider, placed in the wall
    /// (Set3DDoorWinHoleTransform); one it has already is placed again.
    /// </summary>
    public void CreateDoorWinBoxIn3D(RoomWallDoorDto door, RoomWallWindowDto window, Products product)
    {
        if (door != null)
        {
            GameObject obj = DoorWinHoleObjIn3D(door.wallGUID, door.gUID, 1, product);
            if (obj != null)
            {
                RoomPointDto start;
                RoomPointDto end;
                ShareMethods.GetWallBeginAndEndPoint(ShareMethods.GetWallDataByGUID(door.wallGUID), out start, out end);
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, door, 1, start, end, product);
            }
        }
        if (window != null)
        {
            GameObject obj = DoorWinHoleObjIn3D(window.wallGUID, window.gUID, 2, product);
            if (obj != null)
            {
                RoomPointDto start;
                RoomPointDto end;
                ShareMethods.GetWallBeginAndEndPoint(ShareMethods.GetWallDataByGUID(window.wallGUID), out start, out end);
                Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, window, 2, start, end, product);
            }
        }
    }

    /// <summary>An opening's object in the 3D house, as a door's (CreateDoorWinBoxIn3D), of type 3.</summary>
    public void CreateHoleLoadingBoxIn3D(RoomWallHoleDto hole, Products product)
    {
        if (hole == null)
        {
            return;
        }
        GameObject obj = DoorWinHoleObjIn3D(hole.wallGUID, hole.gUID, 3, product);
        if (obj != null)
        {
            RoomPointDto start;
            RoomPointDto end;
            ShareMethods.GetWallBeginAndEndPoint(ShareMethods.GetWallDataByGUID(hole.wallGUID), out start, out end);
            Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, hole, 3, start, end, product);
        }
    }

    /// <summary>The 3D object of a door (1), window (2) or opening (3) on its wall's 3D object, made when it has none.</summary>
    internal GameObject DoorWinHoleObjIn3D(string wallGUID, string guid, int type, Products product)
    {
        GameObject wall3D = ShareMethods.GetWall3DGObjByWallGUID(wallGUID);
        if (wall3D == null || string.IsNullOrEmpty(guid))
        {
            return null;
        }
        GameObject obj = ShareMethods.GetWinAndDoor3DGObj(guid, wall3D);
        if (obj == null)
        {
            obj = new GameObject(guid + "_3D");
            obj.transform.SetParent(wall3D.transform, false);
            obj.AddComponent<BoxCollider>();
        }
        obj.tag = "Furniture";
        FurnitureInfo3D info = obj.GetComponent<FurnitureInfo3D>();
        if (info == null)
        {
            info = obj.AddComponent<FurnitureInfo3D>();
            CHouse3D.FurnitureInfoList.Add(info);
        }
        info.myType = type;
        info.myProGUID = guid;
        info.furniture = obj;
        info.parentWall = wall3D;
        info.dtoParms = product;
        if (product != null)
        {
            info.myProSort = product.proSort;
        }
        if (obj.transform.childCount == 0)
        {
            // the model's place (child 0) with its picking part, as a product's placeholder has
            GameObject model = new GameObject(guid + "_model");
            model.transform.SetParent(obj.transform, false);
            DrawRoomScript.CreateModelXNT(model.transform, info, Vector3.one);
        }
        return obj;
    }
    /// <summary>
    /// A column's skirting and crown lines, (re)made round the column's 3D object where it stands
    /// now (CHouse3D_DragObject.CreateTiJiaoXianAndDingXianGObjToZhuZi, named
    /// "&lt;column&gt;_TiJiaoXian|DingXian"); a line the column no longer has loses its band.
    /// Other products have none.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianByRoomProDto(RoomProductDto roomProDto, GameObject product3D)
    {
        if (roomProDto == null)
        {
            return;
        }
        int id;
        foreach (bool isDingXian in new[] { false, true })
        {
            string lineID = isDingXian ? roomProDto.zhuZiDingXianID : roomProDto.zhuZiTiJiaoXianID;
            string name = roomProDto.gUID + (isDingXian ? "_DingXian" : "_TiJiaoXian");
            if (product3D != null && roomProDto.DeleteStatus != 1 && int.TryParse(lineID, out id) && id > 0)
            {
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(roomProDto, name, product3D, CSencesController.Instance.fnGetProducts(lineID),
                    isDingXian ? roomProDto.zhuZiDingXianHeight : roomProDto.zhuZiTiJiaoXianHeight);
            }
            else
            {
                GameObject band = ShareMethods.GetSubGameObjectBySubName(isDingXian ? GlobalObject.dingxianParent : GlobalObject.tijiaoxianParent, name);
                if (band != null)
                {
                    Destroy(band);
                }
            }
        }
    }

    /// <summary>A deleted product's column lines: the skirting and crown bands named by its GUID are removed.</summary>
    public void DeleteTiJiaoXianAndDingXianByRoomProDto(RoomProductDto roomProDto)
    {
        if (roomProDto == null)
        {
            return;
        }
        foreach (GameObject parent in new[] { GlobalObject.tijiaoxianParent, GlobalObject.dingxianParent })
        {
            if (parent == null)
            {
                continue;
            }
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                GameObject child = parent.transform.GetChild(i).gameObject;
                if (child.name.ToLower().Contains(roomProDto.gUID.ToLower()))
                {
                    Destroy(child);
                }
            }
        }
    }

    /// <summary>
    /// A column's waist lines (zhuZiYaoXianList) round its 3D object: each live one a band of its
    /// width at its height above the column's foot (mm), under the waist-line parent, named by its
    /// GUID, tag "yaoxian", carrying its record with the column as its wall (the panels read the
    /// column's GUID from it), with its texture; a deleted one loses its band.
    /// </summary>
    public void CreateYaoXianGObjToZhuZi(RoomProductDto roomProDto)
    {
        if (roomProDto == null || roomProDto.zhuZiYaoXianList == null)
        {
            return;
        }
        GameObject column = ShareMethods.GetProduct3DGObj(roomProDto.gUID);
        GameObject parent = GlobalObject.yaoXianParent;
        foreach (YaoXianDto yaoXian in roomProDto.zhuZiYaoXianList)
        {
            if (yaoXian == null)
            {
                continue;
            }
            GameObject band = ShareMethods.GetSubGameObjectBySubName(parent, yaoXian.GUID);
            if (yaoXian.DeleteStatus == 1 || roomProDto.DeleteStatus == 1 || column == null)
            {
                if (band != null)
                {
                    Destroy(band);
                }
                continue;
            }
            if (band == null)
            {
                band = LineBandObject(yaoXian.GUID, "yaoxian", parent);
                FurnitureInfo3D info = band.AddComponent<FurnitureInfo3D>();
                info.myType = 0;
                info.furniture = band;
            }
            band.GetComponent<FurnitureInfo3D>().yaoXianDto = yaoXian;
            band.GetComponent<FurnitureInfo3D>().parentWall = column;
            float y0 = (float)yaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            float y1 = (float)(yaoXian.MarginFloor + yaoXian.Width) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            SetColumnBand(band, roomProDto, column, y0, y1);
            if (yaoXian.YaoXianTex != null && !string.IsNullOrEmpty(yaoXian.YaoXianTex.ProductID))
            {
                ModificationWallPaperData(CSencesController.Instance.fnGetProducts(yaoXian.YaoXianTex.ProductID), band);
            }
        }
    }

    /// <summary>
    /// A column's waist lines removed: the one given (marked deleted, with its band), else with
    /// isDeleteAll the bands of all of them (a deleted column keeps its records).
    /// </summary>
    public void DeleteYaoxianByRoomProDto(RoomProductDto roomProDto, bool isDeleteAll, YaoXianDto yaoXian = null, bool isRecord = true)
    {
        if (roomProDto == null || roomProDto.zhuZiYaoXianList == null)
        {
            return;
        }
        foreach (YaoXianDto item in roomProDto.zhuZiYaoXianList)
        {
            if (item == null || (yaoXian != null ? item != yaoXian : !isDeleteAll))
            {
                continue;
            }
            if (yaoXian != null)
            {
                item.DeleteStatus = 1;
            }
            GameObject band = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item.GUID);
            if (band != null)
            {
                Destroy(band);
            }
        }
    }

    /// <summary>A deleted column takes the products standing on it (onZhuZiGUID) with it.</summary>
    public void DeleteZhuZiWithProDto(RoomProductDto roomProDto, bool isInsertUndoAndRedo, bool is3D)
    {
        if (roomProDto == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        foreach (RoomProductDto onColumn in ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p != null && p.DeleteStatus != 1 && p != roomProDto && p.onZhuZiGUID == roomProDto.gUID).ToList())
        {
            GameObject obj = is3D ? ShareMethods.GetProduct3DGObj(onColumn.gUID) : ShareMethods.GetProductGObj(onColumn.gUID);
            if (obj != null)
            {
                ChangeProduct.Instance.DeleteFurniture(obj, isInsertUndoAndRedo, is3D);
            }
        }
    }

    /// <summary>A skirting or crown product's texture put on a line's band (a replaced line).</summary>
    public IEnumerator DownloadTiJiaoXianAndDingXianTex(Products proDto, GameObject lineParent)
    {
        ModificationWallPaperData(proDto, lineParent);
        yield break;
    }

    /// <summary>
    /// A skirting or crown line's own height (cm), for a line whose record sets none: as a waist
    /// line's band, its product model's width (mm), else the default band height.
    /// </summary>
    public static int LineProductHeight(Products product)
    {
        ProductModels model = product != null && product.ModelList != null && product.ModelList.Count > 0 ? product.ModelList[0] : null;
        return (int)((model != null && model.Weight > 0 ? model.Weight : defaultYaoXianWidth) / 10);
    }

    /// <summary>A line's band object: named, tagged, under its parent, with a renderer and a mesh collider.</summary>
    public static GameObject LineBandObject(string name, string tag, GameObject parent)
    {
        GameObject band = new GameObject(name);
        band.tag = tag;
        if (parent != null)
        {
            band.transform.SetParent(parent.transform, false);
        }
        band.AddComponent<MeshFilter>();
        band.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        band.AddComponent<MeshCollider>();
        return band;
    }

    /// <summary>A band's mesh: the block over the four corners (x, z) from height y0 to y1, in the band's own space.</summary>
    public static void SetLineBandMesh(GameObject band, Vector2[] corners, float y0, float y1)
    {
        if (!DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(corners.ToList()))
        {
            corners = corners.Reverse().ToArray();   // the triangles below face out when the corners run clockwise in (x, z)
        }
        List<Vector3> vertices = new List<Vector3>();
        foreach (Vector2 c in corners)
        {
            vertices.Add(new Vector3(c.x, y0, c.y));
        }
        foreach (Vector2 c in corners)
        {
            vertices.Add(new Vector3(c.x, y1, c.y));
        }
        int[] triangles = { 0, 1, 5, 0, 5, 4, 1, 2, 6, 1, 6, 5, 2, 3, 7, 2, 7, 6, 3, 0, 4, 3, 4, 7, 4, 5, 6, 4, 6, 7, 0, 3, 2, 0, 2, 1 };
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles;
        mesh.uv = vertices.Select(v => new Vector2(v.x + v.z, v.y)).ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        band.GetComponent<MeshFilter>().mesh = mesh;
        band.GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    /// <summary>
    /// A band round a column: at the column object's place and turn, a little (10 mm) outside its
    /// footprint (its real size, mm), from y0 to y1 above its foot.
    /// </summary>
    public static void SetColumnBand(GameObject band, RoomProductDto column, GameObject column3D, float y0, float y1)
    {
        string[] size = (column.realSize ?? "").Split('_');
        float mmTo3D = 1f / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        float halfL = (size.Length > 0 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]) : 0f) * mmTo3D / 2f + 10f * mmTo3D;
        float halfW = (size.Length > 1 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]) : 0f) * mmTo3D / 2f + 10f * mmTo3D;
        band.transform.position = column3D.transform.position;
        band.transform.rotation = Quaternion.Euler(0f, column3D.transform.eulerAngles.y, 0f);
        SetLineBandMesh(band, new[] { new Vector2(-halfL, -halfW), new Vector2(halfL, -halfW), new Vector2(halfL, halfW), new Vector2(-halfL, halfW) }, y0, y1);
    }
    /// <summary>
    /// The hole of a door, window or opening model in its wall (after it was replaced): the wall
    /// its record stands on (and the wall behind it) is re-cut around its openings
    /// (CHouse3D.CreateWinAndDoorWallMesh), the record's size being the hole's.
    /// </summary>
    public void MakeWallHoleMesh(GameObject product3D)
    {
        FurnitureInfo3D info = product3D != null ? product3D.GetComponentInChildren<FurnitureInfo3D>() : null;
        if (info == null || info.myType <= 0)
        {
            return;
        }
        RoomWallDoorDto door = info.GetMyDoorDto(false);
        RoomWallWindowDto window = info.GetMyWinDto(false);
        RoomWallHoleDto hole = info.GetMyHoleDto(false);
        string wallGUID = door != null ? door.wallGUID : window != null ? window.wallGUID : hole != null ? hole.wallGUID : null;
        string backWallGUID = door != null ? door.backWallGUID : window != null ? window.backWallGUID : hole != null ? hole.backWallGUID : null;
        foreach (string guid in new[] { wallGUID, backWallGUID })
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
            if (wall != null)
            {
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
            }
        }
    }
    /// <summary>The products standing on a column (onZhuZiGUID) with their 3D objects.</summary>
    static IEnumerable<KeyValuePair<RoomProductDto, GameObject>> ProductsOnColumn(RoomProductDto column)
    {
        if (column == null || ShareMethods.currentProgramData == null)
        {
            yield break;
        }
        foreach (RoomProductDto p in ShareMethods.currentProgramData.RoomProductDtoList.ToList())
        {
            GameObject obj = p != null && p != column && p.DeleteStatus != 1 && p.onZhuZiGUID == column.gUID ? ShareMethods.GetProduct3DGObj(p.gUID) : null;
            if (obj != null)
            {
                yield return new KeyValuePair<RoomProductDto, GameObject>(p, obj);
            }
        }
    }

    /// <summary>A product's place in the plan from its 3D object ("x_z" × exceptNum), with its 2D object.</summary>
    static void KeepProductPlace(RoomProductDto product, GameObject product3D)
    {
        Vector3 local = product3D.transform.localPosition;
        product.coordinate = (local.x * ShareMethods.exceptNum).ToString() + "_" + (local.z * ShareMethods.exceptNum).ToString();
        GameObject product2D = ShareMethods.GetProductGObj(product.gUID);
        if (product2D != null)
        {
            product2D.transform.localPosition = new Vector3(local.x * ShareMethods.exceptNum, local.z * ShareMethods.exceptNum, product2D.transform.localPosition.z);
        }
    }

    /// <summary>A moved column carries the products standing on it by the same move (world units).</summary>
    public void MoveProDtoObjOnZhuZi(RoomProductDto roomProDto, GameObject product3D, Vector3 move)
    {
        foreach (KeyValuePair<RoomProductDto, GameObject> on in ProductsOnColumn(roomProDto))
        {
            on.Value.transform.position += move;
            KeepProductPlace(on.Key, on.Value);
        }
    }

    /// <summary>A turned column turns the products standing on it round its centre by the same angle (degrees, about the vertical).</summary>
    public void MoveProDtoObjWithRotateZhuZi(RoomProductDto roomProDto, GameObject product3D, float deltaRotate)
    {
        if (product3D == null)
        {
            return;
        }
        Quaternion turn = Quaternion.Euler(0f, deltaRotate, 0f);
        Vector3 centre = product3D.transform.position;
        foreach (KeyValuePair<RoomProductDto, GameObject> on in ProductsOnColumn(roomProDto))
        {
            on.Value.transform.position = centre + turn * (on.Value.transform.position - centre);
            on.Value.transform.eulerAngles = on.Value.transform.eulerAngles + new Vector3(0f, deltaRotate, 0f);
            on.Key.angle -= deltaRotate;   // the plan's angle turns the other way (3D yaw = -angle)
            KeepProductPlace(on.Key, on.Value);
        }
    }

    /// <summary>
    /// Before a column is scaled: each product standing on it (parts), its place in the column's
    /// own space (scales) and the column (owners), so that after the scale it keeps its place on
    /// the column's face.
    /// </summary>
    public void MoveProDtoObjWithScaleZhuZi(RoomProductDto roomProDto, GameObject product3D, ref List<Vector3> scales, ref List<GameObject> parts, ref List<GameObject> owners)
    {
        if (product3D == null)
        {
            return;
        }
        scales = scales ?? new List<Vector3>();
        parts = parts ?? new List<GameObject>();
        owners = owners ?? new List<GameObject>();
        foreach (KeyValuePair<RoomProductDto, GameObject> on in ProductsOnColumn(roomProDto))
        {
            scales.Add(product3D.transform.InverseTransformPoint(on.Value.transform.position));
            parts.Add(on.Value);
            owners.Add(product3D);
        }
    }

    /// <summary>After a column was scaled: the products kept before go back to their places in its (new) space.</summary>
    public void MoveProDtoObjWithScaleZhuZi(List<Vector3> scales, List<GameObject> parts, List<GameObject> owners)
    {
        if (scales == null || parts == null || owners == null)
        {
            return;
        }
        for (int i = 0; i < parts.Count && i < scales.Count && i < owners.Count; i++)
        {
            if (parts[i] == null || owners[i] == null)
            {
                continue;
            }
            parts[i].transform.position = owners[i].transform.TransformPoint(scales[i]);
            FurnitureInfo3D info = parts[i].GetComponent<FurnitureInfo3D>();
            RoomProductDto product = info != null ? ShareMethods.GetProductDataByGUID(info.myProGUID) : null;
            if (product != null)
            {
                KeepProductPlace(product, parts[i]);
            }
        }
    }
    /// <summary>
    /// The plan's symbol of a door, window or opening (its 2D box, named by its GUID): a flat
    /// "TopImage" part as long as the model (length in mm over ShareMethods.furnitureScale) and as
    /// deep as the wall (twice its half thickness), and the box's collider of that size, so that
    /// the box itself can keep scale 1. The maker's symbol pictures are not in the sources: the
    /// part is a blank placeholder.
    /// </summary>
    public void Set2DPlanDoorWindowHoleTopImage_New(ref GameObject gObj, int categoryID, int length, int width, double thickness)
    {
        if (gObj == null)
        {
            return;
        }
        float x = length / ShareMethods.furnitureScale;
        float y = (float)thickness * 2f;
        Transform top = gObj.transform.Find("TopImage");
        if (top == null)
        {
            top = new GameObject("TopImage", typeof(MeshFilter), typeof(MeshRenderer)).transform;
            top.SetParent(gObj.transform, false);
            Model3DLayer.set2DGObjLayer(top.gameObject);
        }
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { new Vector3(-x / 2f, -y / 2f, 0f), new Vector3(x / 2f, -y / 2f, 0f), new Vector3(-x / 2f, y / 2f, 0f), new Vector3(x / 2f, y / 2f, 0f) };
        mesh.triangles = new[] { 0, 2, 1, 1, 2, 3 };
        mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        top.GetComponent<MeshFilter>().mesh = mesh;
        BoxCollider box = gObj.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = gObj.AddComponent<BoxCollider>();
        }
        box.size = new Vector3(x, y, 1f);
    }
    public void changeWallDoorWinHoleBorderWallTex(RoomWallDto wall, Texture2D tex, float fangDa, bool isRefreshUV, Products proDto) { }
    /// <summary>
    /// The 2D object of a door (type 0), window (1) or opening (2) on a wall: the plan's 2D box
    /// named by its GUID, tagged and with its FurnitureInfo3D so a tap finds it, at localPosition
    /// in the plan, turned along the wall, as long as its real size and as deep as the wall, with a
    /// collider.
    /// </summary>
    public void createDoorWin2DGObj(RoomWallDto wall, Products product, string guid, int type, string flipStatus, string[] realSize, Vector3 position, Vector3 localPosition, Dictionary<string, RoomPointDto> points)
    {
        if (wall == null || string.IsNullOrEmpty(guid) || DrawRoomScript.drawRoomScript.houseParent == null)
        {
            return;
        }
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        if (begin == null || end == null)
        {
            return;
        }
        GameObject old = ShareMethods.GetProductGObj(guid);
        if (old != null)
        {
            Destroy(old);
        }
        GameObject obj = CHouse2D.cHouse2D.ga2DBox != null
            ? NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox)
            : new GameObject();
        obj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        obj.name = guid;
        SetOpening2DInfo(obj, wall, guid, type + 1);
        float length = realSize != null && realSize.Length > 0 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[0]) : 0f;
        if (length <= 0f && product != null && product.ModelList != null && product.ModelList.Count > 0)
        {
            length = (float)product.ModelList[0].Length;
        }
        float angle = Mathf.Atan2((float)(end.y - begin.y), (float)(end.x - begin.x)) * Mathf.Rad2Deg;
        obj.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        obj.transform.localScale = new Vector3((length > 0f ? length : 1000f) / ShareMethods.furnitureScale, Mathf.Max(1f, (float)wall.thickness), 5f);
        obj.transform.localPosition = localPosition;
        if (obj.GetComponent<BoxCollider>() == null)
        {
            obj.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        }
    }
    /// <summary>
    /// A door's (myType 1), window's (2) or opening's (3) 2D object as the plan picks it: tagged
    /// Door, Window or Hole, with its FurnitureInfo3D (its record's GUID, its wall's 2D object),
    /// which a tap on it reads (DrawLineTo2D.OnDragMoveBegin_doorWin).
    /// </summary>
    void SetOpening2DInfo(GameObject obj, RoomWallDto wall, string guid, int myType)
    {
        obj.tag = myType == 1 ? "Door" : myType == 2 ? "Window" : "Hole";
        FurnitureInfo3D info = obj.GetComponent<FurnitureInfo3D>();
        if (info == null)
        {
            info = obj.AddComponent<FurnitureInfo3D>();
        }
        info.myType = myType;
        info.myProGUID = guid;
        info.parentWall = ShareMethods.GetWallGObj(wall);
    }

    /// <summary>Border width (mm) when the border product gives none.</summary>
    public const float defaultBoDaXianWidth = 100;

    /// <summary>
    /// An automatic border line ("width_distance from the walls" in mm, ClickCreateBoDaXianPanel) round
    /// the clicked room with the dropped border product: its corners are the room's floor outline
    /// moved in by half the wall and the distance, its lines join them in turn, its band is as
    /// wide as the product (else the width given), its inner zone keeps the room's floor; it joins
    /// the room's border lines and is built (RefulshBoDaXian).
    /// </summary>
    public void autoCreateBoDaXianData(string cValue)
    {
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        string[] parts = (cValue ?? "").Split('_');
        float width;
        float distance;
        if (room == null || parts.Length < 2 || !float.TryParse(parts[0], out width) || !float.TryParse(parts[1], out distance))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的地面进行替换.", 0);
            return;
        }
        List<Vector2> outline = DrawHouseImage.current.getRoomFloorPointV2s(room);
        if (outline.Count > 1 && outline[0] == outline[outline.Count - 1])
        {
            outline.RemoveAt(outline.Count - 1);
        }
        if (outline.Count < 3)
        {
            return;
        }
        double halfWall = 0;
        List<RoomWallDto> walls = ShareMethods.shareMethods.getCurrentRoomAllWallData(room);
        if (walls.Count > 0)
        {
            halfWall = walls.Average(w => w.thickness);   // kept as the half thickness
        }
        // the distance and the width (the product's, else the panel's) are mm: plan units are mm / the design's Scale (as setWallSize)
        float scale = (float)ShareMethods.currentProgramData.Scale;
        List<Vector2> corners = InsetPolygon(outline, (float)halfWall + distance / scale);
        BoDaXianDto boDaXian = NewBoDaXianDto(room, width);
        boDaXian.Width /= scale;
        foreach (Vector2 c in corners)
        {
            boDaXian.BoDaXianPoints.Add(new BoDaXianPointDto { GUID = Guid.NewGuid().ToString(), X = c.x, Y = c.y });
        }
        AddClosedBoDaXian(room, boDaXian);
    }

    /// <summary>
    /// A new border line of the room with the dropped border product (curBoDaXianProduct): as wide
    /// as the product (else the width given, else defaultBoDaXianWidth), its inner zone keeping
    /// the room's floor; no corners yet.
    /// </summary>
    public BoDaXianDto NewBoDaXianDto(RoomDto room, float width)
    {
        Products product = curBoDaXianProduct;
        BoDaXianDto boDaXian = new BoDaXianDto();
        boDaXian.GUID = Guid.NewGuid().ToString();
        boDaXian.RoomGUID = room.gUID;
        ProductModels model = product != null && product.ModelList != null && product.ModelList.Count > 0 ? product.ModelList[0] : null;
        boDaXian.Width = model != null && model.Weight > 0 ? (float)model.Weight : (width > 0 ? width : defaultBoDaXianWidth);
        if (product != null)
        {
            boDaXian.BoDaXianTex = new MyTextureDto { GUID = Guid.NewGuid().ToString(), ParentGUID = boDaXian.GUID, ProductID = product.ID, TexOffset = "0_0", TexSize = "2048_2048", ProductTexURL = product.FloorTexturedownloadURL };
        }
        if (room.FloorTex != null)
        {
            boDaXian.FloorTex = room.FloorTex.Clone();
            boDaXian.FloorTex.GUID = Guid.NewGuid().ToString();
            boDaXian.FloorTex.ParentGUID = boDaXian.GUID;
        }
        return boDaXian;
    }

    /// <summary>
    /// A border line whose corners are all placed: its lines join them in turn (the last back to
    /// the first), it joins the room's border lines (an undo step in 3D) and is built.
    /// </summary>
    public void AddClosedBoDaXian(RoomDto room, BoDaXianDto boDaXian)
    {
        boDaXian.BoDaXianWalls.Clear();
        for (int i = 0; i < boDaXian.BoDaXianPoints.Count; i++)
        {
            boDaXian.BoDaXianWalls.Add(new BoDaXianWallDto
            {
                GUID = Guid.NewGuid().ToString(),
                BeginPointGUID = boDaXian.BoDaXianPoints[i].GUID,
                EndPointGUID = boDaXian.BoDaXianPoints[(i + 1) % boDaXian.BoDaXianPoints.Count].GUID,
            });
        }
        room.BoDaXianList.Add(boDaXian);
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        if (ShareMethods.is3D)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeBoDaXian, null, boDaXian, "", null, "");
        }
        RefulshBoDaXian(boDaXian, false);
    }

    /// <summary>A closed outline moved inwards by d (each side along its inner normal, corners where the moved sides meet).</summary>
    static List<Vector2> InsetPolygon(List<Vector2> pts, float d)
    {
        float area = 0;
        for (int i = 0; i < pts.Count; i++)
        {
            Vector2 a = pts[i];
            Vector2 b = pts[(i + 1) % pts.Count];
            area += a.x * b.y - b.x * a.y;
        }
        float inward = area > 0 ? 1 : -1;
        List<Vector2> result = new List<Vector2>();
        for (int i = 0; i < pts.Count; i++)
        {
            Vector2 prev = pts[(i + pts.Count - 1) % pts.Count];
            Vector2 cur = pts[i];
            Vector2 next = pts[(i + 1) % pts.Count];
            Vector2 d1 = (cur - prev).normalized;
            Vector2 d2 = (next - cur).normalized;
            Vector2 n1 = new Vector2(-d1.y, d1.x) * inward;
            Vector2 n2 = new Vector2(-d2.y, d2.x) * inward;
            Vector2 p1 = prev + n1 * d;
            Vector2 p2 = cur + n2 * d;
            float cross = d1.x * d2.y - d1.y * d2.x;
            if (Mathf.Abs(cross) < 1e-6f)
            {
                result.Add(cur + n1 * d);
                continue;
            }
            Vector2 delta = p2 - p1;
            float t = (delta.x * d2.y - delta.y * d2.x) / cross;
            result.Add(p1 + d1 * t);
        }
        return result;
    }

    /// <summary>
    /// Builds (or rebuilds) a border line's objects under the border parents, in 3D and in the 2D
    /// plan: one band per line (named by the line's GUID, tag "boDaXian"), running inwards from
    /// the line by the border's width, with the border product's texture; and its inner zone
    /// ("&lt;GUID&gt;_fenqu", tag "boDaXianFenQu") with the zone's floor. Each carries the
    /// border's record. A deleted border loses its objects.
    /// </summary>
    public void RefulshBoDaXian(BoDaXianDto boDaXian, bool isDragging)
    {
        if (boDaXian == null || GlobalObject.boDaXianParent == null)
        {
            return;
        }
        foreach (GameObject old in getBoDaXianGroupObjs(boDaXian, false).Concat(getBoDaXianGroupObjs2D(boDaXian, false)))
        {
            if (ShareMethods.isDragWallandPoint && old.GetComponent<DragBodaxian>() != null && boDaXian.DeleteStatus != 1)
            {
                continue;   // while a plan strip is dragged (DragBodaxian) the strips are reshaped where they are: the press and drag stay on the one pressed
            }
            old.transform.parent = null;
            Destroy(old);
        }
        if (boDaXian.DeleteStatus == 1 || boDaXian.BoDaXianPoints.Count < 3)
        {
            return;
        }
        List<Vector2> outer = boDaXian.BoDaXianPoints.Select(p => new Vector2(p.X, p.Y)).ToList();
        List<Vector2> inner = InsetPolygon(outer, boDaXian.Width);
        float y = 0.001f;
        Products borderProduct = boDaXian.BoDaXianTex != null && !string.IsNullOrEmpty(boDaXian.BoDaXianTex.ProductID) ? CSencesController.Instance.fnGetProducts(boDaXian.BoDaXianTex.ProductID) : null;
        Products floorProduct = boDaXian.FloorTex != null && !string.IsNullOrEmpty(boDaXian.FloorTex.ProductID) ? CSencesController.Instance.fnGetProducts(boDaXian.FloorTex.ProductID) : null;
        foreach (GameObject parent in new[] { GlobalObject.boDaXianParent, GlobalObject.BoDaXianParent_2D })
        {
            if (parent == null)
            {
                continue;
            }
            foreach (BoDaXianWallDto line in boDaXian.BoDaXianWalls)
            {
                if (line == null || line.DeleteStatus == 1)
                {
                    continue;
                }
                int b = boDaXian.BoDaXianPoints.FindIndex(p => p.GUID == line.BeginPointGUID);
                int e = boDaXian.BoDaXianPoints.FindIndex(p => p.GUID == line.EndPointGUID);
                if (b < 0 || e < 0)
                {
                    continue;
                }
                GameObject band = NewBoDaXianObject(parent, line.GUID, "boDaXian", boDaXian, new List<Vector2> { outer[b], outer[e], inner[e], inner[b] }, y);
                if (borderProduct != null)
                {
                    ModificationWallPaperData(borderProduct, band);
                }
            }
            GameObject zone = NewBoDaXianObject(parent, boDaXian.GUID + "_fenqu", "boDaXianFenQu", boDaXian, inner, y);
            if (floorProduct != null)
            {
                ModificationWallPaperData(floorProduct, zone);
            }
        }
    }

    /// <summary>
    /// A piece of a border line: in 3D its outline (plan units over exceptNum, plan y as z) lies
    /// just above the floor; in the 2D plan (BoDaXianParent_2D) the outline in plan units lies in
    /// front of the 2D floors; a plan strip (dragged by DragBodaxian) that is there already takes the new outline.
    /// </summary>
    GameObject NewBoDaXianObject(GameObject parent, string name, string tag, BoDaXianDto boDaXian, List<Vector2> outline, float y)
    {
        bool is2D = parent == GlobalObject.BoDaXianParent_2D;
        Transform kept = parent.transform.Find(name);
        GameObject obj = kept != null ? kept.gameObject : new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(FurnitureInfo3D));
        obj.tag = tag;
        obj.transform.SetParent(parent.transform, false);
        Vector2[] pts = is2D ? outline.ToArray() : outline.Select(p => p / ShareMethods.exceptNum).ToArray();
        if (!DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(pts.ToList()))
        {
            pts = pts.Reverse().ToArray();   // TriangulatePolygon winds as the outline runs: clockwise faces up in 3D and towards the plan camera (-z) in 2D
        }
        Mesh mesh = new Mesh();
        mesh.vertices = pts.Select(p => is2D ? new Vector3(p.x, p.y, 0) : new Vector3(p.x, y, p.y)).ToArray();
        mesh.triangles = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(pts);
        mesh.uv = pts;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        if (is2D)
        {
            obj.layer = parent.layer;
            obj.transform.localPosition = new Vector3(0f, 0f, 0.5f);
        }
        obj.GetComponent<MeshFilter>().mesh = mesh;
        if (kept == null)
        {
            obj.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            if (is2D && tag == "boDaXian")
            {
                obj.AddComponent<DragBodaxian>();   // a plan strip is dragged across its line
            }
        }
        obj.GetComponent<MeshCollider>().sharedMesh = mesh;
        FurnitureInfo3D info = obj.GetComponent<FurnitureInfo3D>();
        info.myType = 0;
        info.furniture = obj;
        info.boDaXianDto = boDaXian;
        return obj;
    }

    /// <summary>The 3D objects of a border line (its bands and inner zone); isAll: of all the borders of its room.</summary>
    public List<GameObject> getBoDaXianGroupObjs(BoDaXianDto boDaXian, bool isAll)
    {
        return BoDaXianGroupObjs(GlobalObject.boDaXianParent, boDaXian, isAll);
    }

    /// <summary>The same in the 2D plan (under BoDaXianParent_2D).</summary>
    public List<GameObject> getBoDaXianGroupObjs2D(BoDaXianDto boDaXian, bool isAll)
    {
        return BoDaXianGroupObjs(GlobalObject.BoDaXianParent_2D, boDaXian, isAll);
    }

    static List<GameObject> BoDaXianGroupObjs(GameObject root, BoDaXianDto boDaXian, bool isAll)
    {
        List<GameObject> list = new List<GameObject>();
        if (boDaXian == null || root == null)
        {
            return list;
        }
        Transform parent = root.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            FurnitureInfo3D info = parent.GetChild(i).GetComponent<FurnitureInfo3D>();
            if (info != null && info.boDaXianDto != null && (info.boDaXianDto.GUID == boDaXian.GUID || (isAll && info.boDaXianDto.RoomGUID == boDaXian.RoomGUID)))
            {
                list.Add(parent.GetChild(i).gameObject);
            }
        }
        return list;
    }
    /// <summary>
    /// A beam's or column's face (furniture01…06) tiles the texture chosen for it (liangZhuTexProID)
    /// at the texture's own size (its makeup's Width × Height); a texture of no size is laid as it is.
    /// </summary>
    public void setLiangOrZhuZiTexUV(RoomProductDto roomProDto, GameObject faceGObj)
    {
        if (roomProDto == null || faceGObj == null || string.IsNullOrEmpty(roomProDto.liangZhuTexProID))
        {
            return;
        }
        Products tex = CSencesController.Instance.fnGetProducts(roomProDto.liangZhuTexProID);
        ProductModelTextures makeup = tex != null && tex.ModelList != null && tex.ModelList.Count > 0 && tex.ModelList[0].ModelMakeUPList != null && tex.ModelList[0].ModelMakeUPList.Count > 0
            ? tex.ModelList[0].ModelMakeUPList[0] : null;
        if (makeup == null || makeup.Width <= 0 || makeup.Height <= 0)
        {
            return;
        }
        ShareMethods.SetUVMeshChange_Size(faceGObj, "1_" + makeup.Width + "_" + makeup.Height, false);
    }
}
