/*
 * Serializable record of a wall moulding band: its wall, room, group and wall face, its height
 * above the floor, its width and two textures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class YaoXianDto
{
    /// <summary>
    /// A value of 1 marks the record deleted, and the band builders then remove its object instead
    /// of building it.
    /// </summary>
    public int DeleteStatus { get; set; }
    public string GUID { get; set; }
    public double MarginFloor { get; set; }
    public string MyGroupGUID { get; set; }
    public string RoomGUID { get; set; }
    public string WallGUID { get; set; }
    /// <summary>
    /// Names the wall face, a or b; a name that contains b puts the band on the right of the wall's
    /// begin-to-end direction.
    /// </summary>
    public string WallMeshName { get; set; }
    public MyTextureDto WallTex { get; set; }
    public double Width { get; set; }
    public MyTextureDto YaoXianTex { get; set; }
}
