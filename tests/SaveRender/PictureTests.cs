/*
 * Drives a booted program through the top bar, the picture library and the render photo panel. The
 * first test follows a screenshot from the PNG written on disk, to its entry in the library, to
 * the image record stored with the next save. The second gives coins, renders to the end, then
 * shares the finished picture as a QR code and downloads it. Each asynchronous step is awaited
 * with RunUntil and a frame limit, so every panel is shown before its buttons are clicked, and the
 * request capture starts before the plan is opened.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>Screenshots of the design and the picture library.</summary>
public class DesignPictureTests : SaveRenderTest
{
    /// <summary>The top bar's screenshot button writes the view as a picture of the design; it is listed in the picture library and uploaded with the next save.</summary>
    [Fact]
    public void ScreenshotIsKeptListedAndUploadedWithTheSave()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            SaveRenderSteps.OpenPlan(program);
            var shot = SaveRenderSteps.Screenshot(program);
            Assert.True(File.Exists(shot.downLoadUrl), "the screenshot file is missing");
            var png = new Texture2D(2, 2);
            // Loading into a 2x2 texture lets LoadImage resize it to the file's own size, so the
            // width check below compares the real image with the screen width.
            Assert.True(png.LoadImage(File.ReadAllBytes(shot.downLoadUrl)));
            Assert.Equal(Screen.width, png.width);

            UIPointer.Click(SaveRenderSteps.Top.libraryBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PictureLibraryPanel>(), 120), "picture library not shown");
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            UIPointer.Click(library.ShotBtn);
            // The count includes inactive nodes (the true argument), and exactly one entry is
            // expected after ShotBtn is clicked; the failure message repeats the count seen.
            Assert.True(program.RunUntil(() => library.pictureImageContent.GetComponentsInChildren<PictureLibraryNode>(true).Length == 1, 120), "the screenshot is not listed: " + library.pictureImageContent.GetComponentsInChildren<PictureLibraryNode>(true).Length + "; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(library.closeBtn);

            var stored = SaveRenderSteps.Save(program, requests);
            // The saved design's images are matched by the screenshot's GUID, and a URL starting
            // with the local server's base address shows the picture was uploaded there.
            var image = stored.Images.FirstOrDefault(i => i.GUID == shot.gUID);
            Assert.NotNull(image);
            Assert.StartsWith(program.Server.BaseUrl, image.ImageURL);
        }
    }

    /// <summary>
    /// A finished render opened from the picture library (ClickPhotoPanel) is shared as
    /// a QR code of its web address, and downloaded to the file the save dialog names.
    /// </summary>
    [Fact]
    public void FinishedRenderOpensFromTheLibrarySharesAsQrCodeAndDownloads()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program);
            // Three coins cover the resolution chosen with 2, which RenderTests asserts costs 3
            // coins.
            RenderState.AddRenderCoins(customer, 3);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.RenderToEnd(program, panel, 2);

            var photo = SaveRenderSteps.OpenRenderPicture(program);
            Assert.True(program.RunUntil(() => photo.ContTrans.GetComponentsInChildren<ClickPhotoRightNode>().Length == 1, 120), "the picture's list not filled; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(ProgramHarness.Find<ClickPhotoPanel>().ShareBtn);
            Assert.True(program.RunUntil(() => QrCodeManger.Instance.gameObject.activeInHierarchy && QrCodeManger.Instance.image.sprite != null, 60), "no QR code; tip: " + SaveRenderSteps.Tip());
            var qr = QrCodeManger.Instance.image.sprite.texture;
            // The QR sprite must be 256 pixels wide and hold both dark pixels (red below 50) and
            // light pixels (red above 200), so a blank image fails.
            Assert.Equal(256, qr.width);
            var pixels = qr.GetPixels32();
            Assert.Contains(pixels, c => c.r < 50);
            Assert.Contains(pixels, c => c.r > 200);
            UIPointer.Click(QrCodeManger.Instance.closeBtn);

            // Download is clicked only once PhotoTexture has loaded.
            Assert.True(program.RunUntil(() => photo.PhotoTexture != null, 300), "the picture did not load");
            string file = Path.Combine(program.Folder, "render.png");
            // The queued path answers the save dialog that the download opens, so the file lands
            // in the program folder.
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(photo.DownloadBtn);
            Assert.True(program.RunUntil(() => File.Exists(file), 300), "not downloaded; tip: " + SaveRenderSteps.Tip());
            var saved = new Texture2D(2, 2);
            Assert.True(saved.LoadImage(File.ReadAllBytes(file)));
            // The saved width must equal the first render task's width, so the downloaded file is
            // the render itself at its own resolution.
            Assert.Equal(SaveRenderSteps.RenderTasks(program, customer)[0].Width, saved.width);
        }
    }
}
