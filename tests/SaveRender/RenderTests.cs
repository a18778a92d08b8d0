using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>Cloud renders from the design scene and their rules.</summary>
public class CloudRenderTests : SaveRenderTest
{
    /// <summary>
    /// An owner without membership may render stills but gets no video
    /// render button; with render coins the bird's-eye render is charged, submitted, polled to its
    /// end and listed with the design's pictures.
    /// </summary>
    [Fact]
    public void BirdViewRenderIsChargedSubmittedAndAddedToThePictureList()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program);
            Assert.False(ZFTools.IsVip);
            Assert.False(SaveRenderSteps.Top.worldRenderVideoBtn.gameObject.activeSelf, "an owner sees the video render button");
            RenderState.AddRenderCoins(customer, 10);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            var hd = SaveRenderSteps.ChooseResolution(panel, 2);
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task submitted; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var task = SaveRenderSteps.RenderTasks(program, customer)[0];
            Assert.Equal(hd.Width, task.Width);
            Assert.Equal(FurnishSteps.PlanGUID, task.SolutionGUID);
            Assert.True(task.InputJsonLength > 0);
            Assert.Equal(10 - hd.Coin, SaveRenderSteps.Coins(program, customer));
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.CloudRenderID == task.ID), 300), "the render is not in the picture list");
            Assert.True(program.RunUntil(() => !RenderImageAndVideoController.renderImageAndVideoController.renderTaskIDs.Contains(task.ID), 3000), "the render was not polled to its end");
            Assert.True(SaveRenderSteps.RenderTasks(program, customer)[0].Status == 3);
        }
    }

    static string Text(string key) { return MultilingualController.GetLocalizationStringByKey(key); }

    /// <summary>
    /// For an owner: a resolution that costs more coins than the balance is refused; with
    /// coins two renders may run at once, a third is refused while they do. Nothing refused
    /// reaches the server.
    /// </summary>
    [Fact]
    public void RenderNeedsEnoughCoinsAndAtMostTwoRunAtOnce()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program);
            var controller = RenderImageAndVideoController.renderImageAndVideoController;
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.ChooseResolution(panel, 2);
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(SaveRenderSteps.WaitTip(program, Text("渲染币不足，请充值或重新选择渲染类型"), 120), "tip: " + SaveRenderSteps.Tip());
            Assert.Empty(SaveRenderSteps.RenderTasks(program, customer));

            RenderState.AddRenderCoins(customer, 7);
            UIPointer.Click(panel.CancelBtn);
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<RenderImagePanel>(), 120), "the render panel did not close");
            panel = SaveRenderSteps.OpenBirdViewRender(program);
            var hd = SaveRenderSteps.ChooseResolution(panel, 2);
            Assert.Equal(3, hd.Coin);
            for (int running = 1; running <= 2; running++)
            {
                UIPointer.Click(panel.BeginRenderBtn);
                int expected = running;
                Assert.True(program.RunUntil(() => controller.renderTaskIDs.Count == expected, 300), "render " + running + " not running; tip: " + SaveRenderSteps.Tip());
            }
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(SaveRenderSteps.WaitTip(program, Text("尚有图片正在渲染中，请完成后再操作..."), 120), "tip: " + SaveRenderSteps.Tip());
            Assert.Equal(2, SaveRenderSteps.RenderTasks(program, customer).Count);
            Assert.Equal(1, SaveRenderSteps.Coins(program, customer));
        }
    }
}
