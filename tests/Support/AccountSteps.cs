using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Account steps shared by the tests: signing in through the program's own sign-in panel as a
/// person does it: phone number, the slider puzzle, the code the server "sends" (printed on its
/// console), the identity chooser on a first sign-in.
/// </summary>
public static class AccountSteps
{
    public const string Phone = "13800001111";

    /// <summary>
    /// Brings a booted program to the signed-in home screen (PersonHomePanel shown) and returns the
    /// customer ID. member: the account's membership is paid (the account is first made by a set-up
    /// sign-in from another device, then the server's test hook ServiceState.SetMembership pays it,
    /// so the program's own login reply carries it). identity: the business identity chosen on the
    /// first sign-in (Home: a residential designer without the owner's exceptions).
    /// </summary>
    public static int SignIn(ProgramHarness program, bool member = false, CustomerIdentity identity = CustomerIdentity.Home, string phone = Phone)
    {
        if (member) SetMember(Register(program, phone));
        var panel = ShowSignIn(program);
        string code = RequestCode(program, panel, phone);
        UIPointer.Type(panel.TestField, code);
        Assert.True(panel.LogInBtn.interactable, "login button stays locked after the code was typed");
        UIPointer.Click(panel.LogInBtn);
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<PersonHomePanel>() || ProgramHarness.Shown<CustomerIdentityPanel>(), 600),
            "the sign-in did not reach the home screen or the identity chooser");
        if (ProgramHarness.Shown<CustomerIdentityPanel>()) ChooseIdentity(program, identity);
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<PersonHomePanel>(), 600), "home screen not shown after sign-in");
        program.Frames(5);
        return ZFTools.GetCustomerID();
    }

    /// <summary>Waits for the sign-in panel (shown when nobody is signed in on this device).</summary>
    public static SignInPanel ShowSignIn(ProgramHarness program)
    {
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 2000), "sign-in panel not shown");
        return ProgramHarness.Find<SignInPanel>();
    }

    /// <summary>
    /// Types the phone number, clicks "get code", solves the slider puzzle and returns the code the
    /// server printed for that number.
    /// </summary>
    public static string RequestCode(ProgramHarness program, SignInPanel panel, string phone)
    {
        string code = null;
        var pattern = new Regex("verification code for " + Regex.Escape(phone) + ": (\\d+)");
        Action<string> listen = line => { var m = pattern.Match(line); if (m.Success) code = m.Groups[1].Value; };
        program.Server.ConsoleLine += listen;
        try
        {
            if (panel.PhoneNumberField.text != phone)
            {
                panel.PhoneNumberField.text = "";
                UIPointer.Type(panel.PhoneNumberField, phone);
            }
            Assert.True(panel.TestBtn.interactable, "get-code button locked for " + phone);
            UIPointer.Click(panel.TestBtn);
            SolvePuzzle(program);
            Assert.True(program.RunUntil(() => code != null, 600), "no verification code printed for " + phone);
            return code;
        }
        finally { program.Server.ConsoleLine -= listen; }
    }

    /// <summary>
    /// The slider puzzle as a person solves it: looks where the gap is in the picture and drags the
    /// slider so that the piece lands on it; waits until the puzzle panel has closed.
    /// </summary>
    public static void SolvePuzzle(ProgramHarness program)
    {
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<GetPermissionPanel>(), 60), "slider puzzle not shown");
        var ctl = ProgramHarness.Find<GetPermissionPanel>().ctr;
        DragSliderTo(ctl, GapValue(ctl));
        Assert.True(program.RunUntil(() => !ProgramHarness.Shown<GetPermissionPanel>(), 600), "slider puzzle not accepted");
    }

    /// <summary>The slider value (0..1) that puts the piece on the gap: the piece travels 330 units over the slider.</summary>
    public static float GapValue(GetPermissionCtl ctl)
    {
        return (ctl.PhotoSquare.localPosition.x + 430f / 2f) / (430f - 100f);
    }

    /// <summary>Drags the puzzle's slider from its left end to the point of the given value.</summary>
    public static void DragSliderTo(GetPermissionCtl ctl, float value)
    {
        var rt = (RectTransform)ctl.DragSlider.transform;
        var corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        var from = new Vector2(corners[0].x, (corners[0].y + corners[2].y) / 2f);
        var to = new Vector2(corners[0].x + (corners[2].x - corners[0].x) * value, from.y);
        UIPointer.Drag(ctl.DragSlider.gameObject, from, to, 10);
    }

    /// <summary>Chooses a business identity on the identity chooser (first sign-in) and confirms it.</summary>
    public static void ChooseIdentity(ProgramHarness program, CustomerIdentity identity)
    {
        var chooser = ProgramHarness.Find<CustomerIdentityPanel>();
        var option = chooser.initGame.Find(g => g.name == ((int)identity).ToString());
        Assert.True(option != null, "identity chooser has no option " + identity);
        UIPointer.Click(option);
        Assert.True(chooser.completeBtn.interactable, "identity chooser: confirm locked after choosing " + identity);
        UIPointer.Click(chooser.completeBtn);
        Assert.True(program.RunUntil(() => !ProgramHarness.Shown<CustomerIdentityPanel>(), 600), "identity chooser did not close");
    }

    /// <summary>
    /// Test set-up (not the program): creates the account for a phone number on the server through
    /// its own code sign-in, from another device, and returns its customer ID.
    /// </summary>
    public static int Register(ProgramHarness program, string phone)
    {
        const string device = "test-setup-device";
        string code = null;
        var pattern = new Regex("verification code for " + Regex.Escape(phone) + ": (\\d+)");
        Action<string> listen = line => { var m = pattern.Match(line); if (m.Success) code = m.Groups[1].Value; };
        program.Server.ConsoleLine += listen;
        try
        {
            Post(program, "DeviceSendPhoneVerifyCodeWithLogEncrypt", new JObject { ["PhoneNumber"] = phone, ["DeviceID"] = device });
            Assert.NotNull(code);
            var reply = Post(program, "DeviceLoginAndRegisterEncrypt", new JObject { ["PhoneNumber"] = phone, ["VerifyCode"] = code, ["DeviceID"] = device });
            Assert.True(reply.Value<bool>("IsOperationSuccess"), "set-up registration refused: " + reply);
            int id = reply["Result"].Value<int>("ID");
            Post(program, "DeviceLogoff2", new JObject { ["DeviceID"] = device });
            return id;
        }
        finally { program.Server.ConsoleLine -= listen; }
    }

    /// <summary>Pays the customer's membership for a year (the server's test hook).</summary>
    public static void SetMember(int customerId)
    {
        ServiceState.SetMembership(customerId, DateTime.UtcNow.AddDays(365));
    }

    /// <summary>
    /// Quits and starts the program again on the same machine (its data folder and PlayerPrefs kept,
    /// the server running on): the scenes are torn down and the start boots them anew.
    /// </summary>
    public static void Restart(ProgramHarness program)
    {
        Engine.Reset();
        ModuleState.Reset();
        ProgramStart.StartScenes.Boot();
    }

    /// <summary>Answers the program's confirm dialog (GlobalAlterPanel) with its confirm button.</summary>
    public static void Confirm(ProgramHarness program)
    {
        // (the dialog keeps itself across scene loads: GlobalAlterPanel.Instance, made when first asked for)
        Assert.True(program.RunUntil(() => PopupShown<GlobalAlterPanel>(), 300), "no confirm dialog shown");
        Assert.True(UIPointer.Click(GlobalAlterPanel.Instance.sureBtn), "confirm button not clickable");
    }

    /// <summary>Test set-up: signs a device out on the server (as another client's sign-out would).</summary>
    public static void SignOutOnServer(ProgramHarness program, string deviceId)
    {
        Assert.True(Post(program, "DeviceLogoff2", new JObject { ["DeviceID"] = deviceId }).Value<bool>("IsOperationSuccess"));
    }

    /// <summary>
    /// Whether a lazily made pop-up (NoPermissionPanel, VipRequestPanel, GlobalAlterPanel … kept in a
    /// private static "instance" field, made from Resources when first asked for) exists and is shown.
    /// Reads the field instead of the Instance getter, which would make one.
    /// </summary>
    public static bool PopupShown<T>() where T : Component
    {
        var f = typeof(T).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                ?? typeof(T).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
        var c = f?.GetValue(null) as T;
        return c != null && c.gameObject.activeInHierarchy;
    }

    static JObject Post(ProgramHarness program, string endpoint, JObject body)
    {
        using (var web = new WebClient())
        {
            web.Headers[HttpRequestHeader.ContentType] = "application/json";
            web.Encoding = Encoding.UTF8;
            return JObject.Parse(web.UploadString(program.Server.BaseUrl + "/api/AngellService/" + endpoint, body.ToString()));
        }
    }
}
