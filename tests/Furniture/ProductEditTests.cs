using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

/// <summary>Job D6: a placed product turned and resized from its click panel (HouseClickMessagePanel).</summary>
public class ProductEditTests
{
    // the 90° button turns the sofa, and sure gives it the typed length; the saved design keeps both
    [Fact]
    public void TurnedAndResizedProductKeepsItsAngleAndSizeInTheSavedDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000")));
            var requests = SaveRenderSteps.Requests(program);
            var panel = FurnishSteps.DoubleTap(program, "sofa-1");
            UIPointer.Click(panel.nineDegressBtn);
            DesignSteps.Retype(panel.lengthInput, "2000");
            UIPointer.Click(panel.sureBtn);
            Assert.Equal("", SaveRenderSteps.LastErrors());        // the placeholder of a model not loaded is resized too

            var stored = SaveRenderSteps.Save(program, requests);
            int at = stored.JsonUrl.IndexOf("/files/", StringComparison.Ordinal);
            var saved = JObject.Parse(File.ReadAllText(program.Server.Store.FilePath(string.Join("/", stored.JsonUrl.Substring(at + 7).Split('/').Select(Uri.UnescapeDataString))), Encoding.UTF8));
            var sofa = saved["RoomProductDtoList"].First(p => (string)p["gUID"] == "sofa-1");
            Assert.Equal(90.0, (double)sofa["angle"]);
            Assert.Equal("2000_1850_1000", (string)sofa["realSize"]);
        }
    }
}
