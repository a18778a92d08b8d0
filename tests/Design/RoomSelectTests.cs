using UnityEngine;
using Xunit;

/// <summary>
/// A room of the 2D plan chosen by a single click on its floor (DrawRoomScript.OnTap: a hit on a
/// floor, the object named by its room's GUID, selects that room).
/// </summary>
public class RoomSelectTests
{
    [Fact]
    public void SingleClickOnARoomsFloorSelectsTheRoom()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            var floor = GlobalObject.flools.transform.Find(FurnishSteps.RoomGUID).gameObject;
            Person.Click(Person.OpenSpotOn(floor));
            program.Frames(10);
            Assert.Equal(FurnishSteps.RoomGUID, ShareMethods.currentClickRoomGUID);
            Assert.Same(floor, DrawRoomScript.drawRoomScript.currentChooseRoom);
            Assert.False(ProgramHarness.Shown<RoomChickMessage2DPanel>());    // the panel is the double click's
        }
    }

    /// <summary>
    /// A picked room and the Delete key ask whether to delete it (cancel keeps
    /// it); the room panel's delete, sure, deletes it from the plan (its floor, walls and product) and
    /// the saved design, and the top bar's undo brings it back with its product.
    /// </summary>
    [Fact]
    public void ARoomDeletedFromItsPanelIsGoneAndTheUndoBringsItBack()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program, false, FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "1500_1000"));
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            var sofa = FurnishSteps.Record("sofa-1");
            DesignSteps.ClickRoom(program, room);
            Person.Chord(KeyCode.Delete);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 30), "the Delete key asked nothing");
            Person.Click(GlobalAlterPanel.Instance.canBtn.gameObject);
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<GlobalAlterPanel>(), 120));
            Assert.Equal(0, room.DeleteStatus);

            var panel = DesignSteps.ClickRoom(program, room);
            Person.Click(panel.delBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 30));
            Person.Click(GlobalAlterPanel.Instance.sureBtn.gameObject);
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<GlobalAlterPanel>(), 120));
            Assert.False(ProgramHarness.Shown<RoomChickMessage2DPanel>());
            Assert.Empty(PlanMouseSteps.Rooms);
            Assert.Empty(PlanMouseSteps.Walls);
            Assert.Null(ShareMethods.GetFloorGObj(room.gUID));
            Assert.Equal(1, sofa.DeleteStatus);
            var saved = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Save(program, requests));
            Assert.Equal(1, (int)saved["RoomList"][0]["DeleteStatus"]);

            Person.Click(SaveRenderSteps.Top.lastBtn.gameObject);
            program.Frames(5);
            Assert.Same(room, Assert.Single(PlanMouseSteps.Rooms));
            Assert.Equal(4, PlanMouseSteps.Walls.Length);
            Assert.NotNull(ShareMethods.GetFloorGObj(room.gUID));
            Assert.Equal(0, sofa.DeleteStatus);
            Assert.True(ShareMethods.GetProductGObj(sofa.gUID).activeSelf);
        }
    }
}
