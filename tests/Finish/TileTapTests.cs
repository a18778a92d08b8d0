using StandIn;
using Xunit;

/// <summary>Job E1 by a tap: a catalogue tile tapped (its ClickBtn) in the 2D plan.</summary>
public class TileTapTests
{
    // E1: a floor tile tapped while one room stands covers that room's floor at 600 × 600
    [Fact]
    public void E1_FloorTileTappedCoversTheRoomFloor()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            var tile = FinishSteps.Tile(program, "Floors", 30101);
            program.Frames(2);
            UIPointer.Click(tile.gameObject);
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Assert.True(program.RunUntil(() => room.floorTextureID == "30101", 300));
            Assert.Equal("600_600", room.FloorTex.TexSize);
        }
    }
}
