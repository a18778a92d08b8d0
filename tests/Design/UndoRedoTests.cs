using StandIn;
using Xunit;

/// <summary>
/// Job F1 (undo / redo): a wall thickness change made in the wall panel is recorded in the 2D
/// history (CHouse2D_UndoAndRedo); the top bar's undo and redo buttons (TopOpratePanel.lastBtn/nextBtn
/// → CUserInterface → CSencesController.fnUndoOrRedoOperation) take it back and bring it again.
/// </summary>
public class UndoRedoTests
{
    [Fact]
    public void F1_TopBarUndoAndRedoTakeBackAndReapplyAWallThicknessChange()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.NewDesign(program);
            DesignSteps.LoadPlan(program, FurnishSteps.Plan());
            var guid = ShareMethods.currentProgramData.WallList[0].gUID;
            double before = ShareMethods.GetWallDataByGUID(guid).thickness;
            var panel = DesignSteps.ClickWall(program, ShareMethods.GetWallDataByGUID(guid));
            UIPointer.Click(panel.thickness240Btn);                 // 240 mm: the data keeps mm / 20
            Assert.Equal(12, ShareMethods.GetWallDataByGUID(guid).thickness, 3);
            UIPointer.Click(panel.closeBtn);

            var top = UIBaseManger.GetWindow<TopOpratePanel>();
            UIPointer.Click(top.lastBtn);
            program.Frames(2);
            Assert.Equal(before, ShareMethods.GetWallDataByGUID(guid).thickness, 3);

            UIPointer.Click(top.nextBtn);
            program.Frames(2);
            Assert.Equal(12, ShareMethods.GetWallDataByGUID(guid).thickness, 3);

            UIPointer.Click(top.nextBtn);                           // nothing left to redo: the plan stays
            program.Frames(1);
            Assert.Equal(12, ShareMethods.GetWallDataByGUID(guid).thickness, 3);
        }
    }
}
