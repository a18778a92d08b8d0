/*
 * Serializable request for recommended products: client OS and device types, customer, language,
 * paging, and product, purpose type and series IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRecommedProductRequestData
{
    public int ClientOSType { get; set; }
    public int CustomerID { get; set; }
    public int DeviceType { get; set; }
    public string LanguageCode { get; set; }
    /// <summary>
    /// PageIndex and PageSize are plain ints; this type checks no range on them.
    /// </summary>
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
    public int ProductID { get; set; }
    public int PurposeType { get; set; }
    public int SeriesID { get; set; }
}
