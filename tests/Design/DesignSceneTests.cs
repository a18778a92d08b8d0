/*
 * Drives the design scene through DesignSteps helpers and UI clicks, then checks the plan data in
 * ShareMethods.currentProgramData and flags on scene objects such as DrawRoomScript, ShareMethods,
 * CHouse3D and the top bar. Each test boots its own harness and starts with NewDesign. It then
 * either uses FreeDraw for an empty plan or uses LoadPlan with FurnishSteps.Plan() for a plan that
 * already has walls and rooms. Every test that switches to 3D switches back to 2D before the
 * harness is disposed, because the 2D/3D flag is static.
 */
using System.Linq;
using Newtonsoft.Json;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the design scene (scene 1): a new design as a person starts it
/// (DesignSteps.NewDesign), then the top bar's drawing, measuring, locking and 3D buttons and the
/// engine-opened wall/room panels, asserting on the plan data and the scene's state.
/// </summary>
public class DesignSceneTests
{
    /// <summary>
    /// The window is looked up on every use rather than cached, so each test reads the top bar of
    /// the scene it booted itself.
    /// </summary>
    static TopOpratePanel Top { get { return UIBaseManger.GetWindow<TopOpratePanel>(); } }

    [Fact]
    public void FreeDrawStartsAnEmptyPlanAndClosesTheChooser()
    {
        using (var program = new ProgramHarness().Boot())
        {
            // NewDesign returns the draw-way chooser, and its free button must be visible before
            // FreeDraw clicks it.
            var way = DesignSteps.NewDesign(program);
            Assert.True(way.freeBtn.gameObject.activeInHierarchy);
            DesignSteps.FreeDraw(program, way);
            var plan = ShareMethods.currentProgramData;
            // ProviderVersion 1 with empty wall and room lists shows that FreeDraw started a new
            // empty plan.
            Assert.Equal(1, plan.ProviderVersion);
            Assert.Empty(plan.WallList);
            Assert.Empty(plan.RoomList);
            Assert.False(ProgramHarness.Shown<DrawWayPanel>());
            Assert.True(ProgramHarness.Shown<TopOpratePanel>());
        }
    }

    [Fact]
    public void ClosingTheChooserLeavesTheDesignForHome()
    {
        using (var program = new ProgramHarness().Boot())
        {
            var way = DesignSteps.NewDesign(program);
            UIPointer.Click(way.closeBtn);
            // Closing the chooser must load Scene_Personal and show the home panel; 600 frames are
            // allowed for the scene load.
            Assert.True(program.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_Personal"
                && ProgramHarness.Shown<PersonHomePanel>(), 600));
            // Leaving the design must clear the design-button flag and the static user interface
            // reference.
            Assert.False(PCController.isDesignBtnClick);
            Assert.Null(CUserInterface.userInterface);
            Assert.False(ProgramHarness.Shown<DrawWayPanel>());
        }
    }

    [Fact]
    public void WallAndRoomDrawingToolsExcludeEachOther()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            var draw = DrawRoomScript.drawRoomScript;
            // The wall button turns on wall drawing only; the room button then switches to
            // rectangle drawing and turns the wall toggle off.
            UIPointer.Click(Top.drawWallBtn);
            Assert.True(draw.isDrawRoom);
            Assert.False(draw.isDrawRectRoom);
            UIPointer.Click(Top.drawRoomBtn);
            Assert.True(draw.isDrawRectRoom);
            Assert.False(draw.isDrawRoom);
            Assert.False(Top.drawWallBtn.isOn);
            UIPointer.Click(Top.drawRoomBtn);            // off again: fnFullScreenBack ends drawing
            Assert.False(draw.isDrawRectRoom);
            Assert.False(draw.isDrawRoom);
        }
    }

    [Fact]
    public void WallPanelSetsThicknessAndRefusesOutOfRangeInput()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.NewDesign(program);
            DesignSteps.LoadPlan(program, FurnishSteps.Plan());
            var wall = ShareMethods.currentProgramData.WallList[0];
            var panel = DesignSteps.ClickWall(program, wall);

            // Worked example: 100 mm / 20 = 5 in the data, and the change is recorded for 2D undo.
            UIPointer.Click(panel.thickness100Btn);          // 100 mm: the data keeps mm / 20
            Assert.Equal(5, wall.thickness, 3);
            Assert.True(CHouse2D_UndoAndRedo.isRecordHave2D);

            DesignSteps.Retype(panel.thicknessInput, "5\n");   // below the 10 mm the panel accepts
            // The refused 5 mm leaves the earlier value of 5 (100 mm) unchanged.
            Assert.Equal(5, wall.thickness, 3);
            DesignSteps.Retype(panel.thicknessInput, "360\n");
            // 360 mm / 20 = 18, so this value is inside the accepted range.
            Assert.Equal(18, wall.thickness, 3);
        }
    }

    [Fact]
    public void RoomPanelStoresTheTypedHeightAndRefusesTooLowOnes()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.NewDesign(program);
            DesignSteps.LoadPlan(program, FurnishSteps.Plan());
            var room = ShareMethods.currentProgramData.RoomList[0];
            var panel = DesignSteps.ClickRoom(program, room);
            // The panel opens showing the loaded room's height of 2800.
            Assert.Equal("2800", panel.heigtInput.text);

            DesignSteps.Retype(panel.heigtInput, "5");           // below the 10 the panel accepts
            UIPointer.Click(panel.sureBtn);
            // Two frames let the confirm apply before the room data is read.
            program.Frames(2);
            // The refused value leaves the stored 2800 unchanged.
            Assert.Equal(2800, room.RoomHeight);

            DesignSteps.Retype(panel.heigtInput, "3000");
            UIPointer.Click(panel.sureBtn);
            program.Frames(2);
            Assert.Equal(3000, room.RoomHeight);
            // Only an accepted height is expected to leave a 2D undo record behind.
            Assert.True(CHouse2D_UndoAndRedo.isRecordHave2D);
        }
    }

    [Fact]
    public void MeasureToggleStartsAndEndsMeasuring()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            // The same button toggles measuring, and the ruler object biaoChi is visible only
            // while measuring is on.
            UIPointer.Click(Top.planedisBtn);
            Assert.True(ShareMethods.shareMethods.isMeasuringDistance);
            Assert.True(DrawRoomScript.drawRoomScript.biaoChi.activeSelf);
            UIPointer.Click(Top.planedisBtn);
            Assert.False(ShareMethods.shareMethods.isMeasuringDistance);
            Assert.False(DrawRoomScript.drawRoomScript.biaoChi.activeSelf);
        }
    }

    [Fact]
    public void PlanLockLocksWallsAndHidesTheDrawingTools()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            // Locking sets lockWallAndPoint and hides the drawing group; the second click reverses
            // both.
            UIPointer.Click(Top.planeLockBtn);
            Assert.True(DrawRoomScript.drawRoomScript.lockWallAndPoint);
            Assert.False(Top.DrawGroup.activeSelf);
            UIPointer.Click(Top.planeLockBtn);
            Assert.False(DrawRoomScript.drawRoomScript.lockWallAndPoint);
            Assert.True(Top.DrawGroup.activeSelf);
        }
    }

    /// <summary>A plan locked in 2D comes back from 3D unlocked: walls move again and the drawing tools show.</summary>
    [Fact]
    public void PlanLockedBeforeA3DTripIsUnlockedAfterIt()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            Person.Click(Top.planeLockBtn.gameObject);
            Assert.True(DrawRoomScript.drawRoomScript.lockWallAndPoint);
            Person.Click(Top.planAndWorldBtn.gameObject);
            // The click back to 2D is made only once 3D is on and the loading view has closed.
            Assert.True(program.RunUntil(() => ShareMethods.is3D && !LoadingPanel.loadingPanel.mLodingPangelGameObject.activeSelf, 300), "the 3D view did not open");
            Person.Click(Top.planAndWorldBtn.gameObject);
            program.Frames(2);
            Assert.False(ShareMethods.is3D);
            // Although the plan was locked before the trip, it comes back unlocked and with its
            // tools shown.
            Assert.False(DrawRoomScript.drawRoomScript.lockWallAndPoint);
            Assert.True(Top.DrawGroup.activeSelf);
        }
    }

    [Fact]
    public void SwitchTo3DSetWallHeightAndBack()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            UIPointer.Click(Top.planAndWorldBtn);
            // Two frames let the switch to 3D take effect before the static flag and the top bar
            // state are read.
            program.Frames(2);
            Assert.True(ShareMethods.is3D);
            Assert.True(Top.Is3DState);
            // the loading view closes (while it shows, its counter raises "slow network" tips)
            Assert.True(program.RunUntil(() => !LoadingPanel.loadingPanel.mLodingPangelGameObject.activeSelf, 300), "the loading view stays shown");

            // Each height button is clicked after setwallBtn: half gives status 1, and none gives
            // 2.
            UIPointer.Click(Top.setwallBtn);
            UIPointer.Click(Top.halfwallBtn);
            Assert.Equal(1, CHouse3D.homeModeWallStatus);
            UIPointer.Click(Top.setwallBtn);
            UIPointer.Click(Top.nonewallBtn);
            Assert.Equal(2, CHouse3D.homeModeWallStatus);

            UIPointer.Click(Top.planAndWorldBtn);          // back to 2D: the wall height resets
            program.Frames(2);
            Assert.False(ShareMethods.is3D);
            // The wall status is 0 after the return, whichever height was last chosen in 3D.
            Assert.Equal(0, CHouse3D.homeModeWallStatus);
        }
    }

    [Fact]
    public void ScaleButtonsZoomThePlanAndThe3DView()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            var scale = UIBaseManger.GetWindow<SetCameraScalePanel>();
            // Bigger adds 0.5 and Smaller takes it away; for example, 1.0 becomes 1.5 and then 1.0
            // again.
            float before = DrawRoomScript.drawRoomScript.curScaleSize;
            UIPointer.Click(scale.BiggerBtn);
            Assert.Equal(before + 0.5f, DrawRoomScript.drawRoomScript.curScaleSize, 3);
            UIPointer.Click(scale.SmallerBtn);
            Assert.Equal(before, DrawRoomScript.drawRoomScript.curScaleSize, 3);

            UIPointer.Click(Top.planAndWorldBtn);                // in 3D the same slider sets the orbit distance (max 20)
            program.Frames(2);
            var orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
            UIPointer.Click(scale.SmallerBtn);
            // In 3D the orbit distance equals 20 minus the slider value, for example slider 12
            // gives distance 8, and the 2D scale is left untouched.
            Assert.Equal(20f - scale.slider.value, orbit.IdealDistance, 3);
            Assert.Equal(before, DrawRoomScript.drawRoomScript.curScaleSize, 3);
            UIPointer.Click(Top.planAndWorldBtn);                // back to 2D (the 2D/3D state outlives the scene)
            program.Frames(2);
            Assert.False(ShareMethods.is3D);
        }
    }

    [Fact]
    public void DeleteKeyRemovesTheChosenWall()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.NewDesign(program);
            DesignSteps.LoadPlan(program, FurnishSteps.Plan());
            var wall = ShareMethods.currentProgramData.WallList[0];
            // The wall's panel is closed, but the wall stays chosen for the Delete key.
            UIPointer.Click(DesignSteps.ClickWall(program, wall).closeBtn);
            // Delete is held for one frame and then released, and two more frames let the removal
            // apply.
            InputState.PressKey(KeyCode.Delete);
            program.Frames(1);
            InputState.ReleaseKey(KeyCode.Delete);
            program.Frames(2);
            Assert.Null(ShareMethods.GetWallDataByGUID(wall.gUID));
            Assert.Null(ShareMethods.GetWallGObj(wall));
            // Walls are counted only while DeleteStatus is not 1, so any entry marked with status
            // 1 is left out; three walls remain.
            Assert.Equal(3, ShareMethods.currentProgramData.WallList.Count(w => w.DeleteStatus != 1));
        }
    }

    [Fact]
    public void CatalogueMenuListsTheProductsOfTheChosenCategory()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            var menu = UIBaseManger.GetWindow<LeftMenuManger>();
            Assert.True(menu.gameObject.activeInHierarchy);
            program.Frames(10);                                  // the menu settles (its data is asked for more than once)
            UIPointer.Click(DesignSteps.MenuItem(menu, 0, "Furniture"));     // a group: its sub-menus open
            program.Frames(2);
            // Furniture's sub-menu titles must match in this order, and no product tiles appear
            // until a list is chosen.
            Assert.Equal(new[] { "Bedroom", "Living room", "Lighting" }, DesignSteps.MenuTitles(menu, 1));
            Assert.Empty(DesignSteps.Tiles(menu));

            // each list shows all its own products (the longer after the shorter too), each tile with its own ID (the
            // one its check buttons send) and, to a person who is no model tester, without check buttons
            System.Func<int[]> listed = () => DesignSteps.Tiles(menu).Select(t => t.ID).OrderBy(i => i).ToArray();
            foreach (var list in new[] { "Living room", "Bedroom", "Living room" })
            {
                // Bedroom expects IDs 10001 to 10004, and both Living room visits expect 10101 to
                // 10105; listed() sorts the IDs, so tile order does not matter.
                int[] ids = list == "Bedroom" ? new[] { 10001, 10002, 10003, 10004 } : new[] { 10101, 10102, 10103, 10104, 10105 };
                UIPointer.Click(DesignSteps.MenuItem(menu, 1, list));
                // The list is polled for up to 300 frames, and the failure message names the list
                // and the IDs it shows.
                Assert.True(program.RunUntil(() => listed().SequenceEqual(ids), 300), list + ": " + string.Join(",", listed()));
                // The first child under each tile's recordID object must be named after that
                // tile's ID.
                Assert.All(DesignSteps.Tiles(menu), t => Assert.Equal(t.ID.ToString(), t.transform.Find("recordID").GetChild(0).name));
                Assert.All(DesignSteps.Tiles(menu), t => Assert.False(t.GetComponent<ShowProductTip>().testPassBtn.gameObject.activeSelf || t.GetComponent<ShowProductTip>().testNotPassBtn.gameObject.activeSelf));
            }

            UIPointer.Click(DesignSteps.MenuItem(menu, 0, "Search"));    // the search menu's field finds products by name
            UIPointer.Type(menu.searchInput, "rug\n");
            // Searching "rug" must list exactly 10104 and 10105, which are two of the living-room
            // products.
            Assert.True(program.RunUntil(() => listed().SequenceEqual(new[] { 10104, 10105 }), 300), "search: " + string.Join(",", listed()));
        }
    }

    /// <summary>A product list asked for with the cable pulled fails once; the menu does not send it
    /// again by itself (it did, alerting each time, as long as the cable stayed out).</summary>
    [Fact]
    public void FailedProductListIsNotResentUnasked()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            var menu = UIBaseManger.GetWindow<LeftMenuManger>();
            program.Frames(10);
            UIPointer.Click(DesignSteps.MenuItem(menu, 0, "Furniture"));
            program.Frames(2);
            // The request log taken here is what Posted searches at the end.
            var requests = SaveRenderSteps.Requests(program);
            try
            {
                // The finally block plugs the cable back in even if the click throws, so the
                // remaining frames run online.
                Person.Cable(false);
                UIPointer.Click(DesignSteps.MenuItem(menu, 1, "Living room"));
                program.Frames(60);
            }
            finally { Person.Cable(true); }
            // Sixty frames with the network back give the menu a chance to resend before the log
            // is checked.
            program.Frames(60);
            Assert.False(SaveRenderSteps.Posted(requests, "GetProductsOnline"), "the failed list was sent again unasked");
        }
    }
}
