using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Replacing a product: this one or all identical ones.</summary>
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

    // the replace button of a sofa's panel lists the sofas; one picked for this sofa only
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

    // "replace all identical" swaps every sofa of that kind in the room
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

    // the 3D drag arrows move what they show on, not the view. A pendant of the plan
    // replaced in 3D (its panel's Replace, another pendant, saved) has them: its front arrow
    // dragged moves it along x, its turn arrow turns it. A light of the room tapped in the light
    // setting has them (no turn arrow): its up arrow dragged lowers it, its front arrow moves it
    // along x. Each kept in its record; the view stays as it was turned
    [Fact]
    public void ReplacedPendantAndTappedLightMoveByTheir3DArrows()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var plan = PendantPlan();
            plan.RoomList[0].addLightList.AddRange(FinishSteps.LitRoom().RoomList[0].addLightList);
            var arrows = PendantReplacedIn3D(program, plan);
            DragArrow(program, arrows.frontObj, new Vector2(70, 0));
            var xz = FurnishSteps.Record("pendant-1").coordinate.Split('_').Select(float.Parse).ToArray();
            Assert.True(xz[0] > 3100 && xz[1] == 1000, "the pendant did not move along x: " + FurnishSteps.Record("pendant-1").coordinate);
            DragArrow(program, arrows.rotateObj, new Vector2(80, 0));
            Assert.NotEqual(0, FurnishSteps.Record("pendant-1").angle);
            Assert.Equal(new Vector2(30, 0).ToString(), new Vector2(House3DSteps.Orbit.pitch, House3DSteps.Orbit.yaw).ToString());     // the view not turned

            FinishSteps.OpenLightSetting(program);                                          // (the view as it was turned)
            program.Frames(60);
            float pitch = House3DSteps.Orbit.pitch, yaw = House3DSteps.Orbit.yaw;
            var lightObj = GlobalObject.lightsParent.transform.Find("light-1");
            FinishSteps.PointerClickAt(program, lightObj.GetComponentInChildren<Collider>().bounds.center);
            Assert.True(arrows.isOpen && !arrows.rotateObj.activeSelf, "no arrows on the light");
            var light = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).addLightList.Single(l => l.GUID == "light-1");
            DragArrow(program, arrows.upObj, new Vector2(0, -20));
            Assert.InRange(light.marginFloor, 500, 2500);
            DragArrow(program, arrows.frontObj, new Vector2(70, 0));
            xz = light.coordinate.Split('_').Select(float.Parse).ToArray();
            Assert.True(xz[0] > 2100 && xz[1] == 1500, "the light did not move along x: " + light.coordinate);
            Assert.Equal(new Vector2(pitch, yaw).ToString(), new Vector2(House3DSteps.Orbit.pitch, House3DSteps.Orbit.yaw).ToString());
        }
    }

    // each arrow drag of the replaced pendant is one step of the 3D history: the
    // top bar's undo takes back its turn, then its move (in 3D and in the save; the replace stays),
    // its redo does them again
    [Fact]
    public void PendantsArrowDragsAreUndoneAndRedoneOneStepEach()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            var arrows = PendantReplacedIn3D(program, PendantPlan());
            System.Func<string> state = () => FurnishSteps.Record("pendant-1").productID + " " + FurnishSteps.Record("pendant-1").coordinate + " " + FurnishSteps.Record("pendant-1").angle
                + " " + ShareMethods.GetProduct3DGObj("pendant-1").transform.localPosition.x.ToString("0.00");   // its record and its 3D object's x
            var states = new System.Collections.Generic.List<string> { state() };
            DragArrow(program, arrows.frontObj, new Vector2(70, 0));
            states.Add(state());
            DragArrow(program, arrows.rotateObj, new Vector2(80, 0));
            states.Add(state());
            Assert.Equal(3, states.Distinct().Count());
            var top = House3DSteps.Top;
            foreach (int at in new[] { 1, 0 })
            {
                Person.Click(top._3dLastBtn.gameObject);
                program.Frames(2);
                Assert.Equal(states[at], state());
            }
            var saved = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Save(program, requests));
            Assert.Equal("3000_1000", (string)saved["RoomProductDtoList"].Single(p => (string)p["gUID"] == "pendant-1")["coordinate"]);
            foreach (int at in new[] { 1, 2 })
            {
                Person.Click(top._3dNextBtn.gameObject);
                program.Frames(2);
                Assert.Equal(states[at], state());
            }
        }
    }

    // after an arrow drag, a click on the top bar's save leaves the view as it
    // was turned (the orbit, switched off for the drag, did not see its release)
    [Fact]
    public void ViewStaysWhenTheSaveIsClickedAfterAnArrowDrag()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var arrows = PendantReplacedIn3D(program, PendantPlan());
            DragArrow(program, arrows.frontObj, new Vector2(70, 0));
            Person.Click(House3DSteps.Top.worldSaveBtn.gameObject);
            program.Frames(60);
            Assert.Equal(new Vector2(30, 0).ToString(), new Vector2(House3DSteps.Orbit.pitch, House3DSteps.Orbit.yaw).ToString());
        }
    }

    static HouseLayoutSolutionDto PendantPlan()
    {
        return FurnishSteps.Plan(FurnishSteps.Product("pendant-1", 10201, 131, "400_400_500", "3000_1000"));
    }

    /// <summary>
    /// The plan opened and shown in 3D, the view turned by a drag to look down 30°; its pendant
    /// (pendant-1) double-clicked there and replaced by 10202 from its panel, saved; gives the 3D
    /// drag arrows, open on it.
    /// </summary>
    static My3DDragArrow PendantReplacedIn3D(ProgramHarness program, HouseLayoutSolutionDto plan)
    {
        FurnishSteps.OpenRoom(program, false, plan);
        UIPointer.Click(DesignSteps.ClickRoom(program, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID)).closeBtn);
        FinishSteps.Go3D(program);
        var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
        Person.Drag(open3D, open3D - new Vector2(0, 100));                              // the view turned to look down 30°
        Assert.True(program.RunUntil(() => Mathf.Abs(House3DSteps.Orbit.pitch - 30) < 0.1f, 300), "the view did not turn down");

        FinishSteps.DoubleClickAt(program, ShareMethods.GetProduct3DGObj("pendant-1").GetComponentInChildren<Collider>().bounds.center);
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCeilLightPanel>(), 30), "the pendant's panel did not open");
        UIPointer.Click(UIBaseManger.GetWindow<ClickCeilLightPanel>().ReplaceBtn.gameObject);
        var menu = UIBaseManger.GetWindow<LeftMenuManger>();
        Assert.True(program.RunUntil(() => DesignSteps.Tiles(menu).Any(t => t.ID == 10202), 600), "no replacement listed");
        UIPointer.Click(DesignSteps.Tiles(menu).First(t => t.ID == 10202).gameObject);
        UIPointer.Click(HomeSteps.Dialog(program).sureBtn.gameObject);
        Assert.True(program.RunUntil(() => FurnishSteps.Record("pendant-1").productID == "10202", 300), SaveRenderSteps.LastErrors());
        program.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0 && !AccountSteps.PopupShown<GlobalAlterPanel>(), 300);   // its model loaded, the dialog faded out
        UIPointer.Click(menu.saveReplaceBtn.gameObject);
        program.Frames(10);
        var arrows = ShareMethods.shareMethods.my3DDragArrow;
        Assert.True(arrows.isOpen, "no arrows on the replaced pendant");
        return arrows;
    }

    /// <summary>The mouse moved onto a 3D drag arrow where it shows, pressed there and dragged by the screen offset.</summary>
    static void DragArrow(ProgramHarness program, GameObject arrow, Vector2 by)
    {
        Vector2 at = Person.ScreenPoint(arrow);
        ProgramStart.Person.Move(at);
        program.Frames(1);
        ProgramStart.Person.Drag(at, at + by, 7);
        program.Frames(5);
    }
}
