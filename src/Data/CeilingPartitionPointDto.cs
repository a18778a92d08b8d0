/*
 * Serializable 2D point of a ceiling partition, with x and y in double.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CeilingPartitionPointDto
{
    public double x { get; set; }
    public double y { get; set; }
}
