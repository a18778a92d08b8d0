using StandIn;
using TormeTia;
using UnityEngine;
using Xunit;

/// <summary>Job E6 (change a model's materials) from a product's panel in the 3D view.</summary>
public class Material3DTests
{
    static HouseChick3DEventPanel TapSofa(ProgramHarness program)
    {
        House3DSteps.CameraIntoRoom(program);
        var sofa = ShareMethods.GetProduct3DGObj(House3DSteps.SofaGUID);
        // the sofa's right end
        House3DSteps.DoubleTapAt(program, sofa.transform.position + new Vector3(0.9f, 0.4f, 0));
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DEventPanel>(), 30));
        return UIBaseManger.GetWindow<HouseChick3DEventPanel>();
    }

    // E6: the owner's double tap on the (mini-version) sofa in 3D opens its 3D panel, whose
    // material button opens the material editor on that sofa
    [Fact]
    public void OwnersSofaPanelOpensTheMaterialEditor()
    {
        using (var program = House3DSteps.Open3D())
        {
            var panel = TapSofa(program);
            Assert.True(panel.editMatBtn.gameObject.activeInHierarchy);
            Assert.Equal(House3DSteps.SofaGUID + "_3D", CHouse3D.cHouse3D.currentChooseProduct.name);
            UIPointer.Click(panel.editMatBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ChangeMatPanel>(), 30));
        }
    }

    // E6 / G13 gate: a designer who is no member gets the membership request instead of the
    // editor; a member designer gets the editor
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DesignerNeedsMembershipForTheEditor(bool member)
    {
        using (var program = House3DSteps.Open3D(member, CustomerIdentity.Home))
        {
            var panel = TapSofa(program);
            UIPointer.Click(panel.editMatBtn.gameObject);
            program.Frames(5);
            Assert.Equal(member, ProgramHarness.Shown<ChangeMatPanel>());
            Assert.Equal(!member, ProgramHarness.Shown<VipRequestPanel>());
        }
    }
}
