using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A plan started from the floor-plan search, from a traced picture or from a
/// CAD drawing, and the room functions the service names.
/// </summary>
public class PlanSourcesTests
{
    [Fact]
    public void RoomPanelListsTheServiceRoomTypesWithoutAlert()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            var panel = DesignSteps.ClickRoom(program, ShareMethods.currentProgramData.RoomList[0]);
            program.RunUntil(() => panel.functionDrop.options.Count > 1, 300);
            var names = panel.functionDrop.options.Select(o => o.text).ToList();
            Assert.Contains("客厅", names);
            Assert.Contains("卧室", names);
            Assert.DoesNotContain("会议室", names);               // an office type: the home range does not list it
            Assert.DoesNotContain("房间功能获取失败", SaveRenderSteps.Tip());
        }
    }

    [Fact]
    public void EstateSearchListsItsPlansAndOpensThePickedOne()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var way = DesignSteps.NewDesign(program);
            UIPointer.Click(way.searchBtn);
            var search = HouseUIManger.Instance.HouseTypeSearch;
            Assert.True(program.RunUntil(() => search.gameObject.activeInHierarchy, 60));
            UIPointer.Click(search.localInput);                       // the city picker
            var picker = search.gameObject.GetComponentInChildren<OptionSelector>(true);
            UIPointer.Choose(picker.provinceDropdown, 0);
            UIPointer.Choose(picker.cityDropdown, 0);
            UIPointer.Click(search.sureCityBtn);
            Assert.Equal("北京市-北京市", search.localInput.text);
            UIPointer.Select(search.searchInput.gameObject);
            UIPointer.Type(search.searchInput, "望京");
            var suggestions = search.gameObject.GetComponentInChildren<DropDownTemplate>(true);
            Assert.True(program.RunUntil(() => suggestions.gameObject.activeInHierarchy && suggestions.GetComponentsInChildren<Button>().Length > 0, 300));
            UIPointer.Click(suggestions.GetComponentsInChildren<Button>()[0]);
            Assert.Equal("望京花园", search.searchInput.text);
            UIPointer.Click(search.searchBtn);
            var result = HouseUIManger.Instance.HouseResult;
            Assert.True(program.RunUntil(() => result.Plans != null, 300));
            Assert.Equal(2, result.Plans.Count);
            var rows = result.content.GetComponentsInChildren<Button>();
            Assert.Equal(2, rows.Length);
            Person.Click(rows[0].gameObject);                          // where the first plan's row shows
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.RoomList.Count == 1
                && DrawRoomScript.drawRoomScript.load2DOrGo3DScene, 3000));
            var plan = ShareMethods.currentProgramData;
            Assert.Equal(4, plan.WallList.Count);
            Assert.Equal("客厅", plan.RoomList[0].name);
            Assert.Equal(20, plan.RoomList[0].floorMaterialArea, 2);      // as its description says: 一室 20㎡
            Assert.NotEqual("catalogue-plan-1", plan.gUID);              // a copy of the catalogue's plan: new GUIDs
        }
    }

    [Fact]
    public void TracedPictureOfARectangleBecomesFourWalls()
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
            var requests = SaveRenderSteps.Requests(program);
            Person.Click(way.FasBtn.gameObject);
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.WallList.Count == 4, 3000), SaveRenderSteps.Tip());
            var review = UIBaseManger.GetWindow<FacsimilePanel>();         // the traced walls are offered for review: kept
            Assert.True(program.RunUntil(() => review.endUI.activeInHierarchy, 60), "no review of the traced walls");
            Person.Click(review.sureBtn.gameObject);
            var plan = ShareMethods.currentProgramData;
            var xs = plan.PointList.Select(p => p.x).ToList();
            var ys = plan.PointList.Select(p => p.y).ToList();
            Assert.Equal(4, plan.PointList.Count);
            Assert.Equal(292, xs.Max() - xs.Min(), 0);            // the strokes' middles, 292 px apart, a pixel taken as 1 cm
            Assert.Equal(212, ys.Max() - ys.Min(), 0);
            Assert.Single(plan.RoomList);
            Assert.True(GlobalObject.facsimileTexture.activeSelf);
            Assert.Equal(10, plan.Scale);                          // a new design's: its plan units (cm) to the mm it shows
            Person.Click(SaveRenderSteps.Top.planeSaveBtn.gameObject);  // saved as a new design is: under its own GUID
            program.RunUntil(() => SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution") || ProgramHarness.Shown<SaveWithEditPanel>(), 600);
            if (ProgramHarness.Shown<SaveWithEditPanel>()) Person.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn.gameObject);
            Assert.False(string.IsNullOrEmpty(plan.gUID));
            SavedDesign stored = null;
            Assert.True(program.RunUntil(() => (stored = SaveRenderSteps.Stored(program, plan.gUID)) != null, 600), SaveRenderSteps.Tip() + " " + SaveRenderSteps.LastErrors());
            Assert.Equal(10, (double)SaveRenderSteps.StoredJson(program, stored)["Scale"]);
        }
    }

    /// <summary>A room.dxf (mm): a 4 m × 3 m room drawn as the outer and inner faces of 240 mm
    /// walls, eight lines on layer WALL, the outer ones first from (0, 0), and a DOOR insert on layer WINDOW
    /// at (2000, 0) on the bottom wall's outer face (the file defines no block for it).</summary>
    static string RoomDxf()
    {
        var dxf = new System.Text.StringBuilder();
        System.Action<string> pairs = text => { foreach (var v in text.Split('|')) dxf.Append(v.Trim()).Append('\n'); };
        System.Action<double, double, double, double> line = (x1, y1, x2, y2) =>
            pairs(string.Format(System.Globalization.CultureInfo.InvariantCulture, "0|LINE|8|WALL|10|{0}|20|{1}|11|{2}|21|{3}", x1, y1, x2, y2));
        pairs("0|SECTION|2|ENTITIES");
        foreach (var o in new[] { 0.0, 240.0 })
        {
            line(o, o, 4000 - o, o); line(4000 - o, o, 4000 - o, 3000 - o); line(4000 - o, 3000 - o, o, 3000 - o); line(o, 3000 - o, o, o);
        }
        pairs("0|INSERT|8|WINDOW|2|DOOR|10|2000|20|0|50|0|0|ENDSEC|0|EOF");
        return dxf.ToString();
    }

    [Fact]
    public void CadDrawingBecomesFourWallsARoomAndADoor()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var way = DesignSteps.NewDesign(program);
            string file = Path.Combine(program.Folder, "room.dxf");
            File.WriteAllText(file, RoomDxf());
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(way.CADBtn);
            program.RunUntil(() => ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.WallList.Any(w => w.WallDoorList.Count > 0), 3000);
            var plan = ShareMethods.currentProgramData;
            Assert.Equal(4, plan.WallList.Count(w => w.DeleteStatus != 1));
            Assert.Single(plan.RoomList);
            var doorWall = Assert.Single(plan.WallList, w => w.WallDoorList.Count > 0);
            Assert.Single(doorWall.WallDoorList);
            var ends = plan.PointList.Where(p => p.gUID == doorWall.BeginPointGUID || p.gUID == doorWall.EndPointGUID).ToList();
            Assert.Equal(376, System.Math.Abs(ends[0].x - ends[1].x), 0);    // the bottom wall, centre line to centre line (cm)
            Assert.Equal(ends[0].y, plan.PointList.Min(p => p.y), 0);
        }
    }

}
