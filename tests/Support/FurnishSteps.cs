using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A furnished room to work in: a saved plan (one 4 m × 3 m room, its four walls and corners, and
/// the products given). OpenRoom signs in and restores it as the program restores an unsaved design
/// (PCController.OpenTemporary: the products' details fetched, the design scene opened, the plan
/// loaded through fnLoadProgectList); Load opens it in an already open design scene. Each placed
/// product then has its record and its placeholder (the loading box named by its GUID, kept when
/// its model cannot be loaded).
/// </summary>
public static class FurnishSteps
{
    public const string RoomGUID = "room-0001";
    public const string PlanGUID = "plan-0001";

    /// <summary>The plan: a 4000 × 3000 room (coordinates in mm) with the given products placed in it.</summary>
    public static HouseLayoutSolutionDto Plan(params RoomProductDto[] products)
    {
        var plan = new HouseLayoutSolutionDto { gUID = PlanGUID, name = "Furnish test", ProviderVersion = 1, houseHeight = 2.8, houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto(), sunDto = new SunDto() };
        double[,] xy = { { 0, 0 }, { 4000, 0 }, { 4000, 3000 }, { 0, 3000 } };
        var room = new RoomDto { gUID = RoomGUID, id = "0", name = "Living", RoomHeight = 2800, sunDto = new SunDto() };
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
    public static RoomProductDto Product(string guid, int productID, int categoryID, string realSize, string coordinate = "2000_1500")
    {
        return new RoomProductDto
        {
            gUID = guid, id = "0", productID = productID.ToString(), categoryID = categoryID, realSize = realSize, originalSize = realSize,
            ModelID = "m" + productID, MakeupID = "t" + productID, FlipStatus = "00", coordinate = coordinate, angle = 0,
        };
    }

    /// <summary>
    /// Signs in (an owner unless identity says otherwise; member or not) with the plan left in the program's unsaved-design cache
    /// (PCController.pcTemporaryPath), restores it as the home screen's "restore your last design?"
    /// does on yes (PCController.OpenTemporary: product details fetched, design
    /// scene opened, plan loaded through fnLoadProgectList) and waits until the plan is loaded.
    /// </summary>
    public static void OpenRoom(ProgramHarness program, bool member, HouseLayoutSolutionDto plan, CustomerIdentity identity = CustomerIdentity.YeZhu, Action<int> signedIn = null)
    {
        string cache = ZFTools.GetTemporaryTxtPath();
        Directory.CreateDirectory(Path.GetDirectoryName(cache));
        File.WriteAllText(cache, JsonConvert.SerializeObject(plan));
        int customer = AccountSteps.SignIn(program, member, identity);
        if (signedIn != null) signedIn(customer);   // e.g. the test's own server records for this customer
        // the answer "yes" to the home screen's restore question (UIManger.alertMessageCallback)
        PCController.pcController.StartCoroutine(PCController.pcController.OpenTemporary());
        if (!program.RunUntil(() => DesignSteps.InDesignScene() && ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.gUID == plan.gUID
                && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 3000))
            throw new InvalidOperationException("the plan did not load");
        program.Frames(10);
    }

    /// <summary>Opens the plan in the open design scene through fnLoadProgectList and waits until it is loaded.</summary>
    public static void Load(ProgramHarness program, HouseLayoutSolutionDto plan)
    {
        var data = new PlayU3DData { houseLayoutSolutionID = plan.id, houseLayoutSolutionData = JsonConvert.SerializeObject(plan), ProviderVersion = 1 };
        CUserInterface.userInterface.fnLoadProgectList(JsonConvert.SerializeObject(data));
        if (!program.RunUntil(() => ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.gUID == plan.gUID && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 1000))
            throw new InvalidOperationException("the plan did not load");
        program.Frames(5);
    }

    /// <summary>
    /// Boots the program for these tests (the harness switches its crash reporter off), with the
    /// statics an earlier test's design left changed reset (SaveRenderSteps.FreshStatics).
    /// </summary>
    public static ProgramHarness Boot()
    {
        SaveRenderSteps.FreshStatics();
        var program = new ProgramHarness();
        program.Boot();
        return program;
    }


    /// <summary>
    /// A double click on a placed product in the plan, on an open spot of its object (the plan's
    /// double tap, DrawRoomScript.OnDoubleTap → doubleTapFurniture), up to its click panel.
    /// </summary>
    public static HouseClickMessagePanel DoubleTap(ProgramHarness program, string guid)
    {
        DoubleClick(guid);
        if (!program.RunUntil(() => ProgramHarness.Shown<HouseClickMessagePanel>(), 100))
            throw new InvalidOperationException("the product's click panel did not open");
        program.Frames(30);
        return UIBaseManger.GetWindow<HouseClickMessagePanel>();
    }

    /// <summary>A double click on an open spot of a placed product's object in the plan.</summary>
    public static void DoubleClick(string guid)
    {
        var box = ShareMethods.GetProductGObj(guid);
        if (box == null) throw new InvalidOperationException("no object for product " + guid);
        Person.Click(Person.OpenSpotOn(box), 0, 2);
    }

    /// <summary>The request lines the server printed (one per request), collected while the list lives.</summary>
    public static List<string> Requests(ProgramHarness program)
    {
        var list = new List<string>();
        program.Server.ConsoleLine += line => { lock (list) list.Add(line); };
        return list;
    }

    public static bool Posted(List<string> requests, string endpoint)
    {
        lock (requests) return requests.Exists(l => l.Contains("/" + endpoint + " "));
    }

    /// <summary>The plan's record of a placed product (live data of the open design).</summary>
    public static RoomProductDto Record(string guid)
    {
        return ShareMethods.GetProductDataByGUID(guid);
    }
}
