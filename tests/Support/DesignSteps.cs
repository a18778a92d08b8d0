using System;
using Newtonsoft.Json;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps into the design scene as a person does: signed in (AccountSteps.SignIn, as a home owner,
/// whose new design starts without the customer dialog), the home panel's design tab →
/// PCController.BeginNewDesign → scene 1 (Scene_HouseLayout) → DrawRoomScript.OnSceneLoaded →
/// CUserInterface.BeginDesign → DrawWayPanel shown; from there free drawing, and the engine's
/// room click that opens the room panel.
/// </summary>
public static class DesignSteps
{
    /// <summary>Signs in and starts a new design; returns the shown DrawWayPanel (how to start the plan).</summary>
    public static DrawWayPanel NewDesign(ProgramHarness program, bool member = false)
    {
        AccountSteps.SignIn(program, member, CustomerIdentity.YeZhu);
        return StartDesign(program);
    }

    /// <summary>From the signed-in home panel: the design tab, up to the shown DrawWayPanel.</summary>
    public static DrawWayPanel StartDesign(ProgramHarness program)
    {
        var home = ProgramHarness.Find<PersonHomePanel>();
        if (home == null) throw new InvalidOperationException("no home panel");
        UIPointer.Click(home.designBtn);
        if (!program.RunUntil(() => InDesignScene() && ProgramHarness.Shown<DrawWayPanel>(), 3000))
            throw new InvalidOperationException("the design scene did not show the draw-way panel");
        return ProgramHarness.Find<DrawWayPanel>();
    }

    /// <summary>Free drawing: clicks DrawWayPanel.freeBtn and waits until the empty plan is set up.</summary>
    public static void FreeDraw(ProgramHarness program, DrawWayPanel way)
    {
        UIPointer.Click(way.freeBtn);
        if (!program.RunUntil(() => ShareMethods.currentProgramData != null && !ProgramHarness.Shown<DrawWayPanel>(), 2000))
            throw new InvalidOperationException("free drawing did not start");
        program.Frames(5);
    }

    /// <summary>
    /// A room chosen in 2D as a person does it: a double click on an open spot of its floor (the
    /// floor's object, named by the room's GUID under the plan's floors), where the plan's double tap
    /// (DrawRoomScript.OnDoubleTap) selects the room and sends "ClickRoom" to the host, which opens
    /// RoomChickMessage2DPanel; returns the shown panel.
    /// </summary>
    public static RoomChickMessage2DPanel ClickRoom(ProgramHarness program, RoomDto room)
    {
        var floor = GlobalObject.flools.transform.Find(room.gUID);
        if (floor == null) throw new InvalidOperationException("the room has no 2D floor");
        Person.Click(Person.OpenSpotOn(floor.gameObject), 0, 2);
        if (!program.RunUntil(() => ProgramHarness.Shown<RoomChickMessage2DPanel>(), 60))
            throw new InvalidOperationException("the room panel did not open");
        return ProgramHarness.Find<RoomChickMessage2DPanel>();
    }

    /// <summary>
    /// Opens a saved plan in the design scene through the engine bridge's load entry
    /// (CUserInterface.fnLoadProgectList, PlayU3DData with the plan JSON → CSencesController.EnterSolutionDetails
    /// → DrawRoomScript.CurrentProgramDataJsonToObject) and waits until it is loaded.
    /// </summary>
    public static void LoadPlan(ProgramHarness program, HouseLayoutSolutionDto plan)
    {
        var data = new PlayU3DData { houseLayoutSolutionID = plan.id, houseLayoutSolutionData = JsonConvert.SerializeObject(plan), ProviderVersion = 1 };
        CUserInterface.userInterface.fnLoadProgectList(JsonConvert.SerializeObject(data));
        if (!program.RunUntil(() => ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.gUID == plan.gUID && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 1000))
            throw new InvalidOperationException("the plan did not load");
        program.Frames(5);
    }

    /// <summary>
    /// A click on a wall in 2D as a person does it: on an open spot of the wall's object (named by its
    /// GUID under the plan's lines) as the 2D camera shows it. The plan's tap (DrawRoomScript.OnTap, the hit
    /// through UICamera) makes it the tapped and chosen wall, and WallCenterLineDrawScript sends its
    /// data ("ClickWall") to the host, which opens Click2dWallpanel; returns the shown panel.
    /// </summary>
    public static Click2dWallpanel ClickWall(ProgramHarness program, RoomWallDto wall)
    {
        var wallObj = ShareMethods.GetWallGObj(wall);
        if (wallObj == null) throw new InvalidOperationException("the wall has no 2D object");
        Person.Click(Person.OpenSpotOn(wallObj));      // on the wall, beside its length label
        if (!program.RunUntil(() => ProgramHarness.Shown<Click2dWallpanel>(), 60))
            throw new InvalidOperationException("the wall panel did not open");
        return ProgramHarness.Find<Click2dWallpanel>();
    }

    /// <summary>The catalogue menu's entry in column (0–2) whose label reads title.</summary>
    public static GameObject MenuItem(LeftMenuManger menu, int column, string title)
    {
        var col = menu.contentArr[column].transform;
        for (int i = 0; i < col.childCount; i++)
        {
            var item = col.GetChild(i);
            var label = item.GetComponentInChildren<Text>();
            if (item.gameObject.activeSelf && label != null && label.text == title) return item.gameObject;
        }
        throw new InvalidOperationException("no menu entry " + title + " in column " + column);
    }

    /// <summary>The labels of the shown entries of a catalogue menu column.</summary>
    public static string[] MenuTitles(LeftMenuManger menu, int column)
    {
        var col = menu.contentArr[column].transform;
        var titles = new System.Collections.Generic.List<string>();
        for (int i = 0; i < col.childCount; i++)
        {
            var label = col.GetChild(i).GetComponentInChildren<Text>();
            if (col.GetChild(i).gameObject.activeSelf && label != null) titles.Add(label.text);
        }
        return titles.ToArray();
    }

    /// <summary>The catalogue's shown product tiles (their drag component carries the product).</summary>
    public static DragProductItem[] Tiles(LeftMenuManger menu)
    {
        var tiles = new System.Collections.Generic.List<DragProductItem>();
        var page = menu.ProductParent;
        for (int i = 0; i < page.childCount; i++)
        {
            var tile = page.GetChild(i).GetComponent<DragProductItem>();
            if (tile != null && tile.gameObject.activeSelf && tile.ID > 0) tiles.Add(tile);
        }
        return tiles.ToArray();
    }

    /// <summary>Replaces an input field's text as a person does: backspaces over it, then types.</summary>
    public static void Retype(InputField field, string text)
    {
        UIPointer.Type(field, new string('\b', field.text.Length) + text);
    }

    public static bool InDesignScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_HouseLayout" && CSencesController.Instance != null;
    }
}
