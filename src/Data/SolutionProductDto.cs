using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A product of a design as the save request lists it per room (HouseLayoutSolutionDto.ProductsList).</summary>
[Serializable]
public class SolutionProductDto
{
    public string RoomGUID { get; set; }
    public int productID { get; set; }
    public string productPriceID { get; set; }
    /// <summary>How many; null counts as one.</summary>
    public int? count { get; set; }
}
