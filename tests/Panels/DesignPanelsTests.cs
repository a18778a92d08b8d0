/*
 * Drives the design scene's panels with simulated clicks and typing. Each test boots its own
 * program inside a using block, so the program is disposed when the test ends. Each test reaches a
 * state through shared step helpers (boot, new design, open plan, open room, open render panel)
 * and clicks a control. It then either polls with RunUntil up to a bound or waits a fixed number
 * of frames before asserting on active objects, control values or posted requests. Failure
 * messages append SaveRenderSteps' recent errors. Several tests end by requiring its error list to
 * be empty, so any collected error fails them even when the panel itself worked.
 */
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The design scene's panels as a person opens them: each opens and works without the
/// program ending; asserts on what each shows or does.
/// </summary>
public class DesignPanelsTests : SaveRenderTest
{
    [Fact]
    public void BottomMenuOpensIn2D()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            // NewDesign returns the draw-way chooser, and FreeDraw is given that chooser; the
            // bottom-right menu is read only after this.
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            var menu = UIBaseManger.GetWindow<RightBottomPanel>();
            UIPointer.Click(menu.menuTog);
            // This is a fixed 30-frame wait rather than a poll, so the 2D panel has to be active
            // by then.
            program.Frames(30);
            Assert.True(menu.menu2dPanel.activeInHierarchy, SaveRenderSteps.LastErrors());
            // The label checked is the first Text found under the 2D panel's facsiBtn, and it only
            // has to contain this text.
            Assert.Contains("临摹图", menu.menu2dPanel.GetComponent<RightBottomBase>().facsiBtn.GetComponentInChildren<Text>().text);
        }
    }

    /// <summary>Leaving an unchanged design through the left menu's back button gets home.</summary>
    [Fact]
    public void LeavingADesignGetsHome()
    {
        using (var program = SaveRenderSteps.Boot())
        using (var log = new HomeSteps.LogWatch())
        {
            SaveRenderSteps.OpenPlan(program);
            UIPointer.Click(UIBaseManger.GetWindow<LeftMenuManger>().backBtn);
            // The save prompt may or may not appear. If NewBuildPanel shows within 60, the test
            // declines to save; otherwise it goes straight to waiting for home.
            if (program.RunUntil(() => ProgramHarness.Shown<NewBuildPanel>(), 60))
                UIPointer.Click(ProgramHarness.Find<NewBuildPanel>().dontSaveBtn);
            // Home needs both conditions: the active scene is Scene_Personal and the home panel is
            // shown. The bound of 900 leaves room for the scene load.
            Assert.True(program.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_Personal"
                && ProgramHarness.Shown<PersonHomePanel>(), 900), "not home; " + log);
            // The log watch must hold no lines from the whole leave, so any caught line fails the
            // test, and the lines become the message.
            Assert.True(log.Lines.Count == 0, log.ToString());
        }
    }

    /// <summary>A screenshot shows in the library's screenshot page as a node.</summary>
    [Fact]
    public void LibraryShowsTheScreenshotAsANode()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.OpenPlan(program);
            UIPointer.Click(SaveRenderSteps.Top.captureBtn);
            // The capture counts as finished once the current program data holds a solution
            // texture of Type 0; only then is the library opened.
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.Type == 0), 120), "no screenshot; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(SaveRenderSteps.Top.libraryBtn);
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            // The library is found before it shows. The test waits for its object to be active,
            // and only then switches to the screenshot page.
            Assert.True(program.RunUntil(() => library.gameObject.activeInHierarchy, 120), "picture library not shown");
            UIPointer.Click(library.ShotBtn);
            // Exactly one node must appear for the single screenshot taken; both zero and two
            // fail.
            Assert.True(program.RunUntil(() => library.pictureImageContent.GetComponentsInChildren<PictureLibraryNode>().Length == 1, 120),
                "the screenshot shows no node; " + SaveRenderSteps.LastErrors());
            // RenderParent is checked with activeSelf, its own flag, so the render page must have
            // been turned off by the tab switch, not just hidden by a parent.
            Assert.True(library.ShotParent.activeInHierarchy && !library.RenderParent.activeSelf);
        }
    }

    /// <summary>The draw-way chooser's floor-plan search opens its panel.</summary>
    [Fact]
    public void FloorPlanSearchOpens()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var way = DesignSteps.NewDesign(program);
            // Click returns whether the button could be clicked, so a blocked or hidden search
            // button fails here with its own message.
            Assert.True(UIPointer.Click(way.searchBtn), "search button not clickable");
            program.Frames(5);
            // After five frames the panel is checked once, without polling.
            Assert.True(ProgramHarness.Shown<HouseTypeSearchPanel>(), SaveRenderSteps.LastErrors());
            var search = ProgramHarness.Find<HouseTypeSearchPanel>();
            // The city picker starts closed by its own flag, opens when the location input is
            // clicked, and closes again from its close button.
            Assert.False(search.cityPanel.activeSelf);
            UIPointer.Click(search.localInput.gameObject);
            Assert.True(search.cityPanel.activeInHierarchy, "the city picker did not open");
            UIPointer.Click(search.closeCityBtn);
            Assert.False(search.cityPanel.activeSelf);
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
            // The text ends in a newline, like an entry finished with Enter, so the typed value is
            // taken by the panel.
            DesignSteps.Retype(panel.CameraFovInput, "75\n");
            program.Frames(2);
            // Two frames later the slider holds 75 and the input still reads 75, with no decimals
            // added.
            Assert.Equal(75f, panel.CameraFovSlider.value);
            Assert.Equal("75", panel.CameraFovInput.text);
            UIPointer.Click(panel.CameraFovSingleDotBtn);
            // The single-dot preset sets the field of view to 45, replacing the 75 typed above.
            Assert.Equal(45f, panel.CameraFovSlider.value);
            // 120 lies outside the pitch range, so the next check reads what the input shows after
            // clamping.
            DesignSteps.Retype(panel.CameraAngleInput, "120\n");
            Assert.Equal("90", panel.CameraAngleInput.text);       // the pitch is clamped to -90..90
            // Exactly one resolution toggle is on when the panel opens; none or two fail.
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
            // The room holds a single product, sofa-1, which is the one double-tapped below.
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000")));
            // The request record is kept so the suggestions call can be found by name later.
            var requests = FurnishSteps.Requests(program);
            var panel = FurnishSteps.DoubleTap(program, "sofa-1");
            // Assert.Same requires the panel's AssortToggle to be the very object the assort
            // controller holds, so clicking it acts on the controller's toggle.
            Assert.Same(panel.AssortToggle, panel.assortPanelCtl.assortTog);
            UIPointer.Click(panel.AssortToggle);
            Assert.True(panel.AssortPanel.activeSelf);
            // The suggestions count as asked for once GetRecommedingProductsOnline is posted. The
            // reply counts as taken once the controller's loading image turns off.
            Assert.True(program.RunUntil(() => FurnishSteps.Posted(requests, "GetRecommedingProductsOnline"), 200), "no suggestions asked for");
            Assert.True(program.RunUntil(() => !panel.assortPanelCtl.LoadImage.activeSelf, 100), "the suggestions reply was not taken");

            UIPointer.Click(panel.ReplaceBtn);
            var menu = UIBaseManger.GetWindow<LeftMenuManger>();
            // The left menu's replace list and its exit button must both be active in the
            // hierarchy.
            Assert.True(program.RunUntil(() => menu.ReplaceBtnPanel.activeInHierarchy && menu.exitReplaceBtn.gameObject.activeInHierarchy, 100),
                "replace list not shown; " + SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>A finished render opened from the library: the resolution raise is offered and closed again; its QR code closes; the filter panel brightens the picture.</summary>
    [Fact]
    public void RenderedPictureRaiseAndFilterPanels()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            FurnishSteps.OpenRoom(program, true, FurnishSteps.Plan(), CustomerIdentity.Home);
            // One render coin is added for the current customer before the bird's-eye render runs.
            RenderState.AddRenderCoins(ZFTools.GetCustomerID(), 1);
            var render = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.RenderToEnd(program, render, 1);

            var photo = SaveRenderSteps.OpenRenderPicture(program);
            // The picture counts as open only when its texture is loaded, the raise button is
            // interactable and the raise list has at least one entry. This guarantees the later
            // click has choices to list.
            Assert.True(program.RunUntil(() => photo.PhotoTexture != null && photo.UpgraBtn.interactable && photo.UpGrapList.Count > 0, 300),
                "the picture did not open; " + SaveRenderSteps.LastErrors());
            // The raise panel starts hidden. Ten frames pass before its button is clicked.
            Assert.False(photo.UpGraphPanel.activeSelf);
            program.Frames(10);
            UIPointer.Click(photo.UpgraBtn);
            Assert.True(program.RunUntil(() => photo.UpGraphPanel.activeInHierarchy && photo.UpGrapContent.childCount > 0, 120), "no upgrade choices; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(photo.UpCancelBtn);
            // Cancel must turn the raise panel's own flag off.
            Assert.True(program.RunUntil(() => !photo.UpGraphPanel.activeSelf, 120), "the upgrade choices stay; " + SaveRenderSteps.LastErrors());

            UIPointer.Click(photo.ShareBtn);
            // Share must show the QR manager's object with a sprite set; on failure the message
            // carries the current tip text.
            Assert.True(program.RunUntil(() => QrCodeManger.Instance.gameObject.activeInHierarchy && QrCodeManger.Instance.image.sprite != null, 60), "no QR code; tip: " + SaveRenderSteps.Tip());
            UIPointer.Click(QrCodeManger.Instance.closeBtn);
            Assert.True(program.RunUntil(() => !QrCodeManger.Instance.gameObject.activeInHierarchy, 120), "the QR panel stays; " + SaveRenderSteps.LastErrors());

            UIPointer.Click(photo.ChangePhotoBtn);
            var filter = ProgramHarness.Find<ChangePhotoPanel>();
            Assert.True(program.RunUntil(() => filter != null && filter.gameObject.activeInHierarchy, 120), "no filter panel; " + SaveRenderSteps.LastErrors());
            // The filter panel opens with its light slider at 1.
            Assert.Equal(1f, filter.LightSlider.value);
            program.Frames(30);
            DesignSteps.Retype(filter.LightValue, "50\n");
            // A 50 typed in the light field shows as 1.5 on the slider, which started at 1, so the
            // field and the slider use different scales.
            Assert.Equal(1.5f, filter.LightSlider.value);
            // The photo shown in the filter panel is a RenderTexture.
            Assert.IsType<RenderTexture>(filter.Photo.texture);
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }
}
