using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MaterialLibraryData
{
    public int ID { get; set; }
    public string Name { get; set; }
    /// <summary>The size of one picture of the material (mm).</summary>
    public int Length { get; set; }
    public int Width { get; set; }
    /// <summary>The material's texture (a texture bundle), put on a part it is given to.</summary>
    public string ImageU3DUrl { get; set; }
}
