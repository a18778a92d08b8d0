/*
 * A room style or type entry: ID, code, name, sort order and solution range type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomStyleAndTypeData
{
    public int Code { get; set; }
    public int ID { get; set; }
    public string Name { get; set; }
    public int SolutionRangeType { get; set; }
    public int Sort { get; set; }
}
