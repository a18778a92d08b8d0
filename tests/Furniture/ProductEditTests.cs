using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A placed product turned and resized from its click panel (HouseClickMessagePanel).</summary>
public class ProductEditTests
{
    // the 90° button turns the sofa, and sure gives it the typed length; the saved design keeps both
    [Fact]
    public void TurnedAndResizedProductKeepsItsAngleAndSizeInTheSavedDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000")));
            var requests = SaveRenderSteps.Requests(program);
            var panel = FurnishSteps.DoubleTap(program, "sofa-1");
            UIPointer.Click(panel.nineDegressBtn);
            DesignSteps.Retype(panel.lengthInput, "2000");
            UIPointer.Click(panel.sureBtn);
            Assert.Equal("", SaveRenderSteps.LastErrors());        // the placeholder of a model not loaded is resized too

            var stored = SaveRenderSteps.Save(program, requests);
            int at = stored.JsonUrl.IndexOf("/files/", StringComparison.Ordinal);
            var saved = JObject.Parse(File.ReadAllText(program.Server.Store.FilePath(string.Join("/", stored.JsonUrl.Substring(at + 7).Split('/').Select(Uri.UnescapeDataString))), Encoding.UTF8));
            var sofa = saved["RoomProductDtoList"].First(p => (string)p["gUID"] == "sofa-1");
            Assert.Equal(90.0, (double)sofa["angle"]);
            Assert.Equal("2000_1850_1000", (string)sofa["realSize"]);
        }
    }

    // nudged twice by the panel's right arrow, the sofa goes back with Ctrl+Z twice (its
    // record and its 2D object where they were) and one step on again with the top bar's redo
    [Fact]
    public void NudgedProductIsPutBackByUndoAndMovedAgainByRedo()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000")));
            var sofa2D = ShareMethods.GetProductGObj("sofa-1");
            var start = sofa2D.transform.localPosition;
            var panel = FurnishSteps.DoubleTap(program, "sofa-1");
            Person.Click(panel.rightBtn.gameObject);
            Person.Click(panel.rightBtn.gameObject);
            Assert.Equal("2010_1500", FurnishSteps.Record("sofa-1").coordinate);
            Person.Click(panel.closeBtn.gameObject);

            for (int i = 0; i < 2; i++)
            {
                Person.Chord(KeyCode.LeftControl, KeyCode.Z);
                program.Frames(2);
            }
            Assert.Equal("2000_1500", FurnishSteps.Record("sofa-1").coordinate);
            Assert.Equal(start, sofa2D.transform.localPosition);

            Person.Click(UIBaseManger.GetWindow<TopOpratePanel>().nextBtn.gameObject);
            program.Frames(2);
            Assert.Equal("2005_1500", FurnishSteps.Record("sofa-1").coordinate);
            Assert.Equal(start + new Vector3(5, 0, 0), sofa2D.transform.localPosition);
        }
    }

    // picked and dragged in the plan, the sofa follows the pointer (its record and 2D object
    // at the new place); Ctrl+Z puts it back, the top bar's redo moves it again
    [Fact]
    public void ProductDraggedInThePlanMovesAndIsPutBackByUndoAndMovedAgainByRedo()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000")));
            var sofa2D = ShareMethods.GetProductGObj("sofa-1");
            var start = sofa2D.transform.localPosition;
            var from = Person.OpenSpotOn(sofa2D);
            Person.Click(from);                                          // picked: its handle shows
            program.Frames(20);
            from.y = Person.ScreenPoint(sofa2D).y;                       // its body left of the handle's centre box, dragged across it
            Person.Drag(from, from + (FurnitureSteps.ScreenOf(new Vector2(2500, 1500)) - FurnitureSteps.ScreenOf(new Vector2(2000, 1500))));
            program.Frames(3);
            Assert.Equal("2500_1500", FurnishSteps.Record("sofa-1").coordinate);
            Assert.Equal(2500f, sofa2D.transform.localPosition.x, 1);

            Person.Chord(KeyCode.LeftControl, KeyCode.Z);
            program.Frames(2);
            Assert.Equal("2000_1500", FurnishSteps.Record("sofa-1").coordinate);
            Assert.Equal(start, sofa2D.transform.localPosition);

            Person.Click(UIBaseManger.GetWindow<TopOpratePanel>().nextBtn.gameObject);
            program.Frames(2);
            Assert.Equal("2500_1500", FurnishSteps.Record("sofa-1").coordinate);
            Assert.Equal(2500f, sofa2D.transform.localPosition.x, 1);
        }
    }

    // the sofa picked, its handle's centre box dragged from where it shows moves it the whole
    // way, its right arrow the whole way along its axis (the drag began past the drag threshold and fell
    // one step short); Ctrl+Z puts it back
    [Fact]
    public void ProductDraggedByItsHandleLandsTheFullDistance()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000")));
            var sofa2D = ShareMethods.GetProductGObj("sofa-1");
            var by = FurnitureSteps.ScreenOf(new Vector2(2500, 1800)) - FurnitureSteps.ScreenOf(new Vector2(2000, 1500));
            foreach (var (part, lands) in new[] { ("Box", "2500_1800"), ("Right", "2500_1500") })
            {
                Person.Click(Person.OpenSpotOn(sofa2D));                 // picked: its handle shows
                program.Frames(20);
                var from = Person.ScreenPoint(DrawRoomScript.drawRoomScript.Arrow2D.transform.Find(part).gameObject);
                Person.Drag(from, from + by);
                program.Frames(3);
                Assert.Equal(lands, FurnishSteps.Record("sofa-1").coordinate);

                Person.Chord(KeyCode.LeftControl, KeyCode.Z);
                program.Frames(2);
                Assert.Equal("2000_1500", FurnishSteps.Record("sofa-1").coordinate);
            }
        }
    }

    // in a room drawn round the plan's middle and seen from above (the view come to rest),
    // a pendant dropped where the floor shows, double-clicked and copied from its panel: the copy
    // double-clicked where it shows (its own box is hit, not its model's part) opens its own panel,
    // whose up arrow moves the copy alone, its record too, with its guide line and no crash report;
    // the 3D undo puts it back, the redo moves it again
    [Fact]
    public void PendantCopiedFromItsPanelIn3DIsNudgedThereUndoneAndRedone()
    {
        using (var program = new ProgramHarness().Boot(keepCrashReporter: true))
        {
            House3DSteps.DrawnRoomSeenFromAbove(program);
            House3DSteps.ViewAtRest(program);
            FurnitureSteps.OpenCategory(program, "Furniture", "Lighting");
            FinishSteps.DropAt(program, 10201, House3DSteps.Pixel(CHouse3D.all3DFloorParent.Single().transform.Find(PlanMouseSteps.Rooms.Single().gUID).gameObject));
            RoomProductDto pendant = null;
            Assert.True(program.RunUntil(() => (pendant = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p.productID == "10201")) != null, 300), "no pendant placed");
            program.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0, 300);
            var panel = UIBaseManger.GetWindow<ClickCeilLightPanel>();
            House3DSteps.DoubleClick(program, ShareMethods.GetProduct3DGObj(pendant.gUID));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCeilLightPanel>(), 30), "the pendant's panel did not open");
            Person.Click(panel.copyBtn.gameObject);
            program.Frames(30);                                                            // a person's pause after the copy
            var copy = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "10201" && p != pendant);
            var copy3D = ShareMethods.GetProduct3DGObj(copy.gUID);
            string original = pendant.coordinate, copied = copy.coordinate;
            Vector3 copiedAt = copy3D.transform.position;

            House3DSteps.DoubleClick(program, copy3D);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCeilLightPanel>() && CHouse3D.cHouse3D.currentChooseProduct == copy3D, 30), "the copy's panel did not open");
            Person.Click(panel.upBtn.gameObject);                                          // up: away from the camera (+z)
            Assert.False(program.RunUntil(() => program.Server.Store.All<JObject>("diagnoses").Any(), 120), "a crash report was posted");
            Assert.Equal(copiedAt.z + 0.05f, copy3D.transform.position.z, 3);
            Assert.True(GlobalObject.weiTiao3DLine.activeSelf, "no guide line");
            Assert.NotEqual(copied, copy.coordinate);
            Assert.Equal(original, pendant.coordinate);
            string moved = copy.coordinate;

            var top = UIBaseManger.GetWindow<TopOpratePanel>();
            Person.Click(top._3dLastBtn.gameObject);
            program.Frames(2);
            Assert.Equal(copied, copy.coordinate);
            Person.Click(top._3dNextBtn.gameObject);
            program.Frames(2);
            Assert.Equal(moved, copy.coordinate);
        }
    }

    // in a room drawn round the plan's middle and seen from above, a plaster let go on the
    // far wall, clicked once where it shows and copied by Ctrl+C: the copy stands on its wall where its
    // record says at once (it was left at a floor spot by the right wall, where a double click hit the
    // wall), so a double click where it shows opens its panel, whose up arrow raises the copy alone,
    // its record too, with no crash report; the 3D undo puts it back, the redo raises it again
    [Fact]
    public void PlasterCopiedByCtrlCStandsWhereItsRecordSaysAndIsNudgedThere()
    {
        using (var program = new ProgramHarness().Boot(keepCrashReporter: true))
        {
            House3DSteps.DrawnRoomSeenFromAbove(program);
            House3DSteps.ViewAtRest(program);
            FinishSteps.Tile(program, "Walls", SculptureTests.PlasterID);
            var far = PlanMouseSteps.Walls.Select(w => House3DSteps.Face(w.gUID, "WallMesh_A")).OrderBy(f => Person.ScreenPoint(f).y).Last();
            FinishSteps.DropAt(program, SculptureTests.PlasterID, House3DSteps.Pixel(far));
            RoomProductDto plaster = null;
            Assert.True(program.RunUntil(() => (plaster = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p.productID == "30601")) != null, 300), "no plaster placed");
            program.Frames(30);
            var plaster3D = ShareMethods.GetProduct3DGObj(plaster.gUID);
            Vector3 plasterAt = plaster3D.transform.position;
            House3DSteps.Click(program, plaster3D);
            PlanMouseSteps.Ctrl(program, KeyCode.C);
            program.Frames(30);
            var copy = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "30601" && p != plaster);
            var copy3D = ShareMethods.GetProduct3DGObj(copy.gUID);
            string[] at = copy.coordinate.Split('_');            // where its record says: on its wall, a layer before the original
            Assert.True(Vector3.Distance(new Vector3(float.Parse(at[0]), (float)copy.marginFloor, float.Parse(at[1])) / ShareMethods.exceptNum, copy3D.transform.localPosition) < 0.05f, copy3D.transform.localPosition + " for " + copy.coordinate);

            var panel = UIBaseManger.GetWindow<HouseClickGuiZaoNi3Dpanel>();
            House3DSteps.DoubleClick(program, copy3D);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseClickGuiZaoNi3Dpanel>() && CHouse3D.cHouse3D.currentChooseProduct == copy3D, 30), "the copy's panel did not open");
            Person.Click(panel.upBtn.gameObject);
            Assert.False(program.RunUntil(() => program.Server.Store.All<JObject>("diagnoses").Any(), 120), "a crash report was posted");
            Assert.Equal(145, copy.marginFloor, 3);
            Assert.Equal(1.45f, copy3D.transform.position.y, 3);
            Assert.Equal(140, plaster.marginFloor, 3);
            Assert.Equal(plasterAt, plaster3D.transform.position);

            var top = UIBaseManger.GetWindow<TopOpratePanel>();
            Person.Click(top._3dLastBtn.gameObject);
            program.Frames(2);
            Assert.Equal(140, copy.marginFloor, 3);
            Person.Click(top._3dNextBtn.gameObject);
            program.Frames(2);
            Assert.Equal(145, copy.marginFloor, 3);
        }
    }
}
