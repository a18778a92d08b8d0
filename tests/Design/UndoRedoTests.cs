using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Undo / redo: a wall thickness change made in the wall panel is recorded in the 2D
/// history (CHouse2D_UndoAndRedo); the top bar's undo and redo buttons (TopOpratePanel.lastBtn/nextBtn
/// → CUserInterface → CSencesController.fnUndoOrRedoOperation) take it back and bring it again.
/// </summary>
public class UndoRedoTests
{
    [Fact]
    public void TopBarUndoAndRedoTakeBackAndReapplyAWallThicknessChange()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.NewDesign(program);
            DesignSteps.LoadPlan(program, FurnishSteps.Plan());
            var guid = ShareMethods.currentProgramData.WallList[0].gUID;
            double before = ShareMethods.GetWallDataByGUID(guid).thickness;
            var panel = DesignSteps.ClickWall(program, ShareMethods.GetWallDataByGUID(guid));
            UIPointer.Click(panel.thickness240Btn);                 // 240 mm: the data keeps mm / 20
            Assert.Equal(12, ShareMethods.GetWallDataByGUID(guid).thickness, 3);
            UIPointer.Click(panel.closeBtn);

            var top = UIBaseManger.GetWindow<TopOpratePanel>();
            UIPointer.Click(top.lastBtn);
            program.Frames(2);
            Assert.Equal(before, ShareMethods.GetWallDataByGUID(guid).thickness, 3);

            UIPointer.Click(top.nextBtn);
            program.Frames(2);
            Assert.Equal(12, ShareMethods.GetWallDataByGUID(guid).thickness, 3);

            UIPointer.Click(top.nextBtn);                           // nothing left to redo: the plan stays
            program.Frames(1);
            Assert.Equal(12, ShareMethods.GetWallDataByGUID(guid).thickness, 3);
        }
    }

    // the 3D top bar's undo and redo, clicked where they show, take back and
    // bring again, in the plan's records and in the 3D view: a door widened 900 → 1200 → 1500 in
    // its panel (its 3D door following each step), a rug dropped from the catalogue (gone from the
    // view and the saved design, then back), a floor finish (the floor as it was, also after a redo and undo again)
    [Fact]
    public void F1_3DTopBarUndoAndRedoRebuildTheHouse()
    {
        using (var program = House3DSteps.Open3D())
        {
            var requests = SaveRenderSteps.Requests(program);
            var top = House3DSteps.Top;
            var door3D = ShareMethods.GetWinAndDoor3DGObj(House3DSteps.DoorGUID, null);
            foreach (var width in new[] { "1200", "1500" })
            {
                House3DSteps.DoubleTapAt(program, door3D.transform.position + new Vector3(0, 1f, 0));
                Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>(), 30));
                var panel = UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>();
                UIPointer.Type(panel.widthInput, width);
                Person.Click(panel.sureBtn.gameObject);
                program.Frames(30);
            }
            foreach (var step in new[] { new { by = top._3dLastBtn, width = 1200 }, new { by = top._3dLastBtn, width = 900 }, new { by = top._3dNextBtn, width = 1200 }, new { by = top._3dNextBtn, width = 1500 } })
            {
                Person.Click(step.by.gameObject);
                program.Frames(2);
                Assert.Equal(step.width + "_240_2100", ShareMethods.GetDoorDataByGUID(House3DSteps.DoorGUID).realSize);
                Assert.Equal(step.width / 1000f, door3D.GetComponent<BoxCollider>().bounds.size.x, 2);
            }

            House3DSteps.CameraIntoRoom(program);
            Vector3 middle;
            TilePanelSteps.FloorPart(out middle);
            FurnitureSteps.OpenCategory(program, "Furniture", "Living room");
            FinishSteps.Drop3D(program, 10104, middle + new Vector3(-8, 0, 5));
            RoomProductDto placed = null;
            Assert.True(program.RunUntil(() => (placed = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p.productID == "10104")) != null
                && ShareMethods.GetProduct3DGObj(placed.gUID) != null, 300), "the rug was not placed");
            Person.Click(top._3dLastBtn.gameObject);
            program.Frames(2);
            Assert.Null(ShareMethods.GetProduct3DGObj(placed.gUID));
            var saved = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Save(program, requests));
            Assert.DoesNotContain(saved["RoomProductDtoList"], p => (string)p["gUID"] == placed.gUID && (int)p["DeleteStatus"] != 1);
            Person.Click(top._3dNextBtn.gameObject);
            program.Frames(2);
            Assert.Equal(0, placed.DeleteStatus);
            Assert.NotNull(ShareMethods.GetProduct3DGObj(placed.gUID));

            GameObject floor;
            ShareMethods.GetRoom3DFloorByRoomGUID(FurnishSteps.RoomGUID, out floor);
            var before = floor.GetComponent<Renderer>().material.mainTexture;
            FinishSteps.Tile(program, "Floors", 30001);
            FinishSteps.Drop3D(program, 30001, middle + new Vector3(8, 0, 5));
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Assert.True(program.RunUntil(() => room.floorTextureID == "30001" && floor.GetComponent<Renderer>().material.mainTexture != before, 300), "the floor was not finished");
            Person.Click(top._3dLastBtn.gameObject);
            program.Frames(2);
            Assert.NotEqual("30001", room.floorTextureID);
            Assert.Equal(before, floor.GetComponent<Renderer>().material.mainTexture);
            Person.Click(top._3dNextBtn.gameObject);
            Assert.True(program.RunUntil(() => room.floorTextureID == "30001" && floor.GetComponent<Renderer>().material.mainTexture != before, 300), "the floor finish was not redone");
            Person.Click(top._3dLastBtn.gameObject);
            program.Frames(2);
            Assert.NotEqual("30001", room.floorTextureID);
            Assert.Equal(before, floor.GetComponent<Renderer>().material.mainTexture);
        }
    }
}
