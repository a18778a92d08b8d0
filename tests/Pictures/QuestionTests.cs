using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>The yes/no question (GlobalAlterPanel), made once and kept across scenes, over the panel that asks it.</summary>
public class QuestionTests : SaveRenderTest
{
    /// <summary>
    /// The next start's "restore your design?" at home (a design left unsaved) confirmed where it shows; in the
    /// restored room, in 3D, the video editor's reset asks again: that question shows over the editor, and its confirm,
    /// clicked where it shows, puts the default path back. Each question's text and buttons stand inside its box.
    /// </summary>
    [Fact]
    public void ADesignPanelsQuestionShowsOverItAfterTheHomesRestoreQuestion()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            AccountSteps.SignIn(program, member: true);
            string cache = ZFTools.GetTemporaryTxtPath();
            Directory.CreateDirectory(Path.GetDirectoryName(cache));
            File.WriteAllText(cache, JsonConvert.SerializeObject(FurnishedRoomSteps.FurnishedPlan()));
            AccountSteps.Restart(program);
            AssertInItsBox(program, HomeSteps.Dialog(program));
            Person.Click(HomeSteps.Dialog(program).sureBtn.gameObject);
            Assert.True(program.RunUntil(() => DesignSteps.InDesignScene() && ShareMethods.currentProgramData != null
                && ShareMethods.currentProgramData.gUID == FurnishSteps.PlanGUID && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 3000), "the design was not restored; " + SaveRenderSteps.LastErrors());
            program.Frames(10);
            PlanSteps.DoubleClick(program, 1000, 750);
            FurnishedRoomSteps.To3D(program);
            VideoRenderSteps.ClickVideoButton(program);
            var panel = ProgramHarness.Find<RenderVideoPanel>();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>() && panel.ResolutionPrefabNodeList.Count > 0, 600), "no video editor; " + SaveRenderSteps.LastErrors());
            var old = panel.RenderLocusNodes[0];
            Person.Click(panel.ResetBtn.gameObject);
            AssertInItsBox(program, HomeSteps.Dialog(program));
            Person.Click(HomeSteps.Dialog(program).sureBtn.gameObject);
            program.Frames(10);
            Assert.True(old == null && panel.RenderLocusNodes.Count == 1, "the reset was not confirmed");
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<GlobalAlterPanel>(), 120), "the question is still shown");
        }
    }

    /// <summary>The question's text and its two buttons in its box (once it has slid in), the buttons under the text, cancel left of sure.</summary>
    static void AssertInItsBox(ProgramHarness program, GlobalAlterPanel dialog)
    {
        AssertInItsBox(program, dialog.GetComponent<UiappearAnmiEvent>(), dialog.contentText, dialog.canBtn, dialog.sureBtn);
    }

    /// <summary>A question's text and two buttons (cancel, sure) in its box (UiappearAnmiEvent's Panel), as above.</summary>
    internal static void AssertInItsBox(ProgramHarness program, UiappearAnmiEvent question, Component textPart, Component cancelPart, Component surePart)
    {
        program.Frames(30);
        System.Func<Component, Rect> screen = c => { var k = new Vector3[4]; ((RectTransform)c.transform).GetWorldCorners(k); return new Rect(k[0].x, k[0].y, k[2].x - k[0].x, k[2].y - k[0].y); };
        Rect box = screen(question.Panel), text = screen(textPart), cancel = screen(cancelPart), sure = screen(surePart);
        Assert.True(new[] { text, cancel, sure }.All(r => box.Contains(r.min) && box.Contains(r.max)), "the question's parts are not in its box");
        Assert.True(cancel.xMax <= sure.xMin && Mathf.Max(cancel.yMax, sure.yMax) <= text.yMin, "the buttons are not under the text, cancel left of sure");
    }
}
