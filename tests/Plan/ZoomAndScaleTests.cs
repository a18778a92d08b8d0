using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Zoom and the opened plan's display scale: the wheel and the slider zoom an opened plan, the wheel zooms the 3D view; products and openings stand where the plan has them relative to the walls.</summary>
public class ZoomAndScaleTests : SaveRenderTest
{
    /// <summary>The wheel over the plan and the scale slider zoom the opened plan (walls and products alike), the wheel in 3D the 3D camera only, and back in the plan the slider's "bigger" zooms a step from the plan's scale; nothing throws.</summary>
    [Fact]
    public void WheelAndSliderZoomThePlanAndTheWheelThe3DView()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanSteps.OpenFromHome(program, House3DSteps.Plan());
            var sofa = ShareMethods.GetProductGObj(House3DSteps.SofaGUID);
            float before = Zoom();
            var over = new Vector2(Screen.width * 0.75f, Screen.height * 0.7f);
            Assert.Null(UIMouse.ObjectAt(over));
            Person.Scroll(over, 1);
            program.Frames(2);
            Assert.Equal(before * 1.125f, Zoom(), 3);
            Assert.Equal(PlanSteps.Screen(2000, 1500), Person.ScreenPoint(sofa));

            var slider = UIBaseManger.GetWindow<SetCameraScalePanel>().slider;
            var at = Person.ScreenPoint(slider.gameObject);
            UIPointer.Enter(slider.gameObject);           // the mouse comes over the slider
            program.Frames(1);
            float scroll = Zoom();
            UIPointer.Drag(slider.gameObject, at, at + new Vector2(30, 0));
            program.Frames(2);
            Assert.True(Zoom() > scroll * 1.1f, "the slider did not zoom the plan");
            UIPointer.Exit(slider.gameObject);            // the mouse leaves the slider, then the wheel zooms out
            Person.Scroll(over, -1);
            program.Frames(2);
            Assert.Equal(PlanSteps.Screen(2000, 1500), Person.ScreenPoint(sofa));

            House3DSteps.Switch(program);
            Assert.True(program.RunUntil(() => ShareMethods.is3D, 120));
            program.Frames(10);
            float plan = DrawRoomScript.drawRoomScript.curScaleSize, distance = House3DSteps.Orbit.IdealDistance;
            Person.Scroll(new Vector2(Screen.width * 0.3f, Screen.height * 0.3f), 1);
            program.Frames(2);
            Assert.True(House3DSteps.Orbit.IdealDistance < distance, "the wheel did not zoom the 3D view");
            Assert.Equal(plan, DrawRoomScript.drawRoomScript.curScaleSize);

            House3DSteps.Switch(program);                 // back in the plan, zoomed out below 1 with the wheel, to 3D and back again:
            Assert.True(program.RunUntil(() => !ShareMethods.is3D, 120));   // the slider starts at the plan's scale, so its "bigger" zooms a step from there
            program.Frames(10);
            for (int i = 0; i < 3; i++) { Person.Scroll(over, -1); program.Frames(2); }
            House3DSteps.Switch(program);
            Assert.True(program.RunUntil(() => ShareMethods.is3D, 120));
            program.Frames(10);
            House3DSteps.Switch(program);
            Assert.True(program.RunUntil(() => !ShareMethods.is3D, 120));
            program.Frames(10);
            float back = DrawRoomScript.drawRoomScript.curScaleSize;
            Assert.True(back < 1f, "the plan's scale is " + back);
            Person.Click(UIBaseManger.GetWindow<SetCameraScalePanel>().BiggerBtn.gameObject);
            program.Frames(2);
            Assert.Equal(back + 0.5f, DrawRoomScript.drawRoomScript.curScaleSize, 3);
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>The plan's zoom on the screen: the plan anchor's scale in the world.</summary>
    static float Zoom() { var plan = GlobalObject.houseAnchor.transform; return (plan.TransformPoint(Vector3.right) - plan.position).x; }

    /// <summary>In the opened plan (display scale 0.75) a sofa at 2000_2300, a window on wall-1 and a door 1500 along wall-0 show where the walls have them.</summary>
    [Fact]
    public void ProductsAndOpeningsShowWhereThePlanHasThem()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var plan = FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "2000_2300"));
            plan.WallList[1].WallWindowList.Add(new RoomWallWindowDto { gUID = "win-1", doorProductID = "141161", wallGUID = "wall-1", distanceFromStart = 1500, realSize = "1500_240_1500", originalSize = "1500_240_1500", FlipStatus = "00", marginFloor = 900 });
            plan.WallList[0].WallDoorList.Add(new RoomWallDoorDto { gUID = "door-1", doorProductID = House3DSteps.DoorID, wallGUID = "wall-0", distanceFromStart = 1500, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00" });
            PlanSteps.OpenFromHome(program, plan);
            Assert.Equal(0.75f, DrawRoomScript.drawRoomScript.curScaleSize);
            Assert.Equal(PlanSteps.Screen(2000, 2300), Person.ScreenPoint(ShareMethods.GetProductGObj("sofa-1")));
            Assert.Equal(PlanSteps.Screen(4000, 0).x, Person.ScreenPoint(GameObject.Find("win-1")).x, 1);
            Assert.Equal(PlanSteps.Screen(1500, 0), Person.ScreenPoint(ShareMethods.GetWinAndDoor2DGObj("door-1")));
        }
    }
}
