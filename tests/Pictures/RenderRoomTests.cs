using StandIn;
using Xunit;

/// <summary>After a design opens: the room-view render opens in 3D with no room tapped (entering 3D takes the plan's last room).</summary>
public class RenderRoomTests : SaveRenderTest
{
    [Fact]
    public void RoomViewRenderOpensWithoutATappedRoom()
    {
        using (var program = House3DSteps.Open3D())
        {
            SaveRenderSteps.Errors.Clear();
            UIPointer.Click(SaveRenderSteps.Top.worldRenderBtn);
            program.Frames(10);
            Assert.True(ProgramHarness.Shown<RenderImagePanel>(), "the render panel did not open");
            Assert.Equal(FurnishSteps.RoomGUID, ShareMethods.currentClickRoomGUID);
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
            UIPointer.Click(ProgramHarness.Find<RenderImagePanel>().CancelBtn);        // the render view left as a person leaves it
            program.Frames(5);
        }
    }
}
