/*
 * Checks the solution store, its factory tab, and the audit list that only model testers reach.
 * Designs are seeded under a publisher account with authority and intentStatus values, and the
 * listed names are then compared. For these seeds, the store tab expects intentStatus 2 with
 * authority 2, and the factory tab expects intentStatus 2 with authority 1. The intentStatus 1
 * design appears on neither tab, and the authority 0 design is absent from the audit list. Opening
 * a store design must give an unsaved copy named after the clicked item.
 */
using System.Linq;
using Newtonsoft.Json;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The solution store and the design audit of model testers.</summary>
public class HomeStoreAndAuditTests
{
    /// <summary>
    /// A second phone number, so the publisher is an account separate from the one registered with
    /// AccountSteps.Phone.
    /// </summary>
    const string Publisher = "13800002222";

    /// <summary>
    /// The store tab lists the published supplier designs, the factory tab the factory ones; a store
    /// design opens in the design scene as an unsaved copy (ID -1), not as the publisher's design.
    /// </summary>
    [Fact]
    public void StoreListsPublishedDesignsAndOpensThemAsCopies()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int publisher = AccountSteps.Register(program, Publisher);
            ServiceState.SetModelTester(publisher, true);
            HomeSteps.SaveDesign(program, publisher, "供应商样板间", authority: 2, intentStatus: 2);
            HomeSteps.SaveDesign(program, publisher, "工厂样板间", authority: 1, intentStatus: 2);
            HomeSteps.SaveDesign(program, publisher, "未发布的方案", authority: 2, intentStatus: 1);
            AccountSteps.SignIn(program, member: true);
            UIPointer.Click(HomeSteps.Home().SolutionStoreBtn);
            var store = ProgramHarness.Find<SolutionStorePanel>();
            // The listed names go into the failure message to show what the tab held instead.
            Assert.True(program.RunUntil(() => HomeSteps.StoreDesigns(store).SequenceEqual(new[] { "供应商样板间" }), 300), "store tab: " + string.Join(",", HomeSteps.StoreDesigns(store)));
            UIPointer.Click(store.FacTog);
            Assert.True(program.RunUntil(() => HomeSteps.StoreDesigns(store).SequenceEqual(new[] { "工厂样板间" }), 300), "factory tab: " + string.Join(",", HomeSteps.StoreDesigns(store)));

            program.Frames(2);
            // After the switch to the factory tab, its only item is the factory design, which is
            // why the opened name is 工厂样板间.
            UIPointer.Click(store.SolutionsParent.GetComponentsInChildren<SolutionStoreItemNode>()[0].clickBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Find<ViewSolutionsDetailsPanel>().Result != null, 300), "store design details not shown");
            UIPointer.Click(ProgramHarness.Find<ViewSolutionsDetailsPanel>().openBtn);
            Assert.True(program.RunUntil(HomeSteps.InDesignScene, 1000), "design scene not opened");
            var opened = JsonConvert.DeserializeObject<PlayU3DData>(PCController.curHouseLayoutJson);
            // An ID of -1 shows the design opened as an unsaved copy rather than under the
            // publisher's saved ID.
            Assert.Equal(-1, opened.houseLayoutSolutionID);
            Assert.Equal("工厂样板间", opened.HouseLayoutSolutionName);
        }
    }

    /// <summary>A store tab chosen with the network cable pulled: the failure shows as a tip and the loading mask goes.</summary>
    [Fact]
    public void StoreTabWithoutNetworkShowsTheFailureAndUnblocks()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, member: true);
            Person.Click(HomeSteps.Home().SolutionStoreBtn.gameObject);
            var store = ProgramHarness.Find<SolutionStorePanel>();
            // The first tab must finish loading, with its mask hidden, before the cable is pulled,
            // so any failure comes from the tab switch.
            Assert.True(program.RunUntil(() => store.gameObject.activeInHierarchy && !store.MaskBG.activeSelf, 300), "store not listed");
            Person.Cable(false);
            Person.Click(store.FacTog.gameObject);
            // The tip result is captured before the cable is restored and asserted after it, so
            // the network comes back even when the tip check fails.
            bool failed = SaveRenderSteps.WaitTip(program, "网络链接较慢");
            Person.Cable(true);
            Assert.True(failed, "tip: " + SaveRenderSteps.Tip());
            Assert.True(program.RunUntil(() => !store.MaskBG.activeSelf && !store.tipImage.gameObject.activeSelf, 100), "the loading mask stays shown");
        }
    }

    /// <summary>
    /// A model tester has the audit button; the audit list shows the designs published to the
    /// store (private ones not) and searches them. Other accounts have no audit button.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AuditListIsForModelTestersOnly(bool tester)
    {
        using (var program = new ProgramHarness().Boot())
        {
            int publisher = AccountSteps.Register(program, Publisher);
            ServiceState.SetModelTester(publisher, true);
            HomeSteps.SaveDesign(program, publisher, "待审核样板间A", authority: 2, intentStatus: 2);
            HomeSteps.SaveDesign(program, publisher, "待审核样板间B", authority: 1, intentStatus: 2);
            HomeSteps.SaveDesign(program, publisher, "私人方案", authority: 0);
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            // Only the signing-in account's tester flag varies between cases. The publisher is
            // marked as a tester in both, so its designs are seeded the same way.
            ServiceState.SetModelTester(id, tester);
            AccountSteps.SignIn(program);
            var home = HomeSteps.Home();
            Assert.Equal(tester, home.houseAuditBtn.gameObject.activeInHierarchy);
            // A non-tester's case ends once the button's absence is confirmed.
            if (!tester) return;

            UIPointer.Click(home.houseAuditBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseAuditPanel>(), 100), "audit panel not shown");
            var audit = ProgramHarness.Find<HouseAuditPanel>();
            // Two of the three seeded designs must be listed, with the authority 0 one left out.
            Assert.True(program.RunUntil(() => HomeSteps.StoreDesigns(audit).Length == 2, 300), "audit list: " + string.Join(",", HomeSteps.StoreDesigns(audit)));
            Assert.DoesNotContain("私人方案", HomeSteps.StoreDesigns(audit));
            UIPointer.Type(audit.mKeyInput, "B");
            // The audit search runs when its button is clicked, not when the field is submitted as
            // on the designs page.
            UIPointer.Click(audit.searchBtn);
            Assert.True(program.RunUntil(() => HomeSteps.StoreDesigns(audit).SequenceEqual(new[] { "待审核样板间B" }), 300), "search: " + string.Join(",", HomeSteps.StoreDesigns(audit)));
        }
    }
}
