/*
 * Serializable record of a BoDaXian that belongs to a room: its points, walls, two textures, width
 * and delete status, with a Clone that copies its lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoDaXianDto
{
    public List<BoDaXianPointDto> BoDaXianPoints = new List<BoDaXianPointDto>();
    public MyTextureDto BoDaXianTex { get; set; }
    public List<BoDaXianWallDto> BoDaXianWalls = new List<BoDaXianWallDto>();
    public int DeleteStatus { get; set; }
    public MyTextureDto FloorTex { get; set; }
    public string GUID { get; set; }
    public string RoomGUID { get; set; }
    public float Width { get; set; }

    /// <summary>Copy whose point and wall lists are new lists (the entries are shared).</summary>
    public BoDaXianDto Clone()
    {
        // MemberwiseClone shares every reference, so the copy's lists and floor texture are
        // replaced on the lines below.
        BoDaXianDto copy = (BoDaXianDto)this.MemberwiseClone();
        copy.BoDaXianPoints = BoDaXianPoints == null ? null : new List<BoDaXianPointDto>(BoDaXianPoints);
        copy.BoDaXianWalls = BoDaXianWalls == null ? null : new List<BoDaXianWallDto>(BoDaXianWalls);
        // Only FloorTex is cloned, so BoDaXianTex still points to the same object as in the
        // source.
        if (FloorTex != null)
        {
            copy.FloorTex = FloorTex.Clone();
        }
        return copy;
    }

}
