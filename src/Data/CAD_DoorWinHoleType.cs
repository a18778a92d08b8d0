/*
 * Enum whose implicit values are win 0, door 1 and TuiLaMen 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CAD_DoorWinHoleType
{
    win,
    door,
    TuiLaMen,
}
