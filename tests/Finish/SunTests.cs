using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The sun panel of the light-setting mode.</summary>
public class SunTests
{
    // in the light-setting mode a click on the sun's marker opens the sun panel; its confirm
    // keeps the new height and state in the room's sun, moves the marker to that height and turns
    // the scene's sunlight (the marker's directional light) down onto the room, lit as the sun is;
    // the light setting's confirm keeps them
    [Fact]
    public void SunPanelChangesTheRoomsSun()
    {
        using (var program = FurnishSteps.Boot())
        {
            var setting = OpenLightSetting(program);
            Assert.Equal(2, setting.SunLocateDragBtn.GetComponent<RenderAngleScalerController>().type);   // the dial turning the sun round the room
            Assert.Equal(3, setting.SunAngleDragBtn.GetComponent<RenderAngleScalerController>().type);    // the one raising it
            var sun = GlobalObject.taiYang;
            var sunLight = sun.GetComponentInChildren<Light>();
            Person.Click(sun.transform.GetChild(0).gameObject);     // where the 3D view shows the marker
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickSunPanel>(), 30));
            var panel = UIBaseManger.GetWindow<ClickSunPanel>();
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            bool wasOpen = room.sunDto.isOpen;
            Person.Click(panel.disInput.gameObject);     // its field and buttons where they show, over the render panel and the light setting
            Assert.True(panel.disInput.isFocused, "the sun's height is not reached where it shows");
            DesignSteps.Retype(panel.disInput, "1500");
            Person.Click(panel.sunStateBtn.gameObject);
            Person.Click(panel.sureBtn.gameObject);
            Assert.Equal(1500f, room.sunDto.marginFloor);
            Assert.Equal(!wasOpen, room.sunDto.isOpen);
            Assert.Equal(1.5f, sun.transform.localPosition.y, 3);
            float range;
            Vector2 centre = ShareMethods.GetRoomCenter(room, out range) / ShareMethods.exceptNum;   // the room's centre on the floor, seen from the sun
            Vector3 toRoom = (new Vector3(centre.x, 0f, centre.y) - sun.transform.position).normalized;
            Assert.True(Vector3.Distance(toRoom, (sunLight.transform.rotation * Vector3.forward)) < 0.01f);
            Assert.Equal(!wasOpen ? 1f : 0f, sunLight.intensity);

            UIPointer.Click(setting.AccomplishBtn);   // the light setting's confirm keeps the sun as the panel left it
            Assert.Equal(!wasOpen, room.sunDto.isOpen);
            Assert.Equal(1500f, room.sunDto.marginFloor);
        }
    }

    // in the light setting's custom sun, the place dial turns the sun round the room to where its
    // handle is dragged (on the default sun's circle, 30 units out for this room), and the angle dial
    // then raises it on that same side; each dial's release keeps the sun in the room's sun
    [Fact]
    public void SunDialsTurnAndRaiseTheSunRoundTheRoom()
    {
        using (var program = FurnishSteps.Boot())
        {
            var setting = OpenLightSetting(program);
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            var sun = GlobalObject.taiYang.transform;
            float range;
            Vector2 centre = ShareMethods.GetRoomCenter(room, out range) / ShareMethods.exceptNum;

            Vector2 at = Person.ScreenPoint(setting.SunLocateDragBtn.gameObject);
            Person.Drag(at, at + new Vector2(0, -200));       // the place handle dragged straight down: the sun to the room's south
            program.Frames(2);
            Vector2 off = new Vector2(sun.localPosition.x, sun.localPosition.z) - centre;
            Assert.True(Mathf.Abs(off.magnitude - 30f) < 0.01f && off.y < -29.5f, "the sun is at " + off + " from the room's centre");
            Assert.Equal(sun.localPosition.x * ShareMethods.exceptNum + "_" + sun.localPosition.z * ShareMethods.exceptNum, room.sunDto.coordinate);

            at = Person.ScreenPoint(setting.SunAngleDragBtn.gameObject);
            Person.Drag(at, at + new Vector2(200, -200));     // the angle handle halfway up its quarter
            program.Frames(2);
            off = new Vector2(sun.localPosition.x, sun.localPosition.z) - centre;
            Assert.True(sun.localPosition.y > 5f && off.y < -5f && Mathf.Abs(off.x) < 1f, "the raised sun is at " + off + ", height " + sun.localPosition.y);
            Assert.Equal(sun.localPosition.x * ShareMethods.exceptNum + "_" + sun.localPosition.z * ShareMethods.exceptNum, room.sunDto.coordinate);
        }
    }

    /// <summary>A lit room opened, its click panel closed, in 3D: the light-setting mode.</summary>
    static RenderImageLightSettingPanel OpenLightSetting(ProgramHarness program)
    {
        FurnishSteps.OpenRoom(program, false, FinishSteps.LitRoom());
        UIPointer.Click(DesignSteps.ClickRoom(program, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID)).closeBtn);
        FinishSteps.Go3D(program);
        FinishSteps.OpenLightSetting(program);
        return UIBaseManger.GetWindow<RenderImageLightSettingPanel>();
    }
}
