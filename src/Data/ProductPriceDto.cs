/*
 * A product price with its final price, detail entries, details title string and productID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProductPriceDto
{
    public double FinallyPrice { get; set; }
    public int ID { get; set; }
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<ProductPriceDetailDto> details = new List<ProductPriceDetailDto>();
    public string detailsTitleStr { get; set; }
    public int productID { get; set; }
}
