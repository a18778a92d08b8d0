using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A furnished room to work in: a saved plan (one 4 m × 3 m room, its four walls and corners, and
/// the products given) opened through the program's own load path, CUserInterface.fnLoadProgectList
/// (PlayU3DData with the plan JSON) → CSencesController.EnterSolutionDetails →
/// DrawRoomScript.CurrentProgramDataJsonToObject, which fills ShareMethods.currentProgramData.
/// </summary>
public static class FurnishSteps
{
    public const string RoomGUID = "room-0001";
    public const string PlanGUID = "plan-0001";

    /// <summary>The plan: a 4000 × 3000 room (coordinates in mm) with the given products placed in it.</summary>
    public static HouseLayoutSolutionDto Plan(params RoomProductDto[] products)
    {
        var plan = new HouseLayoutSolutionDto { gUID = PlanGUID, name = "Furnish test", ProviderVersion = 1, houseHeight = 2.8 };
        double[,] xy = { { 0, 0 }, { 4000, 0 }, { 4000, 3000 }, { 0, 3000 } };
        var room = new RoomDto { gUID = RoomGUID, id = "0", name = "Living", RoomHeight = 2800 };
        for (int i = 0; i < 4; i++)
        {
            var p = new RoomPointDto { gUID = "pt-" + i, id = "0", x = xy[i, 0], y = xy[i, 1], RoomDtoGuid = RoomGUID };
            plan.PointList.Add(p);
            room.PointGUIDList.Add(p.gUID);
        }
        for (int i = 0; i < 4; i++)
        {
            var w = new RoomWallDto { gUID = "wall-" + i, BeginPointGUID = "pt-" + i, EndPointGUID = "pt-" + ((i + 1) % 4), RoomDtoGuid = RoomGUID, thickness = 240, WallmeshARoomGuid = RoomGUID };
            plan.WallList.Add(w);
            room.WallGUIDList.Add(w.gUID);
        }
        plan.RoomList.Add(room);
        foreach (var pr in products)
        {
            pr.RoomDtoGuid = RoomGUID;
            plan.RoomProductDtoList.Add(pr);
            room.RoomProductDtoGUIDList.Add(pr.gUID);
        }
        return plan;
    }

    /// <summary>A placed product of the catalogue (seed product IDs of the server stand-in).</summary>
    public static RoomProductDto Product(string guid, int productID, int categoryID, string realSize, string coordinate = "200_150_0")
    {
        return new RoomProductDto
        {
            gUID = guid, id = "0", productID = productID.ToString(), categoryID = categoryID, realSize = realSize, originalSize = realSize,
            ModelID = "m" + productID, MakeupID = "t" + productID, FlipStatus = "1", coordinate = coordinate, angle = 0,
        };
    }

    /// <summary>Opens the plan in the design scene through fnLoadProgectList and waits until it is loaded.</summary>
    public static void Load(ProgramHarness program, HouseLayoutSolutionDto plan)
    {
        var data = new PlayU3DData { houseLayoutSolutionID = plan.id, houseLayoutSolutionData = JsonConvert.SerializeObject(plan), ProviderVersion = 1 };
        CUserInterface.userInterface.fnLoadProgectList(JsonConvert.SerializeObject(data));
        if (!program.RunUntil(() => ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.gUID == plan.gUID && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 1000))
            throw new InvalidOperationException("the plan did not load");
        program.Frames(5);
    }
}
