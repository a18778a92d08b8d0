/*
 * Serializable pair of trims for a cloud render: a DingXian and a TiJiaoXian, each with a height,
 * a point list and a texture ID, plus a single flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderTiJiaoXianAndDingXianDto
{
    public float DingXianHeight { get; set; }
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();
    public long DingXianTextureID { get; set; }
    public float TiJiaoXianHeight { get; set; }
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();
    public long TiJiaoXianTextureID { get; set; }
    /// <summary>
    /// A single flag covering both trims in the entry.
    /// </summary>
    public bool tiJiaoXianDingXianInner { get; set; }
}
