using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How the chosen furniture is lined up (fnSetAlign): "left", "right", "top" or "bottom" lines up
/// the footprints' edges with the outermost one on that side; "horizontal" puts their centres on
/// one row (the same plan y), "vertical" in one column (the same plan x), through the middle of
/// them all.
/// </summary>
[Serializable]
public class SetAlignType
{
    public string alignType;
}
