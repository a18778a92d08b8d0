using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job D5: a catalogue tile dragged with the mouse onto the plan (DragProductItem's begin, drag and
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
            var tile = H15Steps.OpenCategory(program, "Furniture", "Living room").First(t => t.ID == 10101);
            H15Steps.DragTile(program, tile, new Vector2(1000, 1000));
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
}
