/*
 * Component that keeps a wall mark reference on the GameObject it is attached to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WallMarkData : MonoBehaviour
{
    public GaiaDrawingEnginee.Attachment.WallMark myWallMark;
}
