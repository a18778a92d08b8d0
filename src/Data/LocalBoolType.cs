using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Values of PCController.saveStatus (0 saved, 1 changed since the last save).</summary>
public static class LocalBoolType
{
    public const int FALSE_ITRUE = 1;
}
