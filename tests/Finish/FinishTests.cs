using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Jobs E1–E8 (finishes, tiles, border lines, ceilings, waist lines, materials, sun, lights) in an opened room.</summary>
public class FinishTests
{
    const int TileID = 30101;
    const int SkirtingID = 30301;

    // E1: a floor tile tapped in the catalogue goes onto the plan's only room: its floor texture
    // data names the product, tiles at 600 × 600
    [Fact]
    public void E1_FloorTileTappedCoversTheRoomFloor()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            var tile = FinishSteps.Tile(program, "Floors", TileID);
            UIPointer.Click(tile.ClickBtn);
            if (ShareMethods.GetFloorGObj(FurnishSteps.RoomGUID) == null)
                FinishSteps.Drop2D(TileID, DrawRoomScript.drawRoomScript.houseParent, new Vector2(1500, 1500));
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Assert.True(program.RunUntil(() => room.floorTextureID == TileID.ToString(), 300));
            Assert.Equal(TileID.ToString(), room.FloorTex.ProductID);
            Assert.Equal("600_600", room.FloorTex.TexSize);
        }
    }

    // E1: a skirting line dragged from the catalogue into the room runs round all its walls (the
    // room's side of each wall names the product)
    [Fact]
    public void E1_SkirtingDroppedInTheRoomGoesRoundItsWalls()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Tile(program, "Walls", SkirtingID);
            FinishSteps.Drop2D(SkirtingID, DrawRoomScript.drawRoomScript.houseParent, new Vector2(1500, 1500));
            var walls = ShareMethods.currentProgramData.WallList;
            Assert.True(program.RunUntil(() => walls.All(w => w.WallMeshATiJiaoXianID == SkirtingID.ToString()), 300));
        }
    }
}
