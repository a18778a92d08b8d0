/*
 * Checks the default quotation notes and bank-account editor. Notes and a bank account are
 * entered, the confirm is refused while the bank entry lacks its branch and account number, and it
 * is accepted once all four bank fields are filled. The saved record is read from the server store
 * by the customer id through Saved. The same bank row is reused after the refusal, so the second
 * confirm sends the earlier fields plus the added ones.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The default quotation notes and bank accounts (EditQuotationRemarkPanel).</summary>
public class HomeQuotationDefaultsTests
{
    /// <summary>
    /// The home panel's "edit notes" → notes and a bank account typed in → confirm stores them on the
    /// server; an incompletely filled bank account is refused first (nothing is sent).
    /// </summary>
    [Fact]
    public void NotesAndBankAccountAreSavedAndIncompleteAccountsRefused()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.SignIn(program);
            UIPointer.Click(HomeSteps.Home().editRemarkBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<EditQuotationRemarkPanel>(), 300), "notes panel not shown");
            var panel = ProgramHarness.Find<EditQuotationRemarkPanel>();
            // One note row and one bank row are added. The first and last note rows are filled,
            // and exactly two notes are expected back, so one note row already exists before the
            // add.
            UIPointer.Click(panel.RemarkAddBtn);
            UIPointer.Click(panel.PaymentAddBtn);
            var notes = panel.RemarkPrefabNodes;
            UIPointer.Type(notes[0].Fieild, "定金30%");
            UIPointer.Type(notes[notes.Count - 1].Fieild, "尾款70%");
            var bank = panel.PaymentPrefabNodes.Last();
            UIPointer.Type(bank.NameFieild, "某某装饰有限公司");
            UIPointer.Type(bank.BankFieild, "某某银行");
            UIPointer.Click(panel.ConfirmBtn);            // branch and account number missing
            program.Frames(20);
            // After twenty frames there is still no store entry, which shows that the refused
            // confirm sent nothing. The panel staying shown shows it was refused rather than
            // closed.
            Assert.Null(Saved(program, id));
            Assert.True(ProgramHarness.Shown<EditQuotationRemarkPanel>());

            UIPointer.Type(bank.AddressFieild, "上海分行");
            UIPointer.Type(bank.CardFieild, "6222000011112222");
            UIPointer.Click(panel.ConfirmBtn);
            Assert.True(program.RunUntil(() => Saved(program, id) != null, 300), "notes not saved");
            var saved = Saved(program, id);
            Assert.Equal(new[] { "定金30%", "尾款70%" }, saved["Notes"].Select(n => (string)n).ToArray());
            var account = (JObject)saved["Banks"].Single();
            Assert.Equal("某某银行", account.Value<string>("BankName"));
            Assert.Equal("6222000011112222", account.Value<string>("BankAccountNumber"));
        }
    }

    static JObject Saved(ProgramHarness program, int customerId)
    {
        // Store keys are strings, and InvariantCulture keeps the id's text the same whatever the
        // machine's culture settings are.
        return program.Server.Store.Get<JObject>("quotationnotes", customerId.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
