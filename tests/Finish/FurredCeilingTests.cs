using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A furred ceiling (吊顶) of the catalogue dropped in a room in 3D and edited through its panel.</summary>
public class FurredCeilingTests
{
    public const int FurredCeilingID = 30801;

    // the furred ceiling dragged from the catalogue's ceilings onto the room's ceiling in 3D hangs
    // under it (one dropped on the floor too); its double click where it shows opens its
    // panel, the program runs on with it open (its favourite answer reads the star under
    // favrioutBtn), and a size typed there and confirmed is its size
    [Fact]
    public void FurredCeilingOpensItsPanelAndTakesItsSize()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Go3D(program);
            House3DSteps.CameraIntoRoom(program);
            FinishSteps.Tile(program, "Ceilings", FurredCeilingID);
            FinishSteps.Drop3D(program, FurredCeilingID, new Vector3(20, 2.8f, 15));     // on the room's ceiling, 2.8 m up
            RoomProductDto ceiling = null;
            Assert.True(program.RunUntil(() => (ceiling = ShareMethods.currentProgramData.RoomProductDtoList
                .FirstOrDefault(p => p.productID == FurredCeilingID.ToString() && p.DeleteStatus != 1)) != null, 300));
            FinishSteps.WalkIn(program);
            var obj = ShareMethods.GetProduct3DGObj(ceiling.gUID);
            // it hangs under the ceiling, its top at the ceiling (280 less its 20)
            Assert.Equal(260, ceiling.marginFloor, 3);
            Assert.Equal(2.6f, obj.transform.position.y, 3);
            FinishSteps.DoubleClickAt(program, obj.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DFurrMessagePanel>(), 30));
            var panel = UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>();
            program.Frames(120);
            Assert.Empty(SaveRenderSteps.Errors);

            DesignSteps.Retype(panel.lengthInput, "3000");
            DesignSteps.Retype(panel.widthInput, "1500");
            UIPointer.Click(panel.sureBtn);
            Assert.True(program.RunUntil(() => ceiling.realSize == "3000_1500_200", 30), ceiling.realSize);
            Assert.Equal(3f, obj.GetComponent<Collider>().bounds.size.x, 2);
            Assert.Equal(1.5f, obj.GetComponent<Collider>().bounds.size.z, 2);

            // copied from its panel, the copy double-clicked where it shows is picked as
            // itself (by its model's part: its box is off, as the original's taps left it), so its
            // panel shows its own size, a size saved there lands on it and the original keeps its own
            FinishSteps.DoubleClickAt(program, obj.GetComponentInChildren<MeshCollider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DFurrMessagePanel>(), 30));
            UIPointer.Click(panel.copyBtn);
            RoomProductDto copy = null;
            Assert.True(program.RunUntil(() => (copy = ShareMethods.currentProgramData.RoomProductDtoList
                .FirstOrDefault(p => p.productID == FurredCeilingID.ToString() && p.DeleteStatus != 1 && p != ceiling)) != null, 30));
            var part = ShareMethods.GetProduct3DGObj(copy.gUID).GetComponentInChildren<MeshCollider>();
            GameObject hit;
            Vector3 point;
            OnTap3DSelectGameObject.Get3DHitGameObject(GlobalObject.camera3D.WorldToScreenPoint(part.bounds.center), out hit, out point);
            Assert.Same(part.gameObject, hit);
            foreach (var input in new[] { panel.lengthInput, panel.widthInput })
            {
                FinishSteps.DoubleClickAt(program, part.bounds.center);
                Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DFurrMessagePanel>(), 30));
                Assert.Equal(copy.realSize.Split('_')[0], panel.lengthInput.text);
                DesignSteps.Retype(input, "2222");
                UIPointer.Click(panel.sureBtn);
                program.Frames(10);
            }
            Assert.Equal("2222_2222_200", copy.realSize);
            Assert.Equal("3000_1500_200", ceiling.realSize);

            // one dropped on the floor hangs under the ceiling too
            FinishSteps.Drop3D(program, FurredCeilingID, new Vector3(20, 0, 15));
            RoomProductDto fromFloor = null;
            Assert.True(program.RunUntil(() => (fromFloor = ShareMethods.currentProgramData.RoomProductDtoList
                .FirstOrDefault(p => p.productID == FurredCeilingID.ToString() && p.DeleteStatus != 1 && p != ceiling && p != copy)) != null, 300));
            program.Frames(60);
            Assert.Equal(260, fromFloor.marginFloor, 3);
        }
    }
}
