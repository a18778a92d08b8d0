/*
 * Serializable print result: image and small image URLs, the GUIDs of the record, its solution and
 * its default room, and the printed products.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class returnPrintData
{
    public string DefaultRoomGuid { get; set; }
    public string GUID { get; set; }
    public string ImageUrl { get; set; }
    /// <summary>
    /// Starts as an empty list, so products can be added without a null check.
    /// </summary>
    public List<PrintDataproductlist> ProductList = new List<PrintDataproductlist>();
    public string SmallImageUrl { get; set; }
    public string soulutionGUID { get; set; }
}
