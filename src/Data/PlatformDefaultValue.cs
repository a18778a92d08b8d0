using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlatformDefaultValue
{
    public static int SolriTiaPCWallLabelBoxHeight { get; set; }
    public static int highTextureQuality { get; set; }
    public static int lowTextureQuality { get; set; }
    public static float maxScaleSize { get; set; }
    public static float minScaleSize { get; set; }
    public static float overlapDifference { get; set; }
    public static int pointBoxSize { get; set; }
    public static int pointSelectedBoxSize { get; set; }
    public static int pointSelectedSize { get; set; }
    public static Color wallLabelDefaultFontColor { get; set; }
    public static Color wallLabelFontColor { get; set; }
    public static int wallLabelFontSize { get; set; }
    public static int wallLabelHeight { get; set; }
    public static int wallLabelSelectedFontSize { get; set; }
    public static int wallLabelwidth { get; set; }
    public static float wallSelectAlertAlphaNum { get; set; }
    public static double wallZNum { get; set; }
}
