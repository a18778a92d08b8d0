/*
 * A change to a marked length: the mark's GUID, current and changed lengths, and two integer type
 * codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TapMarkLineData
{
    public int changedLength { get; set; }
    public int curLength { get; set; }
    public int curTapType { get; set; }
    public string markGUID { get; set; }
    public int type { get; set; }
}
