/*
 * A loose set of parameters shared by many operations. It holds sizes such as length, width,
 * height, thickness, margin and room height, an angle, and the GUIDs of the product, door, hole or
 * window involved. It also holds integer codes for options such as isJuZhong, isPingPu and
 * isZhengPu, which are ints rather than bools, and values such as intensity, range and undo/redo.
 * Unset fields keep their defaults of 0, false or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Params
{
    public double height { get; set; }
    public int isBeFullOf { get; set; }
    public int isUseAllRoom { get; set; }
    public double length { get; set; }
    public double margin { get; set; }
    public double width { get; set; }
    public int Customindex { get; set; }
    public string MirrorValue { get; set; }
    public double RoomHeight { get; set; }
    public string RoomName { get; set; }
    public bool ShowMatSameAs { get; set; }
    public bool ShowReplaceBtn { get; set; }
    public double Thickness { get; set; }
    public double UndoRedoValue { get; set; }
    public double angle { get; set; }
    public string changeType { get; set; }
    public string doorGUID { get; set; }
    public string holeGUID { get; set; }
    public double intensityValue { get; set; }
    public bool isCanEdit { get; set; }
    public int isJuZhong { get; set; }
    public bool isMiniVersion { get; set; }
    public int isPingPu { get; set; }
    public int isZhengPu { get; set; }
    public string productID { get; set; }
    public double rangeValue { get; set; }
    public int romeTypeCode { get; set; }
    public string roomProductGUID { get; set; }
    public int roomStyleID { get; set; }
    public string winGUID { get; set; }
}
