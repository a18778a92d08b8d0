using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Job D7 (replace a product: this one or all identical ones).</summary>
public class ReplaceTests
{
    const string OtherSofaID = "10102";

    static void PickReplacement(ProgramHarness program, string sofaGUID, bool onlyThis)
    {
        var panel = FurnishSteps.DoubleTap(program, sofaGUID);
        UIPointer.Click(panel.ReplaceBtn.gameObject);
        var menu = UIBaseManger.GetWindow<LeftMenuManger>();
        Assert.True(program.RunUntil(() => DesignSteps.Tiles(menu).Any(t => t.ID.ToString() == OtherSofaID), 600), "no replacement listed");
        var tile = DesignSteps.Tiles(menu).First(t => t.ID.ToString() == OtherSofaID);
        UIPointer.Click(tile.gameObject);
        var dialog = HomeSteps.Dialog(program);
        UIPointer.Click((onlyThis ? dialog.sureBtn : dialog.canBtn).gameObject);
    }

    static HouseLayoutSolutionDto TwoSofas()
    {
        return FurnishSteps.Plan(
            FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "1500_1000"),
            FurnishSteps.Product("sofa-2", 10101, 121, "2400_950_850", "2500_2000"));
    }

    // D7: the replace button of a sofa's panel lists the sofas; one picked for this sofa only
    // takes its place in the plan data (the other sofa of the same kind stays); kept when the
    // replace view is left, and undone by Ctrl+Z
    [Fact]
    public void PickedSofaReplacesThisSofa()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, TwoSofas());
            PickReplacement(program, "sofa-1", true);
            Assert.True(program.RunUntil(() => FurnishSteps.Record("sofa-1").productID == OtherSofaID, 300), SaveRenderSteps.LastErrors());
            Assert.Equal("10101", FurnishSteps.Record("sofa-2").productID);
            Assert.Equal("2400_950_850", FurnishSteps.Record("sofa-2").realSize);

            // leaving the replace view, its change kept; then Ctrl+Z
            UIPointer.Click(UIBaseManger.GetWindow<LeftMenuManger>().exitReplaceBtn.gameObject);
            UIPointer.Click(HomeSteps.Dialog(program).sureBtn.gameObject);
            program.Frames(5);
            Assert.Equal("2200_900_800", FurnishSteps.Record("sofa-1").realSize);          // the new sofa's model size
            ProgramStart.Person.Chord(2, KeyCode.LeftControl, KeyCode.Z);
            Assert.True(program.RunUntil(() => FurnishSteps.Record("sofa-1").productID == "10101", 60));
        }
    }

    // D7: "replace all identical" swaps every sofa of that kind in the room
    [Fact]
    public void PickedSofaReplacesAllIdenticalSofas()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, TwoSofas());
            PickReplacement(program, "sofa-1", false);
            Assert.True(program.RunUntil(() => FurnishSteps.Record("sofa-1").productID == OtherSofaID && FurnishSteps.Record("sofa-2").productID == OtherSofaID, 300), SaveRenderSteps.LastErrors());
        }
    }
}
