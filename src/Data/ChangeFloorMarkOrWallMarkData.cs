/*
 * Serializable set of edit values for a floor or wall mark: X and Z mirroring, angle, length,
 * width and height values, margin, name and an isSure flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChangeFloorMarkOrWallMarkData
{
    public bool MirrorX { get; set; }
    public bool MirrorZ { get; set; }
    public float angle { get; set; }
    /// <summary>
    /// bianju1 and bianju2 are ints, while the size fields around them are floats.
    /// </summary>
    public int bianju1 { get; set; }
    public int bianju2 { get; set; }
    public float height { get; set; }
    public bool isSure { get; set; }
    public float length { get; set; }
    public float length2 { get; set; }
    public float margin { get; set; }
    public string name { get; set; }
    public int quxiang { get; set; }
    public float shendu { get; set; }
    public float width { get; set; }
    public float width2 { get; set; }
}
