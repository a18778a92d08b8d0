/*
 * Boots the program harness, puts a design in place through step helpers, opens it and then checks
 * the 2D plan's objects and the design data held in the shared statics. One test opens a design
 * with a door and a sofa from the home screen. One saves a design under a registered model-tester
 * account, signs in as a member and opens it from the store, checking that the copy has new
 * identifiers and that its links still resolve. One opens a design whose picture list is null.
 * Each test resets the statics after booting and before opening anything.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// A saved design opened from the home screen's designs page shows its walls, its
/// room's floor, its door and its products in the 2D plan.
/// </summary>
public class OpenPlanTests
{
    [Fact]
    public void OpenedDesignShowsItsWallsFloorDoorAndProductsIn2D()
    {
        using (var program = new ProgramHarness().Boot())
        using (var log = new HomeSteps.LogWatch())
        {
            // Done after Boot and before the design is opened, since every lookup below reads
            // these statics.
            SaveRenderSteps.FreshStatics();
            var plan = PlanSteps.PlanWithDoor(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000", "2000_1500"));
            PlanSteps.OpenFromHome(program, plan);

            foreach (var wall in ShareMethods.currentProgramData.WallList)
                Assert.NotNull(ShareMethods.GetWallGObj(wall));
            var floor = ShareMethods.GetFloorGObj(FurnishSteps.RoomGUID);
            Assert.NotNull(floor);
            Assert.NotNull(floor.GetComponent<Collider>());
            // Unlike the walls and the sofa, the door is awaited for up to 100 harness steps, and
            // the log's text goes into the failure message.
            Assert.True(program.RunUntil(() => ShareMethods.GetProductGObj("door-1") != null, 100), "no door in 2D; " + log);
            Assert.NotNull(ShareMethods.GetProductGObj("sofa-1"));
            // The sofa was built with product ID 10001, so that ID must appear among the design's
            // layout product IDs.
            Assert.Contains("10001", ShareMethods.currentProgramData.houseLayoutProIDs);
        }
    }

    /// <summary>A store design: the copy opened gets new GUIDs for itself and its rooms, walls and points, its references following.</summary>
    [Fact]
    public void StoreDesignOpensAsACopyWithNewGUIDs()
    {
        using (var program = new ProgramHarness().Boot())
        {
            SaveRenderSteps.FreshStatics();
            int publisher = AccountSteps.Register(program, "13900002222");
            StandInServer.ServiceState.SetModelTester(publisher, true);
            // Saved under the account that was just marked as a model tester, before the member
            // sign-in that opens the store.
            PlanSteps.SavePlan(program, publisher, PlanSteps.SmallPlan(), authority: 1, intentStatus: 2);
            AccountSteps.SignIn(program, member: true);
            UIPointer.Click(HomeSteps.Home().SolutionStoreBtn);
            var store = ProgramHarness.Find<SolutionStorePanel>();
            UIPointer.Click(store.FacTog);
            // Waits up to 300 steps, after FacTog is clicked, for exactly one design in the store.
            Assert.True(program.RunUntil(() => HomeSteps.StoreDesigns(store).Length == 1, 300), "not in the store");
            program.Frames(2);
            UIPointer.Click(store.SolutionsParent.GetComponentsInChildren<SolutionStoreItemNode>()[0].clickBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Find<ViewSolutionsDetailsPanel>().Result != null, 300), "no details");
            UIPointer.Click(ProgramHarness.Find<ViewSolutionsDetailsPanel>().openBtn);
            // Waits up to 3000 steps until the design scene is active, the current design is
            // "Furnish test" and load2DOrGo3DScene is set.
            Assert.True(program.RunUntil(() => HomeSteps.InDesignScene() && ShareMethods.currentProgramData != null
                && ShareMethods.currentProgramData.name == "Furnish test" && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 3000), "not opened");

            var plan = ShareMethods.currentProgramData;
            Assert.NotEqual(FurnishSteps.PlanGUID, plan.gUID);
            var room = plan.RoomList.Single();
            Assert.NotEqual(FurnishSteps.RoomGUID, room.gUID);
            // The saved plan's walls use "wall-" GUIDs, so none of them may carry that prefix in
            // the copy.
            Assert.DoesNotContain(plan.WallList, w => w.gUID.StartsWith("wall-"));
            // Each reference must resolve to the copy's own data: the room's wall GUIDs to walls,
            // each wall's room GUID to the new room, and each wall's begin point to a point.
            Assert.All(room.WallGUIDList, g => Assert.NotNull(ShareMethods.GetWallDataByGUID(g)));
            Assert.All(plan.WallList, w => Assert.Equal(room.gUID, w.RoomDtoGuid));
            Assert.All(plan.WallList, w => Assert.NotNull(ShareMethods.GetPointDataByGUID(w.BeginPointGUID)));
            Assert.NotNull(ShareMethods.GetFloorGObj(room.gUID));
        }
    }

    /// <summary>Opening a design stored without its list of pictures (null): it opens to the end.</summary>
    [Fact]
    public void DesignStoredWithoutItsPictureListOpens()
    {
        using (var program = new ProgramHarness().Boot())
        {
            SaveRenderSteps.FreshStatics();
            var plan = FurnishSteps.Plan();
            plan.solutionTextures = null;
            PlanSteps.OpenFromHome(program, plan);
            // Passes once the loading panel's CanvasGroup alpha reaches 0 within 300 steps.
            Assert.True(program.RunUntil(() => LoadingPanel.loadingPanel.GetComponent<CanvasGroup>().alpha == 0f, 300), "the loading view stays open");
            Assert.NotNull(DrawRoomScript.drawRoomScript.origenSenolutionTextures);     // the opening's last step
        }
    }
}
