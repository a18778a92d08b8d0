/*
 * Serializable AI rooms response extending defaultData, with a Result that holds a page of rooms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetAIRoomsReponseResultData : defaultData
{
    public GetAIRoomsResultData Result { get; set; }
}

/// <summary>A page of AI rooms (GetAIRooms' Result).</summary>
[Serializable]
public class GetAIRoomsResultData
{
    /// <summary>
    /// Carried alongside AIRooms rather than computed from it; the list starts empty on
    /// construction.
    /// </summary>
    public int RecordCount { get; set; }
    public List<AIRoomsData> AIRooms = new List<AIRoomsData>();
}
