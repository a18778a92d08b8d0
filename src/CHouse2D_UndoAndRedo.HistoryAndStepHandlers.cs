using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The history list and the per-type undo/redo handlers of the 2D plan that Undo and Redo
/// dispatch to. Wall, point and room steps swap the whole drawn layout (the Athena JSON kept in
/// the entry), as UndoDrawHouseV2 does; product, door/window and group steps either swap the
/// state kept in the entry with the live one, or switch the delete state of what was added or
/// removed.
/// </summary>
public partial class CHouse2D_UndoAndRedo : MonoBehaviour
{
    /// <summary>The history: entries before curUndoAndRedoNum are applied, the rest wait for redo.</summary>
    public List<My2DUndoAndRedoData> _my2DUndoAndRedoList = new List<My2DUndoAndRedoData>();

    /// <summary>Most entries the history keeps (the cap the insert comments give as their example).</summary>
    public int maxUndoAndRedoNum = 20;

    private static readonly JsonSerializerSettings swapSettings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    /// <summary>Exchanges the values of two records of the same type (each takes the other's state).</summary>
    private static void SwapState<T>(T live, T stored) where T : class
    {
        if (live == null || stored == null)
        {
            return;
        }
        string liveJson = JsonConvert.SerializeObject(live);
        string storedJson = JsonConvert.SerializeObject(stored);
        JsonConvert.PopulateObject(storedJson, live, swapSettings);
        JsonConvert.PopulateObject(liveJson, stored, swapSettings);
    }

    // ----------------------------------------------------------------------------------------
    // Layout steps (walls, points, rooms)
    // ----------------------------------------------------------------------------------------

    /// <summary>
    /// Redo of a layout step: the same swap as UndoDrawHouseV2 (the entry holds the other layout
    /// and takes the current one), after which what went with a deleted wall is deleted again.
    /// </summary>
    private void RedoDrawHouseV2(My2DUndoAndRedoData _data, bool isDrawRoomV3 = false)
    {
        UndoDrawHouseV2(_data, isDrawRoomV3);
        if (_data.deleteWallRelationalProGUIDs != null)
        {
            foreach (string productGUID in _data.deleteWallRelationalProGUIDs)
            {
                RoomProductDto pro = ShareMethods.GetProductDataByGUID(productGUID);
                if (pro != null)
                {
                    pro.DeleteStatus = 1;
                }
            }
        }
        if (_data.deleteWallRelationalCustomImageGUIDs != null)
        {
            foreach (string customImageGUID in _data.deleteWallRelationalCustomImageGUIDs)
            {
                HouseUsedCustomImage img = ShareMethods.GetUserCustomImageDataByGUID(customImageGUID, false);
                if (img != null)
                {
                    img.State = 1;
                }
            }
        }
        if (_data.deleteWallRelationalYaoXianGUIDs != null && !string.IsNullOrEmpty(_data.deleteWallGUID))
        {
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall == null || string.IsNullOrEmpty(wall.gUID) || !_data.deleteWallGUID.Contains(wall.gUID) || wall.YaoXianList == null)
                {
                    continue;
                }
                foreach (YaoXianDto yaoXian in wall.YaoXianList)
                {
                    if (yaoXian != null && _data.deleteWallRelationalYaoXianGUIDs.Contains(yaoXian.GUID))
                    {
                        yaoXian.DeleteStatus = 1;
                    }
                }
                break;
            }
        }
    }

    /// <summary>A layout step: undone or redone by swapping the layout kept in the entry.</summary>
    private void UndoOrRedoLayout(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, false);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, false);
        }
    }

    private void UndoOrRedoMoveWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        UndoOrRedoLayout(status, _data);
    }

    private void UndoOrRedoMovePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        UndoOrRedoLayout(status, _data);
    }

    private void UndoOrRedoSplitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        UndoOrRedoLayout(status, _data);
    }

    private void UndoOrRedoDeleteWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        UndoOrRedoLayout(status, _data);
    }

    private void UndoOrRedoDeletePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        UndoOrRedoLayout(status, _data);
    }

    /// <summary>A deleted room: the layout swap, and its products back (undo) or deleted again (redo).</summary>
    private void UndoOrRedoDeleteRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (!string.IsNullOrEmpty(_data.athenaJsonStr))
        {
            UndoOrRedoLayout(status, _data);
        }
        if (_data.delProducts != null)
        {
            foreach (RoomProductDto pro in _data.delProducts)
            {
                SetProductDeleted(pro.gUID, status == UndoOrRedoStatus.RedoStatus);
            }
        }
    }

    /// <summary>
    /// A wall thickness change: the entry's state and the live one are exchanged, so the same
    /// call serves both directions (the layout JSON when the entry has one, else the wall record).
    /// </summary>
    private void UndoOrRedoWallThickness(My2DUndoAndRedoData _data)
    {
        if (!string.IsNullOrEmpty(_data.athenaJsonStr))
        {
            UndoDrawHouseV2(_data, false);
            return;
        }
        if (_data.wallDto == null)
        {
            return;
        }
        SwapState(ShareMethods.GetWallDataByGUID(_data.wallDto.gUID), _data.wallDto);
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
    }

    /// <summary>A floor change: the room's floor finish and the one kept in the entry are exchanged and the floors repainted.</summary>
    private void UndoOrRedoAddFloor(RoomDto roomDto)
    {
        if (roomDto == null)
        {
            return;
        }
        RoomDto live = ShareMethods.GetRoomDtoDataByGUID(roomDto.gUID);
        if (live == null)
        {
            return;
        }
        string floorTextureID = live.floorTextureID;
        string floorTextureDownloadURL = live.floorTextureDownloadURL;
        string floorTextureColor = live.floorTextureColor;
        string floorCategoryID = live.floorCategoryID;
        MyTextureDto floorTex = live.FloorTex;
        live.floorTextureID = roomDto.floorTextureID;
        live.floorTextureDownloadURL = roomDto.floorTextureDownloadURL;
        live.floorTextureColor = roomDto.floorTextureColor;
        live.floorCategoryID = roomDto.floorCategoryID;
        live.FloorTex = roomDto.FloorTex;
        roomDto.floorTextureID = floorTextureID;
        roomDto.floorTextureDownloadURL = floorTextureDownloadURL;
        roomDto.floorTextureColor = floorTextureColor;
        roomDto.floorCategoryID = floorCategoryID;
        roomDto.FloorTex = floorTex;

        GameObject floor2D = ShareMethods.GetFloorGObj(live.gUID);
        if (floor2D != null)
        {
            ChangeFloorMaterial.changeFloorMaterial(floor2D, live);
        }
        GameObject floor3D;
        ShareMethods.GetRoom3DFloorByRoomGUID(live.gUID, out floor3D);
        if (floor3D != null)
        {
            ChangeFloorMaterial.changeFloorMaterial(floor3D, live);
        }
    }

    // ----------------------------------------------------------------------------------------
    // Products
    // ----------------------------------------------------------------------------------------

    /// <summary>Marks a product deleted (hiding its 2D and 3D objects) or live again (showing them).</summary>
    private void SetProductDeleted(string productGUID, bool isDeleted)
    {
        RoomProductDto pro = ShareMethods.GetProductDataByGUID(productGUID);
        if (pro == null)
        {
            return;
        }
        pro.DeleteStatus = isDeleted ? 1 : 0;
        GameObject obj2D = ShareMethods.GetProductGObj(productGUID);
        if (obj2D != null)
        {
            obj2D.SetActive(!isDeleted);
        }
        GameObject obj3D = ShareMethods.GetProduct3DGObj(productGUID);
        if (obj3D != null)
        {
            obj3D.SetActive(!isDeleted);
        }
    }

    /// <summary>
    /// Puts a product's 2D and 3D objects where its record says (x_y in 2D; 3D divided by exceptNum,
    /// marginFloor as height); turned (its angle changed): also turned by its angle as
    /// ChangeProduct.fnRotateProduct turns them (2D about z by the angle; in 3D the model, child 0,
    /// or for categories 7333 and 22300 the object itself, to 180 - angle), its size label with it.
    /// </summary>
    private void RefreshProductPlace(RoomProductDto pro, bool turned = false)
    {
        if (pro == null || string.IsNullOrEmpty(pro.coordinate))
        {
            return;
        }
        string[] c = pro.coordinate.Split('_');
        if (c.Length < 2)
        {
            return;
        }
        float x = float.Parse(c[0]);
        float y = float.Parse(c[1]);
        GameObject obj2D = ShareMethods.GetProductGObj(pro.gUID);
        if (obj2D != null)
        {
            obj2D.transform.localPosition = new Vector3(x, y, obj2D.transform.localPosition.z);
            if (turned)
            {
                obj2D.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)pro.angle));
                FurnitureSize2D.Instance.SetFurnitureLabel(obj2D.transform);
            }
        }
        GameObject obj3D = ShareMethods.GetProduct3DGObj(pro.gUID);
        if (obj3D != null)
        {
            obj3D.transform.localPosition = new Vector3(x / ShareMethods.exceptNum, (float)pro.marginFloor / ShareMethods.exceptNum, y / ShareMethods.exceptNum);
            if (turned)
            {
                Transform model = pro.categoryID == 7333 || pro.categoryID == 22300 || obj3D.transform.childCount == 0 ? obj3D.transform : obj3D.transform.GetChild(0);
                model.localEulerAngles = new Vector3(0, -(float)pro.angle + 180, 0);
            }
        }
    }

    /// <summary>
    /// A moved, turned or mirrored product: the state kept in the entry and the live one are
    /// exchanged and the product is put where, and as turned as, its record now says (a mirrored
    /// one also turned as its record's FlipStatus says).
    /// </summary>
    private void UndoOrRedoChangeFurniture(UndoOrRedoStatus status, RoomProductDto stored, UndoOrRedoType type, My2DUndoAndRedoData _data)
    {
        if (stored == null)
        {
            return;
        }
        RoomProductDto live = ShareMethods.GetProductDataByGUID(stored.gUID);
        if (live == null)
        {
            return;
        }
        double angle = live.angle;
        SwapState(live, stored);
        RefreshProductPlace(live, live.angle != angle);
        // the chosen product's arrow and wall sizes follow it, as after its turn (fnRotateProduct)
        DrawLineTo2D.current.refreshWallSize(Vector2.zero);
        if (type == UndoOrRedoType.MirrorFurniture)
        {
            ChangeProduct.Instance.MirrorOverturn(live.FlipStatus, ShareMethods.GetProductGObj(live.gUID), false, false);
            ChangeProduct.Instance.MirrorOverturn(live.FlipStatus, ShareMethods.GetProduct3DGObj(live.gUID), true, false);
        }
    }

    private void UndoOrRedoChangeProductSize(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.productDto != null)
        {
            UndoOrRedoChangeFurniture(status, _data.productDto, _data.type, _data);
        }
        foreach (string json in _data.proDtoJsonList)
        {
            SwapProductJson(_data, json);
        }
    }

    /// <summary>An added product: deleted by undo, back by redo.</summary>
    private void UndoOrRedoAddFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.productDto != null)
        {
            SetProductDeleted(_data.productDto.gUID, status == UndoOrRedoStatus.UndoStatus);
        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>A deleted product (and what stood on it): back by undo, deleted again by redo.</summary>
    private void UndoOrRedoDeleteFurniture(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        bool isDeleted = status == UndoOrRedoStatus.RedoStatus;
        if (_data.productDto != null)
        {
            SetProductDeleted(_data.productDto.gUID, isDeleted);
        }
        if (_data.delProducts != null)
        {
            foreach (RoomProductDto pro in _data.delProducts)
            {
                SetProductDeleted(pro.gUID, isDeleted);
            }
        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    // ----------------------------------------------------------------------------------------
    // Doors, windows and openings
    // ----------------------------------------------------------------------------------------

    private RoomWallDto FindWallOfOpening(string guid)
    {
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            if ((wall.WallDoorList != null && wall.WallDoorList.Any(d => d != null && d.gUID == guid)) ||
                (wall.WallWindowList != null && wall.WallWindowList.Any(d => d != null && d.gUID == guid)) ||
                (wall.WallHoleList != null && wall.WallHoleList.Any(d => d != null && d.gUID == guid)))
            {
                return wall;
            }
        }
        return null;
    }

    /// <summary>Marks the entry's door, window or opening deleted (hiding it) or live (showing it).</summary>
    private void SetOpeningDeleted(My2DUndoAndRedoData _data, bool isDeleted)
    {
        string guid = _data.doorDto != null ? _data.doorDto.gUID : _data.winDto != null ? _data.winDto.gUID : _data.holeDto != null ? _data.holeDto.gUID : null;
        if (guid == null)
        {
            return;
        }
        RoomWallDto wall = FindWallOfOpening(guid);
        if (wall == null)
        {
            return;
        }
        int state = isDeleted ? 1 : 0;
        if (wall.WallDoorList != null)
        {
            foreach (RoomWallDoorDto d in wall.WallDoorList.Where(d => d != null && d.gUID == guid))
            {
                d.DeleteStatus = state;
            }
        }
        if (wall.WallWindowList != null)
        {
            foreach (RoomWallWindowDto d in wall.WallWindowList.Where(d => d != null && d.gUID == guid))
            {
                d.DeleteStatus = state;
            }
        }
        if (wall.WallHoleList != null)
        {
            foreach (RoomWallHoleDto d in wall.WallHoleList.Where(d => d != null && d.gUID == guid))
            {
                d.DeleteStatus = state;
            }
        }
        GameObject obj2D = ShareMethods.GetWinAndDoor2DGObj(guid);
        if (obj2D != null)
        {
            obj2D.SetActive(!isDeleted);
        }
        GameObject obj3D = ShareMethods.GetWinAndDoor3DGObj(guid, null);
        if (obj3D != null)
        {
            obj3D.SetActive(!isDeleted);
        }
        if (CHouse3D.cHouse3D != null)
        {
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
        }
    }

    /// <summary>
    /// Exchanges the entry's door, window or opening record with the live one and puts its 2D
    /// box where the record now says; the same call serves both directions.
    /// </summary>
    private void SwapOpening(My2DUndoAndRedoData _data)
    {
        RoomWallDto wall = null;
        if (_data.doorDto != null)
        {
            RoomWallDoorDto live = ShareMethods.GetDoorDataByGUID(_data.doorDto.gUID);
            SwapState(live, _data.doorDto);
            wall = FindWallOfOpening(_data.doorDto.gUID);
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall, live, null, null);
        }
        else if (_data.winDto != null)
        {
            RoomWallWindowDto live = ShareMethods.GetWindowDataByGUID(_data.winDto.gUID);
            SwapState(live, _data.winDto);
            wall = FindWallOfOpening(_data.winDto.gUID);
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall, null, live, null);
        }
        else if (_data.holeDto != null)
        {
            RoomWallHoleDto live = ShareMethods.GetHoleDataByGUID(_data.holeDto.gUID);
            SwapState(live, _data.holeDto);
            wall = FindWallOfOpening(_data.holeDto.gUID);
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall, null, null, live);
        }
        if (wall != null && CHouse3D.cHouse3D != null)
        {
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
        }
    }

    private void UndoOrRedoAddDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SetOpeningDeleted(_data, status == UndoOrRedoStatus.UndoStatus);
    }

    private void UndoOrRedoDeleteDoorWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SetOpeningDeleted(_data, status == UndoOrRedoStatus.RedoStatus);
    }

    /// <summary>A replaced door, window or opening, through the replace handlers of its kind.</summary>
    private void UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data.doorDto != null)
        {
            UndoOrRedoReplaceDoor(status, _data);
        }
        else if (_data.winDto != null)
        {
            UndoOrRedoReplaceWin(status, _data);
        }
        else if (_data.holeDto != null)
        {
            UndoOrRedoReplaceHole(status, _data);
        }
    }

    private void UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SwapOpening(_data);
    }

    private void UndoOrRedoSMirrorDoorWin(My2DUndoAndRedoData _data)
    {
        SwapOpening(_data);
    }

    private void UndoOrRedoChangeSizeWinAndDoorHole(My2DUndoAndRedoData _data)
    {
        SwapOpening(_data);
    }

    // ----------------------------------------------------------------------------------------
    // Groups (the entry keeps the groups and products as JSON)
    // ----------------------------------------------------------------------------------------

    /// <summary>Exchanges a product kept as JSON in the entry with the live one and places it.</summary>
    private void SwapProductJson(My2DUndoAndRedoData _data, string json)
    {
        RoomProductDto stored = JsonConvert.DeserializeObject<RoomProductDto>(json);
        if (stored == null)
        {
            return;
        }
        RoomProductDto live = ShareMethods.GetProductDataByGUID(stored.gUID);
        if (live == null)
        {
            return;
        }
        string liveJson = JsonConvert.SerializeObject(live);
        double angle = live.angle;
        JsonConvert.PopulateObject(json, live, swapSettings);
        int i = _data.proDtoJsonList.IndexOf(json);
        if (i >= 0)
        {
            _data.proDtoJsonList[i] = liveJson;
        }
        RefreshProductPlace(live, live.angle != angle);
    }

    /// <summary>Exchanges a group kept as JSON in the entry with the live one.</summary>
    private void SwapGroupJson(My2DUndoAndRedoData _data, string json)
    {
        HouseGroupProduct stored = JsonConvert.DeserializeObject<HouseGroupProduct>(json);
        if (stored == null || ShareMethods.currentProgramData.groupProductList == null)
        {
            return;
        }
        HouseGroupProduct live = ShareMethods.currentProgramData.groupProductList.FirstOrDefault(g => g != null && g.GUID == stored.GUID);
        if (live == null)
        {
            return;
        }
        string liveJson = JsonConvert.SerializeObject(live);
        JsonConvert.PopulateObject(json, live, swapSettings);
        int i = _data.groupDtosJson.IndexOf(json);
        if (i >= 0)
        {
            _data.groupDtosJson[i] = liveJson;
        }
    }

    /// <summary>A group step whose entry keeps the other state: groups and products exchanged.</summary>
    private void SwapGroupStep(My2DUndoAndRedoData _data)
    {
        foreach (string json in _data.groupDtosJson.ToList())
        {
            SwapGroupJson(_data, json);
        }
        foreach (string json in _data.proDtoJsonList.ToList())
        {
            SwapProductJson(_data, json);
        }
        // the groups' nodes (the handle stands on them, the knob turns about them) go where the groups are
        GroupController.Instance.setGroupLevel2D();
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>The products and groups of a group step deleted or back, with the groups' 2D and 3D nodes.</summary>
    private void SetGroupStepDeleted(My2DUndoAndRedoData _data, bool isDeleted)
    {
        foreach (string json in _data.proDtoJsonList)
        {
            RoomProductDto pro = JsonConvert.DeserializeObject<RoomProductDto>(json);
            if (pro != null)
            {
                SetProductDeleted(pro.gUID, isDeleted);
            }
        }
        if (_data.proGUIDList != null)
        {
            foreach (string guid in _data.proGUIDList)
            {
                SetProductDeleted(guid, isDeleted);
            }
        }
        foreach (string json in _data.groupDtosJson)
        {
            HouseGroupProduct group = JsonConvert.DeserializeObject<HouseGroupProduct>(json);
            if (group == null || GroupController.Instance == null)
            {
                continue;
            }
            // the group itself leaves or comes back with its products
            HouseGroupProduct live = ShareMethods.currentProgramData.groupProductList.FirstOrDefault(g => g != null && g.GUID == group.GUID);
            if (live != null)
            {
                live.DeleteStatus = isDeleted ? 1 : 0;
                GroupController.Instance.setGroupLevel2D();
            }
            GameObject node2D = GroupController.Instance.getGroupNodeObjIn2D(group.GUID);
            if (node2D != null)
            {
                node2D.SetActive(!isDeleted);
            }
            GameObject node3D = GroupController.Instance.getGroupNodeObjIn3D(group.GUID);
            if (node3D != null)
            {
                node3D.SetActive(!isDeleted);
            }
        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    private void UndoOrRedoAddGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SetGroupStepDeleted(_data, status == UndoOrRedoStatus.UndoStatus);
    }

    private void UndoOrRedoDragAddFavGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SetGroupStepDeleted(_data, status == UndoOrRedoStatus.UndoStatus);
    }

    private void UndoOrRedoCopyGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SetGroupStepDeleted(_data, status == UndoOrRedoStatus.UndoStatus);
    }

    private void UndoOrRedoCreateAround(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SetGroupStepDeleted(_data, status == UndoOrRedoStatus.UndoStatus);
    }

    private void UndoOrRedoDeleteGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SetGroupStepDeleted(_data, status == UndoOrRedoStatus.RedoStatus);
    }

    private void UndoOrRedoMoveGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SwapGroupStep(_data);
    }

    private void UndoOrRedoMirrorGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SwapGroupStep(_data);
    }

    private void UndoOrRedoRotateGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SwapGroupStep(_data);
    }

    private void UndoOrRedoSplitGroup(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SwapGroupStep(_data);
    }

    private void UndoOrRedoModifyAroundAngle(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        SwapGroupStep(_data);
    }
}
