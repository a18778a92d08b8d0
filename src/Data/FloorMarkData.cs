/*
 * Unity component whose single field links its GameObject to a RoomFloorMark.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FloorMarkData : MonoBehaviour
{
    public RoomFloorMark myRoomFloorMark;
}
