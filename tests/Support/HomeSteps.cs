using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Steps of the home screen's tests (B): saving designs on the server stand-in as set-up (its own
/// HTTP API, as the design scene's save sends them), answering the program's confirm dialog.
/// </summary>
public static class HomeSteps
{
    /// <summary>
    /// Test set-up: saves a design of the customer on the server through SaveHouseLayoutSolution (a
    /// multipart post: the design JSON as file part GUID, the "dto" part), as the design scene's save
    /// sends it. Returns its GUID. authority &gt; 0 with intentStatus 2 publishes it to the solution store
    /// (the server lets only model testers do that). The design JSON carries the ID the server gave.
    /// </summary>
    public static string SaveDesign(ProgramHarness program, int customerId, string name, int rangeType = 1,
        int providerVersion = 1, int authority = 0, int intentStatus = 1, string clientGuid = null, JObject client = null)
    {
        string guid = Guid.NewGuid().ToString();
        var dto = new JObject
        {
            ["GUID"] = guid, ["JsonFileKey"] = guid, ["Name"] = name, ["CutomerID"] = customerId,
            ["Authority"] = authority, ["IntentStatus"] = intentStatus, ["SolutionRangeType"] = rangeType,
            ["ProviderVersion"] = providerVersion, ["SolutionUserGUID"] = clientGuid, ["SolutionUser"] = client,
        };
        var first = PostDesign(program, dto, null, null);
        int id = first["Result"].Value<int>("SolutionID");
        var json = new JObject { ["id"] = id, ["gUID"] = guid, ["name"] = name, ["ProviderVersion"] = providerVersion };
        PostDesign(program, dto, guid, json.ToString());
        return guid;
    }

    /// <summary>Test set-up: saves a client (customer record) of the customer through SaveCustomerClient; returns the stored client.</summary>
    public static JObject SaveClient(ProgramHarness program, int customerId, string name, string category = "意向客户")
    {
        string guid = Guid.NewGuid().ToString();
        var reply = Post(program, "SaveCustomerClient", new JObject
        {
            ["CustomerID"] = customerId,
            ["ClientData"] = new JObject { ["GUID"] = guid, ["Name"] = name, ["Category"] = category, ["PhoneNumber"] = "13900000000" },
        });
        Assert.True(reply.Value<bool>("IsOperationSuccess"), "set-up: client not saved: " + reply);
        return program.Server.ClientByGuid(customerId, guid);
    }

    /// <summary>A JSON post to the server stand-in's AngellService (test set-up).</summary>
    public static JObject Post(ProgramHarness program, string endpoint, JObject body)
    {
        using (var web = new WebClient())
        {
            web.Headers[HttpRequestHeader.ContentType] = "application/json";
            web.Encoding = Encoding.UTF8;
            return JObject.Parse(web.UploadString(program.Server.BaseUrl + "/api/AngellService/" + endpoint, body.ToString()));
        }
    }

    static JObject PostDesign(ProgramHarness program, JObject dto, string fileKey, string fileText)
    {
        string boundary = "----home" + Guid.NewGuid().ToString("N");
        var body = new StringBuilder();
        if (fileKey != null)
        {
            body.Append("--").Append(boundary).Append("\r\n")
                .Append("Content-Disposition: form-data; name=\"").Append(fileKey).Append("\"; filename=\"").Append(fileKey).Append(".txt\"\r\n")
                .Append("Content-Type: text/plain\r\n\r\n").Append(fileText).Append("\r\n");
        }
        body.Append("--").Append(boundary).Append("\r\n")
            .Append("Content-Disposition: form-data; name=\"dto\"\r\n")
            .Append("Content-Type: application/json\r\n\r\n").Append(dto.ToString()).Append("\r\n")
            .Append("--").Append(boundary).Append("--\r\n");
        using (var web = new WebClient())
        {
            web.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
            var reply = JObject.Parse(Encoding.UTF8.GetString(web.UploadData(program.Server.BaseUrl + "/api/AngellService/SaveHouseLayoutSolution", Encoding.UTF8.GetBytes(body.ToString()))));
            Assert.True(reply.Value<bool>("IsOperationSuccess"), "set-up: design not saved: " + reply);
            return reply;
        }
    }

    /// <summary>The program's confirm dialog (GlobalAlterPanel), once shown.</summary>
    public static GlobalAlterPanel Dialog(ProgramHarness program)
    {
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 300), "no confirm dialog shown");
        return ProgramHarness.Find<GlobalAlterPanel>();
    }

    /// <summary>Clicks the home panel's designs button; returns the own-designs list it shows.</summary>
    public static PersonSoluionPanel OpenDesignsPage(ProgramHarness program)
    {
        var home = Home();
        UIPointer.Click(home.solutionBtn);
        Assert.True(program.RunUntil(() => home.personSolutionGameObject.activeInHierarchy, 100), "designs page not shown");
        return home.personSolutionGameObject.GetComponent<PersonSoluionPanel>();
    }

    /// <summary>The design buttons a list shows (active), in order.</summary>
    public static SolutionButtonNode[] DesignButtons(Component list)
    {
        var parent = list is PersonSoluionPanel p ? p.solutionParent : list.transform;
        return parent.GetComponentsInChildren<SolutionButtonNode>().Where(n => n.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>The names of the designs a list shows, in order.</summary>
    public static string[] ListedDesigns(Component list) { return DesignButtons(list).Select(n => n.nameText.text).ToArray(); }

    /// <summary>The client names the home panel's client list shows, in order.</summary>
    public static string[] ListedClients(PersonHomePanel home)
    {
        return Enumerable.Range(0, home.viewParent.childCount).Select(i => home.viewParent.GetChild(i))
            .Where(t => t.gameObject.activeSelf).Select(t => t.Find("CustomerName").GetComponent<Text>().text).ToArray();
    }

    /// <summary>The design names the solution store (or the audit list) shows, in order.</summary>
    public static string[] StoreDesigns(Component panel)
    {
        var parent = panel is SolutionStorePanel s ? s.SolutionsParent : ((HouseAuditPanel)panel).SolutionsParent;
        return parent.GetComponentsInChildren<SolutionStoreItemNode>().Select(n => n.name.text).ToArray();
    }

    /// <summary>Clicks the home panel's catalogue tab; returns the catalogue once its first page is listed.</summary>
    public static ShowSingleProduct OpenCatalogue(ProgramHarness program)
    {
        UIPointer.Click(Home().singleItemBtn);
        var catalogue = ProgramHarness.Find<ShowSingleProduct>();
        Assert.True(program.RunUntil(() => catalogue.gameObject.activeInHierarchy && ListedProducts(catalogue).Length > 0, 300), "catalogue not listed");
        return catalogue;
    }

    /// <summary>
    /// A member signed in who has a saved client of that name, the catalogue opened and the client
    /// chosen in its client picker; returns the catalogue, client: the client's GUID.
    /// </summary>
    public static ShowSingleProduct OpenCatalogueForClient(ProgramHarness program, string name, out string client)
    {
        int id = AccountSteps.Register(program, AccountSteps.Phone);
        client = SaveClient(program, id, name).Value<string>("GUID");
        AccountSteps.SignIn(program, member: true);
        var catalogue = OpenCatalogue(program);
        UIPointer.Click(catalogue.selectCustomBtn);
        var picker = ProgramHarness.Find<SingleSelectCustomerPanel>();
        Assert.True(program.RunUntil(() => picker.gameObject.activeInHierarchy && picker.viewParent.childCount > 0 && picker.viewParent.GetChild(0).gameObject.activeSelf, 300), "client picker not listed");
        UIPointer.Click(picker.viewParent.GetChild(0).gameObject);
        return catalogue;
    }

    /// <summary>The product items the catalogue shows (active), in order.</summary>
    public static GameObject[] ProductItems(ShowSingleProduct catalogue)
    {
        var parent = catalogue.productSummariesParent;
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject).Where(g => g.activeSelf).ToArray();
    }

    /// <summary>The product titles the catalogue shows, in order.</summary>
    public static string[] ListedProducts(ShowSingleProduct catalogue)
    {
        return ProductItems(catalogue).Select(g => g.transform.Find("idText").GetComponent<Text>().text).ToArray();
    }

    /// <summary>The home panel of a signed-in program.</summary>
    public static PersonHomePanel Home() { return ProgramHarness.Find<PersonHomePanel>(); }

    /// <summary>Whether the active scene is the design scene, set up (its scene controller awake).</summary>
    public static bool InDesignScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Scene_HouseLayout" && CSencesController.Instance != null;
    }

    /// <summary>Collects the program's logged exceptions and errors (for a failing test's message).</summary>
    public sealed class LogWatch : IDisposable
    {
        public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
        public LogWatch() { Application.logMessageReceived += OnLog; }
        void OnLog(string m, string st, LogType ty)
        {
            if ((ty == LogType.Exception || ty == LogType.Error) && !m.Contains("FindWindow") && !m.StartsWith("HandleLog"))
                lock (Lines) Lines.Add(ty + ": " + m + "\n" + st);
        }
        public override string ToString() { lock (Lines) return string.Join("\n", Lines); }
        public void Dispose() { Application.logMessageReceived -= OnLog; }
    }
}
