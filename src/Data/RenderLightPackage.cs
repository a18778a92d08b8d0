/*
 * Fifteen lighting presets numbered 0 (Normal) to 14 (Empty) in declared order, so a default value
 * is Normal, not Empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RenderLightPackage
{
    Normal,
    CVRenderNormal,
    CVRenderNormalGamma22,
    CVRenderHandle,
    CVRenderHandleGamma22,
    Balance,
    Real,
    SolriTia2,
    QiWu2,
    LightingSet_Campus_MiLanDiGe,
    LightingSet_Dim,
    LightingSet_Zen,
    LightingSet_Modern,
    LightingSet_Natural,
    Empty,
}
