/*
 * Settings for one light package: exposure as a double, lights value as a float, the package type
 * and outside values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RennderPackagegSettingDto
{
    public double ExposedValue { get; set; }
    public float LightsValue { get; set; }
    public RenderLightPackage PackageType { get; set; }
    public List<OutSideValues> outSideValues = new List<OutSideValues>();
}
