/*
 * Holds the EmptyLightPackage, HomeLightPackage and OfficeLightPackage lists of lightpackage, each
 * initialised empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LightPackageData
{
    public List<lightpackage> EmptyLightPackage = new List<lightpackage>();
    public List<lightpackage> HomeLightPackage = new List<lightpackage>();
    public List<lightpackage> OfficeLightPackage = new List<lightpackage>();
}
