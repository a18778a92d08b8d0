/*
 * Serializable link between a room and a cloud-render screenshot: the render ID, image size and
 * progress, a type, two image URLs and its own GUID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AddScreenshotRelationship
{
    public int CloudRenderID { get; set; }
    public string CloudRenderImageSize { get; set; }
    public int CloudRenderProgress { get; set; }
    public string RoomGUID { get; set; }
    public string SmallImageUrl { get; set; }
    public int Type { get; set; }
    public string downLoadUrl { get; set; }
    public string gUID { get; set; }
}
