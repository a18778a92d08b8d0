/*
 * One room image record: house and room GUIDs, room type ID and name, image ID and path, small
 * image URL, creation time string, and cloud render ID, size and progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomImage
{
    public int CloudRenderID { get; set; }
    public string CloudRenderImageSize { get; set; }
    public int CloudRenderProgress { get; set; }
    public string CreatTime { get; set; }
    public string HouseGUID { get; set; }
    public string RoomGUID { get; set; }
    public int RoomTypeId { get; set; }
    public string SmallImageUrl { get; set; }
    public int Type { get; set; }
    public string imageID { get; set; }
    public string imagepath { get; set; }
    public string roomTypeName { get; set; }
}
