/*
 * A house's images: its GUID and name, list type, main image name and a RoomImages list starting
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomImageLibrary
{
    public string ListType { get; set; }
    public string MainImageFullName { get; set; }
    public List<RoomImage> RoomImages = new List<RoomImage>();
    public string houseGUID { get; set; }
    public string houseName { get; set; }
}
