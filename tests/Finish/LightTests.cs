using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A light of the plan picked in the 3D house and its settings changed.</summary>
public class LightTests
{
    // with the room's light package open for editing, its lights stand as light objects; a click
    // on one selects it, a double click opens its settings, and the brightness changes its record
    [Fact]
    public void LightIsTappedAndItsBrightnessChanged()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FinishSteps.LitRoom());
            UIPointer.Click(DesignSteps.ClickRoom(program, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID)).closeBtn);
            FinishSteps.Go3D(program);
            FinishSteps.OpenLightSetting(program);
            var lightObj = GlobalObject.lightsParent.transform.Find("light-1");
            Assert.NotNull(lightObj);
            FinishSteps.PointerClickAt(program, lightObj.GetComponentInChildren<Collider>().bounds.center);       // a click selects it
            Assert.Equal("light-1", CHouse3D.cHouse3D.curTapOnSelectLightDto.GUID);
            FinishSteps.PointerClickAt(program, lightObj.GetComponentInChildren<Collider>().bounds.center, 2); // a double click opens its settings
            var panel = UIBaseManger.GetWindow<RenderImageLightSettingPanel>();
            Assert.True(panel.RightPanel.activeInHierarchy);
            DesignSteps.Retype(panel.LightLightnessField, "90");
            UIPointer.Submit(panel.LightLightnessField);
            var light = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).addLightList.Single(l => l.GUID == "light-1");
            Assert.NotEqual(40, light.brightness);
        }
    }

    // a light dragged from the light setting's list into the room: a double click where it shows
    // opens its settings (its height shown), and a brightness and a height typed there go to its record
    [Fact]
    public void DraggedLightOpensItsSettingsAndKeepsTheValuesTyped()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            UIPointer.Click(DesignSteps.ClickRoom(program, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID)).closeBtn);
            FinishSteps.Go3D(program);
            FinishSteps.OpenLightSetting(program);
            var panel = UIBaseManger.GetWindow<RenderImageLightSettingPanel>();
            DragPanelLight(program, panel, new Vector3(20f, 2.8f, 15f));     // the ceiling's middle
            var light = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).addLightList.Single();
            var lightObj = GlobalObject.lightsParent.transform.Find(light.GUID);
            FinishSteps.PointerClickAt(program, lightObj.GetComponentInChildren<Collider>().bounds.center, 2);
            Assert.Equal("2790", panel.HeightField.text);
            DesignSteps.Retype(panel.LightLightnessField, "50");    // per cent of the panel light's range, 100..1000
            UIPointer.Submit(panel.LightLightnessField);
            DesignSteps.Retype(panel.HeightField, "2400");
            UIPointer.Submit(panel.HeightField);
            Assert.Equal(550, light.brightness);
            Assert.Equal(2400, light.marginFloor);
            Assert.Equal("1000_1000", light.size);     // as dropped: the panel shows it unchanged
        }
    }

    // from the opening view turned down by one drag (over the ceiling, which faces down
    // into the room), a light dragged from the light setting's list and let go where the room's floor
    // shows between the sofa, the table and the pendant stands in the room under that point (its ray
    // passes the floor to the light range lying under it), not at the plan's origin, and is saved so
    [Fact]
    public void LightDroppedWhereTheFloorShowsFromAboveStandsThere()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(
                FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "2000_600"),
                FurnishSteps.Product("table-1", 10301, 141, "1600_900_750", "2000_2400"),
                FurnishSteps.Product("pendant-1", 10201, 131, "400_400_600", "2000_1500")));
            FinishSteps.Go3D(program);
            var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
            Person.Drag(open3D, open3D - new Vector2(0, 200));                              // the view turned to look down on the room
            Assert.True(program.RunUntil(() => Mathf.Abs(House3DSteps.Orbit.pitch - 60) < 0.1f, 300), "the view did not turn down: pitch " + House3DSteps.Orbit.pitch);
            FinishSteps.OpenLightSetting(program);
            var panel = UIBaseManger.GetWindow<RenderImageLightSettingPanel>();
            DragPanelLight(program, panel, new Vector3(8f, 0f, 15f));        // the floor left of the pendant
            var light = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).addLightList.Single();
            var at = GlobalObject.lightsParent.transform.Find(light.GUID).position;
            Assert.True(at.x > 0 && at.x < 40 && at.z > 0 && at.z < 30 && at.y > 0 && at.y < 2.8f, "the light stands outside the room: " + at);
            DesignSteps.Retype(panel.NameField, "Floor light");
            UIPointer.Click(panel.AccomplishBtn);                                   // the light setting finished
            program.Frames(10);
            UIPointer.Click(UIBaseManger.GetWindow<RenderImagePanel>().CancelBtn);   // the render panel closed, the top bar's save shows
            program.Frames(10);
            var json = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Save(program, requests));
            var saved = json["RoomList"][0]["addLightList"].Single();
            var xz = ((string)saved["coordinate"]).Split('_').Select(float.Parse).ToArray();
            Assert.InRange(xz[0], 795f, 805f);      // plan mm: the aimed point (800, 1500), to a few mm
            Assert.InRange(xz[1], 1495f, 1505f);
        }
    }

    // in a room drawn round the plan's middle, the view turned down by one drag (the
    // 3D camera behind the plan's backdrop, which the 2D camera holds), a panel light let go where the
    // floor shows and tapped: its up and front arrows, each pressed where it shows and dragged, raise
    // and move it, not the view; its right arrow, once the view is turned to show it, moves it too;
    // and it is saved so
    [Fact]
    public void InARoomDrawnRoundThePlansMiddleALightsArrowsRaiseAndMoveIt()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            var open3D = House3DSteps.DrawnRoomSeenFromAbove(program);
            FinishSteps.OpenLightSetting(program, "CVRenderHandle");
            var panel = UIBaseManger.GetWindow<RenderImageLightSettingPanel>();
            DragPanelLight(program, panel, Vector3.zero);                                   // the floor's middle
            var light = PlanMouseSteps.Rooms.Single().addLightList.Single();
            FinishSteps.PointerClickAt(program, GlobalObject.lightsParent.transform.Find(light.GUID).GetComponentInChildren<Collider>().bounds.center);
            var arrows = ShareMethods.shareMethods.my3DDragArrow;
            Assert.True(arrows.isOpen, "no arrows on the light");
            var before = light.coordinate.Split('_').Select(float.Parse).ToArray();
            var view = new Vector2(House3DSteps.Orbit.pitch, House3DSteps.Orbit.yaw).ToString();
            DragArrowOutwards(program, arrows.upObj);
            DragArrowOutwards(program, arrows.frontObj);
            Assert.Equal(view, new Vector2(House3DSteps.Orbit.pitch, House3DSteps.Orbit.yaw).ToString());     // the view not turned
            Person.Drag(open3D, open3D + new Vector2(200, 0));      // the view turned sideways: the right arrow, seen end-on before, shows
            program.Frames(60);
            DragArrowOutwards(program, arrows.rightObj);
            var xz = light.coordinate.Split('_').Select(float.Parse).ToArray();
            Assert.True(light.marginFloor > 2790 && xz[0] != before[0] && xz[1] != before[1], "the light was not raised and moved: " + light.marginFloor + " " + light.coordinate);
            UIPointer.Click(panel.AccomplishBtn);                                   // the light setting finished
            program.Frames(10);
            UIPointer.Click(UIBaseManger.GetWindow<RenderImagePanel>().CancelBtn);   // the render panel closed, the top bar's save shows
            program.Frames(10);
            SaveRenderSteps.ClickSave(program, requests);
            SavedDesign stored = null;
            Assert.True(program.RunUntil(() => (stored = SaveRenderSteps.Stored(program, ShareMethods.currentProgramData.gUID)) != null, 600), "not saved");
            var saved = SaveRenderSteps.StoredJson(program, stored)["RoomList"][0]["addLightList"].Single();
            Assert.Equal(light.marginFloor + " " + light.coordinate, (double)saved["marginFloor"] + " " + (string)saved["coordinate"]);
        }
    }

    // a pendant dropped from the catalogue in the plan once 3D has been shown hangs under
    // the ceiling when 3D shows again (280 less its 60). Double-clicked in 3D, its panel's
    // size and floor clearance typed and confirmed: its record and its 3D object take them, and
    // Ctrl+Z puts them back
    [Fact]
    public void PendantSizeAndHeightFromItsPanelAreKeptAndUndone()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Go3D(program);
            Person.Click(House3DSteps.Top.planAndWorldBtn.gameObject);     // back to 2D
            Assert.True(program.RunUntil(() => !ShareMethods.is3D, 100));
            FurnitureSteps.OpenCategory(program, "Furniture", "Lighting");
            FinishSteps.Drop2D(program, 10201, new Vector2(2000, 1500));
            RoomProductDto pendant = null;
            Assert.True(program.RunUntil(() => (pendant = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p.productID == "10201")) != null, 300));
            program.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0, 300);  // its box in the plan has loaded
            FinishSteps.Go3D(program);
            FinishSteps.WalkIn(program);
            var obj = ShareMethods.GetProduct3DGObj(pendant.gUID);
            Assert.Equal(220, pendant.marginFloor);                       // saved as 220, not the float's 219.99998
            Assert.Equal(2.2f, obj.transform.position.y, 3);
            FinishSteps.DoubleClickAt(program, obj.GetComponentInChildren<MeshCollider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCeilLightPanel>(), 30));
            var panel = UIBaseManger.GetWindow<ClickCeilLightPanel>();
            DesignSteps.Retype(panel.lengthInput, "600");
            DesignSteps.Retype(panel.widthInput, "600");
            DesignSteps.Retype(panel.heightIput, "300");
            DesignSteps.Retype(panel.disLandInput, "1500");
            UIPointer.Click(panel.sureBtn);
            program.Frames(5);
            Assert.Equal("600_600_300", pendant.realSize);
            Assert.Equal(150, pendant.marginFloor, 3);
            var box = obj.GetComponentInChildren<MeshCollider>().bounds;
            Assert.Equal(new Vector3(0.6f, 0.3f, 0.6f).ToString(), box.size.ToString());
            Assert.Equal(1.5f, box.min.y, 3);

            Person.Chord(KeyCode.LeftControl, KeyCode.Z);
            program.Frames(5);
            Assert.Equal("400_400_600", pendant.realSize);
            Assert.Equal(220, pendant.marginFloor, 3);
            box = ShareMethods.GetProduct3DGObj(pendant.gUID).GetComponentInChildren<MeshCollider>().bounds;
            Assert.Equal(0.6f, box.size.y, 3);
            Assert.Equal(2.2f, box.min.y, 3);
        }
    }

    // a pendant's floor clearance typed in its panel and confirmed is kept in the design
    // saved on leaving: opened again, the pendant hangs at it in 3D and its panel reads it
    [Fact]
    public void PendantClearanceFromItsPanelIsKeptWhenTheDesignIsReopened()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FurnitureSteps.OpenCategory(program, "Furniture", "Lighting");
            FinishSteps.Drop2D(program, 10201, new Vector2(2000, 1500));
            RoomProductDto pendant = null;
            Assert.True(program.RunUntil(() => (pendant = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p.productID == "10201")) != null, 300));
            FinishSteps.Go3D(program);
            FinishSteps.WalkIn(program);
            var panel = UIBaseManger.GetWindow<ClickCeilLightPanel>();
            FinishSteps.DoubleClickAt(program, ShareMethods.GetProduct3DGObj(pendant.gUID).GetComponentInChildren<MeshCollider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCeilLightPanel>(), 30));
            DesignSteps.Retype(panel.disLandInput, "1500");
            UIPointer.Click(panel.sureBtn);
            program.Frames(5);

            TilePanelSteps.LeaveSavingAndOpenAgain(program);
            program.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0, 300);  // its box in the plan has loaded
            FinishSteps.Go3D(program);
            FinishSteps.WalkIn(program);
            pendant = ShareMethods.GetProductDataByGUID(pendant.gUID);
            var obj = ShareMethods.GetProduct3DGObj(pendant.gUID);
            Assert.Equal(150, pendant.marginFloor, 3);
            Assert.Equal(1.5f, obj.transform.position.y, 3);
            FinishSteps.DoubleClickAt(program, obj.GetComponentInChildren<MeshCollider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCeilLightPanel>(), 30));
            Assert.Equal("1500", UIBaseManger.GetWindow<ClickCeilLightPanel>().disLandInput.text);
        }
    }

    /// <summary>The mouse pressed on a 3D drag arrow where it shows and dragged 40 pixels outwards along it.</summary>
    static void DragArrowOutwards(ProgramHarness program, GameObject arrow)
    {
        Vector2 at = Person.ScreenPoint(arrow), middle = GlobalObject.camera3D.WorldToScreenPoint(arrow.transform.parent.position);
        Person.Drag(at, at + (at - middle).normalized * 40, 7);
        program.Frames(5);
    }

    /// <summary>The light setting's panel light dragged by the mouse from its list to where the 3D camera sees the world point.</summary>
    static void DragPanelLight(ProgramHarness program, RenderImageLightSettingPanel panel, Vector3 world)
    {
        var item = panel.MianguangLightTrans.Find("面光").gameObject;
        Vector2 from = Person.ScreenPoint(item), to = GlobalObject.camera3D.WorldToScreenPoint(world);
        ProgramStart.Person.Press(from, 0, item);   // the panels' layout stacks other buttons on its point
        for (int i = 1; i <= 10; i++)
        {
            program.Frames(1);
            ProgramStart.Person.Move(Vector2.Lerp(from, to, i / 10f));
        }
        ProgramStart.Person.Release(0);
        program.Frames(10);
    }
}
