/*
 * Holds two flags, IsFacimile and IsHaveWall, both false by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class IsGoto3D
{
    public bool IsFacimile { get; set; }
    public bool IsHaveWall { get; set; }
}
