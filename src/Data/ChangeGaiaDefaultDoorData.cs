/*
 * Serializable edit values for a default door: X and Z mirroring, angle, height, two lengths, two
 * widths and a margin, all sizes as float. These match ChangeFloorMarkOrWallMarkData without its
 * name, bianju, quxiang, shendu and isSure fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChangeGaiaDefaultDoorData
{
    public bool MirrorX { get; set; }
    public bool MirrorZ { get; set; }
    public float angle { get; set; }
    public float height { get; set; }
    public float length { get; set; }
    public float length2 { get; set; }
    public float margin { get; set; }
    public float width { get; set; }
    public float width2 { get; set; }
}
