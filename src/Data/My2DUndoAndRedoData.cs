/*
 * One undo or redo step of the 2D editor; type says what kind of step it is. It can hold added and
 * deleted points and walls, rooms, products, groups, openings, and the GUIDs of items tied to a
 * deleted wall. Every list and dictionary starts empty, so a step that does not use one finds it
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class My2DUndoAndRedoData
{
    public List<RoomPointDto> addPoints = new List<RoomPointDto>();
    public List<RoomWallDto> addWalls = new List<RoomWallDto>();
    public Dictionary<string, string> allChangeProNewIDDic = new Dictionary<string, string>();
    public Dictionary<string, string> allChangeProOriginalIDDic = new Dictionary<string, string>();
    public string athenaJsonStr { get; set; }
    public RoomProductDto beddingDto { get; set; }
    public ChairArrayMessage chairArrayMsg { get; set; }
    public RoomPointDto currentPointDto { get; set; }
    public List<RoomDto> currentRooms = new List<RoomDto>();
    public RoomWallDto currentWallDto { get; set; }
    /// <summary>
    /// delPointGObjs and delWallGObjs hold live scene GameObjects rather than DTOs, so a step keeps
    /// references into the scene itself.
    /// </summary>
    public List<GameObject> delPointGObjs = new List<GameObject>();
    public List<RoomPointDto> delPoints = new List<RoomPointDto>();
    public List<RoomProductDto> delProducts = new List<RoomProductDto>();
    public List<GameObject> delWallGObjs = new List<GameObject>();
    public List<RoomWallDto> delWalls = new List<RoomWallDto>();
    public string deleteWallGUID { get; set; }
    public List<string> deleteWallRelationalCustomImageGUIDs = new List<string>();
    public List<string> deleteWallRelationalDingXianGUIDs = new List<string>();
    public List<string> deleteWallRelationalProGUIDs = new List<string>();
    public List<string> deleteWallRelationalTiJiaoXianGUIDs = new List<string>();
    public List<string> deleteWallRelationalYaoXianGUIDs = new List<string>();
    public RoomWallDoorDto doorDto { get; set; }
    public string drawRoomLastPointGUID { get; set; }
    /// <summary>
    /// firstPoint and secondPoint are Vector3 values, so they are copied in when set and default to
    /// the origin.
    /// </summary>
    public Vector3 firstPoint { get; set; }
    /// <summary>
    /// groupDtosJson and proDtoJsonList keep objects as JSON strings rather than references, so
    /// later edits to the live objects do not change the stored step.
    /// </summary>
    public List<string> groupDtosJson = new List<string>();
    public RoomWallHoleDto holeDto { get; set; }
    public HouseGroupProduct houseGroupPro { get; set; }
    public List<HouseGroupProduct> houseGroupProList = new List<HouseGroupProduct>();
    public HouseProAround houseProAround { get; set; }
    public List<RoomProductDto> onCurrentProducts = new List<RoomProductDto>();
    public RoomPointDto pointDto { get; set; }
    public List<string> proDtoJsonList = new List<string>();
    public List<string> proGUIDList = new List<string>();
    public RoomProductDto productDto { get; set; }
    public RoomDto roomDto { get; set; }
    public Vector3 secondPoint { get; set; }
    public UndoOrRedoType type { get; set; }
    public RoomWallDto wallDto { get; set; }
    public RoomWallWindowDto winDto { get; set; }
}
