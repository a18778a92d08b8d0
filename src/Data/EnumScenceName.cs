using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Scene build indexes for ZFTools.IsCurrentScene: 0 is the personal/home scene (Scene_Personal), 1 the design scene (Scene_HouseLayout).</summary>
public static class EnumScenceName
{
    public const int Empty3DScence = 1;
}
