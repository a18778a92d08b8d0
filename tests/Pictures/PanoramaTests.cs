using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A panorama render and the whole-house tour link made from it.</summary>
public class PanoramaTests : SaveRenderTest
{
    /// <summary>
    /// A panorama rendered from the render panel's panorama tab; the 3D menu's tour
    /// button lists it, with it chosen as the cover the tour link is made, shown as a QR code that
    /// reads back as the link, and added to the picture list.
    /// </summary>
    [Fact]
    public void TourLinkIsMadeFromAPanorama()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program);
            SaveRenderSteps.Save(program, requests);                      // the tour is made of a saved design
            FurnishedRoomSteps.To3D(program);
            UIPointer.Click(SaveRenderSteps.Top.worldRenderBtn);          // the room's render view: its panorama tab (the bird's-eye view has none)
            var render = ProgramHarness.Find<RenderImagePanel>();
            Assert.True(program.RunUntil(() => render.gameObject.activeInHierarchy && render.ResolutionPrefabNodeList.Count > 0, 600), "no render panel; " + SaveRenderSteps.LastErrors());
            program.Frames(5);
            Person.Click(render.PanoRenderTog.gameObject);
            program.Frames(5);
            SaveRenderSteps.RenderToEnd(program, render, 3);

            var menu = UIBaseManger.GetWindow<RightBottomPanel>();
            if (!menu.menuTog.isOn) UIPointer.Click(menu.menuTog);
            program.Frames(5);
            Assert.True(UIPointer.Click(menu.menu3dPanel.GetComponent<RightBottom3DPanel>().GeneratePanoBtn), "tour button not clickable");
            var tour = ProgramHarness.Find<GenerateKrPanoNavUrlPanel>();
            KrPanoPrefab row = null;
            Assert.True(program.RunUntil(() => tour.gameObject.activeInHierarchy && (row = tour.GetComponentsInChildren<KrPanoPrefab>().FirstOrDefault()) != null, 300), "the panorama is not offered; " + SaveRenderSteps.LastErrors());
            if (!row.SelectPano.isOn) Person.Click(row.SelectPano.gameObject);      // where they show (not under the bottom-right menu)
            if (!row.SelectFront.isOn) Person.Click(row.SelectFront.gameObject);
            UIPointer.Click(tour.GenerateBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.Posted(requests, "GenerateKrPanoNavUrl") && QrCodeManger.Instance.gameObject.activeInHierarchy && QrCodeManger.Instance.image.sprite != null, 600),
                "no tour link; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            string link = FurnishedRoomSteps.ReadQr(QrCodeManger.Instance.image.sprite.texture);
            Assert.StartsWith(program.Server.BaseUrl, link);
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.Type == 5), 300), "the tour is not in the picture list");
        }
    }
}
