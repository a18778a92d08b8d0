using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The person's mouse and keys on the 2D plan (Person, as the start's commands act; the plan's
/// gesture recognizers and NGUI's UICamera on the 2D camera read them): taps and drags at the
/// screen points where plan positions show, right clicks and key chords; and the plan's live records.
/// </summary>
public static class PlanMouseSteps
{
    /// <summary>Signs in, starts a new design and begins free drawing: the empty plan is up.</summary>
    public static void EmptyPlan(ProgramHarness program, bool member = false)
    {
        var way = DesignSteps.NewDesign(program, member);
        DesignSteps.FreeDraw(program, way);
    }

    public static TopOpratePanel Top { get { return UIBaseManger.GetWindow<TopOpratePanel>(); } }

    /// <summary>The screen point where a plan position (plan units) shows through the 2D camera.</summary>
    public static Vector2 Screen(Vector2 plan)
    {
        Vector3 world = GlobalObject.points.transform.TransformPoint(new Vector3(plan.x, plan.y, 0f));
        Vector3 s = GlobalObject.camera2D.WorldToScreenPoint(world);
        return new Vector2(s.x, s.y);
    }

    /// <summary>A left click at a plan position (Person.Click at its screen point).</summary>
    public static void Tap(ProgramHarness program, Vector2 plan)
    {
        Person.Click(Screen(plan));
        program.Frames(15);      // past the plan's repeated-tap window
    }

    /// <summary>Taps each plan position in turn.</summary>
    public static void TapAll(ProgramHarness program, params Vector2[] plan)
    {
        foreach (Vector2 p in plan) Tap(program, p);
    }

    /// <summary>A press at one plan position, the mouse moved in steps to another, and the release there.</summary>
    public static void Drag(ProgramHarness program, Vector2 from, Vector2 to)
    {
        Person.Drag(Screen(from), Screen(to), 6);
        program.Frames(2);
    }

    /// <summary>A right click at a plan position.</summary>
    public static void RightClick(ProgramHarness program, Vector2 plan)
    {
        Person.Click(Screen(plan), 1);
        program.Frames(2);
    }

    /// <summary>Ctrl held while key is pressed and let go.</summary>
    public static void Ctrl(ProgramHarness program, KeyCode key)
    {
        Person.Chord(KeyCode.LeftControl, key);
        program.Frames(2);
    }

    public static RoomPointDto[] Points { get { return ShareMethods.currentProgramData.PointList.Where(p => p != null && p.DeleteStatus != 1).ToArray(); } }

    public static RoomWallDto[] Walls { get { return ShareMethods.currentProgramData.WallList.Where(w => w != null && w.DeleteStatus != 1).ToArray(); } }

    public static RoomDto[] Rooms { get { return ShareMethods.currentProgramData.RoomList.Where(r => r != null && r.DeleteStatus != 1).ToArray(); } }
}
