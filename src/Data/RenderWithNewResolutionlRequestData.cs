/*
 * Request naming a RenderID and an ExportImageResolutionID, along with customer ID, language code,
 * client OS type and device type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RenderWithNewResolutionlRequestData
{
    public int ClientOSType { get; set; }
    public int CustomerID { get; set; }
    public int DeviceType { get; set; }
    public int ExportImageResolutionID { get; set; }
    public string LanguageCode { get; set; }
    public int RenderID { get; set; }
}
