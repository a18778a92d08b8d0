/*
 * Checks three signed-in behaviours end to end on a booted program harness: the render-coin
 * balance, the handling of a logged engine error, and the network banner. Each test signs in, then
 * acts through clicks, log calls or network state. It waits with RunUntil under a frame bound, and
 * its failure message shows what was actually seen.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>Render-coin account, error reports, network banner.</summary>
public class SupportTests
{
    [Fact]
    public void RenderCoinAccountShowsTheBalance()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            // The 300 coins are added before the render button is clicked, so the panel has a
            // balance to show when it opens.
            RenderState.AddRenderCoins(id, 300);
            Assert.True(UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().renderBtn), "render account button not clickable");
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderMangerPanel>(), 60));
            var panel = ProgramHarness.Find<RenderMangerPanel>();
            // The text can arrive after the panel shows, so it is polled for up to 120 frames.
            Assert.True(program.RunUntil(() => panel.ownText.text == "300", 120), "balance shown: '" + panel.ownText.text + "'");
        }
    }

    [Fact]
    public void AKnownHarmlessErrorIsReportedAndTheProgramKeepsRunning()
    {
        // Only this test passes keepCrashReporter: true, since it is the one that expects a
        // diagnosis upload.
        using (var program = new ProgramHarness().Boot(keepCrashReporter: true))
        {
            int id = AccountSteps.SignIn(program);
            // what the engine's web layer logs when a TLS handshake fails (a known non-fatal message)
            Debug.LogError("Unable to complete SSL connection");
            // Exactly one diagnosis must be stored; the Single call below relies on that count.
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("diagnoses").Count == 1, 300), "no diagnosis uploaded");
            var report = program.Server.Store.All<JObject>("diagnoses").Single();
            Assert.Equal("pcCrash.zip", report["Files"][0].Value<string>("Name"));
            Assert.True(report["Files"][0].Value<int>("Size") > 0);
            // 120 more frames give a delayed exit time to happen before the home panel is checked.
            program.Frames(120);
            Assert.True(ProgramHarness.Shown<PersonHomePanel>());             // only reported: no crash exit
        }
    }

    [Fact]
    public void NetworkBannerFollowsTheConnection()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            var banner = IntenetTipPanel.Instance;
            // The banner is first checked as hidden while the network is still reachable.
            program.Frames(20);
            Assert.False(banner.BG.activeSelf);
            NetworkState.Reachability = NetworkReachability.NotReachable;     // the cable is pulled
            Assert.True(program.RunUntil(() => banner.BG.activeSelf, 30), "no 'no network' banner");
            NetworkState.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Assert.True(program.RunUntil(() => !banner.BG.activeSelf, 30), "banner stays after the network is back");
        }
    }
}
