/*
 * A plain service record whose only behaviour is a field-by-field copy into a local record;
 * ProductIDs stays one string rather than a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An AI room as the service lists it; serviceDataToLocalData gives the local record.</summary>
[Serializable]
public class AIRoomsData
{
    public string GUID { get; set; }
    public int StyleID { get; set; }
    public int RoomType { get; set; }
    public string JsonFilePath { get; set; }
    public string ImageFilePath { get; set; }
    public string SmallImageFilePath { get; set; }
    /// <summary>
    /// Product IDs come as a single string here, unlike the integer list in AIRoomS, and are copied
    /// as they are.
    /// </summary>
    public string ProductIDs { get; set; }
    public string AIHouseJsonURL { get; set; }

    /// <summary>
    /// Copies all eight properties one to one, and RoomType stays an int. Each call returns a new
    /// record, so later assignments to this object don't reach it.
    /// </summary>
    public MyDBAIRoomData serviceDataToLocalData()
    {
        return new MyDBAIRoomData()
        {
            GUID = this.GUID,
            StyleID = this.StyleID,
            RoomType = this.RoomType,
            JsonFilePath = this.JsonFilePath,
            ImageFilePath = this.ImageFilePath,
            SmallImageFilePath = this.SmallImageFilePath,
            ProductIDs = this.ProductIDs,
            AIHouseJsonURL = this.AIHouseJsonURL,
        };
    }
}
