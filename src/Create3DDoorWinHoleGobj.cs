using UnityEngine;

/// <summary>
/// Places a replaced 3D door, window or opening object in its wall. The object keeps the place of
/// the one it replaces (ReplaceProductScript scales it afterwards); recomputing its place in the
/// wall's frame is done by code that is not in the sources, so each overload logs the request.
/// </summary>
public static class Create3DDoorWinHoleGobj
{
    public static void Set3DDoorWinHoleTransform(GameObject obj, RoomWallDoorDto door, int type, RoomPointDto start, RoomPointDto end, Products product)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform door " + (door != null ? door.gUID : ""), false);
    }

    public static void Set3DDoorWinHoleTransform(GameObject obj, RoomWallWindowDto window, int type, RoomPointDto start, RoomPointDto end, Products product)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform window " + (window != null ? window.gUID : ""), false);
    }

    public static void Set3DDoorWinHoleTransform(GameObject obj, RoomWallHoleDto hole, int type, RoomPointDto start, RoomPointDto end, Products product)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform hole " + (hole != null ? hole.gUID : ""), false);
    }
}
