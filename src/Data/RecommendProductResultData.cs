/*
 * Recommended products with a RecordCount; the Products list starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RecommendProductResultData
{
    public List<ServiceResponseProductData> Products = new List<ServiceResponseProductData>();
    public int RecordCount { get; set; }
}
