/*
 * A floor mark identified by GUID, together with its mark type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomFloorMark
{
    public string GUID { get; set; }
    public RoomFloorMarkType RoomFloorMarkType { get; set; }
}
