/*
 * Two app identifiers, whose ordinal values are 0 and 1 in this order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AppIDType
{
    YZAapp,
    ZXB,
}
