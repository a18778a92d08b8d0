/// <summary>
/// Builds the 2D plan's objects from the plan data when a design is read (points and walls, then
/// doors, windows and openings). Making those objects is done by code that is not in the sources;
/// both steps log the request.
/// </summary>
public static class Create2DRoomGObjScript
{
    public static void create2DAllPointAndWall()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create2DRoomGObjScript.create2DAllPointAndWall", false);
    }

    public static void create2DAllDoorWinHole()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Create2DRoomGObjScript.create2DAllDoorWinHole", false);
    }
}
