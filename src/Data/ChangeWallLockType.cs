/*
 * Enum whose implicit values are Unlock 0, Normal 1 and Lock 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ChangeWallLockType
{
    Unlock,
    Normal,
    Lock,
}
