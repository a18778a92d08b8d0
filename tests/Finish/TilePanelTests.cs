using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The tile panel and a hand-drawn border line in the opened room, in 3D.</summary>
public class TilePanelTests
{
    const int TileID = 30101;

    // a floor tiled, then double-clicked in 3D, opens the tile panel with its tile size; a new
    // size, an offset step and a turn change the room's floor texture data, and the size is kept
    // in the design saved on leaving and opened again from the designs page
    [Fact]
    public void TileSizeChangedInThePanelIsKeptInTheSavedDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var panel = TilePanelSteps.OpenTilePanel(program, TileID);
            Assert.Equal("600", panel.lengthInput.text);
            Assert.Equal(TileID.ToString(), panel.text.text);
            UIPointer.Click(panel.upBtn);
            UIPointer.Click(panel.dragRotation._90Btn);
            DesignSteps.Retype(panel.lengthInput, "800");
            DesignSteps.Retype(panel.widthInput, "400");
            UIPointer.Click(panel.sureBtn);
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Assert.Equal("800_400", room.FloorTex.TexSize);
            Assert.Equal("0.5_0", room.FloorTex.TexOffset);
            Assert.Equal(90, room.FloorTex.TexAngle);
            Assert.False(ProgramHarness.Shown<CiZhuanViewMessagePanel>());
            GameObject floor;   // the 3D floor shows the tile turned a quarter, 800 × 400 mm (its mesh's UVs)
            ShareMethods.GetRoom3DFloorByRoomGUID(FurnishSteps.RoomGUID, out floor);
            var mesh = floor.GetComponent<MeshFilter>().mesh;
            var uv = (Vector2[])typeof(Mesh).GetProperty("uv").GetValue(mesh);
            Assert.All(mesh.vertices.Zip(uv, (v, t) => (v, t)), p => Assert.True(Vector2.Distance(new Vector2(p.v.z / 8f, -p.v.x / 4f), p.t) < 1e-3f));

            var reopened = TilePanelSteps.LeaveSavingAndOpenAgain(program);
            Assert.Equal("800_400", reopened.FloorTex.TexSize);
            Assert.Equal(TileID.ToString(), reopened.FloorTex.ProductID);
        }
    }

    // a border line dropped on the floor in 3D, "by hand", on a design of Scale 10 (plan units
    // cm): taps on the floor place its corners, the side just drawn is offered in mm and takes the
    // 300 mm typed in the point panel, a corner tapped 0.9 m from the first is a corner, and a tap
    // on the first corner closes it: the room's border line with those corners and a 150 mm band
    // (15 units), its bands and zone in 3D and in the plan; asked about after a tap on a band and the
    // Delete key, and after a double click on it; deleted whole on yes
    [Fact]
    public void BorderLineDrawnByHandIsMadeFromTheTappedCorners()
    {
        const int BorderID = 30501;
        using (var program = SaveRenderSteps.Boot())
        {
            var plan = FurnishSteps.Plan();
            plan.Scale = 10;   // a new design's scale
            FurnishSteps.OpenRoom(program, false, plan);
            FinishSteps.Go3D(program);
            House3DSteps.CameraIntoRoom(program);
            FinishSteps.Tile(program, "Floors", BorderID);
            Vector3 m;
            TilePanelSteps.FloorPart(out m);
            FinishSteps.Drop3D(program, BorderID, m + new Vector3(0, 0, 5));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCreateBoDaXianPanel>(), 300));
            Person.Click(UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().handBtn.gameObject);
            Assert.True(ProgramHarness.Shown<ClickShowBoDaXianPanel>());

            TilePanelSteps.TapAt(program, m + new Vector3(-6, 0, 3));
            TilePanelSteps.TapAt(program, m + new Vector3(-5, 0, 3));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickBoDaXianPointPanel>(), 30));
            var side = UIBaseManger.GetWindow<ClickBoDaXianPointPanel>();
            Assert.InRange(int.Parse(side.lengthInput.text), 999, 1000);   // the 1 m side, in mm (the panel drops the decimals)
            DesignSteps.Retype(side.lengthInput, "300");
            Person.Click(side.saveBtn.gameObject);   // where it shows while the drawing's panel is open
            TilePanelSteps.TapAt(program, m + new Vector3(-3, 0, 7));
            // the drawing's "back" asks first: "continue drawing" keeps the line drawn so far
            Person.Click(UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().closeBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 60));
            Person.Click(GlobalAlterPanel.Instance.sureBtn.gameObject);
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<GlobalAlterPanel>(), 120));
            TilePanelSteps.TapAt(program, m + new Vector3(-6, 0, 3.9f));
            TilePanelSteps.TapAt(program, m + new Vector3(-6, 0, 3));

            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            var border = Assert.Single(room.BoDaXianList);
            Assert.Equal(BorderID.ToString(), border.BoDaXianTex.ProductID);
            Assert.Equal(15f, border.Width);
            var x = border.BoDaXianPoints.Select(p => Mathf.Round(p.X - m.x * 100)).ToArray();
            var y = border.BoDaXianPoints.Select(p => Mathf.Round(p.Y - m.z * 100)).ToArray();
            Assert.Equal(new float[] { -600, -570, -300, -600 }, x);
            Assert.Equal(new float[] { 300, 300, 700, 390 }, y);
            Assert.Equal(4, border.BoDaXianWalls.Count);
            var built = DownloadAndCreateAssect.downloadAndCreateAssect;
            Assert.Equal(5, built.getBoDaXianGroupObjs(border, false).Count);
            Assert.Equal(5, built.getBoDaXianGroupObjs2D(border, false).Count);
            Assert.False(ProgramHarness.Shown<ClickShowBoDaXianPanel>());
            Assert.False(CHouse3D.cHouse3D.isBeginDrawBoDaXian);

            // the band tapped once, then the Delete key, and a double click on it ask whether to
            // delete the whole line: cancel keeps it; tapped and Delete again, yes deletes it
            var band = m + new Vector3(-5.95f, 0, 3.45f);   // on the last side's band
            System.Action tapAndDelete = () => { TilePanelSteps.TapAt(program, band); Person.Chord(KeyCode.Delete); };
            foreach (System.Action ask in new System.Action[] { tapAndDelete, () => House3DSteps.DoubleTapAt(program, band) })
            {
                ask();
                Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 60), "no question");
                Assert.Equal("是否删除整条波打线?", GlobalAlterPanel.Instance.contentText.text);
                Person.Click(GlobalAlterPanel.Instance.canBtn.gameObject);
                program.Frames(2);
                Assert.Equal(0, border.DeleteStatus);
                Assert.Equal(5, built.getBoDaXianGroupObjs(border, false).Count);
                Assert.Equal(5, built.getBoDaXianGroupObjs2D(border, false).Count);
            }
            tapAndDelete();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 60), "no question");
            Person.Click(GlobalAlterPanel.Instance.sureBtn.gameObject);
            program.Frames(2);
            Assert.Equal(1, border.DeleteStatus);
            Assert.Empty(built.getBoDaXianGroupObjs(border, false));
            Assert.Empty(built.getBoDaXianGroupObjs2D(border, false));
        }
    }

    // hand drawing left by the drawing panel's close and "back": the corners drawn so far are
    // dropped (a line drawn next has only its own) and the menus come back
    [Fact]
    public void BorderLineLeftUnfinishedIsDropped()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var plan = FurnishSteps.Plan();
            plan.Scale = 10;   // a new design's scale
            FurnishSteps.OpenRoom(program, false, plan);
            FinishSteps.Go3D(program);
            House3DSteps.CameraIntoRoom(program);
            FinishSteps.Tile(program, "Floors", 30501);
            Vector3 m;
            TilePanelSteps.FloorPart(out m);
            FinishSteps.Drop3D(program, 30501, m + new Vector3(0, 0, 5));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCreateBoDaXianPanel>(), 300));
            UIPointer.Click(UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().handBtn);
            TilePanelSteps.TapAt(program, m + new Vector3(-6, 0, 3));
            TilePanelSteps.TapAt(program, m + new Vector3(6, 0, 3));
            TilePanelSteps.TapAt(program, m + new Vector3(6, 0, 10));
            UIPointer.Click(UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().closeBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<GlobalAlterPanel>(), 60));
            UIPointer.Click(GlobalAlterPanel.Instance.canBtn);
            Assert.False(CHouse3D.cHouse3D.isBeginDrawBoDaXian);
            Assert.True(ProgramHarness.Shown<LeftMenuManger>());

            Assert.Empty(ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).BoDaXianList);

            // drawn again: a triangle of its own corners only
            FinishSteps.Tile(program, "Floors", 30501);
            TilePanelSteps.FloorPart(out m);
            FinishSteps.Drop3D(program, 30501, m + new Vector3(0, 0, 5));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCreateBoDaXianPanel>(), 300));
            UIPointer.Click(UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().handBtn);
            TilePanelSteps.TapAt(program, m + new Vector3(-2, 0, 5));
            TilePanelSteps.TapAt(program, m + new Vector3(4, 0, 5));
            TilePanelSteps.TapAt(program, m + new Vector3(1, 0, 9));
            TilePanelSteps.TapAt(program, m + new Vector3(-2, 0, 5));
            var border = Assert.Single(ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).BoDaXianList);
            Assert.Equal(3, border.BoDaXianPoints.Count);
        }
    }
}
