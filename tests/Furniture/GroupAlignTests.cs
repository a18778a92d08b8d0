/*
 * Tests that drive a booted program through the plan's group tools, using the mouse and keys, and
 * then check both the saved product records and the scene objects. Each test opens a room, enters
 * combine or align mode from the top bar, picks products by clicking them or by dragging a
 * rectangle, and finishes with the mode's complete button. A group that is already picked is also
 * turned by its handle and nudged with an arrow key. Undo is the top bar's last button. Each test
 * boots its own program inside a using block, so the harness is disposed even when an assert
 * fails.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Furniture picked in the plan with the mouse (a click on each, or the two corners of
/// the combine rectangle: a left click, then a right click) grouped, lined up and turned.
/// </summary>
public class GroupAlignTests
{
    /// <summary>
    /// Splits the record's coordinate string on underscores and keeps the first two numbers as x
    /// and y, so "2500_2200" gives (2500, 2200).
    /// </summary>
    static Vector2 At(string guid)
    {
        var c = FurnishSteps.Record(guid).coordinate.Split('_').Select(float.Parse).ToArray();
        return new Vector2(c[0], c[1]);
    }

    /// <summary>
    /// The sofa stands at (1500, 1000), the table at (2500, 2200) and the lamp at (3400, 600).
    /// Sizes are given in mm, and a tenth of each size is its extent in plan units.
    /// </summary>
    static HouseLayoutSolutionDto ThreeProducts()
    {
        return FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "1500_1000"),
            FurnishSteps.Product("table-1", 10105, 122, "1200_800_10", "2500_2200"),
            FurnishSteps.Product("lamp-1", 10002, 111, "1200_800_750", "3400_600"));
    }

    [Fact]
    public void CombineRectanglePicksTheProductsInsideIt()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, ThreeProducts());
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planeCombineBtn);
            // Waits for the combine panel before any click, because clicks sent earlier would not
            // reach combine mode.
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<TormeTia.CombinePanel>(), 30));
            // The rectangle from (1200, 800) to (2800, 2400) contains the sofa and the table, but
            // not the lamp at x 3400 and y 600.
            Person.Click(FurnitureSteps.ScreenOf(new Vector2(1200, 800)));          // the rectangle's first corner (finger 0)
            // A couple of frames let the first corner register before the second click arrives.
            program.Frames(2);
            Person.Click(FurnitureSteps.ScreenOf(new Vector2(2800, 2400)), 1);      // its second corner (finger 1)
            program.Frames(2);
            // The names are sorted because the test does not depend on the order in which products
            // were picked.
            Assert.Equal(new[] { "sofa-1", "table-1" }, ShareMethods.shareMethods.currentGroupObjs.Select(g => g.name).OrderBy(n => n));
            UIPointer.Click(UIBaseManger.GetWindow<TormeTia.CombinePanel>().completBtn);
            program.Frames(3);
            // Records with DeleteStatus 1 are deleted groups, so Single expects exactly one live
            // group.
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus != 1);
            Assert.Equal(new[] { "sofa-1", "table-1" }, group.Products.OrderBy(n => n));
        }
    }

    // a complete with one product picked makes no group and leaves nothing picked; the next try's
    // group is made of its own picks, and its complete ends the combine mode (the top bar back)
    [Fact]
    public void RefusedTryLeavesNothingPickedAndAMadeGroupClosesTheCombineMode()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, ThreeProducts());
            // The panel instance is fetched once and reused for both tries, so the same window
            // serves after it is closed and opened again.
            var combine = UIBaseManger.GetWindow<TormeTia.CombinePanel>();
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planeCombineBtn);
            Person.Click(ShareMethods.GetProductGObj("lamp-1"));
            program.Frames(2);
            UIPointer.Click(combine.completBtn);
            program.Frames(3);
            Assert.Empty(ShareMethods.shareMethods.currentGroupObjs);
            // The refused complete also closes the panel, which is why the second try clicks the
            // combine button again.
            Assert.False(ProgramHarness.Shown<TormeTia.CombinePanel>());

            // The second try clicks the sofa and table directly instead of dragging a rectangle.
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planeCombineBtn);
            Person.Click(ShareMethods.GetProductGObj("sofa-1"));
            program.Frames(2);
            Person.Click(ShareMethods.GetProductGObj("table-1"));
            program.Frames(2);
            UIPointer.Click(combine.completBtn);
            program.Frames(3);
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus != 1);
            Assert.Equal(new[] { "sofa-1", "table-1" }, group.Products.OrderBy(n => n));
            Assert.False(ProgramHarness.Shown<TormeTia.CombinePanel>());
            Assert.True(ProgramHarness.Shown<TopOpratePanel>());
            Assert.False(ShareMethods.shareMethods.isAddProductGroup);
        }
    }

    [Fact]
    public void TwoProductsPickedAreAlignedAndUndoPutsThemBack()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, ThreeProducts());
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planeAlignBtn);
            // Align mode must be showing before the picks, in the same way as combine mode.
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<AlignPanel>(), 30));
            Person.Click(ShareMethods.GetProductGObj("sofa-1"));
            program.Frames(2);
            Person.Click(ShareMethods.GetProductGObj("table-1"));
            program.Frames(2);
            var panel = UIBaseManger.GetWindow<AlignPanel>();
            UIPointer.Click(panel.leftBtn);
            UIPointer.Click(panel.completBtn);
            program.Frames(3);
            // the table's left edge (2500 - 60) meets the sofa's (1500 - 120); the lamp was not picked
            Assert.Equal(1440f, At("table-1").x, 1);
            Assert.Equal(2200f, At("table-1").y, 1);
            // The sofa's left edge at 1380 is already the leftmost, so the sofa does not move,
            // while the table shifts 1060 to meet it.
            Assert.Equal(1500f, At("sofa-1").x, 1);
            Assert.Equal(3400f, At("lamp-1").x, 1);
            // The scene object's local position must follow the record.
            Assert.Equal(1440f, ShareMethods.GetProductGObj("table-1").transform.localPosition.x, 1);
            Assert.False(ShareMethods.shareMethods.isAddProductGroup);

            // One undo puts both the record and the scene object back at 2500.
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().lastBtn);
            program.Frames(3);
            Assert.Equal(2500f, At("table-1").x, 1);
            Assert.Equal(2500f, ShareMethods.GetProductGObj("table-1").transform.localPosition.x, 1);
        }
    }

    [Fact]
    public void AGroupTurnedByItsHandleTurnsItsMembersTogetherAndUndoTurnsThemBack()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurniturePlans.GroupedRoom());
            Person.Click(ShareMethods.GetProductGObj("sofa-1"));        // chosen: the handle shows on it
            program.Frames(20);
            // The rotation handle is a child of the shared 2D arrow gizmo, and it appears only
            // after a product of the group is chosen.
            var handle = DrawRoomScript.drawRoomScript.Arrow2D.transform.Find("Rotation").gameObject;
            Assert.True(handle.activeInHierarchy);
            var centre = new Vector2(1500, 1600);                        // the group's node (its coordinate)
            var from = Person.ScreenPoint(handle);
            var arm = from - FurnitureSteps.ScreenOf(centre);
            // The target is the arm turned by 90 degrees, (-y, x), with the same length. The drag
            // is split into 100 steps so the turn follows the pointer.
            Person.Drag(from, FurnitureSteps.ScreenOf(centre) + new Vector2(-arm.y, arm.x), 100);   // a slow quarter turn about the group
            program.Frames(3);
            double turn = FurnishSteps.Record("sofa-1").angle;
            // The angle is only bounded because of screen rounding. The measured value then sets
            // the exact expected positions.
            Assert.True(turn > 45 && turn < 135, "turned " + turn);
            Assert.Equal(turn, FurnishSteps.Record("table-1").angle, 3);
            // both went round the group's centre by that angle, each at its distance from it
            foreach (var member in new[] { new { guid = "sofa-1", was = new Vector2(1500, 1000) }, new { guid = "table-1", was = new Vector2(1500, 2200) } })
            {
                Vector2 d = member.was - centre;
                float r = (float)(turn * Mathf.Deg2Rad);
                // This is the standard 2D rotation of the offset. At 90 degrees, the sofa's offset
                // (0, -600) becomes (600, 0), which puts the sofa at (2100, 1600).
                Vector2 expected = centre + new Vector2(d.x * Mathf.Cos(r) - d.y * Mathf.Sin(r), d.x * Mathf.Sin(r) + d.y * Mathf.Cos(r));
                Assert.Equal(expected.x, At(member.guid).x, 0);
                Assert.Equal(expected.y, At(member.guid).y, 0);
                Assert.Equal(expected.x, ShareMethods.GetProductGObj(member.guid).transform.localPosition.x, 0);
            }

            // then nudged: the turned group moves as it stands (from the middle of its new footprint)
            var sofaAt = At("sofa-1");
            // Holding the right arrow once moves the group 5 plan units along x, whatever its
            // angle.
            Person.Hold(KeyCode.RightArrow, 1);
            program.Frames(3);
            Assert.Equal(sofaAt.x + 5, At("sofa-1").x, 1);
            Assert.Equal(sofaAt.y, At("sofa-1").y, 1);

            // After a single undo, the test expects angle 0 and the original y of both members.
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().lastBtn);
            program.Frames(3);
            Assert.Equal(0, FurnishSteps.Record("sofa-1").angle, 3);
            Assert.Equal(1000f, At("sofa-1").y, 1);
            Assert.Equal(2200f, At("table-1").y, 1);
        }
    }

    [Fact]
    public void AnArrowKeyNudgesTheChosenGroupAsOne()
    {
        using (var program = FurnishSteps.Boot())
        {
            var plan = FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "1500_1000"),
                FurnishSteps.Product("table-1", 10105, 122, "1200_800_10", "1500_2200"));
            // the group stands at the middle of its footprint (y 952.5 .. 2240), as a group made in the plan does
            plan.groupProductList.Add(new HouseGroupProduct { GUID = "group-1", Level = 1, Products = new[] { "sofa-1", "table-1" }, RoomDtoGUID = FurnishSteps.RoomGUID, FlipStatus = "00", coordinate = "1500_1596.25", realSize = "240_128.75" });
            FurnishSteps.OpenRoom(program, false, plan);
            // Clicking one member chooses the whole group, so the nudge below moves both products.
            Person.Click(ShareMethods.GetProductGObj("table-1"));
            program.Frames(5);
            Person.Hold(KeyCode.RightArrow, 1);
            program.Frames(3);
            Assert.Equal(1505f, At("sofa-1").x, 1);
            Assert.Equal(1505f, At("table-1").x, 1);
            // The nudge changes only x, so the sofa's y stays at 1000.
            Assert.Equal(1000f, At("sofa-1").y, 1);
            Assert.Equal(1505f, ShareMethods.GetProductGObj("sofa-1").transform.localPosition.x, 1);
        }
    }
}
