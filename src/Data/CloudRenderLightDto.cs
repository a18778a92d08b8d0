/*
 * Serializable light for a cloud render: GUID and type, position, rotation and size, and
 * brightness, colour, temperature, distribution and reflection options, with a list of excluded
 * names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderLightDto
{
    public string GUID { get; set; }
    public string LightType { get; set; }
    public CloudRenderPointDto Position { get; set; }
    public CloudRenderRotateAngle RotateAngle { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }
    public double Brightness { get; set; }
    /// <summary>
    /// Colour is stored as a string; this type does not fix its format.
    /// </summary>
    public string Color { get; set; }
    public int Temperature { get; set; }
    public bool userTemperature { get; set; }
    public string intensityType { get; set; }
    public double lightDistribution { get; set; }
    public bool closeAffectSpecualr { get; set; }
    public bool openAffectReflections { get; set; }
    /// <summary>
    /// Names kept as strings; starts as an empty list on construction.
    /// </summary>
    public List<string> excludeList = new List<string>();
}
