/*
 * Enum whose implicit values are door 0, win 1, hole 2, Door 3 and Window 4; the names that differ
 * only by case are distinct values, and door and win sit in the reverse order of
 * CAD_DoorWinHoleType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum DoorWinHoleEnum
{
    door,
    win,
    hole,
    Door,
    Window,
}
