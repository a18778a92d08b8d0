/*
 * Serializable ceiling partition: a list of plan points tied to one product GUID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CeilingPartitionDto
{
    /// <summary>
    /// Starts as an empty list on construction.
    /// </summary>
    public List<CeilingPartitionPointDto> CeilingPartitionPointList = new List<CeilingPartitionPointDto>();
    public string productGUID { get; set; }
}
