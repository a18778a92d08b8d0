/*
 * A material override for a named sub-model: material library ID, texture size and its default
 * size, offset and angle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomProductMiniModelChangeMat
{
    public double TexAngle { get; set; }
    public double deffaultSizeHeight { get; set; }
    public double deffaultSizeWidth { get; set; }
    public int matLibraryID { get; set; }
    public double sizeHeight { get; set; }
    public double sizeWidth { get; set; }
    public string subModelMatName { get; set; }
    public double texOffsetX { get; set; }
    public double texOffsetY { get; set; }

    /// <summary>
    /// Every member is a number or a string, so this memberwise copy shares no changeable state
    /// with the original.
    /// </summary>
    public RoomProductMiniModelChangeMat Clone()
    {
        return (RoomProductMiniModelChangeMat)this.MemberwiseClone();
    }

}
