/*
 * Serializable record of one flag: whether a wall mesh is visible in the camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WallMeshInfo
{
    public bool IsVisableInCamera { get; set; }
}
