using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Switching 2D ↔ 3D, the bird's-eye view, the wall display height, and navigating the 3D view.</summary>
public class House3DTests
{
    // the 2D/3D button builds the room in 3D at the plan's sizes: four walls of the room's
    // height and the walls' thickness, the door's hole cut in its wall, the floor and ceiling, the
    // sofa's placeholder; the wall height buttons lower the walls; back to 2D drops the 3D house
    [Fact]
    public void SwitchTo3DBuildsTheRoom()
    {
        using (var program = House3DSteps.Open3D())
        {
            var a = House3DSteps.Face("wall-0", "WallMesh_A");
            var b = House3DSteps.Face("wall-0", "WallMesh_B");
            var v = a.GetComponent<MeshFilter>().mesh.vertices;
            Assert.Equal(40f, Vector3.Distance(v[2], v[3]), 3);
            Assert.Equal(2.8f, House3DSteps.Height(a), 3);
            // face A looks into the room (z > 0), B out of it, 2 × 240 apart
            Assert.Equal(2.4f, a.GetComponent<MeshFilter>().mesh.vertices[0].z, 3);
            Assert.Equal(-2.4f, b.GetComponent<MeshFilter>().mesh.vertices[0].z, 3);
            // the door's hole: 0.9 × 2.1 of the 40 × 2.8 face; the other walls are whole
            Assert.Equal(40f * 2.8f - 0.9f * 2.1f, House3DSteps.Area(a), 2);
            Assert.Equal(30f * 2.8f, House3DSteps.Area(House3DSteps.Face("wall-1", "WallMesh_A")), 2);
            Assert.NotNull(ShareMethods.GetWinAndDoor3DGObj(House3DSteps.DoorGUID, null));
            GameObject floor, ceil;
            ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(FurnishSteps.RoomGUID, out ceil, out floor);
            Assert.Equal(new Vector3(40f, 0f, 30f), floor.GetComponent<MeshCollider>().bounds.size);
            Assert.Equal(2.8f, ceil.GetComponent<MeshCollider>().bounds.center.y, 3);

            UIPointer.Click(House3DSteps.Top.setwallBtn.gameObject);
            UIPointer.Click(House3DSteps.Top.halfwallBtn.gameObject);
            program.Frames(2);
            Assert.Equal(1.4f, House3DSteps.Height(House3DSteps.Face("wall-2", "WallMesh_A")), 3);
            UIPointer.Click(House3DSteps.Top.setwallBtn.gameObject);
            UIPointer.Click(House3DSteps.Top.nonewallBtn.gameObject);
            program.Frames(2);
            Assert.False(House3DSteps.Face("wall-2", "WallMesh_A").activeSelf);
            UIPointer.Click(House3DSteps.Top.setwallBtn.gameObject);
            UIPointer.Click(House3DSteps.Top.fullwallBtn.gameObject);
            program.Frames(2);
            Assert.Equal(2.8f, House3DSteps.Height(House3DSteps.Face("wall-2", "WallMesh_A")), 3);

            House3DSteps.Switch(program);
            Assert.True(program.RunUntil(() => !ShareMethods.is3D && CHouse3D.all3DWallParent.Count == 0, 100));
            Assert.Null(ShareMethods.GetWall3DGObjByWallGUID("wall-0"));
            Assert.True(GlobalObject.camera2D.gameObject.activeInHierarchy);
        }
    }
}

/// <summary>The 3D view after drawing in 2D.</summary>
public class Orbit2DTests
{
    // a room drawn by a rectangle drag in 2D leaves the 3D camera's turn and tilt as they were:
    // 3D opens looking as before the plan was drawn
    [Fact]
    public void RectangleDragIn2DLeavesThe3DCameraAsItWas()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            float yaw = House3DSteps.Orbit.idealYaw, pitch = House3DSteps.Orbit.idealPitch;
            PlanMouseSteps.Drag(program, new Vector2(1500, 1000), new Vector2(1900, 1300));
            UIPointer.Click(PlanMouseSteps.Top.drawRoomBtn);               // the rectangle tool ends
            FinishSteps.Go3D(program);
            Assert.Equal(yaw, House3DSteps.Orbit.idealYaw);
            Assert.Equal(pitch, House3DSteps.Orbit.idealPitch);
        }
    }
}

/// <summary>Navigating the 3D view, and the bird's-eye view.</summary>
public class Navigate3DTests
{
    // holding W moves the 3D camera closer, a mouse drag turns it; the bird's-eye button
    // puts it above the middle of the plan, looking down
    [Fact]
    public void KeysMouseAndBirdEyeMoveThe3DCamera()
    {
        using (var program = House3DSteps.Open3D())
        {
            var orbit = House3DSteps.Orbit;
            float distance = orbit.IdealDistance;
            InputState.PressKey(KeyCode.W);
            program.Frames(10);
            InputState.ReleaseKey(KeyCode.W);
            Assert.Equal(distance - 10 * 0.125f, orbit.IdealDistance, 3);

            float yaw = orbit.IdealYaw;
            InputState.MousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            program.Frames(1);
            InputState.PressMouse(0);
            program.Frames(1);
            for (int i = 1; i <= 5; i++)
            {
                InputState.MousePosition = new Vector3(Screen.width / 2f + 20 * i, Screen.height / 2f, 0);
                program.Frames(1);
            }
            InputState.ReleaseMouse(0);
            program.Frames(1);
            Assert.Equal(yaw + 100 * orbit.yawSensitivity, orbit.IdealYaw, 2);

            UIPointer.Click(House3DSteps.Top.BirdViewBtn.gameObject);
            program.Frames(200);
            var cam = GlobalObject.camera3D.transform.position;
            Assert.Equal(orbit.maxPitch, orbit.IdealPitch, 2);
            Assert.Equal(20f, cam.x, 0);
            Assert.True(cam.y > 2.8f);
            Assert.Equal(15f, GlobalObject.camera3DTarget.transform.position.z, 2);
        }
    }
}

/// <summary>The single-model view (MobelSingleModelUI): the mobile host opens it (DrawRoomScript.openSingleProductModel).</summary>
public class SingleModelViewTests
{
    // in the desktop's 3D view the single-model view stays closed: a person clicking the Cancel
    // buttons shown there logs no exception (the crash reporter would end the program)
    [Fact]
    public void DesktopShowsNoSingleModelCancel()
    {
        using (var program = House3DSteps.Open3D())
        {
            foreach (var cancel in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<UnityEngine.UI.Button>(true)).Where(b => b.name == "CancelBtn" && b.gameObject.activeInHierarchy).ToList())
                Person.Click(cancel.gameObject);
            program.RunUntil(() => SaveRenderSteps.Errors.Count > 0, 600);
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }
}
