/*
 * Serializable material change for one sub-model of a mini model: sub-model name, material library
 * ID, texture UV offsets and rotation, and a current and a default size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderMiniModelChangeMat
{
    public double Height { get; set; }
    public double TextureUVRotate { get; set; }
    public double TextureUVXOffset { get; set; }
    public double TextureUVYOffset { get; set; }
    public double Width { get; set; }
    /// <summary>
    /// defWidth and defHeight form a second size pair alongside Width and Height.
    /// </summary>
    public double defHeight { get; set; }
    public double defWidth { get; set; }
    public int matLibraryID { get; set; }
    public string subModelMatName { get; set; }
}
