using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A finished render opened from the picture library is rendered again at a higher resolution.</summary>
public class RenderUpgradeTests : SaveRenderTest
{
    /// <summary>
    /// After a finished preview render, the upgrade to HD with too few coins is refused
    /// and nothing is charged or submitted; with enough coins the new-resolution render of the
    /// same picture is submitted and its cost charged.
    /// </summary>
    [Fact]
    public void UpgradeIsRefusedWithoutCoinsAndChargedWithThem()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            // a paid home-design company: an owner is offered the upgrade only for pictures without a room
            FurnishSteps.OpenRoom(program, true, FurnishSteps.Plan(), CustomerIdentity.Home);
            int customer = ZFTools.GetCustomerID();
            RenderState.AddRenderCoins(customer, 1);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            var source = SaveRenderSteps.RenderToEnd(program, panel, 1);
            double balance = SaveRenderSteps.Coins(program, customer);
            Assert.True(balance < 3);

            var photo = OpenUpgrade(program);
            UIPointer.Click(photo.UpConfirmBtn);
            Assert.True(SaveRenderSteps.WaitTip(program, MultilingualController.GetLocalizationStringByKey("您的渲染币不足，请充值后重试"), 120), "tip: " + SaveRenderSteps.Tip());
            program.Frames(30);
            Assert.False(SaveRenderSteps.Posted(requests, "RenderWithNewResolution"));
            Assert.Single(SaveRenderSteps.RenderTasks(program, customer));
            Assert.Equal(balance, SaveRenderSteps.Coins(program, customer));

            RenderState.AddRenderCoins(customer, 5);
            UIPointer.Click(photo.CloseBtn);
            Assert.True(program.RunUntil(() => !photo.gameObject.activeSelf, 120), "the picture did not close");   // it slides away before it can open again
            photo = OpenUpgrade(program);
            UIPointer.Click(photo.UpConfirmBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 2, 300), "no upgrade submitted; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var upgrade = SaveRenderSteps.RenderTasks(program, customer).Single(t => t.ID != source.ID);
            Assert.Equal(source.ID, upgrade.UpdateResolutionRenderID);
            Assert.Equal(2, upgrade.ExportImageType);
            Assert.True(upgrade.Width > source.Width);
            Assert.Equal(balance + 5 - upgrade.Coin, SaveRenderSteps.Coins(program, customer));
            Assert.Equal(3, upgrade.Coin);
        }
    }

    /// <summary>Opens the finished render from the picture library, waits for its picture and the upgrade choices, and opens the upgrade panel.</summary>
    static ClickPhotoPanel OpenUpgrade(ProgramHarness program)
    {
        var photo = SaveRenderSteps.OpenRenderPicture(program);
        Assert.True(program.RunUntil(() => photo.PhotoTexture != null && photo.UpgraBtn.interactable && photo.UpGrapList.Count > 0, 300),
            "the picture did not open; " + SaveRenderSteps.LastErrors());
        program.Frames(10);
        Assert.False(photo.UpConfirmBtn.gameObject.activeInHierarchy, "the upgrade's confirm shows before the upgrade opens");
        Assert.True(UIPointer.Click(photo.UpgraBtn), "the upgrade button is not shown");
        Assert.True(program.RunUntil(() => photo.UpGraphPanel.activeInHierarchy && photo.UpGrapContent.childCount > 0, 120), "no upgrade choices; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
        return photo;
    }
}
