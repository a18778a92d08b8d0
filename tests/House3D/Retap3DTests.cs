using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A product tapped in 3D can be tapped again: its panel opens on each double click.</summary>
public class Retap3DTests
{
    // the sofa double-clicked in 3D opens its panel; closed, and double-clicked again,
    // the panel opens a second time (a tap turns the chosen product's bounds box off: it is then
    // picked through its model's own colliders)
    [Fact]
    public void ProductDoubleClickedTwiceOpensItsPanelTwice()
    {
        using (var program = House3DSteps.Open3D())
        {
            House3DSteps.CameraIntoRoom(program);
            var sofa = ShareMethods.GetProduct3DGObj(House3DSteps.SofaGUID);
            // the sofa's right end
            var at = sofa.transform.position + new Vector3(0.9f, 0.4f, 0);
            for (int i = 0; i < 2; i++)
            {
                program.Frames(30);   // a person's pause between the two double clicks
                House3DSteps.DoubleTapAt(program, at);
                Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DEventPanel>(), 30), "no panel at double click " + (i + 1));
                UIPointer.Click(UIBaseManger.GetWindow<HouseChick3DEventPanel>().closeBtn.gameObject);
                Assert.True(program.RunUntil(() => !ProgramHarness.Shown<HouseChick3DEventPanel>(), 30));
            }
        }
    }

    // the door double-clicked in 3D opens its panel; closed, and double-clicked again, the
    // panel opens a second time (the tap turns the door's box off: it is then picked through its
    // model's part), and then the sofa's double click opens the sofa's panel
    [Fact]
    public void DoorPanelClosedOpensAgainAndThenTheSofas()
    {
        using (var program = House3DSteps.Open3D())
        {
            var door = ShareMethods.GetWinAndDoor3DGObj(House3DSteps.DoorGUID, null).transform.position + new Vector3(0, 1f, 0);
            for (int i = 0; i < 2; i++)
            {
                program.Frames(30);
                House3DSteps.DoubleTapAt(program, door);
                Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>(), 30), "no panel at double click " + (i + 1));
                UIPointer.Click(UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().closeBtn.gameObject);
                Assert.True(program.RunUntil(() => !ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>(), 30));
            }
            House3DSteps.CameraIntoRoom(program);
            House3DSteps.DoubleTapAt(program, ShareMethods.GetProduct3DGObj(House3DSteps.SofaGUID).transform.position + new Vector3(0.9f, 0.4f, 0));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DEventPanel>(), 30));
        }
    }
}
