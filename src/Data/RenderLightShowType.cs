/*
 * Single member NoShow, explicitly 0, so it is also the enum's default value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RenderLightShowType
{
    NoShow = 0,
}
