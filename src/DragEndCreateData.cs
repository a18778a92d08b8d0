using System;
using UnityEngine;

/// <summary>
/// Builds the door record for a door dropped on a wall (new) or on a door (replace), and the
/// window or opening record for one dropped on a wall. A new one is worked out from the wall hit
/// and the drop point; a replacement takes the place of the door hit.
/// Null (no wall, no door hit) the caller reports to the user as a failed creation or replacement.
/// </summary>
public static class DragEndCreateData
{
    /// <summary>
    /// A new door on the wall that was hit (2D: the wall object is named by the wall's GUID; 3D:
    /// its parent is): its centre where the drop point falls along the wall, kept inside the wall
    /// by half the door's length; its size the given one or else the product's first model
    /// (length_width_height); on the floor. The door joins the wall's WallDoorList and, in 2D, the
    /// addition is recorded for undo (AddDoorOrWin). Null when no live wall was hit.
    /// </summary>
    public static RoomWallDoorDto CreateDoorData_NewData(Products product, bool is3D, GameObject hitObj, Vector3 hitPoint, FurnitureInfo3D hitInfo, float length, float width, float height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEndCreateData.CreateDoorData_NewData " + (product != null ? product.ID : ""), false);
        RoomWallDto wall;
        float along;
        string realSize;
        if (!PlaceOnWall(product, is3D, hitObj, hitPoint, length, width, height, out wall, out along, out realSize))
        {
            return null;
        }
        RoomWallDoorDto door = new RoomWallDoorDto
        {
            gUID = Guid.NewGuid().ToString(), name = product.Name, doorProductID = product.ID, wallGUID = wall.gUID,
            distanceFromStart = along, marginFloor = 0, FlipStatus = "00", isMiniVersion = product.isMiniVersion,
            RenderCanPassLight = product.RenderCanPassLight, realSize = realSize, originalSize = realSize,
        };
        if (wall.WallDoorList == null)
        {
            wall.WallDoorList = new System.Collections.Generic.List<RoomWallDoorDto>();
        }
        wall.WallDoorList.Add(door);
        if (!is3D)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, wall, null, null, door, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        return door;
    }

    /// <summary>
    /// A new window on the wall that was hit, placed and sized as a new door
    /// (CreateDoorData_NewData); a window (not a floor window) stands 60 above the floor, as a
    /// window read from a CAD drawing does (DXFToCyleLix). It joins the wall's WallWindowList and,
    /// in 2D, the addition is recorded for undo (AddDoorOrWin). Null when no live wall was hit.
    /// </summary>
    public static RoomWallWindowDto CreateWinData_NewData(Products product, bool is3D, GameObject hitObj, Vector3 hitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEndCreateData.CreateWinData_NewData " + (product != null ? product.ID : ""), false);
        RoomWallDto wall;
        float along;
        string realSize;
        if (!PlaceOnWall(product, is3D, hitObj, hitPoint, 0, 0, 0, out wall, out along, out realSize))
        {
            return null;
        }
        RoomWallWindowDto window = new RoomWallWindowDto
        {
            gUID = Guid.NewGuid().ToString(), name = product.Name, doorProductID = product.ID, wallGUID = wall.gUID,
            distanceFromStart = along, marginFloor = product.proSort == ProduceSortList.defaultLuoDiChuangID ? 0 : 60, FlipStatus = "00",
            isMiniVersion = product.isMiniVersion, RenderCanPassLight = product.RenderCanPassLight, realSize = realSize, originalSize = realSize,
        };
        wall.WallWindowList.Add(window);
        if (!is3D)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, wall, null, null, null, window, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        return window;
    }

    /// <summary>
    /// A new opening on the wall that was hit, placed and sized as a new door
    /// (CreateDoorData_NewData), on the floor. It joins the wall's WallHoleList and, in 2D, the
    /// addition is recorded for undo (AddDoorOrWin). Null when no live wall was hit.
    /// </summary>
    public static RoomWallHoleDto CreateHoleData_NewData(Products product, bool is3D, GameObject hitObj, Vector3 hitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEndCreateData.CreateHoleData_NewData " + (product != null ? product.ID : ""), false);
        RoomWallDto wall;
        float along;
        string realSize;
        if (!PlaceOnWall(product, is3D, hitObj, hitPoint, 0, 0, 0, out wall, out along, out realSize))
        {
            return null;
        }
        RoomWallHoleDto hole = new RoomWallHoleDto
        {
            gUID = Guid.NewGuid().ToString(), doorProductID = product.ID, wallGUID = wall.gUID, distanceFromStart = along,
            marginFloor = 0, FlipStatus = "00", isMiniVersion = product.isMiniVersion, realSize = realSize, originalSize = realSize,
        };
        wall.WallHoleList.Add(hole);
        if (!is3D)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, wall, null, null, null, null, hole, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        return hole;
    }

    /// <summary>
    /// Where a door, window or opening dropped on a wall goes: the wall hit (2D: the wall object
    /// is named by the wall's GUID; 3D: its parent is); its centre where the drop point falls
    /// along the wall, kept inside the wall by half its length; its size the given one or else the
    /// product's first model (length_width_height). False when no live wall was hit.
    /// </summary>
    static bool PlaceOnWall(Products product, bool is3D, GameObject hitObj, Vector3 hitPoint, float length, float width, float height, out RoomWallDto wall, out float along, out string realSize)
    {
        wall = null;
        along = 0f;
        realSize = null;
        if (product == null || hitObj == null)
        {
            return false;
        }
        string wallGUID = is3D ? (hitObj.transform.parent != null ? hitObj.transform.parent.name : null) : hitObj.name;
        wall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        if (wall == null || begin == null || end == null)
        {
            return false;
        }
        ProductModels model = product.ModelList != null && product.ModelList.Count > 0 ? product.ModelList[0] : null;
        float doorLength = length > 0 ? length : (model != null ? (float)model.Length : product.ModelLength);
        float doorWidth = width > 0 ? width : (model != null ? (float)model.Weight : product.ModelWidth);
        float doorHeight = height > 0 ? height : (model != null ? (float)model.Height : product.ModelHeight);

        Vector2 point;
        if (is3D)
        {
            point = new Vector2(hitPoint.x * ShareMethods.exceptNum, hitPoint.z * ShareMethods.exceptNum);
        }
        else
        {
            Vector3 local = DrawRoomScript.drawRoomScript.houseParent != null
                ? DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(hitPoint) : hitPoint;
            point = new Vector2(local.x, local.y);
        }
        Vector2 a = new Vector2((float)begin.x, (float)begin.y);
        Vector2 b = new Vector2((float)end.x, (float)end.y);
        float wallLength = Vector2.Distance(a, b);
        along = wallLength > 0 ? Vector2.Dot(point - a, (b - a) / wallLength) : 0f;
        float half = Mathf.Min(doorLength / ShareMethods.furnitureScale / 2f, wallLength / 2f);   // realSize is in mm, the wall in plan units
        along = Mathf.Clamp(along, half, wallLength - half);
        realSize = doorLength.ToString() + "_" + doorWidth.ToString() + "_" + doorHeight.ToString();
        return true;
    }

    /// <summary>
    /// A door dropped on a door (the hit object is named by the door's GUID, or carries its
    /// FurnitureInfo3D): the door's record becomes the new product's, keeping its GUID, wall, place
    /// along the wall, height above the floor and mirror state; its size the given one or else the
    /// product's first model (length_width_height); its material changes are dropped. The old
    /// door's 2D box and 3D object go (the caller makes the new door's); in 2D the replacement is
    /// recorded for undo (ReplaceDoorWin, with the door as it was). Null when no live door was hit.
    /// </summary>
    public static RoomWallDoorDto CreateDoorData_Replace(Products product, bool is3D, GameObject hitObj, Vector3 hitPoint, FurnitureInfo3D hitInfo, float length, float width, float height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEndCreateData.CreateDoorData_Replace " + (product != null ? product.ID : ""), false);
        if (product == null || hitObj == null)
        {
            return null;
        }
        string guid = hitInfo != null && hitInfo.myType == 1 ? hitInfo.myProGUID : hitObj.name.Split('_')[0];
        RoomWallDoorDto door = ShareMethods.GetDoorDataByGUID(guid);
        RoomWallDto wall = door != null ? ShareMethods.GetWallDataByGUID(door.wallGUID) : null;
        if (wall == null)
        {
            return null;
        }
        RoomWallDoorDto before = door.Clone();
        ProductModels model = product.ModelList != null && product.ModelList.Count > 0 ? product.ModelList[0] : null;
        float doorLength = length > 0 ? length : (model != null ? (float)model.Length : product.ModelLength);
        float doorWidth = width > 0 ? width : (model != null ? (float)model.Weight : product.ModelWidth);
        float doorHeight = height > 0 ? height : (model != null ? (float)model.Height : product.ModelHeight);
        door.doorProductID = product.ID;
        door.name = product.Name;
        door.isMiniVersion = product.isMiniVersion;
        door.RenderCanPassLight = product.RenderCanPassLight;
        door.realSize = doorLength.ToString() + "_" + doorWidth.ToString() + "_" + doorHeight.ToString();
        door.originalSize = door.realSize;
        door.miniModelChangeMat = new System.Collections.Generic.List<RoomProductMiniModelChangeMat>();
        GameObject old2D = ShareMethods.GetWinAndDoor2DGObj(guid);
        if (old2D != null)
        {
            UnityEngine.Object.Destroy(old2D);
        }
        GameObject old3D = ShareMethods.GetWinAndDoor3DGObj(guid, null);
        if (old3D != null)
        {
            UnityEngine.Object.Destroy(old3D);
        }
        if (!is3D)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, wall, null, null, before, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        return door;
    }
}
