/*
 * Checks how the program starts a session and what stops it from starting one: code sign-in
 * creating an account, the identity chooser on a first sign-in, the range a business identity
 * sets, automatic sign-in by device on the next start, and log-out that works or fails. It also
 * covers the gates before a code is sent: an 11-digit number, the slider puzzle and the cool-down.
 * Tests read three kinds of state: the server's accounts and device bindings, ZFTools' session
 * values, and which panels are shown. Where a request leaves no other trace, they count matching
 * lines on Server.ConsoleLine. OlderLoginTests opens LoginPanel directly and finds its fields by
 * transform path.
 */
using System.Text.RegularExpressions;
using StandIn;
using Xunit;

/// <summary>Sign-in, automatic login, identity, log-out; gates: login required, code, puzzle, cool-down, identity chooser.</summary>
public class SignInTests
{
    [Fact]
    public void CodeSignInCreatesAccountAndFirstSignInAsksForIdentity()
    {
        using (var program = new ProgramHarness().Boot())
        {
            var panel = AccountSteps.ShowSignIn(program);
            // RequestCode goes through the code request for the fixed test phone and returns the
            // code the server issued, which is then typed into TestField.
            string code = AccountSteps.RequestCode(program, panel, AccountSteps.Phone);
            UIPointer.Type(panel.TestField, code);
            UIPointer.Click(panel.LogInBtn);
            // a first sign-in (no identity yet) opens the identity chooser, not the home screen
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CustomerIdentityPanel>(), 600));
            Assert.False(ProgramHarness.Shown<PersonHomePanel>());
            // The code sign-in itself creates the account; its ID must be both the session's
            // customer id and the "ID" value in the stored user-data JSON.
            var account = program.Server.AccountByLogin(AccountSteps.Phone);
            Assert.NotNull(account);
            Assert.Equal(account.ID, ZFTools.GetCustomerID());
            Assert.Contains("\"ID\":" + account.ID, ZFTools.GetLoginD3UserDataJsonStr());
            Assert.False(ZFTools.IsVip);                       // membership unpaid by default
            AccountSteps.ChooseIdentity(program, CustomerIdentity.Home);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PersonHomePanel>(), 600));
            // The chosen identity is stored on the account as the enum's integer value.
            Assert.Equal((int)CustomerIdentity.Home, program.Server.AccountOf(account.ID).IdentityType);
        }
    }

    [Fact]
    public void ChoosingABusinessIdentityStoresItAndSetsTheOfficeRange()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program, identity: CustomerIdentity.Factory);
            // This waits instead of asserting at once, because the range is set only after the
            // identity has been chosen.
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).CurrentRangeType == 0, 300), "factory identity did not switch to the office range");
            Assert.Equal((int)CustomerIdentity.Factory, program.Server.AccountOf(id).IdentityType);
            Assert.Equal(CustomerIdentity.Factory, ZFTools.PersonIdentity);
        }
    }

    /// <summary>
    /// An identity left unchosen is asked again after the next start's automatic login; an owner
    /// chosen there keeps the stored range (no range request) and sees no range switch.
    /// </summary>
    [Fact]
    public void AnOwnerChosenAfterAutomaticLoginHasNoRangeSwitch()
    {
        using (var program = new ProgramHarness().Boot())
        {
            var panel = AccountSteps.ShowSignIn(program);
            UIPointer.Type(panel.TestField, AccountSteps.RequestCode(program, panel, AccountSteps.Phone));
            UIPointer.Click(panel.LogInBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CustomerIdentityPanel>(), 600));
            // The identity chooser is left open unanswered before restarting, so the automatic
            // login on the next start has to ask for the identity again.
            AccountSteps.Restart(program);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CustomerIdentityPanel>(), 2000), "identity not asked after the automatic login");
            int rangeRequests = 0;
            // The handler is added after the restart and before the choice, so a count of zero
            // means choosing an owner sent no range request and the stored range stays.
            program.Server.ConsoleLine += l => { if (l.Contains("DeviceUpdateRangeType")) rangeRequests++; };
            AccountSteps.ChooseIdentity(program, CustomerIdentity.YeZhu);
            var home = HomeSteps.Home();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PersonHomePanel>(), 600));
            program.Frames(60);
            Assert.Equal(0, rangeRequests);
            // Click returns whether the control took the press, and neither of the two range
            // switches may.
            Assert.False(UIPointer.Click(home.VersionChangeBtn) || UIPointer.Click(home.VersionChangeBtn2), "an owner can use the range switch");
        }
    }

    [Fact]
    public void NextStartSignsInAutomaticallyByDevice()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            AccountSteps.Restart(program);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PersonHomePanel>(), 2000), "no automatic login on the next start");
            Assert.False(ProgramHarness.Shown<SignInPanel>());
            Assert.Equal(id, ZFTools.GetCustomerID());
            Assert.False(string.IsNullOrEmpty(program.Server.AccountOf(id).LastSystemInfo));
        }
    }

    [Fact]
    public void DeviceSignedOutElsewhereMustSignInAgainOnNextStart()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            // The device is signed out on the server under the id the program itself uses, so the
            // next start's automatic login fails and the session is empty: customer id 0 and empty
            // user data.
            AccountSteps.SignOutOnServer(program, ZFTools.GetDeviceID());
            AccountSteps.Restart(program);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 2000));
            Assert.False(ProgramHarness.Shown<PersonHomePanel>());
            Assert.Equal(0, ZFTools.GetCustomerID());
            Assert.Equal("", ZFTools.GetLoginD3UserDataJsonStr());
        }
    }

    [Fact]
    public void LogOutSignsTheDeviceOutAndShowsSignIn()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            string device = ZFTools.GetDeviceID();
            UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().quitBtn);
            AccountSteps.Confirm(program);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 600));
            Assert.False(ProgramHarness.Shown<PersonHomePanel>());
            // The server's device binding, keyed by this device id, must record the device as
            // signed out.
            Assert.False(program.Server.Store.Get<StandInServer.DeviceBinding>("devices", device).SignedIn);
        }
    }

    [Fact]
    public void ALogOutThatFailsKeepsTheHomeScreen()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program);
            // Cable(false) cuts the program's connection; the finally block restores it even when
            // an assertion throws.
            Person.Cable(false);
            try
            {
                UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().quitBtn);
                AccountSteps.Confirm(program);
                // The home screen must first go away while the log-out is tried and then come back
                // when it fails; waiting for both steps keeps the test from passing before the
                // attempt.
                Assert.True(program.RunUntil(() => !ProgramHarness.Shown<PersonHomePanel>(), 300));
                Assert.True(program.RunUntil(() => ProgramHarness.Shown<PersonHomePanel>(), 1200), "no screen left after a failed log-out");
                Assert.False(ProgramHarness.Shown<SignInPanel>());
            }
            finally { Person.Cable(true); }
        }
    }

    [Fact]
    public void CodeNeedsElevenDigitsAndThePuzzleThenCoolsDownAndAWrongCodeIsRefused()
    {
        using (var program = new ProgramHarness().Boot())
        {
            var panel = AccountSteps.ShowSignIn(program);
            UIPointer.Type(panel.PhoneNumberField, "1380000111");
            Assert.False(panel.TestBtn.interactable);          // 10 digits
            // One more digit makes 11 ("13800001111"), the length that unlocks the code button.
            UIPointer.Type(panel.PhoneNumberField, "1");
            Assert.True(panel.TestBtn.interactable);

            // a puzzle left unsolved sends no code
            int codes = 0;
            program.Server.ConsoleLine += l => { if (l.Contains("verification code for")) codes++; };
            UIPointer.Click(panel.TestBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GetPermissionPanel>(), 60));
            var ctl = ProgramHarness.Find<GetPermissionPanel>().ctr;
            // A slider left at 0 does not match the gap: after 200 frames the puzzle is still
            // shown and no code was sent.
            AccountSteps.DragSliderTo(ctl, 0f);
            program.Frames(200);
            Assert.True(ProgramHarness.Shown<GetPermissionPanel>());
            Assert.Equal(0, codes);

            // GapValue gives the slider position that matches this puzzle's gap, which sends
            // exactly one code and starts the cool-down.
            AccountSteps.DragSliderTo(ctl, AccountSteps.GapValue(ctl));
            Assert.True(program.RunUntil(() => codes == 1, 600));
            Assert.False(panel.TestBtn.interactable);          // cool-down
            // While cooling down, the button text shows the seconds left, for example "(59S)".
            Assert.Matches(new Regex(@"^\(\d+S\)$"), panel.TestBtnText.text);
            // At 60 frames a second, 30 * 60 frames is 30 s and the button is still locked; the
            // wait that follows allows up to 32 s more, about 62 s in all, covering the 60 s
            // cool-down.
            program.Frames(30 * 60);
            Assert.False(panel.TestBtn.interactable);
            Assert.True(program.RunUntil(() => panel.TestBtn.interactable, 32 * 60), "code button not unlocked after 60 s");

            // This is not the code that was sent, so the sign-in is refused: the panel stays,
            // there is no session, and no account exists for the number.
            UIPointer.Type(panel.TestField, "000000x");
            UIPointer.Click(panel.LogInBtn);
            program.Frames(60);
            Assert.True(ProgramHarness.Shown<SignInPanel>());
            Assert.Equal(0, ZFTools.GetCustomerID());
            Assert.Null(program.Server.AccountByLogin("13800001111"));
        }
    }
}

/// <summary>The older login screen (LoginPanel: nothing in the code opens it; its Open is the entry).</summary>
public class OlderLoginTests
{
    [Fact]
    public void OlderLoginSignsInExistingAccountsOnly()
    {
        using (var program = new ProgramHarness().Boot())
        {
            // An account is registered first, so that this screen has an existing account to sign
            // in after refusing an unknown number.
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            AccountSteps.ShowSignIn(program);
            var login = UIManger.Instance.OpenPanel<LoginPanel>();
            login.Open();
            var phone = login.transform.Find("Center/PhoneInput").GetComponent<UnityEngine.UI.InputField>();
            var code = login.transform.Find("Center/Check/CheckInput").GetComponent<UnityEngine.UI.InputField>();

            // an unknown number gets no account from this screen
            string unknown = "13700004444", sent = null;
            // Group 2 of the console line is the code that was sent; it is kept in sent so the
            // test can type it in.
            program.Server.ConsoleLine += l => { var m = Regex.Match(l, @"verification code for (\d+): (\d+)"); if (m.Success) sent = m.Groups[2].Value; };
            UIPointer.Type(phone, unknown);
            UIPointer.Click(login.transform.Find("Center/Check/VeriCodeBtn").gameObject);
            Assert.True(program.RunUntil(() => sent != null, 120), "no code sent");
            UIPointer.Type(code, sent);
            UIPointer.Click(login.transform.Find("Center/LoginBtn").gameObject);
            program.Frames(60);
            Assert.Null(program.Server.AccountByLogin(unknown));
            Assert.Equal(0, ZFTools.GetCustomerID());

            // Both fields are emptied and sent is reset, so the next wait sees only the second
            // code and not the first.
            phone.text = ""; code.text = ""; sent = null;
            UIPointer.Type(phone, AccountSteps.Phone);
            UIPointer.Click(login.transform.Find("Center/Check/VeriCodeBtn").gameObject);
            Assert.True(program.RunUntil(() => sent != null, 4000), "no second code sent");
            UIPointer.Type(code, sent);
            UIPointer.Click(login.transform.Find("Center/LoginBtn").gameObject);
            Assert.True(program.RunUntil(() => ZFTools.GetCustomerID() == id, 300), "existing account not signed in");
            // Even though the account already existed, signing in here opens the identity chooser,
            // as in a first sign-in.
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CustomerIdentityPanel>(), 300));
        }
    }
}
