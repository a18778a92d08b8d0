/*
 * Serializable wall for a cloud render: integer begin and end coordinates, length, thickness, two
 * texture IDs, an arc flag and arc points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderWallDto
{
    /// <summary>
    /// Integer coordinates, so any fraction is lost before a value is stored here.
    /// </summary>
    public int BeginX { get; set; }
    public int BeginY { get; set; }
    public int EndX { get; set; }
    public int EndY { get; set; }
    public float WallLength { get; set; }
    public List<CloudRenderPointDto> arcPointList = new List<CloudRenderPointDto>();
    public bool isArcWall { get; set; }
    public string wallGUID { get; set; }
    public double Thickness { get; set; }
    public long WallMeshATextureID { get; set; }
    public long WallMeshBTextureID { get; set; }
}
