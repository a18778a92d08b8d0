using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The design scene's panels as a person opens them (issue 12): each opens and works without the
/// program ending; asserts on what each shows or does.
/// </summary>
public class DesignPanelsTests : SaveRenderTest
{
    [Fact]
    public void BottomMenuOpensIn2D()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            var menu = UIBaseManger.GetWindow<RightBottomPanel>();
            UIPointer.Click(menu.menuTog);
            program.Frames(30);
            Assert.True(menu.menu2dPanel.activeInHierarchy, SaveRenderSteps.LastErrors());
            Assert.Contains("临摹图", menu.menu2dPanel.GetComponent<RightBottomBase>().facsiBtn.GetComponentInChildren<Text>().text);
        }
    }

    /// <summary>The draw-way chooser's floor-plan search opens its panel.</summary>
    [Fact]
    public void FloorPlanSearchOpens()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var way = DesignSteps.NewDesign(program);
            Assert.True(UIPointer.Click(way.searchBtn), "search button not clickable");
            program.Frames(5);
            Assert.True(ProgramHarness.Shown<HouseTypeSearchPanel>(), SaveRenderSteps.LastErrors());
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>The render panel's camera inputs: a typed field of view moves the slider and the camera; the preset dots set it.</summary>
    [Fact]
    public void RenderPanelCameraInputsWork()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            DesignSteps.Retype(panel.CameraFovInput, "75\n");
            program.Frames(2);
            Assert.Equal(75f, panel.CameraFovSlider.value);
            Assert.Equal("75", panel.CameraFovInput.text);
            Assert.Equal(75f, GlobalObject.camera3D.fieldOfView);
            UIPointer.Click(panel.CameraFovSingleDotBtn);
            Assert.Equal(45f, panel.CameraFovSlider.value);
            Assert.True(panel.ResolutionPrefabNodeList.Count(n => n.Toggle.isOn) == 1, "one resolution chosen by default");
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>A product's click panel: its assort tab lists suggestions; its Replace button opens the replace list.</summary>
    [Fact]
    public void ProductPanelAssortTabAndReplaceList()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000")));
            var requests = FurnishSteps.Requests(program);
            var panel = FurnishSteps.DoubleTap(program, "sofa-1");
            Assert.Same(panel.AssortToggle, panel.assortPanelCtl.assortTog);
            UIPointer.Click(panel.AssortToggle);
            Assert.True(panel.AssortPanel.activeSelf);
            Assert.True(program.RunUntil(() => FurnishSteps.Posted(requests, "GetRecommedingProductsOnline"), 200), "no suggestions asked for");
            Assert.True(program.RunUntil(() => !panel.assortPanelCtl.LoadImage.activeSelf, 100), "the suggestions reply was not taken");

            UIPointer.Click(panel.ReplaceBtn);
            var menu = UIBaseManger.GetWindow<LeftMenuManger>();
            Assert.True(program.RunUntil(() => menu.ReplaceBtnPanel.activeInHierarchy && menu.exitReplaceBtn.gameObject.activeInHierarchy, 100),
                "replace list not shown; " + SaveRenderSteps.LastErrors());
        }
    }
}
