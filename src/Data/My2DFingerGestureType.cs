/*
 * Three 2D gesture kinds: finger down, drag and one tap; My2DFingerDown is 0 and the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum My2DFingerGestureType
{
    My2DFingerDown,
    My2DDrag,
    My2DOneTap,
}
