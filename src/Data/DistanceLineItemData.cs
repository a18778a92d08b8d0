/*
 * Serializable distance line item: a GUID and an image URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DistanceLineItemData
{
    public string GUID { get; set; }
    public string SamllImageUrl { get; set; }
}
