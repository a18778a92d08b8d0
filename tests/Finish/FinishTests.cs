using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Jobs E1–E8 (finishes, tiles, border lines, ceilings, waist lines, materials, sun, lights) in an opened room.</summary>
public class FinishTests
{
    const int TileID = 30101;
    const int SkirtingID = 30301;
    const int BorderID = 30501;

    // E1: a floor tile dragged from the catalogue onto the room's floor covers it: its floor texture
    // data names the product, tiles at 600 × 600; the drag picture (its hint and cancel button) is gone
    [Fact]
    public void E1_FloorTileDroppedCoversTheRoomFloor()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Tile(program, "Floors", TileID);
            FinishSteps.Drop2D(program, TileID, new Vector2(1500, 1500));
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Assert.True(program.RunUntil(() => room.floorTextureID == TileID.ToString(), 300));
            Assert.Equal(TileID.ToString(), room.FloorTex.ProductID);
            Assert.Equal("600_600", room.FloorTex.TexSize);
            Assert.False(DragImage.Instance.dragimage.activeInHierarchy);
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
            FinishSteps.Drop2D(program, SkirtingID, new Vector2(1500, 1500));
            var walls = ShareMethods.currentProgramData.WallList;
            Assert.True(program.RunUntil(() => walls.All(w => w.WallMeshATiJiaoXianID == SkirtingID.ToString()), 300));
        }
    }

    // E3: a border line dropped in the room asks how to make it (ClickCreateBoDaXianPanel); "auto"
    // with a distance from the walls makes the room's border line: on a design of Scale 10 (plan
    // units cm) four corners 250 mm (25 units) inside the wall faces, four lines, the band
    // as wide as the product (150 mm: 15 units); with its 3D bands and inner zone
    [Fact]
    public void E3_AutomaticBorderLineIsMadeRoundTheRoom()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plan = FurnishSteps.Plan();
            plan.Scale = 10;   // a new design's scale
            FurnishSteps.OpenRoom(program, false, plan);
            FinishSteps.Tile(program, "Floors", BorderID);
            FinishSteps.Drop2D(program, BorderID, new Vector2(1500, 1500));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCreateBoDaXianPanel>(), 300));
            var panel = UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>();
            UIPointer.Click(panel.autoBtn);
            DesignSteps.Retype(panel.disInput, "250");
            UIPointer.Click(panel.enterSureBtn);
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            var border = Assert.Single(room.BoDaXianList);
            Assert.Equal(BorderID.ToString(), border.BoDaXianTex.ProductID);
            Assert.Equal(4, border.BoDaXianWalls.Count);
            Assert.Equal(new[] { 265f, 3735f }, border.BoDaXianPoints.Select(p => p.X).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { 265f, 2735f }, border.BoDaXianPoints.Select(p => p.Y).Distinct().OrderBy(x => x));
            Assert.Equal(15f, border.Width);
            Assert.Equal(5, DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(border, false).Count);
        }
    }
}
