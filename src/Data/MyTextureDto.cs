/*
 * Texture settings for a product: its GUID and parent GUID, product ID, angle, colour, offset and
 * size, corner resource data, and texture URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MyTextureDto
{
    public string GUID { get; set; }
    public string ParentGUID { get; set; }
    public string ProductID { get; set; }
    public int TexAngle { get; set; }
    public string TexColor { get; set; }
    public string TexOffset { get; set; }
    public string TexSize { get; set; }
    public int AroundCornerResourceSize { get; set; }
    public string AroundCornerURL { get; set; }
    public string ProductTexURL { get; set; }

    /// <summary>
    /// Shallow copy; every member is a value or a string, so the copy can be edited without
    /// touching the original.
    /// </summary>
    public MyTextureDto Clone()
    {
        return (MyTextureDto)this.MemberwiseClone();
    }

}
