/*
 * Single member kScene_PC, explicitly 0, which is also the default value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SceneTypeEnum
{
    kScene_PC = 0,
}
