/*
 * Serializable custom image for a cloud render: image ID, size, position, rotation, show type and
 * UV rotation, plus a point list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderCustomImageDto
{
    public long CustomizedImageID { get; set; }
    public int Height { get; set; }
    public double Length { get; set; }
    public CloudRenderPointDto Point { get; set; }
    public CloudRenderRotateAngle RotateAngle { get; set; }
    public int ShowType { get; set; }
    public double UVRotate { get; set; }
    /// <summary>
    /// Separate from the single Point above; starts empty on construction.
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();
}
