using System;
using UnityEngine;

/// <summary>
/// Builds the door record for a door dropped on a wall (new) or on a door (replace). A new door is
/// worked out from the wall hit and the drop point; a replacement takes the place of the door hit.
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
        if (product == null || hitObj == null)
        {
            return null;
        }
        string wallGUID = is3D ? (hitObj.transform.parent != null ? hitObj.transform.parent.name : null) : hitObj.name;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        if (wall == null || begin == null || end == null)
        {
            return null;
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
        float along = wallLength > 0 ? Vector2.Dot(point - a, (b - a) / wallLength) : 0f;
        float half = Mathf.Min(doorLength / ShareMethods.furnitureScale / 2f, wallLength / 2f);   // realSize is in mm, the wall in plan units
        along = Mathf.Clamp(along, half, wallLength - half);

        RoomWallDoorDto door = new RoomWallDoorDto
        {
            gUID = Guid.NewGuid().ToString(), name = product.Name, doorProductID = product.ID, wallGUID = wall.gUID,
            distanceFromStart = along, marginFloor = 0, FlipStatus = "00", isMiniVersion = product.isMiniVersion,
            RenderCanPassLight = product.RenderCanPassLight,
            realSize = doorLength.ToString() + "_" + doorWidth.ToString() + "_" + doorHeight.ToString(),
        };
        door.originalSize = door.realSize;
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
