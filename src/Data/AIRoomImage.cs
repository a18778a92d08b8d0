/*
 * Serializable record of one image: a small-image URL, a download URL and a string isMainPhoto
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AIRoomImage
{
    public string SmallImageUrl { get; set; }
    public string isMainPhoto { get; set; }
    public string downLoadUrl { get; set; }
}
