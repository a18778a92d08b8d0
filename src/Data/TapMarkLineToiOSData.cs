/*
 * Carries a single integer, MarginNum, and nothing else.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TapMarkLineToiOSData
{
    public int MarginNum { get; set; }
}
