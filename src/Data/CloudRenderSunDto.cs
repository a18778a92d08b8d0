/*
 * Serializable sun and HDR settings for a cloud render: HDR ID and brightness, on/off and time
 * flags, position, sphere radius, sun brightness and type, an r, g, b colour, and further flags
 * and counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderSunDto
{
    public double HDRBrightness { get; set; }
    public int HDRID { get; set; }
    public bool IsAM { get; set; }
    public bool IsHome { get; set; }
    public bool IsOpen { get; set; }
    public CloudRenderPointDto Position { get; set; }
    public float SphereRadius { get; set; }
    public float SunBrightness { get; set; }
    public int SunType { get; set; }
    /// <summary>
    /// r, g and b are ints; this type checks no range on them.
    /// </summary>
    public int b { get; set; }
    public int g { get; set; }
    public bool isHDR { get; set; }
    public bool isTargetDirectionalSun { get; set; }
    public int kNum { get; set; }
    public int r { get; set; }
    public int waiJing { get; set; }
}
