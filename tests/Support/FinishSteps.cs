using System;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// Steps of the finish jobs (E): the catalogue's finish tiles (menu "Finishes", then "Floors" or
/// "Walls") and a tile tapped or dragged into the open room as a person does.
/// </summary>
public static class FinishSteps
{
    /// <summary>Opens the catalogue menu "Finishes" → sub (e.g. "Floors") and returns the shown tile of the product.</summary>
    public static DragProductItem Tile(ProgramHarness program, string sub, int productID)
    {
        var menu = UIBaseManger.GetWindow<LeftMenuManger>();
        program.Frames(10);
        UIPointer.Click(DesignSteps.MenuItem(menu, 0, "Finishes"));
        program.Frames(2);
        UIPointer.Click(DesignSteps.MenuItem(menu, 1, sub));
        if (!program.RunUntil(() => DesignSteps.Tiles(menu).Any(t => t.ID == productID), 300))
            throw new InvalidOperationException("no tile of product " + productID);
        return DesignSteps.Tiles(menu).First(t => t.ID == productID);
    }

    /// <summary>
    /// A tile dragged from the menu and let go over a plan point in 2D, as the tile's drag reports it
    /// (fnDragProduce2DStart / fnMoveingProduce2D, the surface and point under the pointer, fnDragProduce2DEnd).
    /// </summary>
    public static void Drop2D(int productID, GameObject surface, Vector2 planPoint)
    {
        string message = productID + "_" + planPoint.x + "_" + planPoint.y;
        CUserInterface.userInterface.fnDragProduce2DStart(message);
        CUserInterface.userInterface.fnMoveingProduce2D(message);
        DragProductToU3D.dragProductToU3D.changeCurHitGObj(surface);
        DragProductToU3D.dragProductToU3D.changeCurHitPoint(DrawRoomScript.drawRoomScript.houseParent.transform.TransformPoint(new Vector3(planPoint.x, planPoint.y, 0)));
        CUserInterface.userInterface.fnDragProduce2DEnd(message);
    }

    /// <summary>The top bar's 2D/3D switch, clicked until the 3D house of the plan stands.</summary>
    public static void Go3D(ProgramHarness program)
    {
        UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.gameObject);
        if (!program.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count > 0 && CHouse3D.all3DFloorParent.Count > 0, 300))
            throw new InvalidOperationException("the 3D house was not built");
        program.Frames(10);
    }

    /// <summary>A tile dragged in the 3D view and let go over a surface at a world point (fnDragProduce3DStart/…End).</summary>
    public static void Drop3D(int productID, GameObject surface, Vector3 world)
    {
        Vector3 screen = GlobalObject.camera3D.WorldToScreenPoint(world);
        string message = productID + "_" + screen.x + "_" + screen.y;
        CUserInterface.userInterface.fnDragProduce3DStart(productID.ToString());
        CUserInterface.userInterface.fnMoveingProduce3D(message);
        DragProductToU3D.dragProductToU3D.changeCurHitGObj(surface);
        DragProductToU3D.dragProductToU3D.changeCurHitPoint(world);
        CUserInterface.userInterface.fnDragProduce3DEnd(message);
    }
}
