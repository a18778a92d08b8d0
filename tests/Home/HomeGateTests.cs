using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The gates the home screen's jobs rest on: the free-plan design limit, the trial badge, iPad-only designs.</summary>
public class HomeGateTests
{
    /// <summary>
    /// Without membership the design tab starts a new design only below the free plan's limit of
    /// own designs: 10 for a home owner, 1 for the other identities; at the limit it shows the
    /// no-permission notice and stays home. The kept EnterDesign's button, which starts one unchecked, is not shown.
    /// </summary>
    [Theory]
    [InlineData(CustomerIdentity.Home, 0, true)]
    [InlineData(CustomerIdentity.Home, 1, false)]
    [InlineData(CustomerIdentity.YeZhu, 9, true)]
    [InlineData(CustomerIdentity.YeZhu, 10, false)]
    public void FreePlanLimitsNewDesigns(CustomerIdentity identity, int designs, bool allowed)
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            for (int i = 0; i < designs; i++) HomeSteps.SaveDesign(program, id, "方案" + i);
            AccountSteps.SignIn(program, identity: identity);
            Assert.True(program.RunUntil(() => PlayerPrefs.HasKey("SolutionNum") && PlayerPrefs.GetInt("SolutionNum") == designs, 300), "design count not read");
            Assert.False(ProgramHarness.Find<EnterDesign>().designBtn.gameObject.activeInHierarchy, "the kept design button is shown");
            UIPointer.Click(HomeSteps.Home().designBtn);
            if (allowed)
            {
                Assert.True(program.RunUntil(HomeSteps.InDesignScene, 1000), "design scene not opened");
            }
            else
            {
                Assert.True(program.RunUntil(() => ProgramHarness.Shown<NoPermissionPanel>(), 100), "no-permission notice not shown");
                program.Frames(30);
                Assert.False(HomeSteps.InDesignScene());
                Assert.True(HomeSteps.Home().selfBtn.isOn);
            }
        }
    }

    /// <summary>A designer without membership sees the trial badge on each design; a member does not.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TrialBadgeOnDesignsOfNonMembers(bool member)
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            HomeSteps.SaveDesign(program, id, "客厅方案");
            AccountSteps.SignIn(program, member);
            var list = HomeSteps.OpenDesignsPage(program);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "design not listed");
            var node = HomeSteps.DesignButtons(list)[0];
            Assert.Equal(!member, node.TimeRemaingObj.activeSelf);
            if (!member) Assert.Equal("体验已过期", node.TimeRemaingText.text);      // the server gives no days left
        }
    }

    /// <summary>A precise-measurement design (provider version 2) is not opened on PC: a notice says to use the iPad.</summary>
    [Fact]
    public void PreciseMeasurementDesignsAreNotOpenedOnPc()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            HomeSteps.SaveDesign(program, id, "精准量房方案", providerVersion: 2);
            AccountSteps.SignIn(program, member: true);
            var list = HomeSteps.OpenDesignsPage(program);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "design not listed");
            program.Frames(2);
            int requests = 0;
            program.Server.ConsoleLine += l => { if (l.Contains("GetHouseLayoutSolutionDetail")) requests++; };
            UIPointer.Click(HomeSteps.DesignButtons(list)[0].button);
            var dialog = HomeSteps.Dialog(program);
            Assert.Contains("iPad", dialog.contentText.text);
            program.Frames(30);
            Assert.Equal(0, requests);
            Assert.False(HomeSteps.InDesignScene());
        }
    }
}
