using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs C2, C3, C4 and C7: a plan started from the floor-plan search, from a traced picture or from a
/// CAD drawing, and the room functions the service names.
/// </summary>
public class PlanSourcesTests
{
    [Fact]
    public void C7_RoomPanelListsTheServiceRoomTypesWithoutAlert()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            var panel = DesignSteps.ClickRoom(program, ShareMethods.currentProgramData.RoomList[0]);
            program.RunUntil(() => panel.functionDrop.options.Count > 1, 300);
            var names = panel.functionDrop.options.Select(o => o.text).ToList();
            Assert.Contains("客厅", names);
            Assert.Contains("主卧", names);
            Assert.DoesNotContain("会议室", names);               // an office type: the home range does not list it
            Assert.DoesNotContain("房间功能获取失败", SaveRenderSteps.Tip());
        }
    }

    [Fact]
    public void C3_TracedPictureOfARectangleBecomesFourWalls()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var way = DesignSteps.NewDesign(program);
            var picture = new Texture2D(400, 300);                 // white, with a black 8 px frame from (50, 40) to (350, 260)
            for (int y = 0; y < 300; y++)
                for (int x = 0; x < 400; x++)
                {
                    bool inside = x >= 50 && x < 350 && y >= 40 && y < 260, hole = x >= 58 && x < 342 && y >= 48 && y < 252;
                    picture.SetPixel(x, y, inside && !hole ? Color.black : Color.white);
                }
            string file = Path.Combine(program.Folder, "plan.png");
            File.WriteAllBytes(file, picture.EncodeToPNG());
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(way.FasBtn);
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.WallList.Count == 4, 3000), SaveRenderSteps.Tip());
            var plan = ShareMethods.currentProgramData;
            var xs = plan.PointList.Select(p => p.x).ToList();
            var ys = plan.PointList.Select(p => p.y).ToList();
            Assert.Equal(4, plan.PointList.Count);
            Assert.Equal(292, xs.Max() - xs.Min(), 0);            // the strokes' middles, 292 px apart, a pixel taken as 1 cm
            Assert.Equal(212, ys.Max() - ys.Min(), 0);
            Assert.True(GlobalObject.facsimileTexture.activeSelf);
        }
    }
}
