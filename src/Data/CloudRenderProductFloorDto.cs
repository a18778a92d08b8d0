/*
 * Serializable floor region of a product: inner texture ID, length and width, and texture UV
 * offsets and rotation, all sizes as double.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderProductFloorDto
{
    public long InnerProductTextureID { get; set; }
    public double Length { get; set; }
    public double TextureUVX { get; set; }
    public double TextureUVY { get; set; }
    public double UVRotate { get; set; }
    public double Width { get; set; }
}
