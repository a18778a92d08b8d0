/*
 * Serializable record pairing a new GUID string with an original GUID string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TransformationHouseLayoutData
{
    public string gaiaNewGUID { get; set; }
    public string originalGUID { get; set; }
}
