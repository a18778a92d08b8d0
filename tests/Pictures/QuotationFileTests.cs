using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>H1, H2: the quotation of the furnished room and its PDF file.</summary>
public class QuotationFileTests : SaveRenderTest
{
    /// <summary>
    /// H1 and H2's PDF: the quotation opened from the design's menu lists the room's products with
    /// the catalogue's sale prices; its PDF export writes them, with their prices, to the file named
    /// in the save dialog.
    /// </summary>
    [Fact]
    public void QuotationListsTheRoomsProductsWithPricesAndItsPdfHoldsThem()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            H17Steps.MemberInRoom(program);
            var panel = QuotationSteps.Open(program, requests);
            var lines = QuotationSteps.Lines(panel);
            Assert.Equal(4999, lines.Single(l => l.ID == "10001").price);
            Assert.Equal(5999, lines.Single(l => l.ID == "10101").price);
            Assert.All(lines, l => Assert.Equal(FurnishSteps.RoomGUID, l.RoomGUID));

            string file = Path.Combine(program.Folder, "quotation.pdf");
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(panel.exportPdf);
            Assert.True(program.RunUntil(() => File.Exists(file), 1200), "no pdf; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            string pdf = File.ReadAllText(file);
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains(Ucs2("Calm double bed"), pdf);
            Assert.Contains(Ucs2("4999"), pdf);
            Assert.Contains(Ucs2("Urban three-seat sofa"), pdf);
        }
    }

    /// <summary>Text as the PDF's UCS-2 hex (its text strings).</summary>
    static string Ucs2(string text) { return string.Concat(text.Select(c => ((int)c).ToString("X4"))); }
}
