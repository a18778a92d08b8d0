using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>G6: a finished render's brightness changed in the filter panel and sent back.</summary>
public class RenderFilterTests : SaveRenderTest
{
    /// <summary>
    /// G6: a finished render opened from the library goes to the filter panel; with its brightness
    /// typed in, the confirm button sends the edited picture to the server (UpdateImageWithFilter).
    /// </summary>
    [Fact]
    public void FilteredRenderIsSentToTheServer()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            int customer = H17Steps.MemberInRoom(program);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.ChooseResolution(panel, 2);
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task; " + SaveRenderSteps.LastErrors());
            int task = SaveRenderSteps.RenderTasks(program, customer)[0].ID;
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.CloudRenderID == task && t.CloudRenderProgress == 100), 3000), "the render did not finish");
            UIPointer.Click(panel.CancelBtn);
            program.Frames(30);

            UIPointer.Click(SaveRenderSteps.Top.worldPhotoBtn.gameObject.activeInHierarchy ? SaveRenderSteps.Top.worldPhotoBtn : SaveRenderSteps.Top.libraryBtn);
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            PictureLibraryNode node = null;
            Assert.True(program.RunUntil(() => library.gameObject.activeInHierarchy
                && (node = library.renderImageContent.GetComponentsInChildren<PictureLibraryNode>().FirstOrDefault(n => n.ImageShow.sprite != null)) != null, 300), "the render is not listed");
            UIPointer.Click(node.button);
            var photo = ProgramHarness.Find<ClickPhotoPanel>();
            Assert.True(program.RunUntil(() => photo.gameObject.activeInHierarchy && photo.PhotoTexture != null, 300), "the render did not open; " + SaveRenderSteps.LastErrors());

            UIPointer.Click(photo.ChangePhotoBtn);
            var filter = ChangePhotoPanel.Instance;
            Assert.True(program.RunUntil(() => filter.gameObject.activeInHierarchy && filter.PhotoTexture != null, 300), "no filter panel with the picture; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            DesignSteps.Retype(filter.LightValue, "-40\n");               // the brightness box, in percent: its slider follows (0.6)
            Assert.Equal(0.6f, filter.LightSlider.value, 3);
            UIPointer.Click(filter.ConfirmBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.Posted(requests, "UpdateImageWithFilter"), 600), "the filtered picture was not sent; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
        }
    }
}
