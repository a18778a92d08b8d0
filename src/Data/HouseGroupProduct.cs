/*
 * A product group in a house layout, linked to its layout, room and parent group by GUID, with its
 * product entries and placement values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HouseGroupProduct
{
    public bool AutoAttract { get; set; }
    public ChairArrayMessage ChairArraymsg { get; set; }
    public int DeleteStatus { get; set; }
    public string FavoriteGroupGUID { get; set; }
    public string FlipStatus { get; set; }
    public string GUID { get; set; }
    public string HouseLayoutGUID { get; set; }
    public int Level { get; set; }
    public string ParentGUID { get; set; }
    public string[] Products { get; set; }
    public string RoomDtoGUID { get; set; }
    public double angel { get; set; }
    public string coordinate { get; set; }
    public string key { get; set; }
    public double marginFloor { get; set; }
    public string realSize { get; set; }

    /// <summary>
    /// Shallow copy: the Products array and ChairArraymsg are shared with the original, so editing
    /// them changes both objects.
    /// </summary>
    public HouseGroupProduct Clone()
    {
        return (HouseGroupProduct)this.MemberwiseClone();
    }

}
