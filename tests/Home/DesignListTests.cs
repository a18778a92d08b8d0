/*
 * Checks the designer's own design list and the ways into the design scene: listing and searching
 * saved designs, opening one from its details panel, starting a new one from the design tab, and
 * restoring an unsaved one from the temporary file. Designs and clients are seeded on the server
 * under a registered account before sign-in. Each opened design is verified by deserializing
 * PCController.curHouseLayoutJson into PlayU3DData. One test runs two opening routes in a loop
 * after leaving a design from 3D, with a log watcher whose collected lines must stay empty. Waits
 * combine RunUntil polling with fixed Frames counts between clicks.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The own designs list, opening a saved design, starting a new one, restoring the unsaved one.</summary>
public class HomeDesignTests
{
    /// <summary>The designs page lists the account's designs, searches them by name and keeps the count (SolutionNum) the free plan reads.</summary>
    [Fact]
    public void DesignsPageListsSearchesAndCountsOwnDesigns()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            HomeSteps.SaveDesign(program, id, "客厅方案");
            HomeSteps.SaveDesign(program, id, "卧室方案");
            AccountSteps.SignIn(program, member: true);
            var list = HomeSteps.OpenDesignsPage(program);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 2, 300), "designs not listed");
            // SolutionNum is checked once the list has loaded, and it must equal the two seeded
            // designs. This is the stored count that the free-plan gate compares against its
            // limit.
            Assert.Equal(2, PlayerPrefs.GetInt("SolutionNum"));
            Assert.Equal(new[] { "卧室方案", "客厅方案" }, HomeSteps.ListedDesigns(list));   // last saved first

            // The trailing newline submits the search field, so the list narrows without a
            // separate search button.
            UIPointer.Type(list.mInput, "客厅\n");
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "search did not narrow the list");
            Assert.Equal("客厅方案", HomeSteps.ListedDesigns(list)[0]);
        }
    }

    /// <summary>A listed design → its details → open: the design JSON is fetched and the design scene opens on it.</summary>
    [Fact]
    public void OpeningAListedDesignLoadsItInTheDesignScene()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            string guid = HomeSteps.SaveDesign(program, id, "客厅方案");
            // The server's numeric ID is looked up in the store by GUID. It is compared later with
            // the ID the design scene opens on.
            int solutionId = program.Server.Store.Get<SavedDesign>("designs", guid).ID;
            AccountSteps.SignIn(program, member: true);
            var list = HomeSteps.OpenDesignsPage(program);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "design not listed");
            program.Frames(2);      // the shown buttons start (their click listeners)
            UIPointer.Click(HomeSteps.DesignButtons(list)[0].button);
            // A non-null Result on the details panel is taken to mean the design's details have
            // loaded.
            Assert.True(program.RunUntil(() => ProgramHarness.Find<ViewSolutionsDetailsPanel>().Result != null, 300), "design details not shown");
            var details = ProgramHarness.Find<ViewSolutionsDetailsPanel>();
            Assert.Equal("客厅方案", details.nameText.text);
            UIPointer.Click(details.openBtn);
            // The InDesignScene method group is the condition itself, with a larger bound that
            // allows for the scene load.
            Assert.True(program.RunUntil(HomeSteps.InDesignScene, 1000), "design scene not opened");
            var opened = JsonConvert.DeserializeObject<PlayU3DData>(PCController.curHouseLayoutJson);
            Assert.Equal(solutionId, opened.houseLayoutSolutionID);
            Assert.Equal("客厅方案", opened.HouseLayoutSolutionName);
        }
    }

    /// <summary>
    /// A design left by the back button from the 3D view leaves the program in 2D:
    /// the same design opened again from the list, and a new design from the design tab, each opens
    /// in the plan with no exception (the crash reporter would end the program on one).
    /// </summary>
    [Fact]
    public void DesignsOpenInThePlanAfterOneIsLeftFrom3D()
    {
        using (var program = new ProgramHarness().Boot())
        using (var log = new HomeSteps.LogWatch())
        {
            HomeSteps.SaveDesign(program, AccountSteps.Register(program, AccountSteps.Phone), "客厅方案");
            AccountSteps.SignIn(program, member: true);
            // openListed repeats the list, details and open path so that it can serve both as the
            // first entry and as one of the routes tried after leaving 3D.
            System.Action openListed = () =>
            {
                var list = HomeSteps.OpenDesignsPage(program);
                Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "design not listed");
                program.Frames(2);
                Person.Click(HomeSteps.DesignButtons(list)[0].button.gameObject);
                Assert.True(program.RunUntil(() => ProgramHarness.Find<ViewSolutionsDetailsPanel>().Result != null, 300), "design details not shown");
                Person.Click(ProgramHarness.Find<ViewSolutionsDetailsPanel>().openBtn.gameObject);
            };
            // The first open only gets a design into the scene. Each loop pass then leaves that
            // scene from 3D before trying its opening route.
            openListed();
            // The first route re-opens the listed design and the second starts a new one from the
            // design tab. Each route is tried after the previous design was left from 3D.
            foreach (System.Action open in new System.Action[] { openListed, () => Person.Click(HomeSteps.Home().designBtn.gameObject) })
            {
                // The scene check and the DrawRoomScript flag must both hold before the view is
                // toggled.
                Assert.True(program.RunUntil(() => HomeSteps.InDesignScene() && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 1000), "design scene not opened");
                program.Frames(120);
                // This button switches the plan to the 3D view, and is3D then confirms the switch.
                Person.Click(UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.gameObject);
                Assert.True(program.RunUntil(() => ShareMethods.is3D, 300), "3D not shown");
                program.Frames(30);
                Person.Click(UIBaseManger.GetWindow<LeftMenuManger>().backBtn.gameObject);
                // The save prompt may or may not appear, so it is awaited only briefly. If it
                // shows, it is dismissed without saving, so the test passes either way.
                if (program.RunUntil(() => ProgramHarness.Shown<NewBuildPanel>(), 60))
                    Person.Click(ProgramHarness.Find<NewBuildPanel>().dontSaveBtn.gameObject);
                Assert.True(program.RunUntil(() => HomeSteps.Home() != null && HomeSteps.Home().gameObject.activeInHierarchy, 1000), "not back home");
                program.Frames(120);
                open();
                Assert.True(program.RunUntil(HomeSteps.InDesignScene, 1000), "design scene not opened");
                program.Frames(30);
                // Both the shared is3D flag and the top panel's own Is3DState must report 2D,
                // because each is checked separately.
                Assert.False(ShareMethods.is3D, "the design opened in 3D");
                Assert.False(UIBaseManger.GetWindow<TopOpratePanel>().Is3DState);
                // Any captured log line fails the pass, and the collected lines become the failure
                // message.
                Assert.True(log.Lines.Count == 0, log.ToString());
            }
        }
    }

    /// <summary>
    /// The design tab starts a new design: an unsaved one (ID -1) in the design scene, where a
    /// designer names it and picks its client in the dialog that stays open, then reaches the plan; saved, the
    /// design keeps the typed name and the client.
    /// </summary>
    [Fact]
    public void DesignTabStartsANewDesign()
    {
        using (var program = new ProgramHarness().Boot())
        {
            var client = HomeSteps.SaveClient(program, AccountSteps.Register(program, AccountSteps.Phone), "王先生");
            AccountSteps.SignIn(program, member: true);
            Person.Click(HomeSteps.Home().designBtn.gameObject);
            Assert.True(program.RunUntil(HomeSteps.InDesignScene, 1000), "design scene not opened");
            // An ID of -1 is what the test expects for a design that has not yet been saved on the
            // server.
            Assert.Equal(-1, JsonConvert.DeserializeObject<PlayU3DData>(PCController.curHouseLayoutJson).houseLayoutSolutionID);
            var dialog = ProgramHarness.Find<SaveSolutionPanel>();
            program.Frames(5);
            // The dialog must already be shown after five frames, with no polling.
            Assert.True(ProgramHarness.Shown<SaveSolutionPanel>(), "design dialog not shown");
            // While the scene switch's canvas group blocks raycasts, clicks cannot reach the
            // dialog below it, so the group must release them before any typing or clicking.
            Assert.True(program.RunUntil(() => !ProgramHarness.Find<SceenSwitchUI>().UI.blocksRaycasts, 120), "the scene switch's overlay stays over the window");
            DesignSteps.Retype(dialog.nameInput, "王家客厅");
            Person.Click(dialog.selectCustomerBtn.gameObject);
            var picker = ProgramHarness.Find<SelectCutomerPanel>();
            // The first row must exist and be active before it is clicked as the client to pick.
            Assert.True(program.RunUntil(() => picker.viewParent.childCount > 0 && picker.viewParent.GetChild(0).gameObject.activeInHierarchy, 300), "client picker not listed");
            Person.Click(picker.viewParent.GetChild(0).gameObject);
            // Picking a row must close the picker before the dialog is confirmed.
            Assert.True(program.RunUntil(() => !picker.gameObject.activeInHierarchy, 60), "client picker not closed");
            Person.Click(dialog.confirmBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<DrawWayPanel>(), 1000), "no way to start the plan");
            // The plan gets drawn content before Save is clicked.
            DesignSteps.FreeDraw(program, ProgramHarness.Find<DrawWayPanel>());
            SaveRenderSteps.ClickSave(program, SaveRenderSteps.Requests(program));
            // LastErrors is added to the message so that a failed save reports what went wrong.
            Assert.True(program.RunUntil(() => program.Server.Store.All<SavedDesign>("designs").Count == 1, 600), "not saved; " + SaveRenderSteps.LastErrors());
            var saved = program.Server.Store.All<SavedDesign>("designs")[0];
            Assert.Equal("王家客厅", saved.Name);
            // The saved design refers to the client by its numeric ID, not by its GUID.
            Assert.Equal(client.Value<int>("ID"), saved.ClientID);
        }
    }

    /// <summary>In the new design's client picker, a search that finds no client lists no client.</summary>
    [Fact]
    public void ClientSearchWithoutMatchListsNoClient()
    {
        using (var program = new ProgramHarness().Boot())
        {
            HomeSteps.SaveClient(program, AccountSteps.Register(program, AccountSteps.Phone), "王先生");
            AccountSteps.SignIn(program, member: true);
            Person.Click(HomeSteps.Home().designBtn.gameObject);
            Assert.True(program.RunUntil(HomeSteps.InDesignScene, 1000), "design scene not opened");
            var dialog = ProgramHarness.Find<SaveSolutionPanel>();
            program.Frames(5);
            Assert.True(program.RunUntil(() => !ProgramHarness.Find<SceenSwitchUI>().UI.blocksRaycasts, 120), "the scene switch's overlay stays over the window");
            Person.Click(dialog.selectCustomerBtn.gameObject);
            var picker = ProgramHarness.Find<SelectCutomerPanel>();
            Assert.True(program.RunUntil(() => picker.viewParent.childCount > 0 && picker.viewParent.GetChild(0).gameObject.activeInHierarchy, 300), "client picker not listed");
            Person.Click(picker.searchInput.gameObject);
            UIPointer.Type(picker.searchInput, "李");
            // Rows may remain as deactivated children, so the check is that no child is active
            // rather than that none exists.
            Assert.True(program.RunUntil(() => !picker.viewParent.Cast<Transform>().Any(row => row.gameObject.activeInHierarchy), 300), "a client is listed for a search that finds none");
        }
    }

    /// <summary>An unsaved design left in temporary.txt is offered after sign-in; accepting opens it, declining deletes the file.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UnsavedDesignIsOfferedForRestore(bool accept)
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            // The path is read from the running controller, so the file is written where the
            // restore check looks.
            string path = PCController.pcController.pcTemporaryPath;
            // The directory may not exist after a fresh boot. CreateDirectory does nothing if it
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A minimal design JSON whose id 7 and name are exactly what the accept case checks
            // afterwards.
            File.WriteAllText(path, "{\"id\":7,\"name\":\"未保存的方案\",\"gUID\":\"temp-guid\"}");
            // The check is called directly after the file is written, instead of waiting for
            // another sign-in to trigger it.
            UIManger.Instance.checkTemporary();
            var dialog = HomeSteps.Dialog(program);
            UIPointer.Click(accept ? dialog.sureBtn : dialog.canBtn);
            if (accept)
            {
                Assert.True(program.RunUntil(HomeSteps.InDesignScene, 1000), "design scene not opened");
                var opened = JsonConvert.DeserializeObject<PlayU3DData>(PCController.curHouseLayoutJson);
                Assert.Equal(7, opened.houseLayoutSolutionID);
                Assert.Equal("未保存的方案", opened.HouseLayoutSolutionName);
            }
            else
            {
                program.Frames(5);
                // Five frames give the decline handling time to delete the file before its absence
                // is checked.
                Assert.False(File.Exists(path), "declined design still kept");
                Assert.False(HomeSteps.InDesignScene());
            }
        }
    }
}
