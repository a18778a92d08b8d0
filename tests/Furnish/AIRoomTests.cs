using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// AI sample rooms: the left menu's AI sample room page lists the service's sample rooms;
/// one dragged onto a living room, and the question whether to clear its furniture answered yes,
/// furnishes the room from the sample (AIRoomManager.CreateAIRoom → AIRoomLivingroom.Builder).
/// </summary>
public class AIRoomTests
{
    // the sample living room (sofa, rug, floor lamp) dropped on a furnished living room with a
    // door and a window takes the bed away and places the sofa against the longest wall, facing in,
    // with the rug and lamp beside it as in the sample
    [Fact]
    public void SampleRoomDroppedOnLivingRoomFurnishesIt()
    {
        var program = FurnishSteps.Boot();
        var plan = FurnishSteps.Plan(FurnishSteps.Product("bed-1", 10001, 111, "2100_1850_1000", "2000_1500"));
        plan.RoomList[0].romeTypeCode = "101";
        plan.WallList[1].WallDoorList.Add(new RoomWallDoorDto { gUID = "door-1", doorProductID = "141934", wallGUID = "wall-1", distanceFromStart = 1500, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00" });
        plan.WallList[2].WallWindowList.Add(new RoomWallWindowDto { gUID = "win-1", doorProductID = "141161", wallGUID = "wall-2", distanceFromStart = 2000, realSize = "1500_240_1500", originalSize = "1500_240_1500", FlipStatus = "00", marginFloor = 900 });
        FurnishSteps.OpenRoom(program, false, plan);

        var menu = UIBaseManger.GetWindow<LeftMenuManger>();
        program.Frames(10);
        Person.Click(DesignSteps.MenuItem(menu, 0, "AI sample rooms"));
        DragAIRoomImage tile = null;
        Assert.True(program.RunUntil(() => (tile = menu.GetComponentsInChildren<DragAIRoomImage>(true).FirstOrDefault(t => t.guid == "ai-living-1" && t.gameObject.activeInHierarchy)) != null, 300), "no sample room listed");

        Person.Drag(Person.ScreenPoint(tile.gameObject), FurnitureSteps.ScreenOf(new Vector2(2000, 1500)));   // pressed where the tile shows
        // the question whether to clear the room's furniture, answered yes
        Assert.True(program.RunUntil(() => AIRoomManager.current.addRoomDto != null, 300), "the drop did not reach the room");
        program.Frames(3);
        AccountSteps.Confirm(program);

        RoomProductDto sofa = null;
        Assert.True(program.RunUntil(() => (sofa = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p.productID == "10101" && p.DeleteStatus != 1)) != null, 1000), "the sample's sofa was not placed");
        program.Frames(10);
        var live = ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus != 1).ToList();
        Assert.Equal(new[] { "10101", "10104", "10203" }, live.Select(p => p.productID).OrderBy(s => s).ToArray());
        Assert.All(live, p => Assert.Equal(FurnishSteps.RoomGUID, p.RoomDtoGuid));
        Assert.Equal(1, ShareMethods.currentProgramData.RoomProductDtoList.Count(p => p.gUID == "bed-1" && p.DeleteStatus == 1));
        // against the longest wall (0,0)-(4000,0) at its middle, half its depth and half the wall in
        Assert.Equal("2000_167.5", sofa.coordinate);
        Assert.Equal(0, sofa.angle);
        var rug = live.Single(p => p.productID == "10104");
        Assert.Equal("2000_307.5", rug.coordinate);
        Assert.NotNull(ShareMethods.GetProductGObj(sofa.gUID));
        Assert.Equal("101", ShareMethods.currentProgramData.RoomList[0].romeTypeCode);
    }
}
