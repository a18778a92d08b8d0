/*
 * Only member Pillar has value 0, which is also the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RoomFloorMarkType
{
    Pillar,
}
