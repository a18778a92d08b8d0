/*
 * Wraps a list of room styles, which starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomStyle
{
    public List<RoomStyleAndTypeData> RoomStyles = new List<RoomStyleAndTypeData>();
}
