/*
 * Settings of one sun entry keyed by GUID: on and open flags, colour as r, g and b ints,
 * brightness, angle, coordinate string, marginFloor, type, status and an rps file name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SunDto
{
    public float E { get; set; }
    public string GUID { get; set; }
    public bool IsHome { get; set; }
    public float SunBrightness { get; set; }
    public int SunType { get; set; }
    public int angle { get; set; }
    public int b { get; set; }
    public string coordinate { get; set; }
    public int g { get; set; }
    public bool isAutoSet { get; set; }
    public bool isOpen { get; set; }
    public bool isTargetDirectionalSun { get; set; }
    public int kNum { get; set; }
    public float marginFloor { get; set; }
    public int r { get; set; }
    public string rpsFileName { get; set; }
    public int status { get; set; }
    public int waiJing { get; set; }

    /// <summary>
    /// Every member is a number, bool or string, so this memberwise copy is fully independent of
    /// the original.
    /// </summary>
    public SunDto Clone()
    {
        return (SunDto)this.MemberwiseClone();
    }

}
