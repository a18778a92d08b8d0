/*
 * A door on a wall, keyed by gUID: wall and back-wall GUIDs with a distance from the start of
 * each, marginFloor, original and real sizes as strings, flags and material overrides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomWallDoorDto
{
    public int DeleteStatus { get; set; }
    public string FlipStatus { get; set; }
    public bool RenderCanPassLight { get; set; }
    public double backWallDistanceFromStart { get; set; }
    public string backWallGUID { get; set; }
    public double distanceFromStart { get; set; }
    public string doorProductID { get; set; }
    public string gUID { get; set; }
    public bool isGaiaDefault { get; set; }
    public bool isMiniVersion { get; set; }
    public double marginFloor { get; set; }
    public List<RoomProductMiniModelChangeMat> miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
    public string name { get; set; }
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string wallGUID { get; set; }

    /// <summary>
    /// Shallow copy: the copy and the original hold the same miniModelChangeMat list, so editing
    /// its contents through either shows in both; RoomWallDto.Clone calls this for each door.
    /// </summary>
    public RoomWallDoorDto Clone()
    {
        return (RoomWallDoorDto)this.MemberwiseClone();
    }

}
