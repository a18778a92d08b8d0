using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>G1 and G4: screenshots of the design and the picture library.</summary>
public class PictureTests
{
    /// <summary>G1: the top bar's screenshot button writes the view as a picture of the design; it is listed in the picture library and uploaded with the next save.</summary>
    [Fact]
    public void ScreenshotIsKeptListedAndUploadedWithTheSave()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program);
            UIPointer.Click(SaveRenderSteps.Top.captureBtn);
            D3ProductScreenshotRelationshipDto shot = null;
            Assert.True(program.RunUntil(() => (shot = ShareMethods.currentProgramData.solutionTextures.FirstOrDefault(t => t.Type == 0)) != null, 120),
                "no screenshot in the design's pictures; " + SaveRenderSteps.LastErrors());
            Assert.True(File.Exists(shot.downLoadUrl), "the screenshot file is missing");
            var png = new Texture2D(2, 2);
            Assert.True(png.LoadImage(File.ReadAllBytes(shot.downLoadUrl)));
            Assert.Equal(Screen.width, png.width);

            UIPointer.Click(SaveRenderSteps.Top.libraryBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PictureLibraryPanel>(), 120), "picture library not shown");
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            UIPointer.Click(library.ShotBtn);
            Assert.True(program.RunUntil(() => library.pictureImageContent.GetComponentsInChildren<PictureLibraryNode>().Length == 1, 120), "the screenshot is not listed");
            UIPointer.Click(library.closeBtn);

            SaveRenderSteps.ClickSave(program, requests);
            SavedDesign stored = null;
            Assert.True(program.RunUntil(() => (stored = SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID)) != null, 600), "not saved");
            var image = stored.Images.FirstOrDefault(i => i.GUID == shot.gUID);
            Assert.NotNull(image);
            Assert.StartsWith(program.Server.BaseUrl, image.ImageURL);
        }
    }

    /// <summary>G4 → G8: a finished render opened from the picture library (ClickPhotoPanel) is shared as a QR code of its web address.</summary>
    [Fact]
    public void FinishedRenderOpensFromTheLibraryAndSharesAsQrCode()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program);
            RenderState.AddRenderCoins(customer, 3);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.ChooseResolution(panel, 2);
            UIPointer.Click(panel.BeginRenderBtn);
            var controller = RenderImageAndVideoController.renderImageAndVideoController;
            Assert.True(program.RunUntil(() => controller.renderTaskIDs.Count == 1, 300), "render not running; tip: " + SaveRenderSteps.Tip());
            Assert.True(program.RunUntil(() => controller.renderTaskIDs.Count == 0, 3000), "render not finished");
            UIPointer.Click(panel.CancelBtn);
            program.Frames(30);

            UIPointer.Click(SaveRenderSteps.Top.worldPhotoBtn.gameObject.activeInHierarchy ? SaveRenderSteps.Top.worldPhotoBtn : SaveRenderSteps.Top.libraryBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PictureLibraryPanel>(), 120), "picture library not shown");
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            PictureLibraryNode node = null;
            Assert.True(program.RunUntil(() => (node = library.renderImageContent.GetComponentsInChildren<PictureLibraryNode>().FirstOrDefault()) != null, 300), "the render is not listed");
            UIPointer.Click(node.button);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickPhotoPanel>(), 120), "the picture did not open; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(ProgramHarness.Find<ClickPhotoPanel>().ShareBtn);
            Assert.True(program.RunUntil(() => QrCodeManger.Instance != null && QrCodeManger.Instance.gameObject.activeInHierarchy, 60), "no QR code; tip: " + SaveRenderSteps.Tip());
            Console.Error.WriteLine("T5 qr img " + (QrCodeManger.Instance.image != null) + " sprite " + (QrCodeManger.Instance.image != null && QrCodeManger.Instance.image.sprite != null) + " tip " + SaveRenderSteps.Tip());
            var qr = QrCodeManger.Instance.image.sprite.texture;
            Assert.Equal(256, qr.width);
            var pixels = qr.GetPixels32();
            Assert.Contains(pixels, c => c.r < 50);
            Assert.Contains(pixels, c => c.r > 200);
        }
    }
}
