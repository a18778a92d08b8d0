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
    /// placeholder (named by its GUID, so it can still be selected, moved or deleted). Doors
    /// waiting here (_doorDtoDic) have no maker in these sources and keep their boxes.
    /// </summary>
    public void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        if (isError)
        {
            waitingLoadDic.Remove(waitingGUID);
            // With no model (and so no 3D object), the 2D placeholder carries the product's info
            // itself, as the 2D edit steps (fnRotateProduct …) look for it there.
            GameObject box2D;
            if (roomProDto != null && proDto != null && _2DLoadingBoxDic.TryGetValue(waitingGUID, out box2D) && box2D != null
                && box2D.GetComponent<FurnitureInfo3D>() == null)
            {
                FurnitureInfo3D info = box2D.AddComponent<FurnitureInfo3D>();
                info.myType = 0;
                info.myProGUID = roomProDto.gUID;
                info.myProSort = proDto.proSort;
                info.dtoParms = proDto;
            }
            _2DLoadingBoxDic.AfterDownload(waitingGUID);
            _3DLoadingBoxDic.AfterDownload(waitingGUID);
            _doorDtoDic.Remove(waitingGUID);
            return;
        }
        if (_doorDtoDic.ContainsKey(waitingGUID))
        {
            return;
        }
        StartCoroutine(CreateProductGobj(proDto, waitingGUID));
    }

    /// <summary>The 2D loading box of a door on a rebuilt wall (CreateDoorLoadingBox); windows and openings have no creator here.</summary>
    public void CreateDoorWinLoadingBoxIn2D(RoomWallDoorDto door, RoomWallWindowDto window, RoomWallHoleDto hole, Products product)
    {
        if (door != null && product != null)
        {
            StartCoroutine(CreateDoorLoadingBox(door, product));
        }
    }

    public void CreateFavoritesGroup(FavoritesGroup favoritesGroup, Vector2 groupPos, bool is2D, string zuheGUID) { }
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
        Texture topImage = proDto != null ? ShareMethods.searchDownLoadTexture(proDto.ButtonImageUrl) : null;
        if (topImage != null)
        {
            pro.AddComponent<UITexture>().mainTexture = topImage;
        }
        pro.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        ChangeProduct.Instance.FurnitureMirrorImage(flipStatus, pro, false);
        DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, pro, DrawRoomScript.drawRoomScript.IsLengthShow);
        return pro;
    }
    public void ModificationWallPaperData(Products product, GameObject floor) { }
    public void RefulshBoDaXianLayer(RoomDto room) { }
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
        return dto;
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
        string[] pos = string.IsNullOrEmpty(roomProDto.coordinate) ? new string[0] : roomProDto.coordinate.Split('_');
        Vector2 pos2D = new Vector2(pos.Length > 0 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(pos[0]) : 0f,
            pos.Length > 1 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(pos[1]) : 0f);
        string[] size = string.IsNullOrEmpty(roomProDto.realSize) ? new string[0] : roomProDto.realSize.Split('_');
        int length = size.Length > 0 ? (int)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]) : 0;
        int width = size.Length > 1 ? (int)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]) : 0;
        int height = size.Length > 2 ? (int)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]) : 0;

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
        CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, pos2D, box2D, out box3D, guid, (float)roomProDto.marginFloor, length, width, height);
        box3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);

        _2DLoadingBoxDic[guid] = box2D;
        _3DLoadingBoxDic[guid] = box3D;
        waitingLoadDic[guid] = roomProDto.productID;
        loadingBoxs[guid] = "product";
        // As for doors, the download starts once every entry exists, so its end finds them.
        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, roomProDto, guid);
    }
    public void CreateProLoadingBoxIn3D(RoomProductDto roomProDto, Products proDto) { }
    public void CreateDoorWinBoxIn3D(RoomWallDoorDto door, RoomWallWindowDto window, Products product) { }
    public void CreateHoleLoadingBoxIn3D(RoomWallHoleDto hole, Products product) { }
    public void CreateTiJiaoXianAndDingXianByRoomProDto(RoomProductDto roomProDto, GameObject product3D) { }
    public void DeleteTiJiaoXianAndDingXianByRoomProDto(RoomProductDto roomProDto) { }
    public void CreateYaoXianGObjToZhuZi(RoomProductDto roomProDto) { }
    public void DeleteYaoxianByRoomProDto(RoomProductDto roomProDto, bool isDeleteAll, YaoXianDto yaoXian = null, bool isRecord = true) { }
    public void DeleteZhuZiWithProDto(RoomProductDto roomProDto, bool isInsertUndoAndRedo, bool is3D) { }
    public IEnumerator DownloadTiJiaoXianAndDingXianTex(Products proDto, GameObject lineParent) { yield break; }
    public void MakeWallHoleMesh(GameObject product3D) { }
    public void MoveProDtoObjOnZhuZi(RoomProductDto roomProDto, GameObject product3D, Vector3 move) { }
    public void MoveProDtoObjWithRotateZhuZi(RoomProductDto roomProDto, GameObject product3D, float deltaRotate) { }
    public void MoveProDtoObjWithScaleZhuZi(RoomProductDto roomProDto, GameObject product3D, ref List<Vector3> scales, ref List<GameObject> parts, ref List<GameObject> owners) { }
    public void MoveProDtoObjWithScaleZhuZi(List<Vector3> scales, List<GameObject> parts, List<GameObject> owners) { }
    public void RefulshBoDaXian(BoDaXianDto boDaXian, bool isDragging) { }
    public void RefulshYaoXian(RoomWallDto wall, bool isAll = false) { }
    public void RefulshYaoXian(YaoXianDto yaoXian, bool isAll = false) { }
    public void Set2DPlanDoorWindowHoleTopImage_New(ref GameObject gObj, int categoryID, int length, int width, double thickness) { }
    public void autoCreateBoDaXianData(string cValue) { }
    public void changeWallDoorWinHoleBorderWallTex(RoomWallDto wall, Texture2D tex, float fangDa, bool isRefreshUV, Products proDto) { }
    /// <summary>
    /// The 2D object of a door (type 0), window (1) or opening (2) on a wall: the plan's 2D box
    /// named by its GUID and tagged so a tap finds it, at localPosition in the plan, turned along the
    /// wall, as long as its real size and as deep as the wall, with a collider.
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
        obj.tag = type == 0 ? "Door" : type == 1 ? "Window" : "Hole";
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
    public List<GameObject> getBoDaXianGroupObjs(BoDaXianDto boDaXian, bool isAll) { return new List<GameObject>(); }
    public List<GameObject> getBoDaXianGroupObjs2D(BoDaXianDto boDaXian, bool isAll) { return new List<GameObject>(); }
    public void setLiangOrZhuZiTexUV(RoomProductDto roomProDto, GameObject faceGObj) { }
}
