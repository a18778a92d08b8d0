/*
 * Holds one wall segment's two endpoints plus a generated unique id.
 */
using System;
using UnityEngine;

public class homeTempWall
{
    public homeTempWall(Vector2 p1V2, Vector2 p2V2)
    {
        this.p1 = new Vector2(p1V2.x, p1V2.y);
        this.p2 = new Vector2(p2V2.x, p2V2.y);
        // Each construction gets its own id, even for identical endpoints.
        this.GUID = Guid.NewGuid().ToString();
    }
    public string GUID { get; set; }

    public Vector2 p1 { get; set; }
    public Vector2 p2 { get; set; }
    
}
