using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The quotation of the furnished room and its PDF file.</summary>
public class QuotationFileTests : SaveRenderTest
{
    /// <summary>
    /// The quotation and its PDF: the quotation opened from the design's menu lists the room's products with
    /// the catalogue's sale prices; with a discount of 9 typed into the field (after a refused 15 reset
    /// it to 3, the click selects that 3 and the 9 replaces it), its PDF export writes them, with
    /// their prices and the total the quotation shows (the discount applied once), under the room's
    /// name, to the file named in the save dialog.
    /// </summary>
    [Fact]
    public void QuotationListsTheRoomsProductsWithPricesAndItsPdfHoldsThem()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            var panel = QuotationSteps.Open(program, requests);
            var lines = QuotationSteps.Lines(panel);
            Assert.Equal(4999, lines.Single(l => l.ID == "10001").price);
            Assert.Equal(5999, lines.Single(l => l.ID == "10101").price);
            Assert.All(lines, l => Assert.Equal(FurnishSteps.RoomGUID, l.RoomGUID));

            UIPointer.Click(panel.disBtn);
            UIPointer.Type(panel.disInput, "15\n");
            Assert.Equal("3", panel.disInput.text);
            UIPointer.Type(panel.disInput, "9\n");
            UIPointer.Click(panel.savaeDisBtn);
            Assert.Equal("￥" + (13096 * 0.9).ToString("F2"), panel.amountText.text);

            string file = Path.Combine(program.Folder, "quotation.pdf");
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(panel.exportPdf);
            Assert.True(program.RunUntil(() => File.Exists(file), 1200), "no pdf; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            string pdf = File.ReadAllText(file);
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("<" + Ucs2("Living") + ">", pdf);                               // the room's products under its name
            Assert.Contains(Ucs2("Calm double bed"), pdf);
            Assert.Contains(Ucs2("4999"), pdf);
            Assert.Contains(Ucs2("Urban three-seat sofa"), pdf);
            Assert.Contains(Ucs2("合计: " + 13096 * 0.9) + ">", pdf);                 // the total as shown, discounted once
        }
    }

    /// <summary>
    /// A price typed into a product line of the quotation is the unit price its PDF prints on that line
    /// (beside the line's amount), not the catalogue's list price.
    /// </summary>
    [Fact]
    public void PdfPrintsTheTypedPriceOfALine()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            var panel = QuotationSteps.Open(program, requests);
            var bed = panel.GetComponentsInChildren<QuotationButtonNode>().Single(n => n.productID == 10001);
            Assert.Equal("4999.00", bed.priceInput.text);
            UIPointer.Type(bed.priceInput, "4500\n");
            Assert.Equal("4500.00", bed.amountText.text);

            string file = Path.Combine(program.Folder, "quotation.pdf");
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(panel.exportPdf);
            Assert.True(program.RunUntil(() => File.Exists(file), 1200), "no pdf; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            Assert.Contains("<" + Ucs2(bed.nameInput.text + "  " + bed.sizeInput.text + "  4500 " + bed.unitText.text + "  x 1  4500") + ">", File.ReadAllText(file));
        }
    }

    /// <summary>Text as the PDF's UCS-2 hex (its text strings).</summary>
    static string Ucs2(string text) { return string.Concat(text.Select(c => ((int)c).ToString("X4"))); }
}
