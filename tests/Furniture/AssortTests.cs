using System.Linq;
using StandIn;
using Xunit;

/// <summary>The matching-products ("assort") tab of a product's click panel.</summary>
public class AssortTests
{
    // the tab lists the service's suggestions for the product (GetRecommedingProductsOnline), six
    // a page; the next page shows the rest
    [Fact]
    public void AssortTabListsSuggestionsSixAPage()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850")));
            var panel = FurnishSteps.DoubleTap(program, "sofa-1");
            var assort = panel.assortPanelCtl;
            UIPointer.Click(panel.AssortToggle);
            Assert.True(program.RunUntil(() => assort.AssortTrans.childCount > 0, 200));
            var first = assort.AssortTrans.GetComponentsInChildren<DragProductItem>(true).Select(d => d.ID).ToArray();
            Assert.Equal(6, first.Length);
            Assert.DoesNotContain(10101, first);
            UIPointer.Click(assort.nextBtn);
            Assert.True(program.RunUntil(() => assort.AssortTrans.childCount > 0 && !assort.LoadImage.activeSelf, 200));
            var second = assort.AssortTrans.GetComponentsInChildren<DragProductItem>(true).Select(d => d.ID).ToArray();
            Assert.NotEmpty(second);
            Assert.Empty(second.Intersect(first));
            Assert.Equal(2, assort.PageIndex);
        }
    }
}
