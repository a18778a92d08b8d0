using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A saved screenshot of the design in the picture library.</summary>
public class ScreenshotTests : SaveRenderTest
{
    /// <summary>
    /// A screenshot saved with the design, opened from the library's screenshot tab: shown bigger,
    /// shared as a QR code that reads back as its web address (the QR card, BG's size on the screen, saved by a click
    /// where the download button shows to the file the dialog names), saved to the file named in the save
    /// dialog, and deleted (the filter is offered for renders only).
    /// </summary>
    [Fact]
    public void ScreenshotIsShownBiggerSharedSavedAndDeleted()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            var shot = SaveRenderSteps.Screenshot(program);
            var stored = SaveRenderSteps.Save(program, requests);
            string link = stored.Images.Single(i => i.GUID == shot.gUID).ImageURL;

            var photo = SaveRenderSteps.OpenLibraryPicture(program, l => l.ShotBtn, l => l.pictureImageContent);
            Assert.True(program.RunUntil(() => photo.gameObject.activeInHierarchy && photo.PhotoTexture != null, 300), "the picture did not open; " + SaveRenderSteps.LastErrors());

            UIPointer.Click(photo.BiggerBtn);
            Assert.True(program.RunUntil(() => ChangePhotoBigShowPanel.Instance.gameObject.activeInHierarchy, 60), "not shown bigger; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(ChangePhotoBigShowPanel.Instance.CloseBtn);
            program.Frames(10);

            UIPointer.Click(photo.ShareBtn);
            Assert.True(program.RunUntil(() => QrCodeManger.Instance.gameObject.activeInHierarchy && QrCodeManger.Instance.image.sprite != null, 60), "no QR code; " + SaveRenderSteps.LastErrors());
            Assert.Equal(link, FurnishedRoomSteps.ReadQr(QrCodeManger.Instance.image.sprite.texture));
            string card = Path.Combine(program.Folder, "card.png");
            SFB.StandaloneFileBrowser.Answers.Enqueue(card);
            Person.Click(QrCodeManger.Instance.downLoadBtn.gameObject);
            Assert.True(program.RunUntil(() => File.Exists(card), 10), "the QR card is not saved; " + SaveRenderSteps.LastErrors());
            var cardPng = new Texture2D(2, 2);
            Assert.True(cardPng.LoadImage(File.ReadAllBytes(card)));
            var bg = ((RectTransform)QrCodeManger.Instance.BG).rect;
            float scale = QrCodeManger.Instance.GetComponent<Canvas>().scaleFactor;
            Assert.Equal(new Vector2((int)(bg.width * scale), (int)(bg.height * scale)), new Vector2(cardPng.width, cardPng.height));
            UIPointer.Click(QrCodeManger.Instance.closeBtn);

            string file = Path.Combine(program.Folder, "shot.png");
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(photo.DownloadBtn);
            Assert.True(program.RunUntil(() => File.Exists(file), 300), "not saved to the file; tip: " + SaveRenderSteps.Tip());

            Assert.False(photo.ChangePhotoBtn.gameObject.activeSelf, "a screenshot offers the render filter");   // filters are for renders (RenderRequestTests)

            UIPointer.Click(photo.DeleteBtn);
            Assert.True(program.RunUntil(() => GlobalAlterPanel.Instance.gameObject.activeInHierarchy, 60), "no delete question; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(GlobalAlterPanel.Instance.sureBtn);
            Assert.True(program.RunUntil(() => !ShareMethods.currentProgramData.solutionTextures.Any(t => t.gUID == shot.gUID), 300), "not deleted; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
        }
    }
}
