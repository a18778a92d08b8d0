/*
 * Serializable point with a GUID and float X and Y coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoDaXianPointDto
{
    public string GUID { get; set; }
    public float X { get; set; }
    public float Y { get; set; }
}
