/*
 * Serializable light package entry: a name, a main image name, a display value and its render
 * light type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class lightpackage
{
    public int Display { get; set; }
    public string MainImageName { get; set; }
    public string Name { get; set; }
    public RenderLightPackage RenderlighType { get; set; }
}
