/*
 * Checks the membership gates on the account screens: adding a licence, the membership enquiry
 * form, paying for membership by QR order, and the registration gift pack. Each test boots its own
 * program, signs in through AccountSteps, presses controls with UIPointer and lets frames pass. It
 * then compares what the server stored (accounts, feedback, enquiries, orders) and the program's
 * session state, above all ZFTools.IsVip, with what was entered. The first test uses two separate
 * program blocks, so nothing from the non-member run carries over to the member run.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

/// <summary>Licence change, factory licences, membership enquiry.</summary>
public class MembershipTests
{
    [Fact]
    public void AddingALicenceNeedsMembershipAndTheServerRefusesUnknownCodes()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            var home = ProgramHarness.Find<PersonHomePanel>();
            Assert.True(UIPointer.Click(home.AddLicenceBtn));
            program.Frames(5);
            // A non-member pressing AddLicenceBtn must get the members-only prompt and never the
            // licence panel; the five frames give the click time to be handled.
            Assert.True(AccountSteps.PopupShown<NoPermissionPanel>(), "non-member: no 'members only' prompt");
            Assert.False(ProgramHarness.Shown<AddLicencePanel>());
        }
        using (var program = new ProgramHarness().Boot())
        {
            // Signing in with member set makes ZFTools.IsVip true, so the same button now opens
            // AddLicencePanel instead of the prompt.
            int id = AccountSteps.SignIn(program, member: true);
            Assert.True(ZFTools.IsVip);
            UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().AddLicenceBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<AddLicencePanel>(), 60));
            var add = ProgramHarness.Find<AddLicencePanel>();
            UIPointer.Type(add.LicenceInputField, "FACTORY-0001");
            Assert.True(UIPointer.Click(add.CommitBtn), "commit not clickable");
            // The typed code is unknown to the server, so after these frames the panel is still
            // open and the account has no extra licences.
            program.Frames(30);
            Assert.True(ProgramHarness.Shown<AddLicencePanel>());             // refused: the panel stays
            Assert.Empty(program.Server.AccountOf(id).ExtraLicenses);

            // "no code": the request for one goes out as feedback type 202
            Assert.True(UIPointer.Click(add.NoTog), "'no code' toggle not clickable");
            // Once the no-code toggle is on, the factory name, contact name and phone are what
            // unlock commit; they are joined with '#' into the feedback Content checked below.
            UIPointer.Type(add.FacNameInputField, "Oak Works");
            UIPointer.Type(add.NameInputField, "Li");
            UIPointer.Type(add.PhoneNumberInputField, "13900002222");
            Assert.True(add.CommitBtn.interactable, "commit locked with the factory's details typed");
            UIPointer.Click(add.CommitBtn);
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<AddLicencePanel>(), 120));
            // Single also fails if the request was stored twice, so a double send is caught as
            // well as a missing one.
            var fb = program.Server.Store.All<JObject>("feedback").Single();
            Assert.Equal(202, fb.Value<int>("Type"));
            Assert.Equal("Oak Works#Li#13900002222", fb.Value<string>("Content"));
        }
    }

    [Fact]
    public void NonMemberAsksForMembershipThroughTheEnquiryForm()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().AddLicenceBtn);
            Assert.True(program.RunUntil(() => AccountSteps.PopupShown<NoPermissionPanel>(), 60));
            // The prompt's confirm button leads to the enquiry form, not to payment.
            Assert.True(UIPointer.Click(NoPermissionPanel.Instance.SureBtn), "prompt button not clickable");
            Assert.True(program.RunUntil(() => AccountSteps.PopupShown<VipRequestPanel>(), 60));
            var form = VipRequestPanel.Instance;
            UIPointer.Type(form.NameInput, "Wang");
            UIPointer.Type(form.PhoneInput, "13900003333");
            UIPointer.Click(form.SureBtn);
            // Waiting for exactly one enquiry and then calling Single catches both a lost and a
            // doubled request.
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("enquiries").Count == 1, 120));
            var e = program.Server.Store.All<JObject>("enquiries").Single();
            Assert.Equal("Wang", e.Value<string>("Name"));
            Assert.Equal("13900003333", e.Value<string>("PhoneNumber"));
            // The customer id is never typed; it comes from the signed-in session.
            Assert.Equal(id, e.Value<int>("CustomerID"));
            Assert.True(program.RunUntil(() => form.SurePanel.activeInHierarchy, 60));
            Assert.False(ZFTools.IsVip);                                     // asking unlocks nothing
        }
    }
}

/// <summary>Buying membership by QR payment (VipPanel: nothing in the code opens it; its Open is the entry).</summary>
public class MembershipPaymentTests
{
    [Fact]
    public void PaidMembershipOrderTurnsTheAccountIntoAMember()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            var vip = CynelorFramework.Scripts.PC3DView.VipPanel.Instance;
            vip.Open(null);
            // BuyBtn is enabled only after the plans have arrived, so a plan is chosen only after
            // that.
            Assert.True(program.RunUntil(() => vip.BuyBtn.enabled, 120), "membership plans not loaded");
            Assert.True(UIPointer.Click(vip.YearBtn), "year plan not clickable");
            Assert.True(UIPointer.Click(vip.BuyBtn), "buy button not clickable");
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("membershiporders").Count == 1, 120), "no order made");
            Assert.Equal(12, program.Server.Store.All<JObject>("membershiporders").Single().Value<int>("PeriodType"));   // the year plan
            program.Frames(180);                                              // polling: not paid yet
            Assert.False(ZFTools.IsVip);

            // SetMember changes only the server's account; the program has to notice it by itself,
            // then store an expiry date in PlayerPrefs and hide the QR overlay.
            AccountSteps.SetMember(id);                                       // the payment arrives
            Assert.True(program.RunUntil(() => ZFTools.IsVip, 600), "payment never seen by the program");
            Assert.False(string.IsNullOrEmpty(UnityEngine.PlayerPrefs.GetString("MemberShipExpireDate")));
            Assert.False(vip.QcGame.activeSelf);                             // the QR overlay closes
        }
    }
}

/// <summary>The registration gift pack (UIManger.openCylelixGiftPack is empty: the panel's Open is the entry).</summary>
public class GiftPackTests
{
    [Fact]
    public void GiftPackIsNotOfferedByTheServiceAndClosingMarksItRead()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            int autoLogins = 0;
            // The handler is added after sign-in, so only re-logins that follow the gift answer
            // are counted; a refused gift leaves the count at zero.
            program.Server.ConsoleLine += l => { if (l.Contains("DeviceAutoLogin2")) autoLogins++; };
            var gift = RegisterGiftPanel.Instance;
            gift.Open(null);
            Assert.True(UIPointer.Click(gift.GetButton));
            program.Frames(60);
            Assert.Equal(0, autoLogins);                                      // refused: no re-login, membership unpaid
            Assert.False(ZFTools.IsVip);
            Assert.False(program.Server.AccountOf(id).IsReadRegisterGiftPack);
            gift = RegisterGiftPanel.Instance;                                // the answered panel removed itself: a new one
            gift.Open(null);
            // Closing the pack, unlike getting it, is what marks it read on the server.
            Assert.True(UIPointer.Click(gift.CloseButton));
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).IsReadRegisterGiftPack, 120), "gift pack not marked read");
        }
    }
}
