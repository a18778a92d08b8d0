/*
 * A texture entry tied to a room product by roomProductGUID, with its own GUID, category, product
 * and makeup IDs, delete status, image URL and isPuMan flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomProductSubTexture
{
    public int DeleteStatus { get; set; }
    public string GuiZaoNiTuAnImageURL { get; set; }
    public int categoryID { get; set; }
    public bool isPuMan { get; set; }
    public string productID { get; set; }
    public string MakeupID { get; set; }
    public string gUID { get; set; }
    public string roomProductGUID { get; set; }
}
