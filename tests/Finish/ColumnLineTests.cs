using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Skirting lines of walls and columns in 3D, their height changed through their panel.</summary>
public class ColumnLineTests
{
    const string SkirtingID = "30301";

    static void ChangeHeight(ProgramHarness program, GameObject band, string height)
    {
        FinishSteps.WalkIn(program);                          // forward into the room, facing the far wall
        var bounds = band.GetComponent<Collider>().bounds;
        FinishSteps.DoubleClickAt(program, bounds.center + new Vector3(bounds.size.x / 4, 0, 0));
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseClickTiJiaoXian3DPanel>(), 30));
        var panel = UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>();
        DesignSteps.Retype(panel.heightInput, height);
        UIPointer.Click(panel.sureBtn);
        program.Frames(5);
    }

    static float Top(GameObject band) { return band.GetComponent<MeshFilter>().mesh.vertices.Max(v => v.y); }

    // a skirting line dropped on a wall face in 3D goes round the room, as a band along each
    // wall face at the product's height (80 mm); a double click on it opens its panel, whose new
    // height (120 mm) goes round the room's walls and raises their bands
    [Fact]
    public void SkirtingHeightChangesRoundTheRoom()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Go3D(program);
            House3DSteps.CameraIntoRoom(program);
            FinishSteps.Tile(program, "Walls", int.Parse(SkirtingID));
            var face = ShareMethods.GetWall3DGObjByWallGUID("wall-2").transform.Find("WallMesh_A").gameObject;
            FinishSteps.Drop3D(program, int.Parse(SkirtingID), face.GetComponent<Renderer>().bounds.center);
            GameObject band = null;
            Assert.True(program.RunUntil(() => (band = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, "wall-2_a_tijiaoxian")) != null, 300));
            Assert.All(ShareMethods.currentProgramData.WallList, w => Assert.Equal(SkirtingID, w.WallMeshATiJiaoXianID));
            Assert.Equal(0.08f, Top(band), 3);
            ChangeHeight(program, band, "120");
            Assert.All(ShareMethods.currentProgramData.WallList, w => Assert.Equal(12, w.WallMeshATiJiaoXianHeight));
            Assert.Equal(0.12f, Top(band), 3);
            Assert.Equal(0.12f, Top(ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, "wall-0_a_tijiaoxian")), 3);
        }
    }

    // a column's skirting line goes round the column in 3D; its panel's new height changes the
    // column's record and its band
    [Fact]
    public void ColumnSkirtingHeightChanges()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var column = FurnishSteps.Product("column-1", 10301, 141, "500_500_2800", "1000_2000");
            column.zhuZiTiJiaoXianID = SkirtingID;
            column.zhuZiTiJiaoXianHeight = 10;
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(column));
            FinishSteps.Go3D(program);
            GameObject band = null;
            Assert.True(program.RunUntil(() => (band = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, "column-1_TiJiaoXian")) != null, 300));
            Assert.Equal(0.1f, Top(band), 3);
            Assert.Equal(ShareMethods.GetProduct3DGObj("column-1").transform.position.x, band.GetComponent<Collider>().bounds.center.x, 3);
            ChangeHeight(program, band, "150");
            Assert.Equal(15, ShareMethods.GetProductDataByGUID("column-1").zhuZiTiJiaoXianHeight);
            Assert.Equal(0.15f, Top(band), 3);
        }
    }
}
