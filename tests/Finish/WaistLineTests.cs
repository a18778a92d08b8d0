using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A waist line dropped on a wall in 3D, and its height changed through its panel.</summary>
public class WaistLineTests
{
    const int WaistID = 30401;

    // on a design of a new plan's scale (10: the panel in mm up to the room's 2800) a dropped
    // waist line stands 900 mm up and its panel shows 900; a typed 1500 is kept and the band stands 1.5 m up,
    // also in the 3D house of the design saved on leaving and opened again
    [Fact]
    public void WaistLineHeightChanges()
    {
        using (var program = FurnishSteps.Boot())
        {
            GameObject band;
            var line = DropWaistLine(program, out band);
            Assert.Equal(0.9f, band.GetComponent<MeshFilter>().mesh.vertices.Min(v => v.y), 3);
            var panel = OpenPanel(program, band);
            Assert.Equal("900", panel.disLandInput.text);
            DesignSteps.Retype(panel.disLandInput, "1500");
            UIPointer.Click(panel.sureBtn);
            Assert.True(program.RunUntil(() => line.MarginFloor == 1500, 30));
            Assert.Equal(1.5f, band.GetComponent<MeshFilter>().mesh.vertices.Min(v => v.y), 3);

            // the design saved on leaving and opened again shows the waist line in its 3D house, with its finish
            TilePanelSteps.LeaveSavingAndOpenAgain(program);
            FinishSteps.Go3D(program);
            string url = CSencesController.Instance.fnGetProducts(WaistID.ToString()).FloorTexturedownloadURL;
            Assert.True(program.RunUntil(() => (band = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(GlobalObject.yaoXianParent, line.GUID)) != null
                && band.GetComponent<Renderer>().material.mainTexture?.name == url, 300), "the reopened design's waist line is not shown in 3D");
            Assert.Equal(1.5f, band.GetComponent<MeshFilter>().mesh.vertices.Min(v => v.y), 3);
        }
    }

    // A waist line on a wall is deleted through its panel: its record is marked deleted and its band leaves the 3D house
    [Fact]
    public void WaistLineDeletedFromItsPanel()
    {
        using (var program = FurnishSteps.Boot())
        {
            GameObject band;
            var line = DropWaistLine(program, out band);
            Person.Click(OpenPanel(program, band).delBtn.gameObject);
            Assert.True(program.RunUntil(() => line.DeleteStatus == 1 && band == null, 30), "the waist line is not deleted");
        }
    }

    // a design of a new plan's scale in 3D, the camera in the room, the waist line dropped on wall-2: its record and band
    static YaoXianDto DropWaistLine(ProgramHarness program, out GameObject band)
    {
        var plan = FurnishSteps.Plan();
        plan.Scale = 10;   // a new design's scale
        FurnishSteps.OpenRoom(program, false, plan);
        FinishSteps.Go3D(program);
        House3DSteps.CameraIntoRoom(program);
        FinishSteps.Tile(program, "Walls", WaistID);
        var face = ShareMethods.GetWall3DGObjByWallGUID("wall-2").transform.Find("WallMesh_A").gameObject;
        FinishSteps.Drop3D(program, WaistID, face.GetComponent<Renderer>().bounds.center);
        var wall = ShareMethods.GetWallDataByGUID("wall-2");
        Assert.True(program.RunUntil(() => wall.YaoXianList.Count == 1, 300));
        var line = wall.YaoXianList[0];
        band = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(GlobalObject.yaoXianParent, line.GUID);
        return line;
    }

    // walked in, the band double-clicked where it shows opens its panel
    static HouseClickYaoXian3DPanel OpenPanel(ProgramHarness program, GameObject band)
    {
        FinishSteps.WalkIn(program);
        var bounds = band.GetComponent<Collider>().bounds;
        FinishSteps.DoubleClickAt(program, bounds.center + new Vector3(bounds.size.x / 4, 0, 0));
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseClickYaoXian3DPanel>(), 30));
        return UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>();
    }
}
