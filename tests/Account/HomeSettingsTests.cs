using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

/// <summary>Reminders pop-up, update check, home-screen settings.</summary>
public class HomeSettingsTests
{
    [Fact]
    public void BrandingTogglesAndTheRangeSwitchAreStoredOnTheServer()
    {
        using (var program = new ProgramHarness().Boot())
        {
            // the branding toggles are shown in the office range (a factory's)
            int id = AccountSteps.SignIn(program, identity: CustomerIdentity.Factory);
            var home = ProgramHarness.Find<PersonHomePanel>();
            UIPointer.Click(home.basicBtn);
            program.Frames(10);
            // one set of the four toggles is shown, each stored
            Assert.Equal(4, home.GetComponentsInChildren<UnityEngine.UI.Toggle>().Count(t => t.name.EndsWith("BrandTog") || t.name == "NoPriceTog"));
            Assert.True(UIPointer.Click(home.PhotoBrandTog), "logo-on-brochure toggle not clickable");
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).DisplayLogoOnBrochure, 120), "brochure logo setting not stored");
            Assert.True(UIPointer.Click(home.NoPriceTog));
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).DontDisplayProductPrice, 120), "hide-prices setting not stored");
            Assert.False(program.Server.AccountOf(id).DisplayLogoOnQuotation);
            // each click sends all four settings: the next waits for the last one's answer, as two requests may arrive in either order
            Assert.True(UIPointer.Click(home.DesignBrandTog));
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).DisplayLogoOnDesign, 120), "design logo setting not stored");
            Assert.True(UIPointer.Click(home.ShopBrandTog));
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).DisplayLogoOnDesign && program.Server.AccountOf(id).DisplayLogoOnQuotation, 120), "design and quotation logo settings not stored");

            // the switch shows the office range once its knob has slid and the labels have faded
            Assert.True(program.RunUntil(() => home.CiveText.color.a < 0.6f, 300), "range switch never showed the office range");
            int range = program.Server.AccountOf(id).CurrentRangeType;
            Assert.Equal(0, range);
            Assert.True(UIPointer.Click(home.VersionChangeBtn), "range switch not clickable");
            Assert.True(program.RunUntil(() => program.Server.AccountOf(id).CurrentRangeType != range, 120), "range switch not stored");
            Assert.True(program.RunUntil(() => PCController.CurrentRangeType == 1, 120), "the program kept the old range");
        }
    }

    [Fact]
    public void ANewerForcedVersionIsOfferedWithoutCancel()
    {
        using (var program = new ProgramHarness())
        {
            program.Server.Store.Put("appversions", "next", new JObject
            {
                ["AppName"] = "designer", ["Version"] = "99.0.0", ["InternalVersion"] = 990000, ["IsFocedUpgrade"] = true,
                ["Introduction"] = "new walls", ["DownloadUrl"] = program.Server.BaseUrl + "/files/setup.exe",
            });
            program.Boot();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<UpdatePanel>() && ProgramHarness.Find<UpdatePanel>().AlertText.text.Contains("new walls"), 600), "no update offered");
            var update = ProgramHarness.Find<UpdatePanel>();
            Assert.Contains("99.0.0", update.AlertText.text);
            Assert.False(update.CancelBtn.gameObject.activeSelf);             // forced: cannot be dismissed
            // the download (into the Downloads folder) shows its progress on the panel
            System.Environment.SetEnvironmentVariable("XDG_DOWNLOAD_DIR", program.Folder);
            Assert.True(UIPointer.Click(update.DownLoadButton), "download button not clickable");
            program.Frames(30);
            Assert.True(ProgramHarness.Shown<UpdatePanel>() && update.ProcessSlider.gameObject.activeInHierarchy, "no download progress shown");
        }
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.ShowSignIn(program);
            program.Frames(60);
            Assert.False(ProgramHarness.Shown<UpdatePanel>());                // nothing newer published
        }
    }

    [Fact]
    public void PopupRemindersShowOnTheHomeScreenOncePerSession()
    {
        using (var program = new ProgramHarness())
        {
            // a new process: no reminders fetched yet this session (a static flag of the program)
            PCController.ActivityState = false;
            program.Server.Store.Put("reminders", "1", new JObject { ["ID"] = 1, ["Title"] = "Spring offer", ["Url"] = program.Server.BaseUrl + "/blank/64x64.png", ["IsPopup"] = true });
            program.Boot();
            AccountSteps.SignIn(program);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ActivityPanel>(), 300), "reminder pop-up not shown");
            Assert.True(PCController.ActivityState);
        }
    }
}
