using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using Xunit;

/// <summary>A product-model tester's quality check from the catalogue ("质 检").</summary>
public class ModelTestTests
{
    /// <summary>A tester signs up and opens the catalogue's "质 检" menu with models waiting for their check; returns the tester.</summary>
    static int OpenChecks(ProgramHarness program)
    {
        int tester = AccountSteps.Register(program, AccountSteps.Phone);
        ServiceState.SetModelTester(tester, true);
        FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
        var menu = UIBaseManger.GetWindow<LeftMenuManger>();
        program.Frames(10);
        UIPointer.Click(DesignSteps.MenuItem(menu, 0, "质 检"));
        Assert.True(program.RunUntil(() => DesignSteps.Tiles(menu).Length > 0, 300), "no products to check");
        program.Frames(10);
        return tester;
    }

    // a tester's catalogue has the "质 检" menu, listing the models waiting for their check; the
    // pointer over a tile shows its pass and fail buttons: a pass (confirmed) and a fail with its
    // reason reach the service; a click at a tile's middle opens no fail form
    [Fact]
    public void TesterPassesOneModelAndFailsAnotherWithAReason()
    {
        using (var program = FurnishSteps.Boot())
        {
            int tester = OpenChecks(program);
            var tiles = DesignSteps.Tiles(UIBaseManger.GetWindow<LeftMenuManger>());
            var passed = tiles[0].GetComponent<ShowProductTip>();
            var failed = tiles[1].GetComponent<ShowProductTip>();

            ProgramStart.Person.Move(Person.ScreenPoint(passed.gameObject));     // the pointer over the tile shows its check buttons
            Assert.True(passed.testPassBtn.gameObject.activeInHierarchy);
            Person.Click(passed.testPassBtn.gameObject);
            AccountSteps.Confirm(program);
            System.Func<int, JObject> qc = id => program.Server.Store.Get<JObject>("productqc", id.ToString());
            Assert.True(program.RunUntil(() => qc(tiles[0].ID) != null, 200));
            Assert.Equal(1, qc(tiles[0].ID).Value<int>("Status"));

            Assert.True(program.RunUntil(() => !AccountSteps.PopupShown<GlobalAlterPanel>(), 120), "the confirm dialog stays");
            ProgramStart.Person.Move(Person.ScreenPoint(failed.gameObject));
            Person.Click(failed.gameObject);     // its middle is the tile's, clear of its buttons: no fail form
            Assert.False(AccountSteps.PopupShown<NotPassCommitPanel>(), "a click at the tile's middle opened the fail form");
            Person.Click(failed.testNotPassBtn.gameObject);
            var reason = NotPassCommitPanel.Instance;
            Assert.True(reason.gameObject.activeInHierarchy);
            UIPointer.Type(reason.inputField, "Textures missing");
            UIPointer.Click(reason.sureBtn);
            Assert.True(program.RunUntil(() => qc(tiles[1].ID) != null, 200));
            Assert.Equal(2, qc(tiles[1].ID).Value<int>("Status"));
            Assert.Equal("Textures missing", qc(tiles[1].ID).Value<string>("Note"));
        }
    }

    // the operator takes the tester's right back while the menu is open: the refused pass shows
    // its own tip, not the crash tip
    [Fact]
    public void RefusedPassShowsItsOwnTip()
    {
        using (var program = FurnishSteps.Boot())
        {
            int tester = OpenChecks(program);
            var item = DesignSteps.Tiles(UIBaseManger.GetWindow<LeftMenuManger>())[0];
            var tile = item.GetComponent<ShowProductTip>();
            ServiceState.SetModelTester(tester, false);
            ProgramStart.Person.Move(Person.ScreenPoint(tile.gameObject));
            Person.Click(tile.testPassBtn.gameObject);
            AccountSteps.Confirm(program);
            Assert.True(SaveRenderSteps.WaitTip(program, "质检通过失败,请重新尝试", 300), "tip: " + SaveRenderSteps.Tip());
            Assert.Null(program.Server.Store.Get<JObject>("productqc", item.ID.ToString()));
        }
    }
}
