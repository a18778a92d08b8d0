/*
 * Drives the home screen through simulated clicks and typing to check the designer's client
 * records: creating one with or without a picked category, opening one's details, and editing its
 * category and name. Each test boots a fresh program, registers or signs in an account, and then
 * polls with RunUntil until a server-store or UI condition holds, failing with the given message
 * if it never does. Clients and designs are seeded on the server by the step helpers before
 * sign-in, so the list the home panel loads already holds them. OpenOnlyClient is shared by the
 * detail tests and requires exactly one listed client.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The designer's clients (customer records) and a client's details.</summary>
public class HomeCustomerTests
{
    /// <summary>"new client" → CreateCustomPanel → confirm: the client is stored on the server with its category and listed on the home panel.</summary>
    [Fact]
    public void CreatingAClientStoresItAndListsIt()
    {
        // The harness is booted for this test alone and disposed when the using block ends.
        using (var program = new ProgramHarness().Boot())
        {
            // The returned account id is compared later with the stored client's CustomerID, which
            // ties the new client to the signed-in designer.
            int id = AccountSteps.SignIn(program);
            var home = HomeSteps.Home();
            Person.Click(home.createBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CreateCustomPanel>(), 100), "new-client panel not shown");
            var create = ProgramHarness.Find<CreateCustomPanel>();
            UIPointer.Type(create.NameInput, "王先生");
            UIPointer.Type(create.PhoneInput, "13912345678");
            // The dropdown is opened first so that its items exist. Each item is found by Unity's
            // Dropdown naming of its clones, "Item <index>: <caption>", so Item 2 is the third
            // category.
            Person.Click(create.CustomerTypeList.gameObject);
            var option = create.CustomerTypeList.transform.Find("Dropdown List/Viewport/Content/Item 2: 重点客户").gameObject;
            // Unity screen y grows upward from the bottom edge, so a y at or below zero means the
            // opened list reaches past the window's bottom, where a click could not land.
            Assert.True(Person.ScreenPoint(option).y > 0, "the category list runs off the window");
            Person.Click(option);
            // One frame lets the dropdown handle the pick before confirm is clicked.
            program.Frames(1);
            Person.Click(create.ConfirmBtn.gameObject);
            // The record reaches the server only after later frames, so the store is polled with a
            // bound instead of being checked at once.
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("clients").Count == 1, 300), "client not stored");
            var client = program.Server.Store.All<JObject>("clients")[0];
            Assert.Equal(id, client.Value<int>("CustomerID"));
            Assert.Equal("王先生", client.Value<string>("Name"));
            Assert.Equal("13912345678", client.Value<string>("PhoneNumber"));
            Assert.Equal("重点客户", client.Value<string>("Category"));
            // Comparing with a one-element array also checks that no other client is listed.
            Assert.True(program.RunUntil(() => HomeSteps.ListedClients(home).SequenceEqual(new[] { "王先生" }), 300), "client not listed");
        }
    }

    /// <summary>A client saved without a pick of its category is stored with the one its box shows (the first).</summary>
    [Fact]
    public void AClientSavedWithoutAPickHasTheShownCategory()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            Person.Click(HomeSteps.Home().createBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CreateCustomPanel>(), 100), "new-client panel not shown");
            var create = ProgramHarness.Find<CreateCustomPanel>();
            UIPointer.Type(create.NameInput, "王先生");
            // Confirm is clicked without ever opening the category dropdown, so the stored
            // Category can only come from the value the box shows by default.
            Person.Click(create.ConfirmBtn.gameObject);
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("clients").Count == 1, 300), "client not stored");
            Assert.Equal("潜在客户", program.Server.Store.All<JObject>("clients")[0].Value<string>("Category"));
        }
    }

    /// <summary>A listed client → CustomDetailsPanel: the client's record and the designs made for them.</summary>
    [Fact]
    public void ClientDetailsShowTheClientsDesigns()
    {
        using (var program = new ProgramHarness().Boot())
        {
            // Registering without signing in lets the client and designs be seeded under this
            // account id before the program signs in and loads them.
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            var client = HomeSteps.SaveClient(program, id, "李女士");
            // One design is linked to the client by its GUID and one is not, so the details list
            // passes only if it filters by client instead of showing every design.
            HomeSteps.SaveDesign(program, id, "李女士的客厅", clientGuid: client.Value<string>("GUID"));
            HomeSteps.SaveDesign(program, id, "别人的方案");
            AccountSteps.SignIn(program, member: true);
            var details = OpenOnlyClient(program);
            Assert.Equal("李女士", details.customerName.text);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(details).Length == 1, 300), "client's designs not listed");
            Assert.Equal("李女士的客厅", HomeSteps.ListedDesigns(details)[0]);
            // its category changed in edit mode, chosen where the list shows, is saved
            program.Frames(30);
            // The same editor button enters edit mode and, when clicked again, leaves it. The
            // second click is the one that must send the changed category to the server.
            Person.Click(details.editorBtn.gameObject);
            Person.Click(details.customTypeDropDown.gameObject);
            // Item 3 is the fourth caption in the dropdown's list.
            Person.Click(details.customTypeDropDown.transform.Find("Dropdown List/Viewport/Content/Item 3: 签单客户").gameObject);
            program.Frames(1);
            Person.Click(details.editorBtn.gameObject);
            // ClientByGuid reads the record back by account id and GUID, so the check sees what
            // the server saved rather than the panel's own state.
            Assert.True(program.RunUntil(() => program.Server.ClientByGuid(id, client.Value<string>("GUID")).Value<string>("Category") == "签单客户", 300), "client's category not saved");
        }
    }

    /// <summary>A client's name changed in edit mode is saved, and the selected client kept on this machine takes it too.</summary>
    [Fact]
    public void EditedClientNameIsKeptForTheSelectedClient()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            var client = HomeSteps.SaveClient(program, id, "李女士");
            AccountSteps.SignIn(program, member: true);
            var details = OpenOnlyClient(program);
            program.Frames(30);
            Person.Click(details.editorBtn.gameObject);
            // The field already holds 李女士, and the check expects exactly 李太太, so the old text must
            // be replaced rather than appended to.
            DesignSteps.Retype(details.customnameInput, "李太太");
            Person.Click(details.editorBtn.gameObject);
            Assert.True(program.RunUntil(() => program.Server.ClientByGuid(id, client.Value<string>("GUID")).Value<string>("Name") == "李太太", 300), "client's name not saved");
            // The header text is checked separately from the server record and is polled on its
            // own shorter bound.
            Assert.True(program.RunUntil(() => details.customerName.text == "李太太", 60), "client's name not shown");
            // This is read right after the header check, without polling, so the locally kept
            // selected client must already hold the new name by then.
            Assert.Equal("李太太", ZFTools.GetCurSelectClientDataJsonStr().Name);
        }
    }

    // the home's one listed client clicked: its details
    static CustomDetailsPanel OpenOnlyClient(ProgramHarness program)
    {
        var home = HomeSteps.Home();
        // Exactly one row is required because the first child of viewParent is clicked as that
        // client.
        Assert.True(program.RunUntil(() => HomeSteps.ListedClients(home).Length == 1, 300), "client not listed");
        // The newly listed row gets one frame before it receives the click.
        program.Frames(1);
        Person.Click(home.viewParent.GetChild(0).gameObject);
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<CustomDetailsPanel>(), 100), "client details not shown");
        return ProgramHarness.Find<CustomDetailsPanel>();
    }
}
