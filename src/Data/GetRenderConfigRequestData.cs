/*
 * Request parameters for the render configuration: customer, client OS and device types, language,
 * the DisplayVideoConfig value, and paging through PageIndex and PageSize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRenderConfigRequestData
{
    public int ClientOSType { get; set; }
    public int CustomerID { get; set; }
    public int DeviceType { get; set; }
    public int DisplayVideoConfig { get; set; }
    public string LanguageCode { get; set; }
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
}
