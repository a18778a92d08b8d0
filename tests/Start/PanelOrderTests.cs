using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What shows over what: a panel opened from an open one, a dropdown's list.</summary>
public class PanelOrderTests
{
    /// <summary>E8: with the render panel open, its new light package's close button is reached where it shows (it lay under the render panel).</summary>
    [Fact]
    public void LightPackagePanelShowsOverTheRenderPanel()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            UIPointer.Click(DesignSteps.ClickRoom(program, ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID)).closeBtn);
            FinishSteps.Go3D(program);
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().worldRenderBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderImagePanel>(), 100), "the render panel did not open");
            Person.Click(UIBaseManger.GetWindow<RenderImagePanel>().CreatCusLightBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderCreateLightPanel>(), 100), "the light package panel did not open");
            Person.Click(UIBaseManger.GetWindow<RenderCreateLightPanel>().CloseBtn.gameObject);
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<RenderCreateLightPanel>(), 100), "the light package panel stays open");
            Assert.True(ProgramHarness.Shown<RenderImagePanel>());
        }
    }

    /// <summary>B1: a click where the new client's category shows opens its list, a click where an option shows chooses it.</summary>
    [Fact]
    public void DropdownsOptionIsChosenWhereItShows()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            Person.Click(HomeSteps.Home().createBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CreateCustomPanel>(), 100), "new-client panel not shown");
            var list = ProgramHarness.Find<CreateCustomPanel>().CustomerTypeList;
            Person.Click(list.gameObject);
            var option = list.transform.Find("Dropdown List/Viewport/Content/Item 2: 重点客户");
            Assert.NotNull(option);
            Person.Click(option.gameObject);
            Assert.Equal(2, list.value);
            Assert.Equal("重点客户", list.captionText.text);
            program.Frames(1);
            Assert.Null(list.transform.Find("Dropdown List"));
        }
    }
}
