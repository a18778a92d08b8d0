/*
 * Serializable wall segment, identified by its GUID and joining a begin point and an end point,
 * both also given as GUID strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoDaXianWallDto
{
    public string BeginPointGUID { get; set; }
    /// <summary>
    /// A plain int; this type does not check its range.
    /// </summary>
    public int DeleteStatus { get; set; }
    public string EndPointGUID { get; set; }
    public string GUID { get; set; }
}
