/*
 * Enum whose implicit values are PingPu 0, ZhengPu 1 and JuZhong 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CustomImageType
{
    PingPu,
    ZhengPu,
    JuZhong,
}
