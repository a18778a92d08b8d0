using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Job D8: furniture picked in the plan with the mouse (a click on each, or the two corners of
/// the combine rectangle: a left click, then a right click) grouped, lined up and turned.
/// </summary>
public class GroupAlignTests
{
    static Vector2 At(string guid)
    {
        var c = FurnishSteps.Record(guid).coordinate.Split('_').Select(float.Parse).ToArray();
        return new Vector2(c[0], c[1]);
    }

    static HouseLayoutSolutionDto ThreeProducts()
    {
        return FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "1500_1000"),
            FurnishSteps.Product("table-1", 10105, 122, "1200_800_10", "2500_2200"),
            FurnishSteps.Product("lamp-1", 10002, 111, "1200_800_750", "3400_600"));
    }

    [Fact]
    public void CombineRectanglePicksTheProductsInsideIt()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, ThreeProducts());
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planeCombineBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<TormeTia.CombinePanel>(), 30));
            Person.Click(H15Steps.ScreenOf(new Vector2(1200, 800)));          // the rectangle's first corner (finger 0)
            program.Frames(2);
            Person.Click(H15Steps.ScreenOf(new Vector2(2800, 2400)), 1);      // its second corner (finger 1)
            program.Frames(2);
            Assert.Equal(new[] { "sofa-1", "table-1" }, ShareMethods.shareMethods.currentGroupObjs.Select(g => g.name).OrderBy(n => n));
            UIPointer.Click(UIBaseManger.GetWindow<TormeTia.CombinePanel>().completBtn);
            program.Frames(3);
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus != 1);
            Assert.Equal(new[] { "sofa-1", "table-1" }, group.Products.OrderBy(n => n));
        }
    }

    [Fact]
    public void TwoProductsPickedAreAlignedAndUndoPutsThemBack()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, ThreeProducts());
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planeAlignBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<AlignPanel>(), 30));
            Person.Click(ShareMethods.GetProductGObj("sofa-1"));
            program.Frames(2);
            Person.Click(ShareMethods.GetProductGObj("table-1"));
            program.Frames(2);
            var panel = UIBaseManger.GetWindow<AlignPanel>();
            UIPointer.Click(panel.leftBtn);
            UIPointer.Click(panel.completBtn);
            program.Frames(3);
            // the table's left edge (2500 - 60) meets the sofa's (1500 - 120); the lamp was not picked
            Assert.Equal(1440f, At("table-1").x, 1);
            Assert.Equal(2200f, At("table-1").y, 1);
            Assert.Equal(1500f, At("sofa-1").x, 1);
            Assert.Equal(3400f, At("lamp-1").x, 1);
            Assert.Equal(1440f, ShareMethods.GetProductGObj("table-1").transform.localPosition.x, 1);
            Assert.False(ShareMethods.shareMethods.isAddProductGroup);

            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().lastBtn);
            program.Frames(3);
            Assert.Equal(2500f, At("table-1").x, 1);
            Assert.Equal(2500f, ShareMethods.GetProductGObj("table-1").transform.localPosition.x, 1);
        }
    }
}
