using UnityEngine;

/// <summary>
/// Places a 3D door, window or opening object in its wall: in the wall's frame (the wall's 3D
/// object, at the house's origin) at its distance from the wall's begin point and its height
/// above the floor, turned to run along the wall, scaled by its real over its original size and
/// its mirror state (as the replacement step scales it), its box collider as large as the
/// original size and the wall's thickness.
/// </summary>
public static class Create3DDoorWinHoleGobj
{
    public static void Set3DDoorWinHoleTransform(GameObject obj, RoomWallDoorDto door, int type, RoomPointDto start, RoomPointDto end, Products product)
    {
        if (door != null)
        {
            SetTransform(obj, door.wallGUID, door.distanceFromStart, door.marginFloor, door.realSize, door.originalSize, door.FlipStatus, start, end);
        }
    }

    public static void Set3DDoorWinHoleTransform(GameObject obj, RoomWallWindowDto window, int type, RoomPointDto start, RoomPointDto end, Products product)
    {
        if (window != null)
        {
            SetTransform(obj, window.wallGUID, window.distanceFromStart, window.marginFloor, window.realSize, window.originalSize, window.FlipStatus, start, end);
        }
    }

    public static void Set3DDoorWinHoleTransform(GameObject obj, RoomWallHoleDto hole, int type, RoomPointDto start, RoomPointDto end, Products product)
    {
        if (hole != null)
        {
            SetTransform(obj, hole.wallGUID, hole.distanceFromStart, hole.marginFloor, hole.realSize, hole.originalSize, hole.FlipStatus, start, end);
        }
    }

    /// <summary>Sizes are width_thickness_height in mm; distance and height above the floor in plan units.</summary>
    static void SetTransform(GameObject obj, string wallGUID, double distanceFromStart, double marginFloor, string realSize, string originalSize, string flipStatus, RoomPointDto start, RoomPointDto end)
    {
        if (obj == null || start == null || end == null)
        {
            return;
        }
        Vector2 a = start.MyV2() / ShareMethods.exceptNum;
        Vector2 b = end.MyV2() / ShareMethods.exceptNum;
        Vector2 dir = b == a ? Vector2.right : (b - a).normalized;
        Vector2 p = a + dir * ((float)distanceFromStart / ShareMethods.exceptNum);
        obj.transform.localPosition = new Vector3(p.x, (float)marginFloor / ShareMethods.exceptNum, p.y);
        obj.transform.localEulerAngles = new Vector3(0f, -Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, 0f);

        MathD math = DrawRoomScript.drawRoomScript.shareMathD;
        string[] real = string.IsNullOrEmpty(realSize) ? new string[0] : realSize.Split('_');
        string[] orig = string.IsNullOrEmpty(originalSize) ? real : originalSize.Split('_');
        if (real.Length < 3 || orig.Length < 3)
        {
            return;
        }
        int xNum;
        int zNum;
        ChangeDoorWin.changeDoorWin.GetFlipStatus(flipStatus, out xNum, out zNum);
        float ow = math.StringToFloat(orig[0]);
        float oh = math.StringToFloat(orig[2]);
        obj.transform.localScale = new Vector3(ow > 0 ? math.StringToFloat(real[0]) / ow * xNum : xNum, oh > 0 ? math.StringToFloat(real[2]) / oh : 1f, zNum);
        BoxCollider box = obj.GetComponent<BoxCollider>();
        if (box != null)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
            float mmTo3D = 1f / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            float depth = Mathf.Max(math.StringToFloat(orig[1]) * mmTo3D, wall != null ? (float)wall.thickness * 2f / ShareMethods.exceptNum : 0f);
            box.size = new Vector3(ow * mmTo3D, oh * mmTo3D, depth);
            box.center = new Vector3(0f, oh * mmTo3D / 2f, 0f);
            if (obj.transform.childCount > 0)
            {
                // the model's place (child 0): its picking part as large as the box
                obj.transform.GetChild(0).localScale = box.size;
            }
        }
    }
}
