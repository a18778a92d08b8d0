/*
 * A menu location given as float X and Y.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShowMenuControllerPointDto
{
    public float X { get; set; }
    public float Y { get; set; }
}
