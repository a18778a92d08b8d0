using System;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Steps of the 2D plan editing, measuring and opening tests (tests/Plan): a full plan saved on the
/// server stand-in and opened from the home screen's designs page, and the person's mouse on the
/// plan (screen points of the plan's objects seen through the 2D camera).
/// </summary>
public static class PlanSteps
{
    /// <summary>
    /// Test set-up: saves the plan as the customer's design on the server (SaveHouseLayoutSolution,
    /// the multipart post the design scene's save sends: first the record, then the plan JSON with
    /// the ID the server gave). authority &gt; 0 with intentStatus 2 publishes it to the store (a
    /// model tester's).
    /// </summary>
    public static void SavePlan(ProgramHarness program, int customerId, HouseLayoutSolutionDto plan, int authority = 0, int intentStatus = 1)
    {
        var dto = new JObject
        {
            ["GUID"] = plan.gUID, ["JsonFileKey"] = plan.gUID, ["Name"] = plan.name, ["CutomerID"] = customerId,
            ["Authority"] = authority, ["IntentStatus"] = intentStatus, ["SolutionRangeType"] = 1, ["ProviderVersion"] = 1,
        };
        plan.id = Post(program, dto, null)["Result"].Value<int>("SolutionID");
        Post(program, dto, JsonConvert.SerializeObject(plan));
    }

    static JObject Post(ProgramHarness program, JObject dto, string planJson)
    {
        string boundary = "----plan" + Guid.NewGuid().ToString("N");
        var body = new StringBuilder();
        string key = dto.Value<string>("GUID");
        if (planJson != null)
            body.Append("--").Append(boundary).Append("\r\nContent-Disposition: form-data; name=\"").Append(key).Append("\"; filename=\"")
                .Append(key).Append(".txt\"\r\nContent-Type: text/plain\r\n\r\n").Append(planJson).Append("\r\n");
        body.Append("--").Append(boundary).Append("\r\nContent-Disposition: form-data; name=\"dto\"\r\nContent-Type: application/json\r\n\r\n")
            .Append(dto.ToString()).Append("\r\n--").Append(boundary).Append("--\r\n");
        using (var web = new WebClient())
        {
            web.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
            var reply = JObject.Parse(Encoding.UTF8.GetString(web.UploadData(program.Server.BaseUrl + "/api/AngellService/SaveHouseLayoutSolution", Encoding.UTF8.GetBytes(body.ToString()))));
            Assert.True(reply.Value<bool>("IsOperationSuccess"), "set-up: plan not saved: " + reply);
            return reply;
        }
    }

    /// <summary>
    /// Registers, saves the plan, signs in as a home owner and opens the plan as a person does:
    /// the designs page, the design's button, its details' open button; waits until the design
    /// scene has read it.
    /// </summary>
    public static void OpenFromHome(ProgramHarness program, HouseLayoutSolutionDto plan)
    {
        int id = AccountSteps.Register(program, AccountSteps.Phone);
        SavePlan(program, id, plan);
        AccountSteps.SignIn(program, false, CustomerIdentity.YeZhu);
        var list = HomeSteps.OpenDesignsPage(program);
        Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "design not listed");
        program.Frames(2);
        UIPointer.Click(HomeSteps.DesignButtons(list)[0].button);
        Assert.True(program.RunUntil(() => ProgramHarness.Find<ViewSolutionsDetailsPanel>().Result != null, 300), "design details not shown");
        UIPointer.Click(ProgramHarness.Find<ViewSolutionsDetailsPanel>().openBtn);
        Assert.True(program.RunUntil(() => HomeSteps.InDesignScene() && ShareMethods.currentProgramData != null
            && ShareMethods.currentProgramData.name == plan.name && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 3000), "the plan did not open");
        program.Frames(10);
    }

    /// <summary>The one-room plan of FurnishSteps with a door on its first wall and the products given.</summary>
    public static HouseLayoutSolutionDto PlanWithDoor(params RoomProductDto[] products)
    {
        var plan = FurnishSteps.Plan(products);
        plan.WallList[0].WallDoorList.Add(new RoomWallDoorDto { gUID = "door-1", doorProductID = "141934", wallGUID = "wall-0", distanceFromStart = 1500, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00" });
        return plan;
    }

    /// <summary>
    /// A one-room plan that the 2D camera shows whole: the room of FurnishSteps.Plan at half its
    /// size (2000 × 1500 plan units, its walls wall-0 at the bottom, wall-1 right, wall-2 top,
    /// wall-3 left).
    /// </summary>
    public static HouseLayoutSolutionDto SmallPlan()
    {
        var plan = FurnishSteps.Plan();
        foreach (var p in plan.PointList)
        {
            p.x /= 2;
            p.y /= 2;
        }
        return plan;
    }

    /// <summary>The screen point (pixels) where a point of the plan (plan units) shows through the 2D camera.</summary>
    public static Vector2 Screen(float x, float y)
    {
        var s = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.lines.transform.TransformPoint(new Vector3(x, y, 0f)));
        return new Vector2(s.x, s.y);
    }

    /// <summary>A person's click on the plan at a plan point, then time for the tap to be told from a double one.</summary>
    public static void Click(ProgramHarness program, float x, float y)
    {
        Assert.Null(UIMouse.ObjectAt(Screen(x, y)));       // the plan shows there, under no UI
        ProgramStart.Person.Click(Screen(x, y));
        program.Frames(20);
    }

    /// <summary>A person's double click on the plan at a plan point.</summary>
    public static void DoubleClick(ProgramHarness program, float x, float y)
    {
        ProgramStart.Person.Click(Screen(x, y), 0, 2);
        program.Frames(20);
    }

    /// <summary>A person's drag on the plan from one plan point to another.</summary>
    public static void Drag(ProgramHarness program, Vector2 from, Vector2 to)
    {
        ProgramStart.Person.Drag(Screen(from.x, from.y), Screen(to.x, to.y));
        program.Frames(10);
    }
}
