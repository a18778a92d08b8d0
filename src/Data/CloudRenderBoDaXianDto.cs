/*
 * Serializable BoDaXian region for a cloud render: floor outline points and size, floor texture
 * IDs and UV placement, and the Lines and ZhuanJiaos that belong to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderBoDaXianDto
{
    public float FloorLength { get; set; }
    /// <summary>
    /// Starts as an empty list on construction.
    /// </summary>
    public List<CloudRenderPointDto> FloorPoints = new List<CloudRenderPointDto>();
    public double FloorTextureLength { get; set; }
    public double FloorTextureWidth { get; set; }
    /// <summary>
    /// The texture rotation and UV offsets are doubles, unlike the float FloorLength and
    /// FloorWidth.
    /// </summary>
    public double FloorUVRotate { get; set; }
    public double FloorUVX { get; set; }
    public double FloorUVY { get; set; }
    public float FloorWidth { get; set; }
    public int ImageType { get; set; }
    public int InnerCustomizedImageID { get; set; }
    public long InnerProductTextureID { get; set; }
    /// <summary>
    /// Line and ZhuanJiao lists both start empty on construction.
    /// </summary>
    public List<CloudRenderBoDaXianLineDto> Lines = new List<CloudRenderBoDaXianLineDto>();
    public long TextureID { get; set; }
    public List<CloudRenderBoDaXianZhuanJiaoDto> ZhuanJiaos = new List<CloudRenderBoDaXianZhuanJiaoDto>();
}
