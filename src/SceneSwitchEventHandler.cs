/*
 * Static relay whose methods raise the switch, enter and exit actions; each call does nothing when
 * no handler is subscribed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public static class SceneSwitchEventHandler
{
    public static Action<int,bool> SwitchScenes;

    public static Action<int> EnterSwitch;
    public static Action<int> ExitSwitch;

    public static void EnterSwitchScenes(int targetScene)
    {
        EnterSwitch?.Invoke(targetScene);
    }

    public static void ExitSwitchScenes(int targetScene)
    {
        ExitSwitch?.Invoke(targetScene);
    }

    /// <summary>
    /// isOpenSolutionLibrary defaults to false, so calls that omit it never request the library.
    /// </summary>
    public static void CallSwitchScenes(int targetScene, bool isOpenSolutionLibrary = false)
    {
        SwitchScenes?.Invoke(targetScene, isOpenSolutionLibrary);
    }
}
