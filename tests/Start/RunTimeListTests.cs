using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Lists that the program fills while running: each entry shows where a click reaches it.</summary>
public class RunTimeListTests : SaveRenderTest
{
    /// <summary>
    /// The render panel's resolutions (made from its template when the price list comes in): a click where a
    /// resolution other than the last shows chooses it (not the last entry, nor a ratio lying over it).
    /// </summary>
    [Fact]
    public void AResolutionIsChosenWhereItShows()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            var render = SaveRenderSteps.OpenBirdViewRender(program);
            var shown = render.ResolutionPrefabNodeList.Where(n => n.gameObject.activeInHierarchy).ToList();
            var node = shown.Take(shown.Count - 1).FirstOrDefault(n => !n.Toggle.isOn && n.Toggle.interactable);
            Assert.True(node != null, "no other resolution to choose among " + shown.Count);
            Person.Click(node.gameObject);
            program.Frames(2);
            Assert.True(node.Toggle.isOn, node.NameText.text + " not chosen");
            Assert.Equal(node, shown.Single(n => n.Toggle.isOn));
        }
    }

    /// <summary>
    /// The video panel's outdoor pictures (made from the price list's backdrops): a click where one that is not
    /// chosen shows chooses it (its toggle lies over its picture and name).
    /// </summary>
    [Fact]
    public void AnOutdoorPictureIsChosenWhereItShows()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishedRoomSteps.MemberInRoom(program);
            PlanSteps.DoubleClick(program, 1000, 750);
            FurnishedRoomSteps.To3D(program);
            VideoRenderSteps.ClickVideoButton(program);
            var panel = ProgramHarness.Find<RenderVideoPanel>();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>() && panel.OutsideImageTrans.childCount > 1, 600), "no outdoor pictures");
            var picture = panel.OutsideImageTrans.GetComponentsInChildren<RenderImageItemNode>().First(n => !n.Toggle.isOn);
            Person.Click(picture.gameObject);
            program.Frames(2);
            Assert.True(picture.Toggle.isOn, picture.Text.text + " not chosen");
        }
    }

    /// <summary>
    /// The picture library's screenshots (three, listed in its screenshot page): a click where each one's picture
    /// shows opens that picture.
    /// </summary>
    [Fact]
    public void EachLibraryPictureOpensWhereItShows()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.OpenPlan(program);
            for (int i = 1; i <= 3; i++)
            {
                Person.Click(SaveRenderSteps.Top.captureBtn.gameObject);
                Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Count(t => t.Type == 0) == i, 120), "no screenshot " + i);
            }
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            for (int i = 0; i < 3; i++)
            {
                Person.Click(SaveRenderSteps.Top.libraryBtn.gameObject);
                Assert.True(program.RunUntil(() => library.gameObject.activeInHierarchy, 120), "picture library not shown");
                Person.Click(library.ShotBtn.gameObject);
                PictureLibraryNode node = null;
                Assert.True(program.RunUntil(() => (node = library.pictureImageContent.GetComponentsInChildren<PictureLibraryNode>().FirstOrDefault(n => n.name == i.ToString() && n.ImageShow.sprite != null)) != null, 300),
                    "picture " + i + " not listed");
                Person.Click(node.ImageShow.gameObject);
                var photo = ProgramHarness.Find<ClickPhotoPanel>();
                Assert.True(program.RunUntil(() => photo.gameObject.activeInHierarchy, 120), "picture " + i + " did not open");
                Assert.Equal(node.guid, photo.ContTrans.GetComponentsInChildren<ClickPhotoRightNode>().Single(n => n.SelectToggle.isOn).imageID);
                Person.Click(photo.CloseBtn.gameObject);
                Assert.True(program.RunUntil(() => !photo.gameObject.activeInHierarchy, 120), "picture " + i + " did not close");
            }
        }
    }
}
