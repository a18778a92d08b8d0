/*
 * Builds a plan with two mini-version doors of the same model, the second carrying one changed
 * sub-material, and opens it in 3D. It double-taps the changed door, presses its panel's
 * apply-to-same button, and checks that the first door now has that material, both in memory and
 * in the design file the server stored after saving.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A model's changed materials applied to the same products and kept in the saved design.</summary>
public class MaterialKeepTests
{
    // the room has two doors of the same (mini-version) model, one with a changed material;
    // its panel's "apply to the same" gives the other door that change, and the saved design
    // keeps it
    [Fact]
    public void ApplyToTheSameIsKeptInTheSavedDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var plan = House3DSteps.Plan();
            // The first door is flagged mini-version like the added one, so both match.
            plan.WallList[0].WallDoorList[0].isMiniVersion = true;
            var changed = new RoomWallDoorDto { gUID = "door-2", doorProductID = House3DSteps.DoorID, wallGUID = "wall-2", distanceFromStart = 1500, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00", isMiniVersion = true };
            // The single change (sub-material "frame" set to library 501) is what the other door
            // should receive.
            changed.miniModelChangeMat.Add(new RoomProductMiniModelChangeMat { subModelMatName = "frame", matLibraryID = 501, sizeWidth = 400, sizeHeight = 400, deffaultSizeWidth = 800, deffaultSizeHeight = 800 });
            plan.WallList[2].WallDoorList.Add(changed);   // on the far wall, which the camera faces
            FurnishSteps.OpenRoom(program, false, plan);
            var requests = SaveRenderSteps.Requests(program);
            UIPointer.Click(DesignSteps.ClickRoom(program, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID)).closeBtn);
            FinishSteps.Go3D(program);
            // Waits until door-2 has a 3D object, because the tap below aims at its position.
            Assert.True(program.RunUntil(() => ShareMethods.GetWinAndDoor3DGObj("door-2", null) != null, 300));
            House3DSteps.CameraIntoRoom(program);
            // The tap lands 1 m above the door's position rather than at its base.
            House3DSteps.DoubleTapAt(program, ShareMethods.GetWinAndDoor3DGObj("door-2", null).transform.position + new Vector3(0, 1f, 0));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>(), 30), "no door panel");
            var panel = UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>();
            Assert.True(panel.ApplySameBtn.gameObject.activeInHierarchy, "no apply-to-same");
            UIPointer.Click(panel.ApplySameBtn);
            var same = ShareMethods.GetDoorDataByGUID(House3DSteps.DoorGUID);
            // Assert.Single also checks that the change was copied once, not added twice.
            Assert.Equal(501, Assert.Single(same.miniModelChangeMat).matLibraryID);

            SaveRenderSteps.ClickSave(program, requests);
            SavedDesign stored = null;
            Assert.True(program.RunUntil(() => (stored = SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID)) != null, 600), "not saved");
            int at = stored.JsonUrl.IndexOf("/files/", StringComparison.Ordinal);
            // The seven characters of "/files/" are skipped, and each remaining URL segment is
            // unescaped to find the stored file.
            var saved = JObject.Parse(File.ReadAllText(program.Server.Store.FilePath(string.Join("/", stored.JsonUrl.Substring(at + 7).Split('/').Select(Uri.UnescapeDataString))), Encoding.UTF8));
            // Searches every wall's door list, since the first door is not on the far wall.
            var savedDoor = saved["WallList"].SelectMany(w => w["WallDoorList"]).First(d => (string)d["gUID"] == House3DSteps.DoorGUID);
            Assert.Equal(501, (int)savedDoor["miniModelChangeMat"][0]["matLibraryID"]);
            Assert.Equal("frame", (string)savedDoor["miniModelChangeMat"][0]["subModelMatName"]);
        }
    }
}
