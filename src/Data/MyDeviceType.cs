/*
 * Device and OS codes 0 to 11 with fixed values. Some names differ only by case, such as iOS and
 * IOS, yet they are separate codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MyDeviceType
{
    iPhone = 0,
    Android = 1,
    Windows = 2,
    iPad = 3,
    WebGL = 4,
    MacOS = 5,
    AndroidPhone = 6,
    Win7 = 7,
    iOS = 8,
    IOS = 9,
    IPad = 10,
    IPhone = 11,
}
