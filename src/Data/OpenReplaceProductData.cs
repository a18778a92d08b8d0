/*
 * Identifies a product to replace: its GUID, its original product ID and a type code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OpenReplaceProductData
{
    public string originalProductID { get; set; }
    public string productGUID { get; set; }
    public int type { get; set; }
}
