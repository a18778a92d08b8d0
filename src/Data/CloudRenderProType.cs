/*
 * Enum whose implicit values are Furniture 0, Liang 1 and ZhuZi 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CloudRenderProType
{
    Furniture,
    Liang,
    ZhuZi,
}
