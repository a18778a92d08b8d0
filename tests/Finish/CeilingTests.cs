using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A ceiling zone drawn on a room's ceiling in the 3D house, and deleted.</summary>
public class CeilingTests
{
    // a double click on the ceiling opens the drawing view; with "draw" on, a press and release
    // on the ceiling make a zone of the room (four corners) with its piece under the ceiling; the
    // piece's double click opens its panel, whose delete removes it
    [Fact]
    public void CeilingZoneIsDrawnAndDeleted()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Go3D(program);
            FinishSteps.WalkIn(program);
            FinishSteps.DoubleClickAt(program, new Vector3(20, 2.8f, 20));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickDrawCeilPanel>(), 30));
            var draw = UIBaseManger.GetWindow<ClickDrawCeilPanel>();
            UIPointer.Click(draw.drawToggle);
            FinishSteps.PressMoveRelease(program, new Vector3(15, 2.8f, 18), new Vector3(25, 2.8f, 24));
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            var zone = Assert.Single(room.CeilingPartitionList);
            Assert.Equal(4, zone.CeilingPartitionPointList.Count);
            Assert.Equal(new[] { 15.0, 25.0 }, zone.CeilingPartitionPointList.Select(p => System.Math.Round(p.x, 1)).Distinct().OrderBy(x => x));
            Assert.False(draw.DrawState);
            UIPointer.Click(draw.completeBtn);
            var piece = GlobalObject.CeilingPartitionParent.GetComponentsInChildren<MeshCollider>().Single(c => c.CompareTag("CeilingPartitionFloor"));
            FinishSteps.DoubleClickAt(program, piece.bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickCeilModifyPanel>(), 30));
            UIPointer.Click(UIBaseManger.GetWindow<ClickCeilModifyPanel>().delBtn);
            program.Frames(3);
            Assert.Empty(room.CeilingPartitionList);
            Assert.Empty(GlobalObject.CeilingPartitionParent.GetComponentsInChildren<MeshCollider>());
        }
    }
}
