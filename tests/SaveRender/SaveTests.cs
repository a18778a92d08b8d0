using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>F2, F3 (G7), F4 and the save error codes: saving the design from the design scene.</summary>
public class DesignSaveTests
{
    [Fact]
    public void SaveButtonStoresTheDesignWithItsRoomsOnTheServer()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program);
            SaveRenderSteps.ClickSave(program, requests);
            SavedDesign stored = null;
            Assert.True(program.RunUntil(() => (stored = SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID)) != null, 600), "the server stored no design");
            Assert.Equal(customer, stored.CustomerID);
            Assert.False(string.IsNullOrEmpty(stored.JsonUrl), "the design JSON was not uploaded");
            Assert.Contains(stored.Rooms, r => r.GUID == FurnishSteps.RoomGUID);
        }
    }

    /// <summary>G7 for an owner without membership: below 10 designs "save as" saves normally; at 10 it is refused.</summary>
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

    /// <summary>G7 for a member: "save as" opens the save-as dialog (name and customer) instead of saving at once.</summary>
    [Fact]
    public void SaveAsForAMemberOpensTheSaveAsDialog()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program, member: true);
            Assert.True(ZFTools.IsVip);
            UIPointer.Click(SaveRenderSteps.Top.SaveAsBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SaveSolutionPanel>(), 60));
            Assert.True(ProgramHarness.Find<SaveSolutionPanel>().IsSaveAs);
            Assert.False(SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"));
        }
    }
}

/// <summary>F4: leaving a changed design asks whether to save it; "save" stores it.</summary>
public class LeaveDesignTests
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

/// <summary>F5: publishing the design to the solution store (testers only).</summary>
public class ShareDesignTests
{
    /// <summary>F5 with G19/G20: a model tester's menu has "share house"; sharing stores a new design published to the store (authority 1, intent 2), the tester's own design untouched.</summary>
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
            Assert.True(menu.shareHouseBtn.gameObject.activeInHierarchy, "a tester has no share button");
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
