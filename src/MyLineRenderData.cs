/*
 * Pairs a LineRenderer with a guid and its two 2D endpoints.
 */
using UnityEngine;

public class MyLineRenderData
{
    public LineRenderer linerender;
    public string guid{ get; set; }
    public Vector2 p1{ get; set; }
    public Vector2 p2{ get; set; }
}
