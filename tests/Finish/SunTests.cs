using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Job E7: the sun panel of the light-setting mode.</summary>
public class SunTests
{
    // E7: in the light-setting mode a click on the sun's marker opens the sun panel; its confirm
    // keeps the new height and state in the room's sun and moves the marker to that height
    [Fact]
    public void E7_SunPanelChangesTheRoomsSun()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FinishSteps.LitRoom());
            UIPointer.Click(DesignSteps.ClickRoom(program, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID)).closeBtn);
            FinishSteps.Go3D(program);
            FinishSteps.OpenLightSetting(program);
            var sun = GlobalObject.taiYang;
            Assert.True(sun.activeInHierarchy);
            FinishSteps.PointerClickAt(program, sun.GetComponentInChildren<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickSunPanel>(), 30));
            var panel = UIBaseManger.GetWindow<ClickSunPanel>();
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            bool wasOpen = room.sunDto.isOpen;
            DesignSteps.Retype(panel.disInput, "1500");
            UIPointer.Click(panel.sunStateBtn);
            UIPointer.Click(panel.sureBtn);
            Assert.Equal(1500f, room.sunDto.marginFloor);
            Assert.Equal(!wasOpen, room.sunDto.isOpen);
            Assert.Equal(1.5f, sun.transform.localPosition.y, 3);
        }
    }
}
