using System;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>Steps of the tile panel and the hand-drawn border line in the FurnishSteps room.</summary>
public static class TilePanelSteps
{
    /// <summary>
    /// Signs in, opens the room, taps the floor tile of the catalogue (it covers the room's floor),
    /// goes to 3D, walks in and double-clicks the floor: the tile panel (CiZhuanViewMessagePanel).
    /// </summary>
    public static CiZhuanViewMessagePanel OpenTilePanel(ProgramHarness program, int tileID)
    {
        FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
        var tile = FinishSteps.Tile(program, "Floors", tileID);
        program.Frames(2);
        UIPointer.Click(tile.gameObject);
        var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
        if (!program.RunUntil(() => room.floorTextureID == tileID.ToString(), 300))
            throw new InvalidOperationException("the tile did not cover the floor");
        FinishSteps.Go3D(program);
        House3DSteps.CameraIntoRoom(program);
        GameObject floor;
        ShareMethods.GetRoom3DFloorByRoomGUID(FurnishSteps.RoomGUID, out floor);
        // beyond the room's middle (labels at the screen's centre take a click there)
        House3DSteps.DoubleTapAt(program, floor.GetComponent<Renderer>().bounds.center + new Vector3(0, 0, 8));
        if (!program.RunUntil(() => ProgramHarness.Shown<CiZhuanViewMessagePanel>(), 60))
            throw new InvalidOperationException("the tile panel did not open; " + SaveRenderSteps.LastErrors());
        program.Frames(30);
        return UIBaseManger.GetWindow<CiZhuanViewMessagePanel>();
    }

    /// <summary>
    /// The left menu's back button, "save" in the question that follows, then the home screen's
    /// designs page, the design and its "open": the room of the design opened again.
    /// </summary>
    public static RoomDto LeaveSavingAndOpenAgain(ProgramHarness program)
    {
        var requests = SaveRenderSteps.Requests(program);
        if (ShareMethods.is3D) House3DSteps.Switch(program);
        program.Frames(30);
        UIPointer.Click(UIBaseManger.GetWindow<LeftMenuManger>().backBtn);
        if (!program.RunUntil(() => ProgramHarness.Shown<NewBuildPanel>(), 120))
            throw new InvalidOperationException("no save question; " + SaveRenderSteps.LastErrors());
        UIPointer.Click(ProgramHarness.Find<NewBuildPanel>().saveBtn);
        if (program.RunUntil(() => ProgramHarness.Shown<SaveWithEditPanel>() || SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"), 600)
            && !SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"))
            UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
        if (!program.RunUntil(() => HomeSteps.Home() != null && HomeSteps.Home().gameObject.activeInHierarchy, 1000))
            throw new InvalidOperationException("not back home; " + SaveRenderSteps.LastErrors());
        program.Frames(120);    // the scene change's fade ends (a design opened before then is not switched to)
        var list = HomeSteps.OpenDesignsPage(program);
        if (!program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300))
            throw new InvalidOperationException("the saved design is not listed");
        program.Frames(2);
        UIPointer.Click(HomeSteps.DesignButtons(list)[0].button);
        if (!program.RunUntil(() => ProgramHarness.Find<ViewSolutionsDetailsPanel>().Result != null, 300))
            throw new InvalidOperationException("no design details");
        UIPointer.Click(ProgramHarness.Find<ViewSolutionsDetailsPanel>().openBtn);
        if (!program.RunUntil(() => HomeSteps.InDesignScene() && ShareMethods.currentProgramData != null
                && ShareMethods.currentProgramData.gUID == FurnishSteps.PlanGUID && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 3000))
            throw new InvalidOperationException("the saved design did not open; " + SaveRenderSteps.LastErrors());
        return ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
    }

    /// <summary>The tapped part of the room's 3D floor (named by the room's GUID, tag Floor) and the floor's middle.</summary>
    public static GameObject FloorPart(out Vector3 middle)
    {
        GameObject floor;
        ShareMethods.GetRoom3DFloorByRoomGUID(FurnishSteps.RoomGUID, out floor);
        middle = floor.GetComponent<Renderer>().bounds.center;
        return floor.transform.Find(FurnishSteps.RoomGUID).gameObject;
    }

    /// <summary>One click of the mouse where the 3D camera sees the world point, then a pause (taps closer than 0.25 s count once).</summary>
    public static void TapAt(ProgramHarness program, Vector3 world)
    {
        Vector3 screen = GlobalObject.camera3D.WorldToScreenPoint(world);
        var point = new Vector2(screen.x, screen.y);
        ProgramStart.Person.Move(point);
        ProgramStart.Person.Frames(1);
        ProgramStart.Person.Click(point, 0, 1);
        program.Frames(30);
    }
}
