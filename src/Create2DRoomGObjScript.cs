/// <summary>
/// Builds the 2D plan's objects from the plan data when a design is read (points and walls, then
/// doors, windows and openings). Points and walls go through DrawHouseImage; doors get their
/// loading box, windows and openings their 2D object on the wall (DownloadAndCreateAssect).
/// </summary>
public static class Create2DRoomGObjScript
{
    /// <summary>
    /// The plan's points, then its walls (DrawHouseImage.ReloadAllWall: one object per wall under
    /// the plan's lines, as the other readers of a plan build them).
    /// </summary>
    public static void create2DAllPointAndWall()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create2DRoomGObjScript.create2DAllPointAndWall", false);
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (plan == null || DrawHouseImage.current == null || plan.PointList == null || plan.WallList == null)
        {
            return;
        }
        foreach (RoomPointDto p in plan.PointList)
        {
            if (p != null && p.DeleteStatus != 1)
            {
                DrawHouseImage.current.CreatePointGObj(p, new UnityEngine.Vector3((float)p.x, (float)p.y, 0f), true);
            }
        }
        DrawHouseImage.current.ReloadAllWall(true, true, plan.WallList, false);
    }

    /// <summary>
    /// One 2D object per door, window and opening of the plan's live walls: a door gets its
    /// loading box (which also starts its 3D placeholder and its download), a window (type 1) or
    /// an opening (type 2) its object distanceFromStart along the wall from its start point.
    /// </summary>
    public static void create2DAllDoorWinHole()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create2DRoomGObjScript.create2DAllDoorWinHole", false);
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        DownloadAndCreateAssect creator = DownloadAndCreateAssect.downloadAndCreateAssect;
        if (plan == null || plan.WallList == null || creator == null)
        {
            return;
        }
        foreach (RoomWallDto wall in plan.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto begin;
            RoomPointDto end;
            ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
            if (begin == null || end == null)
            {
                continue;
            }
            foreach (RoomWallDoorDto door in wall.WallDoorList)
            {
                if (door != null && door.DeleteStatus != 1)
                {
                    creator.CreateDoorWinLoadingBoxIn2D(door, null, null, CSencesController.Instance.fnGetProducts(door.doorProductID));
                }
            }
            foreach (RoomWallWindowDto window in wall.WallWindowList)
            {
                if (window != null && window.DeleteStatus != 1)
                {
                    createOnWall(creator, wall, begin, end, window.doorProductID, window.gUID, 1, window.FlipStatus, window.realSize, window.distanceFromStart);
                }
            }
            foreach (RoomWallHoleDto hole in wall.WallHoleList)
            {
                if (hole != null && hole.DeleteStatus != 1)
                {
                    createOnWall(creator, wall, begin, end, hole.doorProductID, hole.gUID, 2, hole.FlipStatus, hole.realSize, hole.distanceFromStart);
                }
            }
        }
    }

    internal static void createOnWall(DownloadAndCreateAssect creator, RoomWallDto wall, RoomPointDto begin, RoomPointDto end, string productID, string guid, int type, string flipStatus, string realSize, double distanceFromStart)
    {
        UnityEngine.Vector2 start = new UnityEngine.Vector2((float)begin.x, (float)begin.y);
        UnityEngine.Vector2 at = UnityEngine.Vector2.MoveTowards(start, new UnityEngine.Vector2((float)end.x, (float)end.y), (float)distanceFromStart);
        UnityEngine.Vector3 local = new UnityEngine.Vector3(at.x, at.y, ShareMethods.default2DZNum);
        creator.createDoorWin2DGObj(wall, CSencesController.Instance.fnGetProducts(productID), guid, type, flipStatus,
            (realSize ?? "").Split('_'), local, local, null);
    }
}
