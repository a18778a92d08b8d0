using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A door's panel opened by a double tap on it in the 3D view, and its edit.</summary>
public class Door3DTests
{
    // a double tap on the door in 3D opens its panel with its size; a new width typed there
    // (clicking into the field selects its 900, so the typing replaces it) widens the door's record,
    // its 3D object and the hole in its wall, and is undone by Ctrl+Z
    [Fact]
    public void DoorPanelWidensTheDoorAndItsHole()
    {
        using (var program = House3DSteps.Open3D())
        {
            var door3D = ShareMethods.GetWinAndDoor3DGObj(House3DSteps.DoorGUID, null);
            House3DSteps.DoubleTapAt(program, door3D.transform.position + new Vector3(0, 1f, 0));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>(), 30));
            var panel = UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>();
            Assert.Equal("900", panel.widthInput.text);
            Assert.Equal("2100", panel.heightIput.text);
            Assert.Equal(House3DSteps.DoorID, panel.IDText.text);

            UIPointer.Type(panel.widthInput, "1200");
            UIPointer.Click(panel.sureBtn.gameObject);
            program.Frames(3);
            var door = ShareMethods.GetDoorDataByGUID(House3DSteps.DoorGUID);
            Assert.Equal("1200_240_2100", door.realSize);
            Assert.Equal(40f * 2.8f - 1.2f * 2.1f, House3DSteps.Area(House3DSteps.Face("wall-0", "WallMesh_A")), 2);
            Assert.Equal(1.2f, door3D.GetComponent<BoxCollider>().bounds.size.x, 2);
            Assert.False(ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>());

            InputState.PressKey(KeyCode.LeftControl);
            InputState.PressKey(KeyCode.Z);
            program.Frames(2);
            InputState.ReleaseKey(KeyCode.Z);
            InputState.ReleaseKey(KeyCode.LeftControl);
            Assert.Equal("900_240_2100", ShareMethods.GetDoorDataByGUID(House3DSteps.DoorGUID).realSize);
        }
    }

    // a door tile dragged onto a wall's inner face in 3D shows there at once, its hole
    // cut and its object in the wall (a double tap opens its panel), and the plan has it
    [Fact]
    public void DoorDroppedIn3DShowsInItsWallAtOnce()
    {
        using (var program = House3DSteps.Open3D())
        {
            House3DSteps.CameraIntoRoom(program);
            Vector2 at;
            string camera;      // the door of wall-0 behind the camera: `where` has no point for it (none through an unseen camera)
            Assert.False(ProgramStart.Person.ScreenPoint(ShareMethods.GetWinAndDoor3DGObj(House3DSteps.DoorGUID, null), out at, out camera), camera);
            var face = House3DSteps.Face("wall-2", "WallMesh_A");
            float area = House3DSteps.Area(face);
            FinishSteps.Tile(program, "Doors and windows", int.Parse(House3DSteps.DoorID));
            FinishSteps.Drop3D(program, int.Parse(House3DSteps.DoorID), face.GetComponent<Renderer>().bounds.center);
            Assert.True(program.RunUntil(() => ShareMethods.GetWallDataByGUID("wall-2").WallDoorList.Any(d => d.DeleteStatus != 1), 300), "no door record");
            var door = ShareMethods.GetWallDataByGUID("wall-2").WallDoorList.Single(d => d.DeleteStatus != 1);
            Assert.True(program.RunUntil(() => ShareMethods.GetWinAndDoor3DGObj(door.gUID, null) != null, 10));
            Assert.Equal(area - 0.9f * 2.1f, House3DSteps.Area(face), 2);
            Assert.NotNull(ShareMethods.GetSubGameObjectOnAllChildrenBySubName(DrawRoomScript.drawRoomScript.houseParent, door.gUID));

            House3DSteps.DoubleTapAt(program, ShareMethods.GetWinAndDoor3DGObj(door.gUID, null).transform.position + new Vector3(0, 1f, 0));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickWinsowAndDoorMessag3DPanel>(), 30));
        }
    }

    // the door picked in the plan and dragged 500 straight along its wall (the
    // door, 90 units of a 4000-unit wall, is left by the pointer before the drag's first step) stands
    // there; Ctrl+Z puts it back, Ctrl+Y moves it again
    [Fact]
    public void DoorDraggedInThePlanAlongItsWallIsUndone()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, House3DSteps.Plan());
            Assert.True(program.RunUntil(() => !DownloadAndCreateAssect.downloadAndCreateAssect._doorDtoDic.ContainsKey(House3DSteps.DoorGUID), 300), "the door did not load");
            var door2D = ShareMethods.GetWinAndDoor2DGObj(House3DSteps.DoorGUID);
            var at = Person.ScreenPoint(door2D);
            Person.Click(at);
            program.Frames(10);
            Person.Drag(at, at + (FurnitureSteps.ScreenOf(new Vector2(2000, 0)) - FurnitureSteps.ScreenOf(new Vector2(1500, 0))));
            program.Frames(3);
            Assert.Equal(2000, ShareMethods.GetDoorDataByGUID(House3DSteps.DoorGUID).distanceFromStart, 0);

            Person.Chord(KeyCode.LeftControl, KeyCode.Z);
            program.Frames(3);
            Assert.Equal(1500, ShareMethods.GetDoorDataByGUID(House3DSteps.DoorGUID).distanceFromStart, 0);
            Assert.Equal(at, Person.ScreenPoint(door2D));

            Person.Chord(KeyCode.LeftControl, KeyCode.Y);
            program.Frames(3);
            Assert.Equal(2000, ShareMethods.GetDoorDataByGUID(House3DSteps.DoorGUID).distanceFromStart, 0);
        }
    }
}
