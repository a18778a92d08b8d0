using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// B4 in 2D: a saved design opened from the home screen's designs page shows its walls, its
/// room's floor, its door and its products in the 2D plan.
/// </summary>
public class OpenPlanTests
{
    [Fact]
    public void B4_OpenedDesignShowsItsWallsFloorDoorAndProductsIn2D()
    {
        using (var program = new ProgramHarness().Boot())
        using (var log = new HomeSteps.LogWatch())
        {
            SaveRenderSteps.FreshStatics();
            var plan = H13bSteps.PlanWithDoor(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000", "2000_1500"));
            H13bSteps.OpenFromHome(program, plan);

            foreach (var wall in ShareMethods.currentProgramData.WallList)
                Assert.NotNull(ShareMethods.GetWallGObj(wall));
            var floor = ShareMethods.GetFloorGObj(FurnishSteps.RoomGUID);
            Assert.NotNull(floor);
            Assert.NotNull(floor.GetComponent<Collider>());
            Assert.True(program.RunUntil(() => ShareMethods.GetProductGObj("door-1") != null, 100), "no door in 2D; " + log);
            Assert.NotNull(ShareMethods.GetProductGObj("sofa-1"));
            Assert.Contains("10001", ShareMethods.currentProgramData.houseLayoutProIDs);
        }
    }
}
