/*
 * Serializable record of an AI room: its images, product IDs and product names, style, room type
 * and the GUID of its solution.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AIRoomS
{
    public string GUID { get; set; }
    /// <summary>
    /// The list fields start empty rather than null, so entries can be added straight away.
    /// </summary>
    public List<AIRoomImage> Images = new List<AIRoomImage>();
    public string ProRelationJson { get; set; }
    public List<int> ProductIDs = new List<int>();
    public string RoomType { get; set; }
    public string SolutionGUID { get; set; }
    public int StyleID { get; set; }
    public List<string> Products = new List<string>();
}
