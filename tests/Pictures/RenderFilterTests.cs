using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A finished render's brightness changed in the filter panel and sent back.</summary>
public class RenderFilterTests : SaveRenderTest
{
    /// <summary>
    /// A finished render opened from the library goes to the filter panel; with its brightness
    /// typed in, the confirm button sends the edited picture to the server (UpdateImageWithFilter).
    /// </summary>
    [Fact]
    public void FilteredRenderIsSentToTheServer()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.RenderToEnd(program, panel, 2);

            var photo = SaveRenderSteps.OpenRenderPicture(program);
            Assert.True(program.RunUntil(() => photo.PhotoTexture != null, 300), "the render did not load; " + SaveRenderSteps.LastErrors());
            // the bigger view (made first from the picture) zooms its picture
            Person.Click(photo.BiggerBtn.gameObject);
            var big = ChangePhotoBigShowPanel.Instance;
            float width = big.ImageShow.rectTransform.rect.width;
            Person.Click(big.BiggerBtn.gameObject);
            Assert.True(big.ImageShow.rectTransform.rect.width > width, "the bigger view's picture did not grow");
            Person.Click(big.CloseBtn.gameObject);
            program.Frames(30);

            UIPointer.Click(photo.ChangePhotoBtn);
            var filter = ChangePhotoPanel.Instance;
            Assert.True(program.RunUntil(() => filter.gameObject.activeInHierarchy && filter.PhotoTexture != null, 300), "no filter panel with the picture; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            // its bigger view shows over it and closes by its close button
            Person.Click(filter.BiggerBtn.gameObject);
            Person.Click(big.CloseBtn.gameObject);
            Assert.True(program.RunUntil(() => !big.gameObject.activeSelf, 60), "the bigger view did not close over the filter panel");
            DesignSteps.Retype(filter.LightValue, "-40\n");               // the brightness box, in percent: its slider follows (0.6)
            Assert.Equal(0.6f, filter.LightSlider.value, 3);
            UIPointer.Click(filter.ConfirmBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.Posted(requests, "UpdateImageWithFilter"), 600), "the filtered picture was not sent; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
        }
    }
}
