using System;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// The 3D house: a furnished room (FurnishSteps: a 4000 × 3000 room, its walls 240 thick,
/// with a door on its first wall and a sofa) opened from the home screen, then switched to 3D with the
/// top bar's 2D/3D button as a person clicks it.
/// </summary>
public static class House3DSteps
{
    public const string DoorGUID = "door-1";
    public const string DoorID = "141934";
    public const string SofaGUID = "sofa-1";

    /// <summary>The plan: the furnish room with a 900 × 2100 door centred 1500 along wall-0, and a sofa.</summary>
    public static HouseLayoutSolutionDto Plan()
    {
        var plan = FurnishSteps.Plan(FurnishSteps.Product(SofaGUID, 10101, 121, "2400_950_850", "2000_1500"));
        plan.WallList[0].WallDoorList.Add(new RoomWallDoorDto { gUID = DoorGUID, doorProductID = DoorID, wallGUID = "wall-0", distanceFromStart = 1500, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00" });
        return plan;
    }

    /// <summary>Signs in (member or not), opens the plan and clicks TopOpratePanel.planAndWorldBtn until the 3D house stands.</summary>
    public static ProgramHarness Open3D(bool member = false, CustomerIdentity identity = CustomerIdentity.YeZhu)
    {
        var program = SaveRenderSteps.Boot();
        FurnishSteps.OpenRoom(program, member, Plan(), identity);
        Switch(program);
        if (!program.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count == 4 && CHouse3D.all3DFloorParent.Count == 1
                && ShareMethods.GetProduct3DGObj(SofaGUID) != null, 300))
            throw new InvalidOperationException("the 3D house was not built: 3D " + ShareMethods.is3D + ", walls " + CHouse3D.all3DWallParent.Count + ", floors " + CHouse3D.all3DFloorParent.Count + ", sofa " + (ShareMethods.GetProduct3DGObj(SofaGUID) != null) + ", " + SaveRenderSteps.LastErrors());
        program.Frames(10);
        return program;
    }

    /// <summary>
    /// A room with a sofa and a table opened and shown in 3D, the view turned by one mouse drag to look
    /// down 60° on it from outside and above its ceiling; gives the sofa's and the table's 3D objects.
    /// </summary>
    public static void SofaAndTableSeenFromAbove(ProgramHarness program, out GameObject sofa, out GameObject table)
    {
        FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(
            FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "2000_600"),
            FurnishSteps.Product("table-1", 10301, 141, "1600_900_750", "2000_2400")));
        FinishSteps.Go3D(program);
        GameObject s = null, t = null;
        if (!program.RunUntil(() => (s = ShareMethods.GetProduct3DGObj("sofa-1")) != null && (t = ShareMethods.GetProduct3DGObj("table-1")) != null, 300))
            throw new InvalidOperationException("no sofa and table in 3D");
        sofa = s;
        table = t;
        var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
        Person.Drag(open3D, open3D - new Vector2(0, 200));                              // the view turned to look down 60°
        if (!program.RunUntil(() => Mathf.Abs(Orbit.pitch - 60) < 0.1f, 300)) throw new InvalidOperationException("the view did not turn down: pitch " + Orbit.pitch);
    }

    /// <summary>An empty plan, the rectangle tool's room dragged from 475 195 to 1253 778 round its middle, the tool then ended.</summary>
    public static void RoomDrawnRoundThePlansMiddle(ProgramHarness program)
    {
        PlanMouseSteps.EmptyPlan(program);
        Person.Drag(new Vector2(475, 195), new Vector2(1253, 778), 6);                  // the rectangle tool's room
        program.Frames(2);
        Person.Click(PlanMouseSteps.Top.drawRoomBtn.gameObject);                             // the rectangle tool ends
    }

    /// <summary>
    /// A room drawn with the rectangle tool round the plan's middle (475 195 to 1253 778), shown in 3D
    /// with the view turned down by one mouse drag; gives the spot of the 3D view the drag began at.
    /// </summary>
    public static Vector2 DrawnRoomSeenFromAbove(ProgramHarness program)
    {
        RoomDrawnRoundThePlansMiddle(program);
        FinishSteps.Go3D(program);
        var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
        Person.Drag(open3D, open3D - new Vector2(0, 50));                               // the view turned down
        program.Frames(60);
        return open3D;
    }

    public static TopOpratePanel Top => UIBaseManger.GetWindow<TopOpratePanel>();

    /// <summary>The top bar's 2D/3D switch.</summary>
    public static void Switch(ProgramHarness program)
    {
        UIPointer.Click(Top.planAndWorldBtn.gameObject);
        program.Frames(5);
    }

    public static TBOrbit Orbit => GlobalObject.camera3D.GetComponent<TBOrbit>();

    /// <summary>Area of a face's mesh (its triangles), in 3D units squared.</summary>
    public static float Area(GameObject face)
    {
        var mesh = face.GetComponent<MeshFilter>().mesh;
        var v = mesh.vertices;
        var t = mesh.triangles;
        float area = 0;
        for (int i = 0; i + 2 < t.Length; i += 3)
            area += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).magnitude / 2f;
        return area;
    }

    public static GameObject Face(string wallGUID, string side)
    {
        return ShareMethods.GetWall3DGObjByWallGUID(wallGUID).transform.Find(side).gameObject;
    }

    /// <summary>Height of a wall face's mesh.</summary>
    public static float Height(GameObject face)
    {
        var v = face.GetComponent<MeshFilter>().mesh.vertices;
        return v.Max(p => p.y) - v.Min(p => p.y);
    }

    /// <summary>
    /// The 3D camera brought into the room as a person does: a mouse drag downwards tilts it 15°
    /// down, W held brings it to 8 m from the room's middle (below the ceiling).
    /// </summary>
    public static void CameraIntoRoom(ProgramHarness program)
    {
        var from = new Vector2(Screen.width * 0.3f, Screen.height * 0.3f);   // clear of the UI
        ProgramStart.Person.Move(from);
        ProgramStart.Person.Drag(from, from - new Vector2(0, 50), 5);
        float frames = (Orbit.IdealDistance - 8f) / 0.125f;
        ProgramStart.Person.Hold(KeyCode.W, Mathf.RoundToInt(frames));
        program.Frames(200);
    }

    /// <summary>Frames run until the 3D view has come to rest (its camera no longer moves), as a person waits for it.</summary>
    public static void ViewAtRest(ProgramHarness program)
    {
        Vector3 last = new Vector3(float.NaN, 0, 0);
        if (!program.RunUntil(() => { var now = GlobalObject.camera3D.transform.position; bool rest = now.x == last.x && now.y == last.y && now.z == last.z; last = now; return rest; }, 3000))
            throw new InvalidOperationException("the 3D view did not come to rest");
    }

    /// <summary>The whole pixel where the object shows, as the start's <c>where</c> gives it.</summary>
    public static Vector2 Pixel(GameObject shown)
    {
        Vector2 p = Person.ScreenPoint(shown);
        return new Vector2(Mathf.Round(p.x), Mathf.Round(p.y));
    }

    /// <summary>A double click of the mouse at the pixel where the object shows.</summary>
    public static void DoubleClick(ProgramHarness program, GameObject shown) { Click(program, shown, 2); }

    /// <summary>A click of the mouse (times: 2 for a double click) at the pixel where the object shows.</summary>
    public static void Click(ProgramHarness program, GameObject shown, int times = 1)
    {
        Vector2 point = Pixel(shown);
        ProgramStart.Person.Move(point);
        ProgramStart.Person.Frames(1);
        ProgramStart.Person.Click(point, 0, times);
        program.Frames(20);
    }

    /// <summary>A double click of the mouse at the screen point where the 3D camera sees the world point.</summary>
    public static void DoubleTapAt(ProgramHarness program, Vector3 world)
    {
        Vector3 screen = GlobalObject.camera3D.WorldToScreenPoint(world);
        var point = new Vector2(screen.x, screen.y);
        ProgramStart.Person.Move(point);
        ProgramStart.Person.Frames(1);
        ProgramStart.Person.Click(point, 0, 2);
        program.Frames(3);
    }
}
