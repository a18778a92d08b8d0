/*
 * Serializable BoDaXian ZhuanJiao: a centre point, an angle and X and Y scale factors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderBoDaXianZhuanJiaoDto
{
    public float Angle { get; set; }
    public CloudRenderPointDto CenterPoint { get; set; }
    public float ScaleX { get; set; }
    public float ScaleY { get; set; }
}
