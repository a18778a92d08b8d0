using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Lists that the program fills while running (issue 38): each entry shows where a click reaches it.</summary>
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
            H17Steps.MemberInRoom(program);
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
}
