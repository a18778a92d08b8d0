/*
 * Enum with explicit values Not_Deleted 0 and Deleted 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum DeleteStatus_Enum
{
    Not_Deleted = 0,
    Deleted = 1,
}
