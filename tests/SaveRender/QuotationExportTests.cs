/*
 * Checks the quotation panel's Excel export against the local server. Two sofas with product 10001
 * and one table with 10002 are placed in the room. The quotation must be shown and must have
 * posted GetProductSalePriceDetails before export, and the chosen file path is queued for the save
 * dialog. Success needs one stored order and a downloaded file byte-identical to the workbook the
 * server wrote.
 */
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using Xunit;

/// <summary>The quotation saved as an order on the server and exported.</summary>
public class QuotationExportTests : SaveRenderTest
{
    /// <summary>The quotation panel's Excel export saves the order with its product lines, and the .xlsx the server made is downloaded.</summary>
    [Fact]
    public void ExcelExportSavesTheOrderAndDownloadsTheWorkbook()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000"),
                FurnishSteps.Product("sofa-2", 10001, 111, "2100_1850_1000", "300_200_0"), FurnishSteps.Product("table-1", 10002, 111, "1200_800_750")));
            UIPointer.Click(SaveRenderSteps.OpenBottomMenu(program).quotationBtn);
            var panel = QuotationOrderPanel.Instance;
            Assert.True(program.RunUntil(() => panel.gameObject.activeInHierarchy && SaveRenderSteps.Posted(requests, "GetProductSalePriceDetails"), 300), "no quotation; " + SaveRenderSteps.LastErrors());
            program.Frames(10);

            string file = Path.Combine(program.Folder, "quotation.xlsx");
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(panel.exportExcel);
            Assert.True(program.RunUntil(() => File.Exists(file), 1200), "not downloaded; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var order = program.Server.Store.All<QuotationOrder>("quotationorders").Single();
            var lines = order.Order["Details"].ToList();
            // Two lines, not three: both sofas share product 10001 and form one line with
            // ProductCount 2.
            Assert.Equal(2, lines.Count);
            Assert.Equal(2, lines.Single(d => (int)d["ProductID"] == 10001).Value<int>("ProductCount"));
            // The path after "/files/" (7 characters) in the Excel URL is unescaped and mapped to
            // the server's stored file.
            string made = program.Server.Store.FilePath(System.Uri.UnescapeDataString(order.ExcelUrl.Substring(order.ExcelUrl.IndexOf("/files/") + 7)));
            Assert.Equal(File.ReadAllBytes(made), File.ReadAllBytes(file));   // the server's workbook, downloaded
        }
    }
}
