using System.Linq;
using StandIn;
using Xunit;

/// <summary>A catalogue tile tapped (its ClickBtn) in the 2D plan.</summary>
public class TileTapTests
{
    // a floor tile tapped while one room stands covers that room's floor at 600 × 600
    [Fact]
    public void FloorTileTappedCoversTheRoomFloor()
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

    // in 3D the plaster's tile tapped turns the 3D camera down to the floor (click3DFloorPro), and the
    // plaster dropped there covers the room's walls; the program runs on
    [Fact]
    public void PlasterTileTappedIn3DTurnsTheCameraDown()
    {
        using (var program = FurnishSteps.Boot())
        using (var log = new HomeSteps.LogWatch())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Go3D(program);
            var tile = FinishSteps.Tile(program, "Walls", SculptureTests.PlasterID);
            program.Frames(2);
            UIPointer.Click(tile.gameObject);
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Count(p => p.productID == "30601") == 4, 300), log.ToString());
            Assert.Equal(65f, GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch);
            Assert.True(log.Lines.Count == 0, log.ToString());
        }
    }
}
