using UnityEngine;

/// <summary>
/// Builds the door record for a door dropped on a wall (new) or on a door (replace). Working out
/// the wall, the distance along it and the door's size from the drop is done by code that is not
/// in the sources: both give null, which the caller reports to the user as a failed creation.
/// </summary>
public static class DragEndCreateData
{
    public static RoomWallDoorDto CreateDoorData_NewData(Products product, bool is3D, GameObject hitObj, Vector3 hitPoint, FurnitureInfo3D hitInfo, float length, float width, float height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEndCreateData.CreateDoorData_NewData " + (product != null ? product.ID : ""), false);
        return null;
    }

    public static RoomWallDoorDto CreateDoorData_Replace(Products product, bool is3D, GameObject hitObj, Vector3 hitPoint, FurnitureInfo3D hitInfo, float length, float width, float height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEndCreateData.CreateDoorData_Replace " + (product != null ? product.ID : ""), false);
        return null;
    }
}
