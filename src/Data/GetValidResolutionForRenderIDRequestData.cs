/*
 * Request parameters for valid resolutions: customer, client OS and device types, language, and
 * the RenderIDs to check, which start empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetValidResolutionForRenderIDRequestData
{
    public int ClientOSType { get; set; }
    public int CustomerID { get; set; }
    public int DeviceType { get; set; }
    public string LanguageCode { get; set; }
    public List<int> RenderIDs = new List<int>();
}
