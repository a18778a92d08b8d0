using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The design scene's panels as a person opens them (issue 12): each opens and works without the
/// program ending; asserts on what each shows or does.
/// </summary>
public class DesignPanelsTests
{
    [Fact]
    public void BottomMenuOpensIn2D()
    {
        using (var program = new ProgramHarness().Boot())
        using (var log = new HomeSteps.LogWatch())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            var menu = UIBaseManger.GetWindow<RightBottomPanel>();
            UIPointer.Click(menu.menuTog);
            program.Frames(30);
            Assert.True(menu.menu2dPanel.activeInHierarchy, log.ToString());
            Assert.Contains("临摹图", menu.menu2dPanel.GetComponent<RightBottomBase>().facsiBtn.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }
    }
}
