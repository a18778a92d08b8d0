/*
 * Serializable per-axis scale with X, Y and Z as doubles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderScale
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
}
