/*
 * Checks the profile panel opened from the home screen's profile button: saving an edited nickname
 * and company name, and switching to a licence code that the service refuses. Both tests sign in,
 * wait for CustomerDataInfoPanel, and give it ten frames before using its controls. They then
 * compare the server's account and the session's customer id with what was typed.
 */
using StandIn;
using Xunit;

/// <summary>Own profile, licence switch (licence calls are refused on the service).</summary>
public class ProfileTests
{
    [Fact]
    public void EditedNicknameAndCompanyNameAreSavedOnTheServer()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            Assert.True(UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().selfDataBtn), "profile button not clickable");
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CustomerDataInfoPanel>(), 120));
            var profile = ProgramHarness.Find<CustomerDataInfoPanel>();
            program.Frames(10);
            UIPointer.Click(profile.editorBtn);
            Assert.True(profile.EditorState);
            // Each field is emptied before typing, so after the save it holds only the typed text
            // and not the loaded value as well.
            profile.nickInput.text = "";
            UIPointer.Type(profile.nickInput, "Designer Zhou");
            profile.companyNameInput.text = "";
            UIPointer.Type(profile.companyNameInput, "Zhou Interiors");
            UIPointer.Click(profile.editorBtn);                                 // "save"
            // The company name is read only after the nickname has reached the server.
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).NickName == "Designer Zhou", 300), "nickname not saved");
            Assert.Equal("Zhou Interiors", program.Server.AccountOf(id).PersonalCompanyName);
        }
    }

    [Fact]
    public void SwitchingToAnUnknownLicenceIsRefusedAndKeepsTheSession()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            Assert.True(UIPointer.Click(ProgramHarness.Find<PersonHomePanel>().selfDataBtn), "profile button not clickable");
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CustomerDataInfoPanel>(), 120));
            var profile = ProgramHarness.Find<CustomerDataInfoPanel>();
            program.Frames(10);
            int autoLogins = 0;
            // The handler is added after sign-in, so only re-logins caused by the licence switch
            // are counted.
            program.Server.ConsoleLine += l => { if (l.Contains("DeviceAutoLogin2")) autoLogins++; };
            Assert.True(UIPointer.Click(profile.ChangeLicenseBtn), "change-licence button not clickable");
            Assert.True(profile.ChangeLicenseField.gameObject.activeInHierarchy, "licence field not shown");
            UIPointer.Type(profile.ChangeLicenseField, "LIC-9999");
            Assert.True(UIPointer.Click(profile.ChangeLicenseConfirm), "licence confirm not clickable");
            // The change-licence button showing again marks that an answer came; by then the input
            // field must be hidden.
            Assert.True(program.RunUntil(() => profile.ChangeLicenseBtn.gameObject.activeSelf, 300), "no answer to the licence switch");
            program.Frames(30);
            Assert.False(profile.ChangeLicenseField.gameObject.activeInHierarchy);
            Assert.True(ProgramHarness.Shown<CustomerDataInfoPanel>());          // refused: no re-login, panel stays
            Assert.Equal(0, autoLogins);
            // An unchanged customer id and an empty licence code on the account show that the
            // refusal changed neither the session nor the account.
            Assert.Equal(id, ZFTools.GetCustomerID());
            Assert.True(string.IsNullOrEmpty(program.Server.AccountOf(id).LicenseCode));
        }
    }
}
