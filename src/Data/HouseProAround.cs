/*
 * Describes items arranged around a main product: the around product's ID, count, spacing, radian
 * and type, the main product's size, position and spacing, and the sub-product GUIDs held in one
 * string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HouseProAround
{
    public string AroundProID { get; set; }
    public int AroundProNum { get; set; }
    public double AroundProSpace { get; set; }
    public float AroundRadian { get; set; }
    public string AroundType { get; set; }
    public int DeleteStatus { get; set; }
    public int MainProLength { get; set; }
    public double MainProSpace { get; set; }
    public int MainProWidth { get; set; }
    public int MainProX { get; set; }
    public int MainProY { get; set; }
    public string SubProGUIDs { get; set; }

    /// <summary>
    /// Shallow copy; every member is a value or a string, so the copy can be edited without
    /// touching the original.
    /// </summary>
    public HouseProAround Clone()
    {
        return (HouseProAround)this.MemberwiseClone();
    }

}
