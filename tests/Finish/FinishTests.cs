using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Finishes, tiles, border lines, ceilings, waist lines, materials, sun and lights in an opened room.</summary>
public class FinishTests
{
    const int TileID = 30101;
    const int SkirtingID = 30301;
    const int BorderID = 30501;
    const int PatternID = 30003;

    // a floor tile dragged from the catalogue onto the room's floor covers it: its floor texture
    // data names the product, tiles at 600 × 600; the drag picture (its hint and cancel button) is gone
    [Fact]
    public void FloorTileDroppedCoversTheRoomFloor()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Tile(program, "Floors", TileID);
            FinishSteps.Drop2D(program, TileID, new Vector2(1500, 1500));
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Assert.True(program.RunUntil(() => room.floorTextureID == TileID.ToString(), 300));
            Assert.Equal(TileID.ToString(), room.FloorTex.ProductID);
            Assert.Equal("600_600", room.FloorTex.TexSize);
            Assert.False(DragImage.Instance.dragimage.activeInHierarchy);
        }
    }

    // a skirting line dragged from the catalogue into the room runs round all its walls (the
    // room's side of each wall names the product)
    [Fact]
    public void SkirtingDroppedInTheRoomGoesRoundItsWalls()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Tile(program, "Walls", SkirtingID);
            FinishSteps.Drop2D(program, SkirtingID, new Vector2(1500, 1500));
            var walls = ShareMethods.currentProgramData.WallList;
            Assert.True(program.RunUntil(() => walls.All(w => w.WallMeshATiJiaoXianID == SkirtingID.ToString()), 300));
        }
    }

    // a border line dropped in the room asks how to make it (ClickCreateBoDaXianPanel); "auto"
    // with a distance from the walls makes the room's border line: on a design of Scale 10 (plan
    // units cm) four corners 250 mm (25 units) inside the wall faces, four lines, the band
    // as wide as the product (150 mm: 15 units); with its 3D bands and inner zone
    [Fact]
    public void AutomaticBorderLineIsMadeRoundTheRoom()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plan = FurnishSteps.Plan();
            plan.Scale = 10;   // a new design's scale
            FurnishSteps.OpenRoom(program, false, plan);
            FinishSteps.Tile(program, "Floors", BorderID);
            FinishSteps.Drop2D(program, BorderID, new Vector2(1500, 1500));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCreateBoDaXianPanel>(), 300));
            var panel = UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>();
            UIPointer.Click(panel.autoBtn);
            DesignSteps.Retype(panel.disInput, "250");
            UIPointer.Click(panel.enterSureBtn);
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            var border = Assert.Single(room.BoDaXianList);
            Assert.Equal(BorderID.ToString(), border.BoDaXianTex.ProductID);
            Assert.Equal(4, border.BoDaXianWalls.Count);
            Assert.Equal(new[] { 265f, 3735f }, border.BoDaXianPoints.Select(p => p.X).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { 265f, 2735f }, border.BoDaXianPoints.Select(p => p.Y).Distinct().OrderBy(x => x));
            Assert.Equal(15f, border.Width);
            Assert.Equal(5, DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(border, false).Count);
        }
    }

    // in a room drawn round the plan's middle, the 3D view turned down by one
    // drag, the automatic border line's zone double-clicked where it shows is the zone, and its far
    // band double-clicked where it shows asks "是否删除整条波打线?": yes deletes the line
    [Fact]
    public void AutomaticBorderLinesBandAndZoneAreDoubleClickedWhereTheyShowIn3D()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            House3DSteps.DrawnRoomSeenFromAbove(program);
            var border = FinishSteps.AutoBorder(program, id => FinishSteps.Drop3D(program, id, Vector3.zero));
            var built = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(border, false);

            var zone = built.Single(o => o.CompareTag("boDaXianFenQu"));
            FinishSteps.DoubleClickAt(program, zone.GetComponent<Collider>().bounds.center);
            Assert.True(SaveRenderSteps.WaitTip(program, "该地面不支持修改", 60), "no tip: " + SaveRenderSteps.Tip());   // the zone has no floor product of its own
            var far = built.Where(o => o.CompareTag("boDaXian")).OrderBy(o => o.GetComponent<Collider>().bounds.center.z).Last();
            FinishSteps.DoubleClickAt(program, far.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 60), "no question");
            Assert.Equal("是否删除整条波打线?", GlobalAlterPanel.Instance.contentText.text);
            Person.Click(GlobalAlterPanel.Instance.sureBtn.gameObject);
            program.Frames(2);
            Assert.Equal(1, border.DeleteStatus);
            Assert.Empty(DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(border, false));
        }
    }

    // a border line made in the plan (a room drawn round its middle, the border product let
    // go in it, auto 250) shows in front of the room's floor, and each strip stays where the floor has it on
    // the screen when the plan is zoomed by the wheel (in, then out) and panned by the arrow key
    [Fact]
    public void AutomaticBorderLineInThePlanFollowsItsZoomAndPan()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            House3DSteps.RoomDrawnRoundThePlansMiddle(program);
            var border = FinishSteps.AutoBorder(program, id => FinishSteps.DropAt(program, id, new Vector2(864, 486)));
            var room = Assert.Single(PlanMouseSteps.Rooms);
            var strips = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(border, false).Where(o => o.CompareTag("boDaXian")).ToArray();
            Assert.Equal(4, strips.Length);
            var floor = GlobalObject.flools.transform.Find(room.gUID).GetComponent<Collider>();
            foreach (var strip in strips)       // the first thing the plan shows at the strip is the strip
                Assert.Equal(strip, Physics.RaycastAll(GlobalObject.camera2D.ScreenPointToRay(Person.ScreenPoint(strip)), 100000f).OrderBy(h => h.distance).First().collider.gameObject);
            System.Func<GameObject, Vector2> place = strip =>      // where the strip shows in the floor's screen rect (0 to 1 across it)
            {
                Vector2 min = GlobalObject.camera2D.WorldToScreenPoint(floor.bounds.min), max = GlobalObject.camera2D.WorldToScreenPoint(floor.bounds.max);
                return Vector2.Scale(Person.ScreenPoint(strip) - min, new Vector2(1 / (max.x - min.x), 1 / (max.y - min.y)));
            };
            var made = strips.Select(place).ToArray();
            var over = new Vector2(Screen.width * 0.75f, Screen.height * 0.7f);
            foreach (System.Action view in new System.Action[] { () => Person.Scroll(over, 3), () => Person.Scroll(over, -6), () => Person.Hold(KeyCode.RightArrow, 20) })
            {
                view();
                program.Frames(2);
                for (int i = 0; i < strips.Length; i++)      // 778 x 583 px at the first view: 0.003 is 2 px
                    Assert.True((place(strips[i]) - made[i]).magnitude < 0.003f, strips[i].name + " at " + place(strips[i]) + ", made at " + made[i]);
            }
        }
    }

    // the automatic border line's far strip in the plan, pressed where it shows and
    // dragged down into the room, follows the mouse tinted (its line where the mouse is) and neither pans
    // the plan nor moves a wall; let go, it is white and its line stands there in the plan and in 3D; the
    // design saved and opened again has it there (in 3D)
    [Fact]
    public void BorderLinesStripDraggedInThePlanMovesItsLine()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var plan = FurnishSteps.Plan();
            plan.Scale = 10;
            FurnishSteps.OpenRoom(program, false, plan);
            var border = FinishSteps.AutoBorder(program, id => FinishSteps.Drop2D(program, id, new Vector2(1500, 1500)));
            var far = border.BoDaXianWalls.Single(w => border.BoDaXianPoints.Where(p => p.GUID == w.BeginPointGUID || p.GUID == w.EndPointGUID).All(p => p.Y == 2735f));
            System.Func<GameObject> strip = () => DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(border, false).Single(o => o.name == far.GUID);
            System.Func<float> lineY = () => FurnitureSteps.ScreenOf(new Vector2(1500, border.BoDaXianPoints.First(p => p.GUID == far.BeginPointGUID).Y)).y;
            var anchor = GlobalObject.houseAnchor.transform.localPosition;
            var corners = string.Join(";", ShareMethods.currentProgramData.PointList.Select(p => p.x + "_" + p.y));

            Vector2 from = Person.ScreenPoint(strip()), to = from - new Vector2(0, 60);
            ProgramStart.Person.Move(from);
            program.Frames(1);
            ProgramStart.Person.Press(from);
            program.Frames(1);
            for (int i = 1; i <= 6; i++)
            {
                Vector2 at = Vector2.Lerp(from, to, i / 6f);
                ProgramStart.Person.Move(at);
                program.Frames(1);
                Assert.True(Mathf.Abs(lineY() - at.y) < 1f, "the line at " + lineY() + ", the mouse at " + at.y);
                Assert.True(Mathf.Abs(GlobalObject.camera2D.WorldToScreenPoint(strip().GetComponent<Collider>().bounds.max).y - at.y) < 1f, "the strip not at the mouse");
                Assert.Equal(new Color(1, 0.7647059f, 0.7647059f), strip().GetComponent<Renderer>().material.color);
            }
            ProgramStart.Person.Release();
            program.Frames(5);
            Assert.Equal(Color.white, strip().GetComponent<Renderer>().material.color);
            Assert.True(Mathf.Abs(lineY() - to.y) < 1f, "let go at " + to.y + ", the line at " + lineY());
            Assert.Equal(anchor, GlobalObject.houseAnchor.transform.localPosition);
            Assert.Equal(corners, string.Join(";", ShareMethods.currentProgramData.PointList.Select(p => p.x + "_" + p.y)));
            float moved = border.BoDaXianPoints.First(p => p.GUID == far.BeginPointGUID).Y;
            Assert.True(moved < 2735f - 50, "the line at " + moved);
            var far3D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(border, false).Single(o => o.name == far.GUID);
            Assert.Equal(moved / ShareMethods.exceptNum, far3D.GetComponent<Collider>().bounds.max.z, 3);

            var room = TilePanelSteps.LeaveSavingAndOpenAgain(program);
            var again = Assert.Single(room.BoDaXianList);
            Assert.Equal(new[] { 265f, moved }, again.BoDaXianPoints.Select(p => p.Y).Distinct().OrderBy(y => y));
            FinishSteps.Go3D(program);
            far3D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(again, false).Single(o => o.name == far.GUID);
            Assert.Equal(moved / ShareMethods.exceptNum, far3D.GetComponent<Collider>().bounds.max.z, 3);
        }
    }

    // a floor pattern piece (拼花) dragged from its tile onto the room in the plan lies
    // flat on the floor where it was let go, with its texture and size, in 2D and in 3D, and moves
    // when dragged in the plan; one dropped on the floor in 3D (the view turned down) is the same,
    // and double-clicked answers that the PC does not edit it; the design saved and opened again
    // shows both where they were
    [Fact]
    public void PatternPieceFromItsTileLiesFlatOnTheFloorIn2DAnd3D()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Tile(program, "Floors", PatternID);
            var first = DropPiece(program, () => FinishSteps.Drop2D(program, PatternID, new Vector2(1500, 1200)));
            AssertShownAt(first, 1500, 1200);
            Vector2 spot = Person.OpenSpotOn(ShareMethods.GetProductGObj(first.gUID));
            Person.Drag(spot, spot + FurnitureSteps.ScreenOf(new Vector2(2500, 1700)) - FurnitureSteps.ScreenOf(new Vector2(1500, 1200)));
            program.Frames(10);
            AssertShownAt(first, 2500, 1700);

            FinishSteps.Go3D(program);
            var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
            Person.Drag(open3D, open3D - new Vector2(0, 200));                              // the view turned to look down
            program.Frames(60);
            FinishSteps.Tile(program, "Floors", PatternID);
            var second = DropPiece(program, () => FinishSteps.Drop3D(program, PatternID, new Vector3(10, 0, 20)));
            AssertShownAt(second, 1000, 2000);
            FinishSteps.DoubleClickAt(program, new Vector3(10, 0, 20));
            Assert.True(SaveRenderSteps.WaitTip(program, "电脑端暂时不支持编辑拼花,请使用iPad端编辑拼花.", 60), "no tip: " + SaveRenderSteps.Tip());

            TilePanelSteps.LeaveSavingAndOpenAgain(program);
            FinishSteps.Go3D(program);
            AssertShownAt(ShareMethods.GetProductDataByGUID(first.gUID), 2500, 1700);
            AssertShownAt(ShareMethods.GetProductDataByGUID(second.gUID), 1000, 2000);
        }
    }

    /// <summary>The drop done; the pattern piece it placed in the room, once made.</summary>
    internal static RoomProductDto DropPiece(ProgramHarness program, System.Action drop)
    {
        var before = ShareMethods.currentProgramData.RoomProductDtoList.Select(p => p.gUID).ToList();
        drop();
        Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Any(p => !before.Contains(p.gUID)), 300), "not placed; " + SaveRenderSteps.LastErrors());
        program.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0, 300);   // its texture loaded, it is made
        var placed = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => !before.Contains(p.gUID));
        Assert.Equal(PatternID.ToString(), placed.productID);
        Assert.Equal(FurnishSteps.RoomGUID, placed.RoomDtoGuid);
        return placed;
    }

    /// <summary>
    /// The piece at the plan point, 1200 × 1200 mm, with its texture: in the plan its picture, in 3D a
    /// flat mesh on the floor.
    /// </summary>
    static void AssertShownAt(RoomProductDto piece, float x, float y)
    {
        string url = CSencesController.Instance.fnGetProducts(PatternID.ToString()).FloorTexturedownloadURL;
        Assert.Equal(new[] { x, y }, piece.coordinate.Split('_').Select(c => Mathf.Round(float.Parse(c))));
        Assert.Equal("1200_1200_15", piece.realSize);
        var image = ShareMethods.GetProductGObj(piece.gUID)?.GetComponent<UITexture>();
        Assert.True(image != null, "no picture in the plan");
        var shown = (Texture)typeof(UITexture).GetField("mTexture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(image);
        Assert.Equal(url, shown?.name);
        Assert.True(Vector2.Distance(new Vector2(x, y), image.transform.localPosition) < 0.5f, "in the plan at " + image.transform.localPosition);
        Assert.Equal(1200 / ShareMethods.furnitureScale, image.width);
        var obj3D = ShareMethods.GetProduct3DGObj(piece.gUID);
        Assert.True(obj3D != null, "no object in 3D");
        Assert.Equal(url, obj3D.GetComponent<Renderer>()?.material.mainTexture?.name);
        var bounds = obj3D.GetComponent<Renderer>().bounds;
        Assert.True(Vector3.Distance(new Vector3(x, 0, y) / ShareMethods.exceptNum, bounds.center) < 0.01f && bounds.size.y < 0.01f, "in 3D at " + bounds.center);
        Assert.Equal(1200 / ShareMethods.furnitureScale / ShareMethods.exceptNum, bounds.size.x, 3);
    }
}
