/*
 * Serializable set of integer sizes for an added mark: a height, two lengths, two widths and a
 * margin, plus its type and name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AddMarkData
{
    public int Height { get; set; }
    public int Length { get; set; }
    public int Length2 { get; set; }
    public int Margin { get; set; }
    public int MarkType { get; set; }
    public string Name { get; set; }
    public int Width { get; set; }
    public int Width2 { get; set; }
}
