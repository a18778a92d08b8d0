/*
 * Serializable pair of integers: the main product's length and width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AroundData
{
    public int MainProLength { get; set; }
    public int MainProWidth { get; set; }
}
