/// <summary>
/// Builds the 2D plan's objects from the plan data when a design is read (points and walls, then
/// doors, windows and openings). Points and walls go through DrawHouseImage; making the door,
/// window and opening objects is done by code that is not in the sources: that step logs the request.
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

    public static void create2DAllDoorWinHole()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create2DRoomGObjScript.create2DAllDoorWinHole", false);
    }
}
