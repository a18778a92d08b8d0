using StandIn;
using Xunit;

/// <summary>
/// The loading view over the design scene: opening a saved design shows it while the plan loads and
/// closes it once the plan has opened.
/// </summary>
public class LoadingViewTests
{
    [Fact]
    public void OpenedDesignEndsWithTheLoadingViewClosed()
    {
        using (var program = new ProgramHarness().Boot())
        {
            SaveRenderSteps.FreshStatics();
            var plan = H13bSteps.PlanWithDoor(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000", "2000_1500"));
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            H13bSteps.SavePlan(program, id, plan);
            AccountSteps.SignIn(program, false, CustomerIdentity.YeZhu);
            var list = HomeSteps.OpenDesignsPage(program);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "design not listed");
            program.Frames(2);
            UIPointer.Click(HomeSteps.DesignButtons(list)[0].button);
            Assert.True(program.RunUntil(() => ProgramHarness.Find<ViewSolutionsDetailsPanel>().Result != null, 300), "design details not shown");
            program.Frames(5);
            UIPointer.Click(ProgramHarness.Find<ViewSolutionsDetailsPanel>().openBtn);
            Assert.True(program.RunUntil(() => HomeSteps.InDesignScene() && ShareMethods.GetProductGObj("sofa-1") != null, 3000), "the plan did not open");
            Assert.True(program.RunUntil(() => LoadingPanel.loadingPanel.GetComponent<UnityEngine.CanvasGroup>().alpha == 0f, 300), "the loading view stays open");
            Assert.False(DrawRoomScript.drawRoomScript.load2DOrGo3DScene);
        }
    }
}
