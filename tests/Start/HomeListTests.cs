using System.Linq;
using StandIn;
using Xunit;

/// <summary>Lists that the program fills with clones while running, laid out as their prefabs are: a click where an entry shows reaches it.</summary>
public class HomeListTests : SaveRenderTest
{
    /// <summary>In the quotation's choosing mode, a click where a product line's tick box shows ticks that line (not the line
    /// made after it, nor its picture), and deleting the ticked lines takes that line's amount off the total.</summary>
    [Fact]
    public void QuotationLineTickedWhereItShowsLeavesTheTotal()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000"),
                FurnishSteps.Product("table-1", 10002, 111, "1200_800_750")));
            var panel = QuotationSteps.Open(program, requests);
            var lines = panel.GetComponentsInChildren<QuotationButtonNode>();
            Assert.Equal(2, lines.Length);
            double total = panel.TotalCount, first = lines[0].Price * lines[0].NumberCount;
            Assert.True(first > 0 && lines[1].Price > 0, "the lines have no prices");
            Person.Click(panel.SelectBtn.gameObject);
            program.Frames(5);
            Person.Click(lines[0].SelectToggle.gameObject);
            Assert.True(lines[0].SelectToggle.isOn, "the first line's tick box not ticked");
            Assert.False(lines[1].SelectToggle.isOn);
            Person.Click(panel.SelectDeleteBtn.gameObject);
            program.Frames(10);
            Assert.Equal(total - first, panel.TotalCount, 2);
        }
    }

    /// <summary>A picture opened from the library lists its design's pictures as thumbnails (pictures bigger than their cells): a click
    /// on the second one's middle chooses it.</summary>
    [Fact]
    public void PictureThumbnailChosenWhereItShows()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            SaveRenderSteps.Screenshot(program);
            Person.Click(SaveRenderSteps.Top.captureBtn.gameObject);
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Count(t => t.Type == 0) == 2, 120), "no second screenshot");
            SaveRenderSteps.Save(program, requests);
            var photo = SaveRenderSteps.OpenLibraryPicture(program, l => l.ShotBtn, l => l.pictureImageContent);
            ClickPhotoRightNode[] thumbs = null;
            Assert.True(program.RunUntil(() => (thumbs = photo.ContTrans.GetComponentsInChildren<ClickPhotoRightNode>()).Length == 2, 120), "the thumbnails not listed");
            program.Frames(30);
            Person.Click(thumbs[1].gameObject);
            Assert.True(thumbs[1].SelectToggle.isOn, "the second thumbnail not chosen");
            Assert.False(thumbs[0].SelectToggle.isOn);
        }
    }
}
