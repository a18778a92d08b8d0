/*
 * Five open modes; DrawWall has the value 0 and is therefore the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum OpenType
{
    DrawWall,
    Fasmile,
    createByHand,
    None,
    Normal,
}
