using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Scene build indexes for ZFTools.IsCurrentScene: 0 is the personal/home scene (Scene_Personal), 1 the design scene (Scene_HouseLayout).</summary>
public static class CScenes
{
    public const int ELoginScene = 0;
}
