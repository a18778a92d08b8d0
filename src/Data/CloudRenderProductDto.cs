/*
 * Serializable placed product for a cloud render: position, rotation and scale, size, product and
 * texture IDs, and flags. It also holds groups of GuiZaoNi settings, a ShiGaoXian region,
 * mini-model material changes and pinHua points. CloudRenderPointDto, CloudRenderRotateAngle and
 * CloudRenderScale carry the vector parts, and CloudRenderProductFloorDto carries the region.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderProductDto
{
    public CloudRenderPointDto Coordinate { get; set; }
    /// <summary>
    /// The GuiZaoNi fields from here through GuiZaoNiSuCaiUVType form one group, and their default
    /// sizes are doubles.
    /// </summary>
    public CloudRenderPointDto GuiZaoNiCenterPos { get; set; }
    public double GuiZaoNiDefHeight { get; set; }
    public double GuiZaoNiDefLength { get; set; }
    public double GuiZaoNiDefWidth { get; set; }
    public string GuiZaoNiInWallName { get; set; }
    public string GuiZaoNiSuCaiColor { get; set; }
    public CloudRenderPointDto GuiZaoNiSuCaiMovePos { get; set; }
    public int GuiZaoNiSuCaiType { get; set; }
    public int GuiZaoNiSuCaiUVType { get; set; }
    public double Height { get; set; }
    public double Length { get; set; }
    public long ProductID { get; set; }
    public CloudRenderRotateAngle RotateAngle { get; set; }
    /// <summary>
    /// Scale per axis in double; standardModelScale below is a second, separate value of the same
    /// type.
    /// </summary>
    public CloudRenderScale Scale { get; set; }
    public CloudRenderProductFloorDto ShiGaoXianRegion { get; set; }
    public bool SuspendedCeilingUserNewRotateAngle { get; set; }
    public long TextureID { get; set; }
    public double Width { get; set; }
    /// <summary>
    /// All sub names packed into one string; this type does not set a separator.
    /// </summary>
    public string allSubNames { get; set; }
    public string gUID { get; set; }
    public bool isBooleanDoorWin { get; set; }
    public bool isCeilObj { get; set; }
    public bool isMiniVersion { get; set; }
    /// <summary>
    /// One entry per sub-model material change; starts empty on construction.
    /// </summary>
    public List<CloudRenderMiniModelChangeMat> miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
    /// <summary>
    /// Starts as an empty list on construction.
    /// </summary>
    public List<CloudRenderPointDto> pinHuaPoints = new List<CloudRenderPointDto>();
    public CloudRenderScale standardModelScale { get; set; }
    public bool u3dIsStandardModel { get; set; }
}
