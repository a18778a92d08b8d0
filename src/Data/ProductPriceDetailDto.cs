/*
 * One detail of a product price: bind type, ID and title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProductPriceDetailDto
{
    public int BindType { get; set; }
    public int ID { get; set; }
    public string title { get; set; }
}
