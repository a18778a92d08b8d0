using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Decorative plaster (硅藻泥商品) dropped on a wall in 3D, its panel's size, full wall and
/// delete. One test a class: a class runs in a process of its own, and the program keeps static
/// state from one boot to the next (a second boot after these steps showed no catalogue menu).
/// </summary>
public class SculptureTests
{
    public const int PlasterID = 30601;

    /// <summary>The plaster (or another wall product) dragged from the catalogue onto the far wall's face (wall-2) in 3D; its record once made.</summary>
    public static RoomProductDto DropOnFarWall(ProgramHarness program, int productID = PlasterID)
    {
        FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
        FinishSteps.Go3D(program);
        House3DSteps.CameraIntoRoom(program);
        FinishSteps.Tile(program, "Walls", productID);
        var face = Face();
        FinishSteps.Drop3D(program, productID, face.GetComponent<Renderer>().bounds.center);
        RoomProductDto plaster = null;
        Assert.True(program.RunUntil(() => (plaster = ShareMethods.currentProgramData.RoomProductDtoList
            .FirstOrDefault(p => p.productID == productID.ToString() && p.DeleteStatus != 1)) != null, 300));
        return plaster;
    }

    public static GameObject Face()
    {
        return ShareMethods.GetWall3DGObjByWallGUID("wall-2").transform.Find("WallMesh_A").gameObject;
    }

    public static Bounds Plaster3D(RoomProductDto plaster)
    {
        var part = ShareMethods.GetProduct3DGObj(plaster.gUID).transform.GetChild(0);
        return part.Find("Furniture01").GetComponent<Renderer>().bounds;
    }

    /// <summary>Inside the room, a double click on the plaster: its panel.</summary>
    public static HouseClickGuiZaoNi3Dpanel OpenPanel(ProgramHarness program, RoomProductDto plaster)
    {
        FinishSteps.WalkIn(program);
        var bounds = ShareMethods.GetProduct3DGObj(plaster.gUID).GetComponent<Collider>().bounds;
        FinishSteps.DoubleClickAt(program, bounds.center - new Vector3(Mathf.Min(bounds.size.x * 0.45f, 5f), 0, 0));
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseClickGuiZaoNi3Dpanel>(), 30));
        return UIBaseManger.GetWindow<HouseClickGuiZaoNi3Dpanel>();
    }

    // plaster dropped on a wall face covers that side: its record stands on the wall, as wide as
    // the face and as high as the room, and its mesh covers the face; its panel's size makes it smaller
    [Fact]
    public void PlasterDroppedCoversTheWall()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plaster = DropOnFarWall(program);
            var face = Face().GetComponent<Renderer>().bounds;
            Assert.Equal("wall-2", plaster.wallGUID);
            Assert.Equal(FurnishSteps.RoomGUID, plaster.RoomDtoGuid);
            Assert.Equal(2800, int.Parse(plaster.realSize.Split('_')[2]));
            Assert.Equal(140, plaster.marginFloor, 3);                      // half the room's height, in plan units
            Assert.Equal(face.size.x, Plaster3D(plaster).size.x, 2);
            Assert.Equal(face.size.y, Plaster3D(plaster).size.y, 2);

            var panel = OpenPanel(program, plaster);
            Assert.Equal(plaster.productID, panel.text.text);
            DesignSteps.Retype(panel.lengthInput, "8000");
            DesignSteps.Retype(panel.heightInput, "1200");
            UIPointer.Click(panel.sureBtn);
            Assert.True(program.RunUntil(() => plaster.realSize.StartsWith("8000_"), 30));
            Assert.Equal(8f, SculptureTests.Plaster3D(plaster).size.x, 2);
            Assert.Equal(1.2f, Plaster3D(plaster).size.y, 2);
        }
    }
}

public class SculptureFullTests
{
    // a smaller plaster of an opened design, shown on its wall in 3D; its panel's "full" spreads
    // it over the wall's face, round the wall's door
    [Fact]
    public void FullSpreadsThePlasterOverTheWall()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plaster = FurnishSteps.Product("plaster-1", SculptureTests.PlasterID, 22260, "8000_1000_1200", "2000_2760");
            plaster.wallGUID = "wall-2";
            plaster.marginFloor = 140;
            var plan = FurnishSteps.Plan(plaster);
            plan.WallList[2].WallDoorList.Add(new RoomWallDoorDto { gUID = "door-1", doorProductID = "0", wallGUID = "wall-2", distanceFromStart = 1000, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00" });
            FurnishSteps.OpenRoom(program, false, plan);
            FinishSteps.Go3D(program);
            plaster = FurnishSteps.Record("plaster-1");
            Assert.Equal(8f, SculptureTests.Plaster3D(plaster).size.x, 2);

            UIPointer.Click(SculptureTests.OpenPanel(program, plaster).fullBtn);
            Assert.True(program.RunUntil(() => !plaster.realSize.StartsWith("8000_"), 30));
            var face = SculptureTests.Face().GetComponent<Renderer>().bounds;
            Assert.Equal(face.size.x, SculptureTests.Plaster3D(plaster).size.x, 2);
            Assert.Equal(face.size.y, SculptureTests.Plaster3D(plaster).size.y, 2);
            Assert.Equal(2800, int.Parse(plaster.realSize.Split('_')[2]));
            Assert.False(Covers(plaster, new Vector2(30, 1.05f)));          // the door: 10 m from the wall's start (x 40), 2.1 m high
            Assert.True(Covers(plaster, new Vector2(30, 2.5f)));            // above it
        }
    }

    /// <summary>Whether the plaster's mesh covers a point of the wall's face (world x and height).</summary>
    static bool Covers(RoomProductDto plaster, Vector2 at)
    {
        var part = ShareMethods.GetProduct3DGObj(plaster.gUID).transform.GetChild(0).Find("Furniture01");
        var mesh = part.GetComponent<MeshFilter>().mesh;
        var v = mesh.vertices.Select(p => { var w = part.TransformPoint(p); return new Vector2(w.x, w.y); }).ToArray();
        var t = mesh.triangles;
        for (int i = 0; i < t.Length; i += 3)
        {
            Vector2 a = v[t[i]], b = v[t[i + 1]], c = v[t[i + 2]];
            float d1 = Cross(b - a, at - a), d2 = Cross(c - b, at - b), d3 = Cross(a - c, at - c);
            if ((d1 >= 0 && d2 >= 0 && d3 >= 0) || (d1 <= 0 && d2 <= 0 && d3 <= 0)) return true;
        }
        return false;
    }

    static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }
}

public class SculptureDeleteTests
{
    // the plaster deleted through its panel leaves the wall as it was: its record deleted, its
    // 3D object gone
    [Fact]
    public void PlasterDeletedLeavesTheWallBare()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plaster = SculptureTests.DropOnFarWall(program);
            UIPointer.Click(SculptureTests.OpenPanel(program, plaster).delBtn);
            Assert.True(program.RunUntil(() => plaster.DeleteStatus == 1, 30));
            program.Frames(2);
            Assert.Null(ShareMethods.GetProduct3DGObj(plaster.gUID));
        }
    }
}

public class SculptureNudgeTests
{
    // the plaster's panel arrows move it in its wall's plane: up raises it, left
    // moves it along the wall (wall-2 runs along x), not into it; the top bar's undo rebuilds it
    // with its texture. Its panel closed, a double click on it opens the panel again
    [Fact]
    public void ArrowsMoveThePlasterOnItsWallAndUndoKeepsItsTexture()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plaster = SculptureTests.DropOnFarWall(program);
            Person.Click(SculptureTests.OpenPanel(program, plaster).closeBtn.gameObject);
            program.Frames(5);
            Assert.False(ProgramHarness.Shown<HouseClickGuiZaoNi3Dpanel>());
            var panel = SculptureTests.OpenPanel(program, plaster);
            var at = ShareMethods.GetProduct3DGObj(plaster.gUID).transform.position;
            Person.Click(panel.upBtn.gameObject);
            Person.Click(panel.leftBtn.gameObject);
            program.Frames(5);
            var moved = ShareMethods.GetProduct3DGObj(plaster.gUID).transform.position;
            Assert.Equal(145, plaster.marginFloor, 3);
            Assert.Equal(at.y + 0.05f, moved.y, 3);
            Assert.Equal(at.z, moved.z, 3);
            Assert.Equal(0.05f, Mathf.Abs(moved.x - at.x), 3);

            Person.Click(panel.closeBtn.gameObject);
            Person.Click(House3DSteps.Top._3dLastBtn.gameObject);
            program.Frames(5);
            var part = ShareMethods.GetProduct3DGObj(plaster.gUID).transform.GetChild(0).Find("Furniture01");
            Assert.Equal(CSencesController.Instance.fnGetProducts(plaster.productID).FloorTexturedownloadURL, part.GetComponent<Renderer>().material.mainTexture?.name);
        }
    }
}
