/*
 * Pairs a price-option detail ID with an ImageU3DUrl string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProductPriceOptionDetails
{
    public int ID { get; set; }
    public string ImageU3DUrl { get; set; }
}
