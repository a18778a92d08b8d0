/*
 * Two static int properties with no initializer, so both read 0 until they are assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConstValue
{
    public static int SceneLayoutEditor { get; set; }
    public static int SceneMain { get; set; }
}
