/*
 * Links a room, by its GUID, to a numeric room type ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PanoRoomType
{
    public string RoomGUID { get; set; }
    public int RoomTypeId { get; set; }
}
