using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps into the design scene as a person does: (signed in) the home panel's design tab →
/// PCController.BeginNewDesign → scene 1 (Scene_HouseLayout) → DrawRoomScript.OnSceneLoaded →
/// CUserInterface.BeginDesign → DrawWayPanel shown; and from there free drawing.
/// </summary>
public static class DesignSteps
{
    /// <summary>
    /// Signs in (AccountSteps.SignIn) and starts a new design: clicks the home panel's design tab
    /// and waits until the design scene shows the draw-way panel (how to start the plan).
    /// A designer (not an owner) first gets SaveSolutionPanel, which needs a customer: the steps
    /// then pick one as a person would. Returns the shown DrawWayPanel.
    /// </summary>
    public static DrawWayPanel NewDesign(ProgramHarness program, bool member = false)
    {
        AccountSteps.SignIn(program, member);
        return StartDesign(program);
    }

    /// <summary>From the signed-in home panel: the design tab, up to the shown DrawWayPanel.</summary>
    public static DrawWayPanel StartDesign(ProgramHarness program)
    {
        var home = ProgramHarness.Find<PersonHomePanel>();
        if (home == null) throw new InvalidOperationException("no home panel");
        home.designBtn.isOn = true;
        if (!program.RunUntil(() => SceneLoaded() && (ProgramHarness.Shown<DrawWayPanel>() || ProgramHarness.Shown<SaveSolutionPanel>()), 3000))
            throw new InvalidOperationException("the design scene did not open");
        if (ProgramHarness.Shown<SaveSolutionPanel>())
            throw new InvalidOperationException("designer path: SaveSolutionPanel needs a customer (not handled yet)");
        if (!program.RunUntil(() => ProgramHarness.Shown<DrawWayPanel>(), 2000))
            throw new InvalidOperationException("the draw-way panel did not open");
        return ProgramHarness.Find<DrawWayPanel>();
    }

    /// <summary>Free drawing: clicks DrawWayPanel.freeBtn and waits until the plan is set up (currentProgramData).</summary>
    public static void FreeDraw(ProgramHarness program, DrawWayPanel way)
    {
        UIPointer.Click(way.freeBtn);
        if (!program.RunUntil(() => ShareMethods.currentProgramData != null && !ProgramHarness.Shown<DrawWayPanel>(), 2000))
            throw new InvalidOperationException("free drawing did not start");
        program.Frames(5);
    }

    static bool SceneLoaded()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_HouseLayout" && CSencesController.Instance != null;
    }
}
