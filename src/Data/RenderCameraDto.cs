/*
 * Camera settings for a render, keyed by GUID: position, rotation and target position as separate
 * doubles, plus field of view, clipping planes, ideal distance, pitch and yaw, correction flag,
 * list image and resolution ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RenderCameraDto
{
    public string GUID { get; set; }
    public bool IsOpenCorrection { get; set; }
    public double clippingPlanes { get; set; }
    public double fieldOfView { get; set; }
    public double idealDistance { get; set; }
    public double idealPitch { get; set; }
    public double idealYaw { get; set; }
    public int imageResolutionID { get; set; }
    public string listImage { get; set; }
    /// <summary>
    /// Each axis is its own double; building a Vector3 from them needs an explicit cast of each to
    /// float.
    /// </summary>
    public double localPositionX { get; set; }
    public double localPositionY { get; set; }
    public double localPositionZ { get; set; }
    public double rotateX { get; set; }
    public double rotateY { get; set; }
    public double rotateZ { get; set; }
    public double targetLocalPositionX { get; set; }
    public double targetLocalPositionY { get; set; }
    public double targetLocalPositionZ { get; set; }
}
