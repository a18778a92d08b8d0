using System.IO;
using Newtonsoft.Json;
using Xunit;

/// <summary>The yes/no question (GlobalAlterPanel), made once and kept across scenes, over the panel that asks it.</summary>
public class QuestionTests : SaveRenderTest
{
    /// <summary>
    /// Issue 48: the next start's "restore your design?" at home (a design left unsaved) confirmed where it shows; in the
    /// restored room, in 3D, the video editor's reset asks again: that question shows over the editor, and its confirm,
    /// clicked where it shows, puts the default path back.
    /// </summary>
    [Fact]
    public void ADesignPanelsQuestionShowsOverItAfterTheHomesRestoreQuestion()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            AccountSteps.SignIn(program, member: true);
            string cache = ZFTools.GetTemporaryTxtPath();
            Directory.CreateDirectory(Path.GetDirectoryName(cache));
            File.WriteAllText(cache, JsonConvert.SerializeObject(H17Steps.FurnishedPlan()));
            AccountSteps.Restart(program);
            Person.Click(HomeSteps.Dialog(program).sureBtn.gameObject);
            Assert.True(program.RunUntil(() => DesignSteps.InDesignScene() && ShareMethods.currentProgramData != null
                && ShareMethods.currentProgramData.gUID == FurnishSteps.PlanGUID && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 3000), "the design was not restored; " + SaveRenderSteps.LastErrors());
            program.Frames(10);
            H13bSteps.DoubleClick(program, 1000, 750);
            H17Steps.To3D(program);
            H35Steps.ClickVideoButton(program);
            var panel = ProgramHarness.Find<RenderVideoPanel>();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>() && panel.ResolutionPrefabNodeList.Count > 0, 600), "no video editor; " + SaveRenderSteps.LastErrors());
            var old = panel.RenderLocusNodes[0];
            Person.Click(panel.ResetBtn.gameObject);
            Person.Click(HomeSteps.Dialog(program).sureBtn.gameObject);
            program.Frames(10);
            Assert.True(old == null && panel.RenderLocusNodes.Count == 1, "the reset was not confirmed");
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<GlobalAlterPanel>(), 120), "the question is still shown");
        }
    }
}
