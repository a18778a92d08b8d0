using UnityEngine;

/// <summary>Members of ZFTools that other scripts use and that ZFTools.cs does not declare.</summary>
public partial class ZFTools
{
    /// <summary>Scenes by build index (scene 0 holds the sign-in and home panels).</summary>
    public enum SceneReference
    {
        LoginScene = 0,
    }

    /// <summary>Whether the scene is loaded.</summary>
    public static bool IsCurrentScene(SceneReference scene)
    {
        return IsCurrentScene((int)scene);
    }

    /// <summary>Whether the client's language is other than Simplified Chinese ("zh-Hans").</summary>
    public static bool IsNotSimlifiedCN()
    {
        return CSencesController.curLanguageStr == null || CSencesController.curLanguageStr.ToLower() != "zh-hans";
    }
}
