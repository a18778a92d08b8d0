/*
 * An ID and a float value; GetOutSideValues matches this ID against a design's HDRID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OutSideValues
{
    public int ID { get; set; }
    public float OutSideValue { get; set; }
}
