using System;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// Steps of the furniture jobs done as a person does them in an open design: the
/// catalogue's tiles dragged onto the plan, screen points of plan positions.
/// </summary>
public static class FurnitureSteps
{
    /// <summary>The screen point (2D camera) of a plan point in mm.</summary>
    public static Vector2 ScreenOf(Vector2 planPoint)
    {
        var world = DrawRoomScript.drawRoomScript.houseParent.transform.TransformPoint(new Vector3(planPoint.x, planPoint.y, 0));
        var p = GlobalObject.camera2D.WorldToScreenPoint(world);
        return new Vector2(p.x, p.y);
    }

    /// <summary>Opens the catalogue's column-0 entry and its column-1 entry and waits for its tiles.</summary>
    public static DragProductItem[] OpenCategory(ProgramHarness program, string group, string category)
    {
        var menu = UIBaseManger.GetWindow<LeftMenuManger>();
        program.Frames(10);
        // the group is clicked unless it is open already (a second click closes it)
        if (!DesignSteps.MenuItem(menu, 0, group).GetComponent<LeftMenuCtor>().selectState)
            UIPointer.Click(DesignSteps.MenuItem(menu, 0, group));
        program.Frames(2);
        UIPointer.Click(DesignSteps.MenuItem(menu, 1, category));
        if (!program.RunUntil(() => DesignSteps.Tiles(menu).Length > 0, 300))
            throw new InvalidOperationException("no tiles for " + category);
        program.Frames(5);
        return DesignSteps.Tiles(menu);
    }

    /// <summary>
    /// A tile dragged with the mouse onto the screen point of a plan point (the pointer's events
    /// sent to the tile, as the catalogue's list lays out no screen places for its tiles).
    /// </summary>
    public static void DragTile(ProgramHarness program, DragProductItem tile, Vector2 planPoint)
    {
        UIPointer.Over = null;
        InputState.PressMouse(0);
        UIPointer.Drag(tile.gameObject, UIPointer.ScreenPointOf(tile.gameObject), ScreenOf(planPoint));
        InputState.ReleaseMouse(0);
        program.Frames(2);
    }
}

public static class FurniturePlans
{
    /// <summary>The furnish room with a sofa and a table joined as one group.</summary>
    public static HouseLayoutSolutionDto GroupedRoom()
    {
        var sofa = FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "1500_1000");
        var table = FurnishSteps.Product("table-1", 10105, 122, "1200_800_10", "1500_2200");
        // the service's model IDs (a favourite group sends them as numbers)
        sofa.ModelID = "101011"; sofa.MakeupID = "0";
        table.ModelID = "101051"; table.MakeupID = "0";
        var plan = FurnishSteps.Plan(sofa, table);
        plan.groupProductList.Add(new HouseGroupProduct { GUID = "group-1", Level = 1, Products = new[] { "sofa-1", "table-1" }, RoomDtoGUID = FurnishSteps.RoomGUID, FlipStatus = "00", coordinate = "1500_1600", realSize = "2400_2000" });
        return plan;
    }
}
