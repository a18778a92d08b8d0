using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A chair array made from a chair's click panel through the chair array panel.</summary>
public class ChairArrayTests
{
    // a row of 4 chairs: the panel gets the chair's ranges, the count slider previews the copies,
    // "sure" keeps the chair and its 3 copies as one array group; undo takes the copies away
    [Fact]
    public void ArrayOfFourChairsIsPreviewedAndKeptAsAGroup()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("chair-1", 20101, 212, "650_650_1100", "1000_1000")));
            var click = FurnishSteps.DoubleTap(program, "chair-1");
            UIPointer.Click(click.ChairArrayBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ChairArrayPanel>(), 60));
            var panel = UIBaseManger.GetWindow<ChairArrayPanel>();
            Assert.Equal(20f, panel.ArcNumSlider.maxValue);     // the ranges came back from the scene
            UIPointer.Click(panel.ArcToggle);
            DesignSteps.Retype(panel.ArcNumInput, "4");
            UIPointer.Submit(panel.ArcNumInput);
            program.Frames(3);
            System.Func<RoomProductDto[]> chairs = () => ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.productID == "20101" && p.DeleteStatus != 1).ToArray();
            Assert.Equal(4, chairs().Length);                      // the preview
            UIPointer.Click(panel.SureBtn);
            program.Frames(3);
            Assert.Equal(4, chairs().Length);
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus != 1);
            Assert.NotNull(group.ChairArraymsg);
            Assert.Equal(4, group.Products.Length);
            var xs = chairs().Select(c => float.Parse(c.coordinate.Split('_')[0])).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { 1000f, 1065f, 1130f, 1195f }, xs);   // a row to the right, one chair (650 mm) apart

            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().lastBtn);
            program.Frames(3);
            Assert.Single(chairs());
        }
    }
}
