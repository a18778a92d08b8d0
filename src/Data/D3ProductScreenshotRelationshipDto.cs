/*
 * Serializable record of a render screenshot: cloud render ID, image size and progress, creation
 * time, room and house GUIDs, image and download URLs, type, main-photo flag and upload status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class D3ProductScreenshotRelationshipDto
{
    public int CloudRenderID { get; set; }
    /// <summary>
    /// The size and CreatTime are strings, so nothing here parses them.
    /// </summary>
    public string CloudRenderImageSize { get; set; }
    public int CloudRenderProgress { get; set; }
    public string CreatTime { get; set; }
    public string RoomGUID { get; set; }
    public string SmallImageUrl { get; set; }
    public int Type { get; set; }
    public string downLoadAllUrl { get; set; }
    public string downLoadUrl { get; set; }
    public string gUID { get; set; }
    public string houseGUID { get; set; }
    /// <summary>
    /// id is a string, separate from the int CloudRenderID and from gUID.
    /// </summary>
    public string id { get; set; }
    public bool isMainPhoto { get; set; }
    public int statusUpload { get; set; }
}
