/*
 * Serializable BoDaXian line: its length, width and a point list that starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderBoDaXianLineDto
{
    public float Length { get; set; }
    public List<CloudRenderPointDto> Points = new List<CloudRenderPointDto>();
    public float Width { get; set; }
}
