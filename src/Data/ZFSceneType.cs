/*
 * Scene type enum that names only SmallHouse, with the explicit value 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ZFSceneType
{
    SmallHouse = 1,
}
