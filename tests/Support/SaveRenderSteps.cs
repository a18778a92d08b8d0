using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps shared by the save / render / export tests (tests/SaveRender): signed in, in the design
/// scene with the one-room plan of FurnishSteps opened; the server's records of what was posted.
/// </summary>
public static class SaveRenderSteps
{
    /// <summary>
    /// Boots the program for these tests (the harness switches its crash reporter off), with the
    /// program's statics that a design start leaves behind reset and its logged exceptions collected.
    /// </summary>
    public static ProgramHarness Boot()
    {
        FreshStatics();
        var program = new ProgramHarness();
        Errors.Clear();
        Application.logMessageReceived -= Collect;
        Application.logMessageReceived += Collect;
        program.Boot();
        return program;
    }

    /// <summary>
    /// The program's statics that a fresh process starts with and that one run leaves changed:
    /// PCController.isDesignBtnClick stays true after a design was started from the design tab, and
    /// makes the next run's design scene start a new plan instead of the one being opened;
    /// ShareMethods.is3D stays true after a run went to 3D, and the next design starts with the 3D
    /// menus in a 2D view; ShareMethods.currentClickRoomGUID keeps the room chosen (or taken on
    /// entering 3D), and the next design's first tap on that room unchooses it.
    /// </summary>
    public static void FreshStatics()
    {
        PCController.isDesignBtnClick = false;
        ShareMethods.is3D = false;
        ShareMethods.currentClickRoomGUID = "";
    }

    /// <summary>The exceptions the program logged since Boot (first lines of each stack), for failure messages.</summary>
    public static readonly List<string> Errors = new List<string>();

    static void Collect(string message, string stack, LogType type)
    {
        if (type == LogType.Exception) lock (Errors) Errors.Add(message + " " + string.Join(" < ", (stack ?? "").Split('\n').Take(3)));
    }

    public static string LastErrors() { lock (Errors) return string.Join(" | ", Errors.Skip(Math.Max(0, Errors.Count - 3))); }

    /// <summary>
    /// Signs in as a home owner (a paid member when member is set), starts a new design
    /// (DesignSteps.NewDesign) and opens the one-room plan of FurnishSteps (with the products given) in it; returns the
    /// customer ID.
    /// </summary>
    public static int OpenPlan(ProgramHarness program, bool member = false, params RoomProductDto[] products)
    {
        DesignSteps.NewDesign(program, member);
        FurnishSteps.Load(program, FurnishSteps.Plan(products));
        return ZFTools.GetCustomerID();
    }

    /// <summary>The design scene's top bar (TopOpratePanel).</summary>
    public static TopOpratePanel Top => UIBaseManger.GetWindow<TopOpratePanel>();

    /// <summary>Records the paths the server answered (one line per request), while the returned list lives.</summary>
    public static List<string> Requests(ProgramHarness program)
    {
        var list = new List<string>();
        lastRequests = list;
        program.Server.ConsoleLine += line => { lock (list) list.Add(line); };
        return list;
    }

    public static bool Posted(List<string> requests, string endpoint)
    {
        return Count(requests, endpoint) > 0;
    }

    static int Count(List<string> requests, string endpoint)
    {
        lock (requests) return requests.Count(l => l.Contains("/" + endpoint + " "));
    }

    /// <summary>The design as the server stored it (null until saved).</summary>
    public static SavedDesign Stored(ProgramHarness program, string guid)
    {
        return program.Server.Store.Get<SavedDesign>("designs", guid);
    }

    /// <summary>
    /// The top bar's save button as a person uses it: clicks it and, when the save dialog
    /// (SaveWithEditPanel: name, main picture) comes up, its save button.
    /// </summary>
    public static void ClickSave(ProgramHarness program, List<string> requests)
    {
        UIPointer.Click(Top.planeSaveBtn.gameObject.activeInHierarchy ? Top.planeSaveBtn : Top.worldSaveBtn);
        program.RunUntil(() => Posted(requests, "SaveHouseLayoutSolution") || ProgramHarness.Shown<SaveWithEditPanel>(), 600);
        if (!Posted(requests, "SaveHouseLayoutSolution") && ProgramHarness.Shown<SaveWithEditPanel>())
            UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
    }

    /// <summary>The design the server stored (its uploaded JSON).</summary>
    public static Newtonsoft.Json.Linq.JObject StoredJson(ProgramHarness program, SavedDesign stored)
    {
        int at = stored.JsonUrl.IndexOf("/files/", StringComparison.Ordinal);
        return Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(program.Server.Store.FilePath(string.Join("/", stored.JsonUrl.Substring(at + 7).Split('/').Select(Uri.UnescapeDataString))), System.Text.Encoding.UTF8));
    }

    /// <summary>ClickSave, then waits until the server has stored the design; returns it.</summary>
    public static SavedDesign Save(ProgramHarness program, List<string> requests)
    {
        ClickSave(program, requests);
        SavedDesign stored = null;
        Xunit.Assert.True(program.RunUntil(() => (stored = Stored(program, FurnishSteps.PlanGUID)) != null, 600), "not saved; " + LastErrors());
        program.Frames(30);
        return stored;
    }

    /// <summary>The top bar's screenshot button, until the design's pictures hold the screenshot; returns it.</summary>
    public static D3ProductScreenshotRelationshipDto Screenshot(ProgramHarness program)
    {
        UIPointer.Click(Top.captureBtn);
        D3ProductScreenshotRelationshipDto shot = null;
        Xunit.Assert.True(program.RunUntil(() => (shot = ShareMethods.currentProgramData.solutionTextures.FirstOrDefault(t => t.Type == 0)) != null, 120),
            "no screenshot in the design's pictures; " + LastErrors());
        return shot;
    }

    /// <summary>The text of the program's tip bar (AlertGlobalTipPanel), "" when none was shown.</summary>
    public static string Tip()
    {
        var tip = AlertGlobalTipPanel.Instance;
        return tip != null && tip.text != null ? tip.text.text ?? "" : "";
    }

    /// <summary>Steps frames until the tip bar shows a text containing part.</summary>
    public static bool WaitTip(ProgramHarness program, string part, int frames = 600)
    {
        return program.RunUntil(() => Tip().Contains(part), frames);
    }

    /// <summary>
    /// Opens the bird's-eye cloud render (TopOpratePanel.renderBtn) and waits until the render panel
    /// has the server's price list (resolution choices) and the coin balance; returns the panel.
    /// </summary>
    public static RenderImagePanel OpenBirdViewRender(ProgramHarness program)
    {
        int balances = Count(lastRequests, "GetCustomerRenderCoinBalance");     // this opening's balance comes after these
        program.Frames(1);      // a person's click comes a frame after the last (a closing's leftovers are gone by then)
        UIPointer.Click(Top.renderBtn);
        Xunit.Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderImagePanel>(), 120), "the render panel did not open");
        var panel = ProgramHarness.Find<RenderImagePanel>();
        Xunit.Assert.True(program.RunUntil(() => panel.ResolutionPrefabNodeList != null && panel.ResolutionPrefabNodeList.Count > 0
            && Count(lastRequests, "GetCustomerRenderCoinBalance") > balances, 600), "the render panel got no price list; " + LastErrors());
        program.Frames(5);
        return panel;
    }

    /// <summary>The list of the last Requests call (OpenBirdViewRender waits on it for the coin balance).</summary>
    static List<string> lastRequests = new List<string>();

    /// <summary>Chooses the first shown resolution of the given image type (1 preview, 2 HD, 4 4K) on the render panel (each ratio shows its own).</summary>
    public static ResolutionPrefabNode ChooseResolution(RenderImagePanel panel, int imageType)
    {
        var node = panel.ResolutionPrefabNodeList.First(n => n.ImageType == imageType && n.gameObject.activeInHierarchy);
        UIPointer.Click(node.Toggle);
        return node;
    }

    /// <summary>
    /// On the open render panel: the first resolution of the image type chosen and the render begun;
    /// waits until the server has its task and the program has polled it to its end (its picture in
    /// the design's list at 100 %), then closes the panel. Returns the task.
    /// </summary>
    public static RenderTask RenderToEnd(ProgramHarness program, RenderImagePanel panel, int imageType)
    {
        int customer = ZFTools.GetCustomerID();
        int before = RenderTasks(program, customer).Count;
        ChooseResolution(panel, imageType);
        UIPointer.Click(panel.BeginRenderBtn);
        Xunit.Assert.True(program.RunUntil(() => RenderTasks(program, customer).Count > before, 600), "no render task; tip: " + Tip() + "; " + LastErrors());
        var task = RenderTasks(program, customer).OrderBy(t => t.ID).Last();
        var controller = RenderImageAndVideoController.renderImageAndVideoController;
        Xunit.Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.CloudRenderID == task.ID && t.CloudRenderProgress == 100)
            && !controller.renderTaskIDs.Contains(task.ID), 3000), "the render did not finish; " + LastErrors());
        UIPointer.Click(panel.CancelBtn);
        program.Frames(30);
        return task;
    }

    /// <summary>
    /// The picture library (the top bar's picture button, in 3D worldPhotoBtn), its first render
    /// listed with its picture clicked; returns the shown picture panel.
    /// </summary>
    public static ClickPhotoPanel OpenRenderPicture(ProgramHarness program)
    {
        return OpenLibraryPicture(program, l => null, l => l.renderImageContent);
    }

    /// <summary>
    /// The picture library, its tab (none: the renders' tab it opens on) and the first picture listed
    /// in that tab's content clicked once its picture has come; returns the shown picture panel.
    /// </summary>
    public static ClickPhotoPanel OpenLibraryPicture(ProgramHarness program, Func<PictureLibraryPanel, Button> tab, Func<PictureLibraryPanel, Transform> content)
    {
        if (!ProgramHarness.Shown<PictureLibraryPanel>())
            Person.Click((Top.worldPhotoBtn.gameObject.activeInHierarchy ? Top.worldPhotoBtn : Top.libraryBtn).gameObject);
        var library = ProgramHarness.Find<PictureLibraryPanel>();
        Xunit.Assert.True(program.RunUntil(() => library.gameObject.activeInHierarchy, 120), "picture library not shown");
        if (tab(library) != null) Person.Click(tab(library).gameObject);
        PictureLibraryNode node = null;
        Xunit.Assert.True(program.RunUntil(() => (node = content(library).GetComponentsInChildren<PictureLibraryNode>().FirstOrDefault(n => n.ImageShow.sprite != null)) != null, 300),
            "the picture is not listed; " + LastErrors());
        Person.Click(node.ImageShow.gameObject);   // where its picture shows
        var photo = ProgramHarness.Find<ClickPhotoPanel>();
        Xunit.Assert.True(program.RunUntil(() => photo.gameObject.activeInHierarchy, 120), "the picture did not open; " + LastErrors());
        return photo;
    }

    /// <summary>The customer's render tasks as the server recorded them.</summary>
    public static List<RenderTask> RenderTasks(ProgramHarness program, int customerId)
    {
        return program.Server.Store.All<RenderTask>("rendertasks").Where(t => t.CustomerID == customerId).ToList();
    }

    /// <summary>The customer's render-coin balance on the server.</summary>
    public static double Coins(ProgramHarness program, int customerId)
    {
        var a = program.Server.Store.Get<RenderAccount>("renderaccounts", customerId.ToString());
        return a == null ? 0 : a.Balance;
    }

    /// <summary>Opens the bottom-right menu (RightBottomPanel.menuTog) and returns its 2D menu (RightBottomBase).</summary>
    public static RightBottomBase OpenBottomMenu(ProgramHarness program)
    {
        var panel = UIBaseManger.GetWindow<RightBottomPanel>();
        if (!panel.menuTog.isOn) UIPointer.Click(panel.menuTog);
        program.Frames(5);
        return panel.menu2dPanel.GetComponent<RightBottomBase>();
    }
}

/// <summary>Base of the SaveRender test classes: after each test the program's statics are left as a fresh process has them (for the tests that run next).</summary>
public abstract class SaveRenderTest : IDisposable
{
    public void Dispose() { SaveRenderSteps.FreshStatics(); }
}
