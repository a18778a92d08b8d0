/*
 * Render progress for a RenderID as an integer, with full and small image URLs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SetRenderProgressData
{
    public string ImageURL { get; set; }
    public int RenderID { get; set; }
    public int RenderProgress { get; set; }
    public string SmallImageURL { get; set; }
}
