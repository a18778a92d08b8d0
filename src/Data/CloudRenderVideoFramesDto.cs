/*
 * Serializable camera state for one video frame: clipping plane, field of view, angle and
 * coordinate, the same four fields CloudRenderResult holds for its main camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderVideoFramesDto
{
    public float CameraClippingPlanes { get; set; }
    public float CameraFieldOfView { get; set; }
    public CloudRenderPointDto cameraAngle { get; set; }
    public CloudRenderPointDto cameraCoordinate { get; set; }
}
