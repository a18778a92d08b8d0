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
}
