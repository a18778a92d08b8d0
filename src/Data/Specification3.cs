/*
 * Integer length, width and height of a specification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Specification3
{
    public int Height { get; set; }
    public int Length { get; set; }
    public int Width { get; set; }
}
