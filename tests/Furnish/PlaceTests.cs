using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Placing a product by drag and drop: a catalogue tile dragged with the mouse into an open
/// room (DragProductItem's drag → CUserInterface.fnDragProduce2DStart/fnMoveingProduce2D/
/// fnDragProduce2DEnd → DragEndCreateLoadingBox.DragEnd).
/// </summary>
public class PlaceTests
{
    const string SofaID = "10001";
    const string DoorID = "141934";
    const string WindowID = "141161";

    /// <summary>The catalogue's tile of the product (menu group → category) dragged with the mouse onto a plan point.</summary>
    static void Drag2D(ProgramHarness program, string group, string category, string productID, Vector2 planPoint)
    {
        var tile = FurnitureSteps.OpenCategory(program, group, category).First(t => t.ID.ToString() == productID);
        FurnitureSteps.DragTile(program, tile, planPoint);
    }

    static RoomProductDto[] Placed(string productID)
    {
        return ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p != null && p.productID == productID && p.DeleteStatus != 1).ToArray();
    }

    // a second sofa dropped in the room gets its record in the plan and the room, at the drop
    // point, with its model and placeholder object; a drop beside the room adds nothing
    [Fact]
    public void DroppedProductIsPlacedInTheRoom()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000", "3000_2000")));
            Drag2D(program, "Furniture", "Bedroom", SofaID, new Vector2(6000, 1000));
            program.Frames(5);
            Assert.Single(Placed(SofaID));

            Drag2D(program, "Furniture", "Bedroom", SofaID, new Vector2(1000, 1000));
            Assert.True(program.RunUntil(() => Placed(SofaID).Length == 2, 300));
            program.Frames(5);
            var record = Placed(SofaID).Single(p => p.gUID != "sofa-1");
            Assert.Equal(FurnishSteps.RoomGUID, record.RoomDtoGuid);
            Assert.Contains(record.gUID, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).RoomProductDtoGUIDList);
            var xy = record.coordinate.Split('_').Select(float.Parse).ToArray();
            Assert.Equal(1000f, xy[0], 0);
            Assert.Equal(1000f, xy[1], 0);
            Assert.False(string.IsNullOrEmpty(record.ModelID));
            Assert.NotNull(ShareMethods.GetProductGObj(record.gUID));
        }
    }

    // a door dropped on a wall of the plan gets its record on that wall, centred where it was
    // dropped along the wall (400 plan units from its start: the 900 mm door fits there), sized by
    // its model, with its placeholder object
    [Fact]
    public void DroppedDoorIsPlacedOnTheWall()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plan = FurnishSteps.Plan();
            plan.WallList[1].WallDoorList.Add(new RoomWallDoorDto { gUID = "door-1", doorProductID = DoorID, wallGUID = "wall-1", distanceFromStart = 1500, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00" });
            FurnishSteps.OpenRoom(program, false, plan);
            var wall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID("wall-0"));
            Assert.NotNull(wall);
            Drag2D(program, "Finishes", "Doors and windows", DoorID, new Vector2(400, 0));
            program.Frames(10);
            var door = ShareMethods.GetWallDataByGUID("wall-0").WallDoorList.Single(d => d.DeleteStatus != 1);
            Assert.Equal(DoorID, door.doorProductID);
            Assert.Equal(400, door.distanceFromStart, 0);
            Assert.NotNull(ShareMethods.GetDoorDataByGUID(door.gUID));
            Assert.True(DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(door.gUID) || ShareMethods.GetProductGObj(door.gUID) != null);
        }
    }

    // a window dropped on a wall of the plan gets its record in the wall's windows,
    // centred where it was dropped, its plan box, and in 3D its object in the wall, the wall's face
    // cut round its 1500 × 1500
    [Fact]
    public void DroppedWindowIsPlacedOnTheWallInBothViews()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            Drag2D(program, "Finishes", "Doors and windows", WindowID, new Vector2(1000, 0));
            program.Frames(10);
            var window = ShareMethods.GetWallDataByGUID("wall-0").WallWindowList.Single();
            Assert.Equal(WindowID, window.doorProductID);
            Assert.Equal(1000, window.distanceFromStart, 0);
            Assert.Equal("Window", ShareMethods.GetWinAndDoor2DGObj(window.gUID).tag);

            House3DSteps.Switch(program);
            Assert.True(program.RunUntil(() => ShareMethods.GetWinAndDoor3DGObj(window.gUID, null) != null && CHouse3D.all3DWallParent.Count == 4, 300));
            program.Frames(5);
            Assert.Equal(40f * 2.8f - 1.5f * 1.5f, House3DSteps.Area(House3DSteps.Face("wall-0", "WallMesh_A")), 2);
        }
    }
}
