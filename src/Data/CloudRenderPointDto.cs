/*
 * Serializable 3D point for cloud render data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderPointDto
{
    public double X { get; set; }
    /// <summary>
    /// Y is a float while X and Z are doubles, so Y keeps only float precision.
    /// </summary>
    public float Y { get; set; }
    public double Z { get; set; }
}
