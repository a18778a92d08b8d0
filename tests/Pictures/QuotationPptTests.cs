using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The quotation's PPT brochure (a class of its own: the product pictures the program caches belong to one run).</summary>
public class QuotationPptTests : SaveRenderTest
{
    /// <summary>
    /// The quotation's PPT: with a screenshot saved with the design, the quotation's PPT export opens the
    /// picture picker (the design's pictures from the server); the picture chosen where it shows and the product
    /// sheets are written to the .pptx named in the save dialog.
    /// </summary>
    [Fact]
    public void QuotationPptHoldsThePicturesAndProductSheets()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            SaveRenderSteps.Screenshot(program);
            SaveRenderSteps.Save(program, requests);

            var panel = QuotationSteps.Open(program, requests);
            UIPointer.Click(panel.exportPpt);
            var picker = panel.pptImagePanel;
            Toggle picture = null;
            Assert.True(program.RunUntil(() => picker.gameObject.activeInHierarchy
                && (picture = picker.PhotoContent.GetComponentsInChildren<Toggle>().FirstOrDefault()) != null, 600), "no picture to choose; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            program.Frames(10);
            Person.Click(picture.gameObject);
            Assert.True(picture.isOn, "the picture not ticked where it shows");
            string file = Path.Combine(program.Folder, "quotation.pptx");
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            Person.Click(picker.ExportBtn.gameObject);
            Assert.True(program.RunUntil(() => File.Exists(file), 1200), "no pptx; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            using (var zip = Ionic.Zip.ZipFile.Read(file))
            {
                Assert.Contains(zip.Entries, e => e.FileName.StartsWith("ppt/media/"));
                string slides = string.Concat(zip.Entries.Where(e => e.FileName.StartsWith("ppt/slides/slide")).Select(e => { using (var r = new StreamReader(e.OpenReader())) return r.ReadToEnd(); }));
                Assert.Contains("Calm double bed", slides);
                Assert.Contains("Urban three-seat sofa", slides);
            }
        }
    }
}
