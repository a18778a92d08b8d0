/*
 * Serializable record passed with a model API call: a GUID string, a product ID string, a drag-end
 * type, and a list of created object names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CallModelAPIUserInfo
{
    public string GUIDStr { get; set; }
    /// <summary>
    /// Starts as an empty list when the object is constructed.
    /// </summary>
    public List<string> createdGObjNames = new List<string>();
    public string proIDStr { get; set; }
    public WallPaperDragEndType wallPaperDragEndType { get; set; }
}
