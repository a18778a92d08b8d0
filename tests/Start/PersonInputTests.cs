using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The start's person input: the mouse at screen points found by looking, keys, chords and
/// held keys, alike choices and dropdown items through the start's commands, the network cable, and
/// the start's own player process.
/// </summary>
public class PersonInputTests : SaveRenderTest
{
    static TopOpratePanel Top { get { return UIBaseManger.GetWindow<TopOpratePanel>(); } }

    /// <summary>The sign-in's slider puzzle as a person solves it: presses the piece where it shows and moves right until it shows over the gap.</summary>
    [Fact]
    public void SliderPuzzleIsSolvedByLookingWhereItsGapIs()
    {
        using (var program = new ProgramHarness().Boot())
        {
            var panel = AccountSteps.ShowSignIn(program);
            string code = null;
            program.Server.ConsoleLine += line => { var m = Regex.Match(line, "verification code for " + AccountSteps.Phone + ": (\\d+)"); if (m.Success) code = m.Groups[1].Value; };
            UIPointer.Type(panel.PhoneNumberField, AccountSteps.Phone);
            UIPointer.Click(panel.TestBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GetPermissionPanel>(), 60));
            var ctl = ProgramHarness.Find<GetPermissionPanel>().ctr;
            Assert.False(ctl.FailTipTrans.gameObject.activeInHierarchy || ctl.SucessTipTrans.gameObject.activeInHierarchy || ctl.SuceessPanelTrans.gameObject.activeInHierarchy, "a tip shows before any drag");
            var at = Person.ScreenPoint(ctl.MaskSquareTrans.gameObject);
            ProgramStart.Person.Press(at);
            float gap = Person.ScreenPoint(ctl.PhotoSquare.gameObject).x;
            while (Person.ScreenPoint(ctl.MaskSquareTrans.gameObject).x < gap - 1 && at.x < Screen.width)
            {
                at.x += 0.25f;
                ProgramStart.Person.Move(at);
            }
            ProgramStart.Person.Release();
            Assert.True(program.RunUntil(() => code != null, 600), "the puzzle was not accepted");
        }
    }

    /// <summary>The wall tool: a click on the plan where no UI is reaches WallCenterLineDrawScript (its point step parks the point marker).</summary>
    [Fact]
    public void WallToolTapOnThePlanReachesTheWallLineScript()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            UIPointer.Click(Top.drawWallBtn);
            Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);
            var plan = new Vector2(Screen.width * 0.75f, Screen.height * 0.7f);
            Assert.Null(UIMouse.ObjectAt(plan));
            Assert.NotEqual(new Vector3(10000, 10000, 10000), GlobalObject.pointChooseState.transform.localPosition);
            Person.Click(plan);
            program.Frames(2);
            Assert.Equal(new Vector3(10000, 10000, 10000), GlobalObject.pointChooseState.transform.localPosition);
        }
    }

    /// <summary>Keys in 3D: W held brings the orbit camera nearer its target.</summary>
    [Fact]
    public void HoldingWMovesThe3DCameraNearer()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            UIPointer.Click(Top.planAndWorldBtn);
            program.Frames(60);
            var orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
            float before = Vector3.Distance(orbit.transform.position, orbit.target.position);
            Person.Hold(KeyCode.W, 30);
            program.Frames(60);
            Assert.True(Vector3.Distance(orbit.transform.position, orbit.target.position) < before - 1f, "the 3D camera did not move");
        }
    }

    /// <summary>Undo by keys: Ctrl+Z takes back a wall thickness change made in the wall panel (the wall clicked, its thickness slider dragged where they show).</summary>
    [Fact]
    public void CtrlZTakesBackAWallThicknessChange()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.NewDesign(program);
            DesignSteps.LoadPlan(program, FurnishSteps.Plan());
            var guid = ShareMethods.currentProgramData.WallList[0].gUID;
            double before = ShareMethods.GetWallDataByGUID(guid).thickness;
            var panel = DesignSteps.ClickWall(program, ShareMethods.GetWallDataByGUID(guid));
            var handle = Person.ScreenPoint(panel.thicknessSlider.transform.Find("Handle Slide Area/Handle").gameObject);
            Person.Drag(handle, handle - new Vector2(80, 0));   // the thickness slider's handle, dragged where it shows
            Person.Click(panel.closeBtn.gameObject);
            Assert.NotEqual(before, ShareMethods.GetWallDataByGUID(guid).thickness);
            Person.Chord(KeyCode.LeftControl, KeyCode.Z);
            program.Frames(2);
            Assert.Equal(before, ShareMethods.GetWallDataByGUID(guid).thickness, 3);
        }
    }

    /// <summary>A door in 3D: a double click where the door shows in the 3D view reaches CHouse3D's double tap, which opens the door's panel.</summary>
    [Fact]
    public void DoubleClickOnADoorIn3DOpensItsPanel()
    {
        using (var program = House3DSteps.Open3D())
        {
            var door3D = ShareMethods.GetWinAndDoor3DGObj(House3DSteps.DoorGUID, null);
            Vector2 at = GlobalObject.camera3D.WorldToScreenPoint(door3D.transform.position + new Vector3(0, 1f, 0));
            Assert.Null(UIMouse.ObjectAt(at));
            Person.Click(at, 0, 2);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>(), 30), "the door's panel did not open");
        }
    }

    /// <summary>The render's resolution choices look alike: the start's "click name#2" picks the second.</summary>
    [Fact]
    public void SecondOfTheAlikeResolutionChoicesIsClickedByItsPlace()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            var shown = panel.ResolutionTrans.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ToList();
            ProgramStart.Program.Run("click " + shown[1].name + "#2");
            Assert.True(shown[1].GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.False(shown[0].GetComponent<UnityEngine.UI.Toggle>().isOn);
        }
    }

    /// <summary>A client's category through the start's "choose": the dropdown's second item.</summary>
    [Fact]
    public void DropdownsSecondItemIsChosenThroughTheStart()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            UIPointer.Click(HomeSteps.Home().createBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CreateCustomPanel>(), 100));
            var list = ProgramHarness.Find<CreateCustomPanel>().CustomerTypeList;
            ProgramStart.Program.Run("choose CustomerTypeList 1");
            Assert.Equal(1, list.value);
        }
    }

    /// <summary>The network banner through the start: "cable pull" shows the no-network banner, the Windows call reports no connection and a request fails (the version check); "cable plug" hides it.</summary>
    [Fact]
    public void PulledCableShowsTheNetworkBanner()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            var banner = IntenetTipPanel.Instance;
            try
            {
                ProgramStart.Program.Run("cable pull");
                Assert.True(program.RunUntil(() => banner.BG.activeSelf, 30), "no 'no network' banner");
                Assert.Equal(1, IntenetTipPanel.GetNetConnectedState(""));
                UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().versionBtn);
                Assert.True(SaveRenderSteps.WaitTip(program, "获取版本信息失败", 120), "the version check reached the service unplugged: " + SaveRenderSteps.Tip());
            }
            finally { ProgramStart.Program.Run("cable plug"); }
            Assert.True(program.RunUntil(() => !banner.BG.activeSelf, 30), "the banner stays with the cable plugged in");
        }
    }

    /// <summary>
    /// The start's player (README's start command) hosts the start: the program's process has the player as its main
    /// module, and text a person types in it is read as UTF-8 (Chinese names, estates, room types).
    /// </summary>
    [Fact]
    public void ThePlayerIsTheProgramsMainModuleAndReadsTypedChinese()
    {
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
        string player = Path.Combine(root, "start", "bin", "Debug", "net48", "Player", "Program");
        Assert.True(File.Exists(player), "no player at " + player);
        var info = new ProcessStartInfo(player) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 };
        string data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        info.EnvironmentVariables["STANDIN_DATA"] = data;
        try
        {
            using (var p = Process.Start(info))
            {
                var input = System.Text.Encoding.UTF8.GetBytes("frames 60\ntype LicensField 王先生\nquit\n");
                p.StandardInput.BaseStream.Write(input, 0, input.Length);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                Assert.Contains("[start] running in " + player, output);
                Assert.Contains("LicensField: \"王先生\"", output);
            }
        }
        finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
    }

    /// <summary>
    /// The scenes' parts each show at a place of their own: a mouse click where the home's "about"
    /// button shows opens its panel, one where the top bar's 2D lock shows locks the plan, and one where the
    /// catalogue's "Furniture" entry (made while running) shows opens its menu.
    /// </summary>
    [Fact]
    public void ClicksWhereTheHomeAndTopBarButtonsShowReachThem()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, false, CustomerIdentity.YeZhu);
            Person.Click(ProgramHarness.Find<PersonHomePanel>().abortBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<AbortUsPanel>(), 60), "the about panel did not open");
            DesignSteps.FreeDraw(program, DesignSteps.StartDesign(program));
            Person.Click(Top.planeLockBtn.gameObject);
            Assert.True(Top.PlaneLockState, "the plan was not locked");
            var menu = UIBaseManger.GetWindow<LeftMenuManger>();
            Person.Click(DesignSteps.MenuItem(menu, 0, "Furniture"));
            Assert.True(program.RunUntil(() => DesignSteps.MenuTitles(menu, 1).Contains("Living room"), 60), "the furniture menu did not open");
        }
    }

    /// <summary>The top bar's 3D tools lie in its 3D group, hidden in 2D (the render button threw there) and shown in 3D.</summary>
    [Fact]
    public void TheTopBarsRenderButtonShowsOnlyIn3D()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            Assert.False(Top.worldRenderBtn.gameObject.activeInHierarchy, "the 3D render button shows in 2D");
            Assert.True(Top.planeLockBtn.gameObject.activeInHierarchy);
            UIPointer.Click(Top.planAndWorldBtn);
            Assert.True(program.RunUntil(() => Top.worldRenderBtn.gameObject.activeInHierarchy, 120), "the 3D render button does not show in 3D");
            Assert.False(Top.planeLockBtn.gameObject.activeInHierarchy);
        }
    }

    /// <summary>The yes/no question (made from its Resources prefab while running) shows its buttons at places of their own: a mouse click where log out's "sure" shows signs out.</summary>
    [Fact]
    public void AClickWhereTheQuestionsSureButtonShowsAnswersIt()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            Person.Click(ProgramHarness.Find<PersonHomePanel>().quitBtn.gameObject);
            Assert.True(program.RunUntil(() => AccountSteps.PopupShown<GlobalAlterPanel>(), 300), "no question shown");
            Person.Click(GlobalAlterPanel.Instance.sureBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 600), "not signed out");
        }
    }

    /// <summary>The design's start choices (made from their template while running) each show at a place of their own: a click where free drawing shows starts it.</summary>
    [Fact]
    public void ClickWhereTheStartChoicesFreeDrawingShowsStartsIt()
    {
        using (var program = new ProgramHarness().Boot())
        {
            var way = DesignSteps.NewDesign(program);
            Person.Click(way.freeBtn.gameObject);
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData != null && !ProgramHarness.Shown<DrawWayPanel>(), 2000), "free drawing did not start");
        }
    }

    /// <summary>
    /// The number keypad is hidden until it is opened: a click where the wall panel's 100 mm thickness shows (under
    /// the keypad's place) reaches it; the length keypad, opened by a click on the wall's length label, enters the digit
    /// clicked where its button shows (within the window).
    /// </summary>
    [Fact]
    public void ClicksWhereTheWallPanelAndTheKeypadsDigitShowReachThem()
    {
        SaveRenderSteps.FreshStatics();
        using (var program = new ProgramHarness().Boot())
        {
            PlanSteps.OpenFromHome(program, PlanSteps.SmallPlan());
            PlanSteps.Click(program, 1500, 0);
            Person.Click(ProgramHarness.Find<Click2dWallpanel>().thickness100Btn.gameObject);
            Assert.Equal(5, ShareMethods.GetWallDataByGUID("wall-0").thickness, 3);   // 100 mm: the data keeps mm / 20
            Person.Click(ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID("wall-0")).GetComponentInChildren<UILabel>().gameObject);
            var pad = InputNumberPanel.Instance;
            Assert.True(program.RunUntil(() => pad.gameObject.activeInHierarchy, 60), "no keypad");
            var five = Person.ScreenPoint(pad.fiveBtn.gameObject);
            Assert.InRange(five.x, 0, Screen.width - 1);
            Person.Click(five);
            program.Frames(5);
            Assert.Equal("5", pad.Temp);
        }
    }
}
