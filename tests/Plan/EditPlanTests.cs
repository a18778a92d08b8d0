using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Walls, rooms, measuring and leaving through the person's mouse on the plan: a saved one-room design opened from
/// the home screen (PlanSteps.SmallPlan), then clicks, double clicks and drags at the screen
/// points where the plan shows its walls and its room.
/// </summary>
public class EditPlanTests
{
    static ProgramHarness Open(out HomeSteps.LogWatch log)
    {
        SaveRenderSteps.FreshStatics();
        var program = new ProgramHarness().Boot();
        log = new HomeSteps.LogWatch();
        PlanSteps.OpenFromHome(program, PlanSteps.SmallPlan());
        return program;
    }

    static RoomWallDto Wall(int i) { return ShareMethods.GetWallDataByGUID("wall-" + i); }

    [Fact]
    public void ClickOnAWallOpensItsPanelAndAThicknessChangeRedrawsIt()
    {
        HomeSteps.LogWatch log;
        using (var program = Open(out log))
        using (log)
        {
            PlanSteps.Click(program, 1500, 0);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<Click2dWallpanel>(), 60), "no wall panel; " + log);
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().thickness100Btn);   // 100 mm: the data keeps mm / 20
            program.Frames(5);
            Assert.Equal("100", ProgramHarness.Find<Click2dWallpanel>().thicknessInput.text);   // the slider's range holds it
            Assert.Equal(5, Wall(0).thickness, 3);
            Assert.Equal(10f, ShareMethods.GetWallGObj(Wall(0)).GetComponent<BoxCollider>().size.y, 3);   // twice the kept half
        }
    }

    /// <summary>A room drawn with the rectangle tool (its walls a pixel or two thick on the screen): the bottom
    /// wall, tapped and then dragged from where it shows, moves with the pointer, its ends sliding
    /// along the side walls, and the room's floor and its area (4 m × 3 m, then 4 m × 4 m) follow; the
    /// bottom-right menu's "显示面积", clicked where it shows, shows the floor's name-and-area label in place of its name label, its area following too.</summary>
    [Fact]
    public void DraggingAWallMovesItAndItsRoomFollows()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            PlanMouseSteps.Drag(program, new Vector2(1500, 1000), new Vector2(1900, 1300));
            UIPointer.Click(PlanMouseSteps.Top.drawRoomBtn);               // the rectangle tool ends
            var room = Assert.Single(PlanMouseSteps.Rooms);
            var areaLabel = ShareMethods.GetFloorGObj(room.gUID).transform.Find("NameAndAreaLabel").gameObject;
            Assert.False(areaLabel.activeInHierarchy);
            var bottomMenu = UIBaseManger.GetWindow<RightBottomPanel>();
            Person.Click(bottomMenu.menuTog.gameObject);
            program.Frames(5);
            Person.Click(bottomMenu.menu2dPanel.GetComponent<RightBottomBase>().areaBtn.gameObject);
            program.Frames(5);
            Assert.True(areaLabel.activeInHierarchy, "no area shown");
            Assert.False(areaLabel.transform.parent.Find("NameLabel").gameObject.activeSelf);   // the name not over it
            Assert.EndsWith("\n12.00m²", areaLabel.GetComponent<UILabel>().text);
            var bottom = PlanMouseSteps.Walls.Single(w => w.MyBPV2().y < 1001 && w.MyEPV2().y < 1001);
            PlanMouseSteps.Tap(program, new Vector2(1600, 1000));           // the wall is chosen first
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().closeBtn);
            PlanMouseSteps.Drag(program, new Vector2(1600, 1000), new Vector2(1600, 900));
            Assert.True(program.RunUntil(() => !ShareMethods.isDragWallandPoint, 30));
            Assert.InRange(bottom.MyBPV2().y, 895, 905);
            Assert.InRange(bottom.MyEPV2().y, 895, 905);
            Assert.Equal(1500, Mathf.Min(bottom.MyBPV2().x, bottom.MyEPV2().x), 0);   // the ends slid along the side walls
            Assert.Equal(1900, Mathf.Max(bottom.MyBPV2().x, bottom.MyEPV2().x), 0);
            var floor = ShareMethods.GetFloorGObj(room.gUID).GetComponent<MeshFilter>().mesh;
            Assert.InRange(floor.vertices.Min(v => v.y), 895, 905);
            Assert.Equal(16, room.floorMaterialArea, 1);
            Assert.EndsWith("\n16.00m²", areaLabel.GetComponent<UILabel>().text);
            Assert.True(ShareMethods.IsHaveModifyRecord());
        }
    }

    [Fact]
    public void UndoAndRedoTakeBackAndBringAgainAWallMoveAndDeletion()
    {
        HomeSteps.LogWatch log;
        using (var program = Open(out log))
        using (log)
        {
            PlanSteps.Click(program, 1500, 0);
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().closeBtn);
            PlanSteps.Drag(program, new Vector2(1500, 0), new Vector2(1500, 300));
            var top = UIBaseManger.GetWindow<TopOpratePanel>();
            UIPointer.Click(top.lastBtn);
            program.Frames(5);
            Assert.Equal(0, ShareMethods.GetPointDataByGUID(Wall(0).BeginPointGUID).y, 0);
            Assert.Equal(0f, ShareMethods.GetFloorGObj(FurnishSteps.RoomGUID).GetComponent<MeshFilter>().mesh.vertices.Min(v => v.y), 0);
            UIPointer.Click(top.nextBtn);
            program.Frames(5);
            Assert.Equal(300, ShareMethods.GetPointDataByGUID(Wall(0).BeginPointGUID).y, 0);

            PlanSteps.Click(program, 1000, 1500);                   // the top wall, deleted from its panel
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().delBtn);
            program.Frames(5);
            Assert.Null(Wall(2));
            UIPointer.Click(top.lastBtn);
            program.Frames(5);
            Assert.NotNull(Wall(2));
            Assert.NotNull(ShareMethods.GetWallGObj(Wall(2)));
            UIPointer.Click(top.nextBtn);
            program.Frames(5);
            Assert.Null(Wall(2));
            Assert.True(log.Lines.Count == 0, log.ToString());
        }
    }

    [Fact]
    public void DoubleClickOnARoomOpensItsPanel()
    {
        HomeSteps.LogWatch log;
        using (var program = Open(out log))
        using (log)
        {
            PlanSteps.DoubleClick(program, 1000, 750);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RoomChickMessage2DPanel>(), 60), "no room panel; " + log);
            Assert.Equal(FurnishSteps.RoomGUID, ShareMethods.currentClickRoomGUID);
            Assert.Equal("2800", ProgramHarness.Find<RoomChickMessage2DPanel>().heigtInput.text);
        }
    }

    [Fact]
    public void MeasureToolShowsTheDistanceBetweenTwoWalls()
    {
        HomeSteps.LogWatch log;
        using (var program = Open(out log))
        using (log)
        {
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planedisBtn);
            PlanSteps.Click(program, 1500, 0);
            PlanSteps.Click(program, 1500, 1500);
            var panel = HouseUIManger.Instance.MeaasurePanel;
            Assert.True(program.RunUntil(() => panel.gameObject.activeInHierarchy, 60), "no measure panel; " + log);
            // between the walls' inner faces (the data keeps half the thickness: 240 each), plan units × 10
            Assert.Equal("10200", panel.disInput.text);
            var label = DrawRoomScript.drawRoomScript.biaoChi.GetComponentsInChildren<UILabel>().Single();
            Assert.Equal("10200", label.text);
        }
    }

    [Fact]
    public void BackButtonAsksToSaveThenGoesHome()
    {
        HomeSteps.LogWatch log;
        using (var program = Open(out log))
        using (log)
        {
            var requests = SaveRenderSteps.Requests(program);
            PlanSteps.Click(program, 1500, 0);
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().thickness100Btn);
            UIPointer.Click(UIBaseManger.GetWindow<LeftMenuManger>().backBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<NewBuildPanel>(), 60), "no save question; " + log);
            var question = ProgramHarness.Find<NewBuildPanel>();
            QuestionTests.AssertInItsBox(program, question.GetComponent<UiappearAnmiEvent>(), question.text, question.dontSaveBtn, question.saveBtn);
            UIPointer.Click(question.saveBtn);
            Assert.True(program.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_Personal"
                && ProgramHarness.Shown<PersonHomePanel>(), 600), "not home; " + log);
            Assert.True(SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"), "the design was not saved");
            Assert.Empty(ShareMethods.currentProgramData.WallList);
            Assert.False(ShareMethods.IsHaveModifyRecord());
        }
    }

    /// <summary>On a room drawn with the rectangle tool (a new design: plan units cm, Scale 10): each
    /// wall's length label stands at its wall's middle and reads its length in mm, as the measure tool
    /// gives it; after the wall's panel (a thickness chosen, closed again) a click where the label shows
    /// opens the length keypad (the ruler's right drag point at its anchor), and 4000 typed on it makes the wall 4000 mm (400 plan units) long.</summary>
    [Fact]
    public void AWallsLabelShowsItsLengthInMmAtItsMiddleAndItsKeypadSetsTheLength()
    {
        using (var program = SaveRenderSteps.Boot())
        using (var log = new HomeSteps.LogWatch())
        {
            PlanMouseSteps.EmptyPlan(program);
            PlanMouseSteps.Drag(program, new Vector2(1500, 1000), new Vector2(1800, 1200));
            Person.Click(PlanMouseSteps.Top.drawRoomBtn.gameObject);       // the rectangle tool ends
            program.Frames(5);
            Assert.Equal(4, PlanMouseSteps.Walls.Length);
            foreach (var w in PlanMouseSteps.Walls)
            {
                var label = ShareMethods.GetWallGObj(w).transform.Find("Sprite_B").gameObject;
                Assert.True((Person.ScreenPoint(label) - Person.ScreenPoint(ShareMethods.GetWallGObj(w))).magnitude < 2, "a label is off its wall's middle");
                Assert.Equal(Mathf.Round(Vector2.Distance(w.MyBPV2(), w.MyEPV2()) * ShareMethods.furnitureScale).ToString(), label.GetComponentInChildren<UILabel>().text);
            }
            var bottom = PlanMouseSteps.Walls.Single(w => w.MyBPV2().y < 1001 && w.MyEPV2().y < 1001);
            PlanMouseSteps.Tap(program, new Vector2(1600, 1000));           // the wall's panel: a thickness, closed again
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().thickness240Btn);
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().closeBtn);
            Person.Click(ShareMethods.GetWallGObj(bottom).GetComponentInChildren<UILabel>().gameObject);
            Assert.True(program.RunUntil(() => InputNumberPanel.Instance.gameObject.activeInHierarchy, 60), "no keypad; " + log);
            program.Frames(60);                                         // past its 0.5 s wait (checkRightPoint)
            Vector3 anchor = GlobalObject.camera2D.ScreenToWorldPoint(InputNumberPanel.Instance.LocateAnc.position);
            Assert.Equal(anchor.x, GlobalObject.rightDragPointObj.transform.position.x, 2);
            foreach (var k in new[] { KeyCode.Alpha4, KeyCode.Alpha0, KeyCode.Alpha0, KeyCode.Alpha0, KeyCode.Return }) Person.Chord(k);
            program.Frames(5);
            Assert.Equal(400f, Vector2.Distance(bottom.MyBPV2(), bottom.MyEPV2()), 1);
            Assert.Equal("4000", ShareMethods.GetWallGObj(bottom).GetComponentInChildren<UILabel>().text);
            Assert.True(program.RunUntil(() => !InputNumberPanel.Instance.gameObject.activeInHierarchy, 60));
            PlanMouseSteps.Tap(program, (bottom.MyBPV2() + bottom.MyEPV2()) / 2);   // the changed wall chosen again: its label opens the keypad again
            UIPointer.Click(ProgramHarness.Find<Click2dWallpanel>().closeBtn);
            Vector2 shown = Person.ScreenPoint(ShareMethods.GetWallGObj(bottom).GetComponentInChildren<UILabel>().gameObject);
            Person.Click(new Vector2(Mathf.Round(shown.x), Mathf.Round(shown.y)));   // the pixel where `where` shows it
            Assert.True(program.RunUntil(() => InputNumberPanel.Instance.gameObject.activeInHierarchy, 60), "no keypad after the change; " + log);
            Assert.True(log.Lines.Count == 0, log.ToString());
        }
    }
}
