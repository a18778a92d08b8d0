using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The four distance lines shown around a door, window or product on a wall. The four objects are
/// made once and refilled with setValue, so lists holding them stay current.
/// </summary>
[Serializable]
public class OnWallLineJoint
{
    public bool onWall;
    public LineJoint up = new LineJoint();
    public LineJoint down = new LineJoint();
    public LineJoint left = new LineJoint();
    public LineJoint right = new LineJoint();
}
