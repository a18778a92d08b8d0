/*
 * Serializable state at the start of dragging a wall product: the room product, two margins and a
 * room flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DragBeginWallProDto
{
    public bool inWallMeshARoom { get; set; }
    public float marginBP { get; set; }
    public float marginWall { get; set; }
    public RoomProductDto roomPro { get; set; }
}
