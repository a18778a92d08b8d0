using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>What a cloud render request carries from the plan and the 3D camera.</summary>
public class RenderRequestTests : SaveRenderTest
{
    /// <summary>
    /// For a member with coins in the furnished room, in 3D: the render request the server
    /// records holds the 3D camera with the field of view typed on the render panel, the room's
    /// corners and four walls, and the light set in the room; the finished render is listed in the
    /// picture library.
    /// </summary>
    [Fact]
    public void RenderRequestCarriesTheCameraWallsAndLightsAndItsPictureIsListed()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = FurnishedRoomSteps.MemberInRoom(program);
            FurnishedRoomSteps.To3D(program);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.ChooseResolution(panel, 2);
            DesignSteps.Retype(panel.CameraFovInput, "120\n");
            var camera = GlobalObject.camera3D;
            float before = camera.transform.position.z;
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            float after = camera.transform.position.z;
            var task = SaveRenderSteps.RenderTasks(program, customer)[0];
            var sent = JObject.Parse(task.InputJson);

            Assert.Equal(FurnishSteps.RoomGUID, (string)sent["RoomGUID"]);
            Assert.InRange((float)sent["cameraCoordinate"]["Z"], Math.Min(before, after) - 0.01f, Math.Max(before, after) + 0.01f);   // where the 3D camera stood
            Assert.Equal(120, (float)sent["CameraFieldOfView"], 2);
            Assert.Equal(new[] { 0.0, 40, 40, 0 }, sent["Points"].Select(p => (double)p["X"]));       // the corners, drawing units / exceptNum
            Assert.Equal(new[] { "wall-0", "wall-1", "wall-2", "wall-3" }, sent["Walls"].Select(w => (string)w["wallGUID"]));
            Assert.Equal(4000, (int)sent["Walls"][0]["EndX"]);
            var light = sent["CustomizedLights"].Single();
            Assert.Equal("lamp-1", (string)light["GUID"]);
            Assert.Equal(26.0, (double)light["Position"]["Y"], 3);                                  // 2600 above the floor

            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.CloudRenderID == task.ID && t.CloudRenderProgress == 100), 3000), "the render did not finish");
            UIPointer.Click(panel.CancelBtn);
            program.Frames(30);
            SaveRenderSteps.OpenRenderPicture(program);
        }
    }

    /// <summary>
    /// With a floor pattern piece: in the member's furnished room, in 3D with the view
    /// turned down, the pattern piece's tile dragged onto the floor; the HD render's request lists
    /// the piece with the four corners of its flat mesh (1200 mm a side) where it lies, and the
    /// room's products (the sofa) as before.
    /// </summary>
    [Fact]
    public void RenderRequestListsAPatternPieceDroppedOnTheFloor()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = TiledRoomSteps.MemberInRoom(program);
            FinishSteps.Go3D(program);
            var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
            Person.Drag(open3D, open3D - new Vector2(0, 200));                              // the view turned to look down
            program.Frames(60);
            FinishSteps.Tile(program, "Floors", 30003);
            var piece = FinishTests.DropPiece(program, () => FinishSteps.Drop3D(program, 30003, new Vector3(34, 0, 6)));
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.ChooseResolution(panel, 2);
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var sent = JObject.Parse(SaveRenderSteps.RenderTasks(program, customer)[0].InputJson);

            var products = sent["Products"].ToDictionary(p => (string)p["gUID"]);
            Assert.Equal(new[] { "bed-1", "light-1", "rug-1", "sofa-1", piece.gUID }.OrderBy(k => k), products.Keys.OrderBy(k => k));
            var pattern = products[piece.gUID];
            Assert.Equal(30003, (long)pattern["ProductID"]);
            var corners = pattern["pinHuaPoints"].Select(c => new Vector3((float)c["X"], (float)c["Y"], (float)c["Z"])).ToList();
            Assert.Equal(4, corners.Count);
            float side = 1200 / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            Assert.Equal(side, corners.Max(c => c.x) - corners.Min(c => c.x), 3);
            Assert.Equal(side, corners.Max(c => c.z) - corners.Min(c => c.z), 3);
            Assert.Equal(34.0, (double)pattern["Coordinate"]["X"], 0);                       // where it was let go
            Assert.Equal(6.0, (double)pattern["Coordinate"]["Z"], 0);
        }
    }
}
