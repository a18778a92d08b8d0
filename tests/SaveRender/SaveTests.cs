using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>Save, save as, leaving and the save error codes: saving the design from the design scene.</summary>
public class DesignSaveTests : SaveRenderTest
{
    [Fact]
    public void SaveButtonStoresTheDesignWithItsRoomsOnTheServer()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program);
            var stored = SaveRenderSteps.Save(program, requests);
            Assert.Equal(customer, stored.CustomerID);
            Assert.False(string.IsNullOrEmpty(stored.JsonUrl), "the design JSON was not uploaded");
            Assert.Contains(stored.Rooms, r => r.GUID == FurnishSteps.RoomGUID);
        }
    }

    /// <summary>For an owner without membership: below 10 designs "save as" saves normally; at 10 it is refused.</summary>
    [Fact]
    public void SaveAsForAnOwnerWithoutMembershipSavesBelowTenDesignsAndIsRefusedAtTen()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program);
            UIPointer.Click(SaveRenderSteps.Top.SaveAsBtn);
            if (program.RunUntil(() => ProgramHarness.Shown<SaveWithEditPanel>() || SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"), 600)
                && !SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"))
                UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID) != null, 600), "below 10 designs save-as did not save");
            Assert.False(ProgramHarness.Shown<NoPermissionPanel>());
            program.Frames(30);

            // the owner's design count as the home screen's design list keeps it (an opened design counted 10)
            PlayerPrefs.SetInt("SolutionNum", 10);
            lock (requests) requests.Clear();
            UIPointer.Click(SaveRenderSteps.Top.SaveAsBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<NoPermissionPanel>(), 60), "no refusal at 10 designs");
            program.Frames(30);
            Assert.False(SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"));
        }
    }

    /// <summary>
    /// For a member: after a save, "save as" opens the save-as dialog (name and customer); its
    /// confirm stores a second design under the name typed there, the first one left as it was.
    /// </summary>
    [Fact]
    public void SaveAsForAMemberStoresASecondDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program, member: true);
            var first = SaveRenderSteps.Save(program, requests);
            UIPointer.Click(SaveRenderSteps.Top.SaveAsBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SaveSolutionPanel>(), 60));
            var dialog = ProgramHarness.Find<SaveSolutionPanel>();
            DesignSteps.Retype(dialog.nameInput, "Second design\n");
            UIPointer.Click(dialog.confirmBtn);
            if (program.RunUntil(() => ProgramHarness.Shown<SaveWithEditPanel>() || program.Server.Store.All<SavedDesign>("designs").Count == 2, 600)
                && ProgramHarness.Shown<SaveWithEditPanel>())
                UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
            Assert.True(program.RunUntil(() => program.Server.Store.All<SavedDesign>("designs").Count == 2, 600), "no second design; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var second = program.Server.Store.All<SavedDesign>("designs").Single(d => d.GUID != FurnishSteps.PlanGUID);
            Assert.Equal("Second design", second.Name);
            Assert.Equal(first.Name, SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID).Name);
            Assert.NotEqual(first.ID, second.ID);
        }
    }

    /// <summary>A save that cannot reach the service reports save failure code E03 (network, B5002/B5003); once it is back, saving works again.</summary>
    [Fact]
    public void SaveWithTheServiceDownReportsErrorE03()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program);
            // the service cannot be reached: its host name points at a port nobody listens on
            var nobody = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            nobody.Start();
            int deadPort = ((System.Net.IPEndPoint)nobody.LocalEndpoint).Port;
            nobody.Stop();
            WebHosts.Map("api.service.example", "127.0.0.1:" + deadPort);
            UIPointer.Click(SaveRenderSteps.Top.planeSaveBtn);
            if (program.RunUntil(() => ProgramHarness.Shown<SaveWithEditPanel>(), 60))
                UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
            Assert.True(SaveRenderSteps.WaitTip(program, "!E03:", 1500), "tip: " + SaveRenderSteps.Tip());
            Assert.Null(SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID));

            // the service is back: the next save goes through
            WebHosts.Map("api.service.example", "127.0.0.1:" + program.Server.Port);
            program.Frames(200);
            SaveRenderSteps.ClickSave(program, requests);
            Assert.True(program.RunUntil(() => SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID) != null, 600), "the save after the failure did not go through");
        }
    }
}

/// <summary>Leaving a changed design asks whether to save it; "save" stores it.</summary>
public class LeaveDesignTests : SaveRenderTest
{
    [Fact]
    public void LeavingAChangedDesignAsksToSaveAndSavesIt()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program);
            CHouse2D_UndoAndRedo.isRecordHave2D = true;   // the plan was changed (a drawing step records it)
            UIPointer.Click(UIBaseManger.GetWindow<LeftMenuManger>().backBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<NewBuildPanel>(), 120), "no save prompt; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(ProgramHarness.Find<NewBuildPanel>().saveBtn);
            if (program.RunUntil(() => ProgramHarness.Shown<SaveWithEditPanel>() || SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"), 600)
                && !SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"))
                UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID) != null, 600), "not saved; " + SaveRenderSteps.LastErrors());
        }
    }
}

/// <summary>Publishing the design to the solution store (testers only).</summary>
public class ShareDesignTests : SaveRenderTest
{
    /// <summary>A model tester's menu has "share house"; sharing stores a new design published to the store (authority 1, intent 2), the tester's own design untouched.</summary>
    [Fact]
    public void TesterSharesTheDesignAsANewPublishedDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            ServiceState.SetModelTester(id, true);
            DesignSteps.NewDesign(program);
            FurnishSteps.Load(program, FurnishSteps.Plan());
            var menu = SaveRenderSteps.OpenBottomMenu(program);
            Assert.True(menu.shareHouseBtn.gameObject.activeInHierarchy, "a tester has no share button; tester " + ZFTools.IsProductModerTester + "; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(menu.shareHouseBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ShareHousePanel>(), 120), "share panel not shown; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(ProgramHarness.Find<ShareHousePanel>().ShareBtn);
            SavedDesign shared = null;
            Assert.True(program.RunUntil(() => (shared = program.Server.Store.All<SavedDesign>("designs").FirstOrDefault()) != null, 600), "nothing shared; tip: " + SaveRenderSteps.Tip());
            Assert.NotEqual(FurnishSteps.PlanGUID, shared.GUID);
            Assert.Equal(1, shared.Authority);
            Assert.Equal(2, shared.IntentStatus);
            Assert.Equal(id, shared.CustomerID);
            Assert.Null(SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID));
        }
    }
}
