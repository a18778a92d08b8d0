/*
 * Serializable rotation with X, Y and Z as floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderRotateAngle
{
    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }
}
