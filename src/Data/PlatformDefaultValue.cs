using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-platform defaults of the 2D plan: zoom limits, point and wall-label sizes (NGUI pixels),
/// label fonts and colours, texture quality. Nothing in the sources assigns them and their shipped
/// values are not in the sources: the values below are chosen to keep the plan usable and are
/// marked as such. Texture quality is Unity's mipmap limit (0 full size, 1 half size).
/// </summary>
public class PlatformDefaultValue
{
    public static int highTextureQuality = 0;
    public static int lowTextureQuality = 1;

    // Chosen values (not in the sources).
    public static float minScaleSize = 0.1f;
    public static float maxScaleSize = 2f;
    /// <summary>Two plan points closer than this (plan units) count as one.</summary>
    public static float overlapDifference = 10f;
    public static double wallZNum = 0;
    public static int pointBoxSize = 20;
    public static int pointSelectedBoxSize = 40;
    public static int pointSelectedSize = 30;
    public static int wallLabelwidth = 12;
    public static int wallLabelHeight = 24;
    public static int SolriTiaPCWallLabelBoxHeight = 30;
    public static int wallLabelFontSize = 20;
    public static int wallLabelSelectedFontSize = 24;
    /// <summary>Alpha (0-255) of the selected-wall alert.</summary>
    public static float wallSelectAlertAlphaNum = 128f;
    /// <summary>Label colour of a wall that is not selected (grey).</summary>
    public static Color wallLabelFontColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public static Color wallLabelDefaultFontColor = new Color(0f, 0f, 0f, 1f);
}
