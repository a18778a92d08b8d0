using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The walls and points of a version-2 plan as the drawing tools edit them
/// (athenaHouseLayoutSolution), kept beside the plan data (RoomDto lists). Its JSON text
/// (AthenaJsonStr) is what the 2D undo history stores and restores.
/// </summary>
public class DrawHouseV2SenseController : MonoBehaviour
{
    public static DrawHouseV2SenseController Instance;

    [HideInInspector]
    public AthenaHouseLayoutSolution athenaHouseLayoutSolution = new AthenaHouseLayoutSolution();

    static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
    {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore
    };

    void Awake()
    {
        Instance = this;
    }

    /// <summary>The current walls and points as JSON (the form the undo history keeps).</summary>
    public string AthenaJsonStr
    {
        get
        {
            return JsonConvert.SerializeObject(athenaHouseLayoutSolution, jsonSettings);
        }
    }

    /// <summary>Replaces the walls and points with those in json (from AthenaJsonStr); empty text clears them.</summary>
    public void SetAthenaHouseLayoutSolutionByJson(string json)
    {
        AthenaHouseLayoutSolution solution = null;
        if (!string.IsNullOrEmpty(json))
        {
            solution = JsonConvert.DeserializeObject<AthenaHouseLayoutSolution>(json, jsonSettings);
        }
        athenaHouseLayoutSolution = solution ?? new AthenaHouseLayoutSolution();
    }

    // The members below convert between the drawing walls and the plan data and remove the drawn
    // objects. Their work is done by code that is not in the sources; each logs the request.

    public void CreateAthenaRoomByRoomDto()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseV2SenseController.CreateAthenaRoomByRoomDto", false);
    }

    public void CreateRoomDtoByAthenaRoom(bool isRefresh)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseV2SenseController.CreateRoomDtoByAthenaRoom", false);
    }

    public void DeleteObj()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseV2SenseController.DeleteObj", false);
    }
}

/// <summary>The walls and points of a version-2 plan (DrawHouseV2SenseController.athenaHouseLayoutSolution).</summary>
public class AthenaHouseLayoutSolution
{
    public List<AthenaWall> Walls = new List<AthenaWall>();

    public List<AthenaPoint> Points = new List<AthenaPoint>();
}
