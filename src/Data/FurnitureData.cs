/*
 * Serializable furniture entry: a GUID and a 2D location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FurnitureData
{
    public string GUID { get; set; }
    public Vector2 furLocation { get; set; }
}
