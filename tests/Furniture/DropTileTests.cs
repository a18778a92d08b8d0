using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A catalogue tile dragged with the mouse onto the plan (DragProductItem's begin, drag and
/// end with the pointer) places its product where it was let go, with its placeholders in 2D and 3D.
/// </summary>
public class DropTileTests
{
    [Fact]
    public void DraggedTilePlacesItsProductWhereItIsLetGo()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("bed-1", 10001, 111, "2100_1850_1000", "3000_2000")));
            var tile = FurnitureSteps.OpenCategory(program, "Furniture", "Living room").First(t => t.ID == 10101);
            FurnitureSteps.DragTile(program, tile, new Vector2(1000, 1000));
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Any(p => p.productID == "10101"), 300));
            var record = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "10101");
            var xy = record.coordinate.Split('_').Select(float.Parse).ToArray();
            Assert.Equal(1000f, xy[0], 0);
            Assert.Equal(1000f, xy[1], 0);
            Assert.NotNull(ShareMethods.GetProductGObj(record.gUID));              // its placeholder in the plan
            var assect = DownloadAndCreateAssect.downloadAndCreateAssect;           // and in 3D (its box, the model being encrypted)
            Assert.True(ShareMethods.GetProduct3DGObj(record.gUID) != null || assect._3DLoadingBoxDic.ContainsKey(record.gUID));
        }
    }

    // with the sofa picked in the plan, the rug's tile let go in the room places the rug
    // there and leaves the sofa where it was (the plan's drag took the tile's drag and moved the
    // picked sofa to where the tile was let go)
    [Fact]
    public void TileLetGoWhileAProductIsPickedLeavesThePickedProductInPlace()
    {
        using (var program = FurnishSteps.Boot())
        {
            SofaPicked(program);
            FurnitureSteps.OpenCategory(program, "Furniture", "Living room");
            FinishSteps.Drop2D(program, 10104, new Vector2(2000, 2200));
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Any(p => p.productID == "10104"), 300), "no rug placed");
            Assert.Equal("2000_2200", ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "10104").coordinate);
            Assert.Equal("2000_600", FurnishSteps.Record("sofa-1").coordinate);
        }
    }

    // with the sofa picked in the plan, the rug's tile let go outside the room, its first
    // move past the drag threshold over the catalogue's empty sixth cell, leaves the sofa where it
    // was (the plan's drag, asked at that move, took the tile's drag and moved the picked sofa there)
    [Fact]
    public void TileLetGoOutsideTheRoomWhileAProductIsPickedLeavesThePickedProductInPlace()
    {
        using (var program = FurnishSteps.Boot())
        {
            SofaPicked(program);
            var tile = FurnitureSteps.OpenCategory(program, "Furniture", "Living room").First(t => t.ID == 10104).gameObject;
            ProgramStart.Person.Press(Person.ScreenPoint(tile));
            program.Frames(1);
            ProgramStart.Person.Move(new Vector2(282, 595));       // the sixth cell: five tiles, no UI there
            program.Frames(1);
            for (int i = 1; i <= 5; i++)
            {
                ProgramStart.Person.Move(Vector2.Lerp(new Vector2(282, 595), new Vector2(1400, 300), i / 5f));   // below the room
                program.Frames(1);
            }
            ProgramStart.Person.Release(0);
            program.Frames(60);
            Assert.DoesNotContain(ShareMethods.currentProgramData.RoomProductDtoList, p => p.productID == "10104");
            Assert.Equal("2000_600", FurnishSteps.Record("sofa-1").coordinate);
        }
    }

    /// <summary>A room with a sofa at 2000_600, the sofa picked in the plan by a click on it (its handle shows).</summary>
    static void SofaPicked(ProgramHarness program)
    {
        FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "2000_600")));
        Person.Click(Person.OpenSpotOn(ShareMethods.GetProductGObj("sofa-1")));
        program.Frames(20);
        Assert.True(DrawRoomScript.drawRoomScript.Arrow2D.activeSelf, "the sofa is not picked");
    }
}
