using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A sculpted wall (造型墙) on a wall in 3D, made full and resized through its panel.</summary>
public class SculptedWallTests
{
    public const int SculptedWallID = 30701;

    // a sculpted wall dropped from the catalogue's walls onto a wall; its panel: "full" spreads
    // it over its wall (the wall's length, the room's height), then its size typed and confirmed
    // gives it that width and height; the program runs on while the panel is open (the
    // favourite state's answer, a second later, found no star in the panel's favourite button and threw)
    [Fact]
    public void SculptedWallMadeFullThenResized()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var wall = SculptureTests.DropOnFarWall(program, SculptedWallID);
            Assert.Equal("wall-2", wall.wallGUID);
            FinishSteps.WalkIn(program);
            var obj = ShareMethods.GetProduct3DGObj(wall.gUID);
            var bounds = obj.GetComponent<Collider>().bounds;
            // a spot on it off the screen's labels and handles, below the ceiling (dropped at the face's middle, it reaches above)
            var spot = new[] { -0.45f, 0.45f }.SelectMany(f => new[] { 0.04f, -0.45f }.Select(g => bounds.center + new Vector3(bounds.size.x * f, bounds.size.y * g, 0)))
                .First(p => { var q = GlobalObject.camera3D.WorldToScreenPoint(p); return UIMouse.ObjectAt(new Vector2(q.x, q.y)) == null; });
            FinishSteps.DoubleClickAt(program, spot);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChickScuplature3DPanel>(), 30));
            var panel = UIBaseManger.GetWindow<HouseChickScuplature3DPanel>();
            program.Frames(120);
            Assert.Empty(SaveRenderSteps.Errors);

            UIPointer.Click(panel.fullWallBtn);
            Assert.True(program.RunUntil(() => wall.realSize == "40000_100_2800", 30), wall.realSize);
            var face = SculptureTests.Face().GetComponent<Renderer>().bounds;
            Assert.Equal(face.size.x, Box(obj).size.x, 2);
            Assert.Equal(face.center.x, Box(obj).center.x, 2);

            DesignSteps.Retype(panel.widthInput, "3000");
            DesignSteps.Retype(panel.heightIput, "2000");
            UIPointer.Click(panel.sureBtn);
            Assert.True(program.RunUntil(() => wall.realSize == "3000_100_2000", 30), wall.realSize);
            Assert.Equal(3f, Box(obj).size.x, 2);
            Assert.Equal(2f, Box(obj).size.y, 2);
        }
    }

    /// <summary>The sculpted wall's box in the world (its picking part, as its model's place holds it).</summary>
    static Bounds Box(GameObject obj)
    {
        return obj.transform.GetChild(0).Find("Furniture_XNT").GetComponent<MeshCollider>().bounds;
    }
}
