/*
 * A user image placed on one mesh of a wall: wall GUID and mesh name, image GUID, width, height,
 * show type and state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomWallUserCustomImage
{
    public int Height { get; set; }
    public string ImageGUID { get; set; }
    public CustomImageType ShowType { get; set; }
    public int State { get; set; }
    public string WallGUID { get; set; }
    public string WallMeshName { get; set; }
    public int Width { get; set; }
    public string gUID { get; set; }
    public string id { get; set; }
}
