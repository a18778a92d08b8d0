/*
 * Serializable distance line: direction, distance, a list of line items, and the selected and wall
 * GUIDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DistanceLineData
{
    /// <summary>
    /// Direction is a plain int; this type does not define its coding.
    /// </summary>
    public int Direction { get; set; }
    public double Distance { get; set; }
    public List<DistanceLineItemData> LineData = new List<DistanceLineItemData>();
    public string SelectGUID { get; set; }
    public string wallGUID { get; set; }
}
