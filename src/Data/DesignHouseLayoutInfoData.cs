/*
 * Serializable house layout info for a design: community name, location, provide version, scanning
 * ID and JSON URL, and a mobile draw type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DesignHouseLayoutInfoData
{
    public string CommunityName { get; set; }
    public string Location { get; set; }
    public int ProvideVersion { get; set; }
    public string ScanningID { get; set; }
    public string ScanningJsonUrl { get; set; }
    public int mobileSelectDrawType { get; set; }
}
