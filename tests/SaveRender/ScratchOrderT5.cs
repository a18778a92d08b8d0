using Xunit;
public class ScratchOrderT5
{
    [Fact] public void G_OtherGuid() { using (var p = new ProgramHarness().Boot()) { DesignSteps.NewDesign(p); var plan = FurnishSteps.Plan(); plan.gUID = "t5-plan"; FurnishSteps.Load(p, plan); } new FurnishTests().ClickPanelTurnsAndDeletesTheProduct(); }
    [Fact] public void H_NewDesignOnly() { using (var p = new ProgramHarness().Boot()) { DesignSteps.NewDesign(p); } new FurnishTests().ClickPanelTurnsAndDeletesTheProduct(); }
}
