/*
 * Serializable list of 2D points with an inner flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FloorPandingsline
{
    public List<Vector2> points = new List<Vector2>();
    public bool tiJiaoXianDingXianInner { get; set; }
}
