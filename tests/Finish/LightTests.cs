using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Job E8: a light of the plan picked in the 3D house and its settings changed.</summary>
public class LightTests
{
    // E8: with the room's light package open for editing, its lights stand as light objects; a click
    // on one selects it, a double click opens its settings, and the brightness changes its record
    [Fact]
    public void E8_LightIsTappedAndItsBrightnessChanged()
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
}
