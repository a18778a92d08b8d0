/*
 * A list of rendered images, starting empty, with a RecordCount held as a float.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RenderImageResultData
{
    public List<RenderImageData> Images = new List<RenderImageData>();
    public float RecordCount { get; set; }
}
