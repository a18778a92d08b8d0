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
            var plan = PlanSteps.PlanWithDoor(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000", "2000_1500"));
            PlanSteps.OpenFromHome(program, plan);
            Assert.True(program.RunUntil(() => ShareMethods.GetProductGObj("sofa-1") != null, 3000), "the plan's product did not load");
            Assert.True(program.RunUntil(() => LoadingPanel.loadingPanel.GetComponent<UnityEngine.CanvasGroup>().alpha == 0f, 300), "the loading view stays open");
            Assert.False(DrawRoomScript.drawRoomScript.load2DOrGo3DScene);
        }
    }
}
