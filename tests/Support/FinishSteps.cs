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
    /// The shown catalogue tile of the product dragged with the mouse and let go over a plan point
    /// in 2D (the drag finds the surface under the pointer).
    /// </summary>
    public static void Drop2D(ProgramHarness program, int productID, Vector2 planPoint)
    {
        DragShownTile(program, productID, FurnitureSteps.ScreenOf(planPoint));
    }

    /// <summary>The shown catalogue tile of the product dragged with the mouse and let go at a screen point.</summary>
    public static void DropAt(ProgramHarness program, int productID, Vector2 screen) { DragShownTile(program, productID, screen); }

    /// <summary>The mouse pressed on the shown catalogue tile of the product, moved to a screen point and released there.</summary>
    static void DragShownTile(ProgramHarness program, int productID, Vector2 to)
    {
        var tile = DesignSteps.Tiles(UIBaseManger.GetWindow<LeftMenuManger>()).First(t => t.ID == productID).gameObject;
        Vector2 from = Person.ScreenPoint(tile);
        ProgramStart.Person.Press(from, 0, tile);   // the list lays out no screen places for its tiles
        program.Frames(1);
        for (int i = 1; i <= 10; i++)
        {
            ProgramStart.Person.Move(Vector2.Lerp(from, to, i / 10f));
            program.Frames(1);
        }
        ProgramStart.Person.Release(0);
        program.Frames(2);
    }

    /// <summary>
    /// The border product (30501) from the catalogue's floors, let go by drop, and the question that
    /// follows (ClickCreateBoDaXianPanel) answered "auto", 250 mm from the walls: the room's border line.
    /// </summary>
    public static BoDaXianDto AutoBorder(ProgramHarness program, Action<int> drop)
    {
        Tile(program, "Floors", 30501);
        drop(30501);
        if (!program.RunUntil(() => ProgramHarness.Shown<ClickCreateBoDaXianPanel>(), 300)) throw new InvalidOperationException("no border question");
        var panel = UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>();
        Person.Click(panel.autoBtn.gameObject);
        DesignSteps.Retype(panel.disInput, "250");
        Person.Click(panel.enterSureBtn.gameObject);
        return ShareMethods.currentProgramData.RoomList.SelectMany(r => r.BoDaXianList).Single();
    }

    /// <summary>The top bar's 2D/3D switch, clicked until the 3D house of the plan stands.</summary>
    public static void Go3D(ProgramHarness program)
    {
        UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.gameObject);
        if (!program.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count > 0 && CHouse3D.all3DFloorParent.Count > 0, 300))
            throw new InvalidOperationException("the 3D house was not built");
        program.Frames(10);
    }

    /// <summary>The shown catalogue tile of the product dragged with the mouse in the 3D view and let go where the 3D camera sees a world point.</summary>
    public static void Drop3D(ProgramHarness program, int productID, Vector3 world)
    {
        DragShownTile(program, productID, ScreenOf(world));
    }

    public static HouseLayoutSolutionDto LitRoom()
    {
        var plan = FurnishSteps.Plan();
        plan.RoomList[0].addLightList.Add(new LightDto { GUID = "light-1", lightType = "201", coordinate = "2000_1500", marginFloor = 2600, size = "500_500", brightness = 40, color = "255_255_255", temperature = 4500 });
        return plan;
    }

    /// <summary>
    /// The room clicked in 2D, the 3D house, then the render panel's "new light package" confirmed:
    /// the light-setting mode of the room (RenderImageLightSettingPanel) is open.
    /// </summary>
    public static void OpenLightSetting(ProgramHarness program, string preset = null)
    {
        UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().worldRenderBtn);
        if (!program.RunUntil(() => ProgramHarness.Shown<RenderImagePanel>(), 100)) throw new InvalidOperationException("the render panel did not open");
        NewLightPackage(program, preset);
    }

    /// <summary>
    /// On the open render panel, "new light package", the preset of that name chosen (else the first)
    /// and confirmed: the light-setting mode of the room is open.
    /// </summary>
    public static void NewLightPackage(ProgramHarness program, string preset = null)
    {
        // a light setting just finished, or a confirm dialog just answered, has gone from over the render panel
        program.RunUntil(() => !ProgramHarness.Shown<RenderImageLightSettingPanel>() && !AccountSteps.PopupShown<GlobalAlterPanel>(), 120);
        UIPointer.Click(UIBaseManger.GetWindow<RenderImagePanel>().CreatCusLightBtn);
        if (!program.RunUntil(() => ProgramHarness.Shown<RenderCreateLightPanel>(), 100)) throw new InvalidOperationException("the light package panel did not open");
        var create = UIBaseManger.GetWindow<RenderCreateLightPanel>();
        program.Frames(1);      // a person's click comes a frame after it shows (its presets are laid out by then)
        if (preset != null) Person.Click(create.LightTrans.Find(preset).gameObject);       // where they show, over the render panel
        Person.Click(create.ConfirmBtn.gameObject);
        program.Frames(60);
        if (!ProgramHarness.Shown<RenderImageLightSettingPanel>()) throw new InvalidOperationException("the light setting did not open");
    }

    /// <summary>A double click of the mouse where the 3D camera sees the world point.</summary>
    public static void DoubleClickAt(ProgramHarness program, Vector3 world)
    {
        PointerClickAt(program, world, 2);
    }

    static Vector2 ScreenOf(Vector3 world)
    {
        Vector3 screen = GlobalObject.camera3D.WorldToScreenPoint(world);
        return new Vector2(screen.x, screen.y);
    }

    /// <summary>The W key held until the orbit camera is inside the room (close to its target).</summary>
    public static void WalkIn(ProgramHarness program)
    {
        var orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        InputState.PressKey(KeyCode.W);
        program.RunUntil(() => orbit.IdealDistance < 10, 1000);
        InputState.ReleaseKey(KeyCode.W);
        program.Frames(60);
    }

    /// <summary>The mouse pressed where the 3D camera sees one world point, moved and released where it sees another.</summary>
    public static void PressMoveRelease(ProgramHarness program, Vector3 from, Vector3 to)
    {
        ProgramStart.Person.Move(ScreenOf(from));
        ProgramStart.Person.Frames(1);
        ProgramStart.Person.Drag(ScreenOf(from), ScreenOf(to), 5);
        program.Frames(5);
    }

    /// <summary>The mouse moved to where the 3D camera sees the world point and clicked there (times: 2 for a double click).</summary>
    public static void PointerClickAt(ProgramHarness program, Vector3 world, int times = 1)
    {
        Vector2 point = ScreenOf(world);
        ProgramStart.Person.Move(point);
        ProgramStart.Person.Frames(1);
        ProgramStart.Person.Click(point, 0, times);
        program.Frames(20);
    }
}
