using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A group of products copied, mirrored, turned and deleted as one from its click panel.</summary>
public class GroupEditTests
{
    static ClickFurnitureGroupPanel OpenGroupPanel(ProgramHarness program, string guid)
    {
        FurnishSteps.DoubleClick(guid);
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickFurnitureGroupPanel>(), 60));
        program.Frames(30);
        return UIBaseManger.GetWindow<ClickFurnitureGroupPanel>();
    }

    static Vector2 At(string guid)
    {
        var c = FurnishSteps.Record(guid).coordinate.Split('_').Select(float.Parse).ToArray();
        return new Vector2(c[0], c[1]);
    }

    static HouseGroupProduct[] LiveGroups() { return ShareMethods.currentProgramData.groupProductList.Where(g => g.DeleteStatus != 1).ToArray(); }

    /// <summary>The sofa and the table seen from above in 3D made one group there: the top bar's group button, both clicked where they show, the combine panel's complete.</summary>
    static TopOpratePanel CombinedIn3D(ProgramHarness program, out GameObject sofa, out GameObject table)
    {
        House3DSteps.SofaAndTableSeenFromAbove(program, out sofa, out table);
        var top = UIBaseManger.GetWindow<TopOpratePanel>();
        Person.Click(top.worldCombineBtn.gameObject);
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<TormeTia.CombinePanel>(), 30), "the combine panel did not open");
        FinishSteps.PointerClickAt(program, sofa.GetComponent<Collider>().bounds.center);
        FinishSteps.PointerClickAt(program, table.GetComponent<Collider>().bounds.center);
        Person.Click(UIBaseManger.GetWindow<TormeTia.CombinePanel>().completBtn.gameObject);
        program.Frames(3);
        return top;
    }

    [Fact]
    public void GroupIsCopiedMirroredAndDeletedAsOne()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurniturePlans.GroupedRoom());
            var panel = OpenGroupPanel(program, "sofa-1");
            UIPointer.Click(panel.copyBtn);
            program.Frames(3);
            var groups = LiveGroups();
            Assert.Equal(2, groups.Length);
            var copy = groups.Single(g => g.GUID != "group-1");
            Assert.Equal(2, copy.Products.Length);
            var copySofa = FurnishSteps.Record(copy.Products.Single(p => FurnishSteps.Record(p).productID == "10101"));
            Assert.Equal(At("sofa-1").x + 240, At(copySofa.gUID).x, 0);   // one group width (2400 mm) to the right
            Assert.NotNull(ShareMethods.GetProductGObj(copySofa.gUID));

            // the first mirror ("01") flips the group across the middle of its footprint (y 952.5..2240 in plan units, a tenth of the sizes in mm)
            UIPointer.Click(panel.mirrorBtn);
            program.Frames(3);
            Assert.Equal(1500f, At("sofa-1").x, 0);
            Assert.Equal(2192.5f, At("sofa-1").y, 1);
            Assert.Equal(992.5f, At("table-1").y, 1);
            Assert.Equal("01", FurnishSteps.Record("sofa-1").FlipStatus);

            UIPointer.Click(panel.delBtn);
            program.Frames(3);
            Assert.Equal(1, FurnishSteps.Record("sofa-1").DeleteStatus);
            Assert.Equal(1, FurnishSteps.Record("table-1").DeleteStatus);
            Assert.False(ShareMethods.GetProductGObj("table-1").activeSelf);
            Assert.Single(LiveGroups());

            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().lastBtn);   // undo: the group is back with its products
            program.Frames(3);
            Assert.Equal(0, FurnishSteps.Record("table-1").DeleteStatus);
            Assert.Contains(LiveGroups(), g => g.GUID == "group-1");
        }
    }

    // the picked group pressed on one of its products, clear of the handle's centre
    // box, and dragged moves as one; one Ctrl+Z puts it back
    [Fact]
    public void GroupDraggedByItsBodyMovesAsOneAndIsUndoneInOneStep()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurniturePlans.GroupedRoom());
            var from = Person.OpenSpotOn(ShareMethods.GetProductGObj("sofa-1"));
            Person.Click(from);                                          // the group picked: its handle shows
            program.Frames(20);
            Person.Drag(from, from + (FurnitureSteps.ScreenOf(new Vector2(2000, 0)) - FurnitureSteps.ScreenOf(new Vector2(1500, 0))), 20);
            program.Frames(3);
            Assert.Equal(new Vector2(2000, 1000), At("sofa-1"));
            Assert.Equal(new Vector2(2000, 2200), At("table-1"));

            Person.Chord(KeyCode.LeftControl, KeyCode.Z);
            program.Frames(2);
            Assert.Equal(new Vector2(1500, 1000), At("sofa-1"));
            Assert.Equal(new Vector2(1500, 2200), At("table-1"));
        }
    }

    // the picked group's handle stands on the group; its centre box dragged moves the
    // group as one, one Ctrl+Z puts it back, Ctrl+Y moves it again; its right arrow moves it along x only
    [Fact]
    public void GroupDraggedByItsHandleMovesAsOneAndIsUndoneAndRedoneInOneStep()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurniturePlans.GroupedRoom());
            Person.Click(Person.OpenSpotOn(ShareMethods.GetProductGObj("sofa-1")));   // the group picked: its handle shows
            program.Frames(20);
            var arrow = DrawRoomScript.drawRoomScript.Arrow2D.transform;
            var step = FurnitureSteps.ScreenOf(new Vector2(2000, 0)) - FurnitureSteps.ScreenOf(new Vector2(1500, 0));   // 500 plan units to the right
            var box = Person.ScreenPoint(arrow.Find("Box").gameObject);
            Person.Drag(box, box + step, 20);
            program.Frames(3);
            Assert.Equal(new Vector2(2000, 1000), At("sofa-1"));
            Assert.Equal(new Vector2(2000, 2200), At("table-1"));
            Assert.Equal(box + step, Person.ScreenPoint(arrow.Find("Box").gameObject));

            Person.Chord(KeyCode.LeftControl, KeyCode.Z);
            program.Frames(2);
            Assert.Equal(new Vector2(1500, 1000), At("sofa-1"));
            Assert.Equal(new Vector2(1500, 2200), At("table-1"));
            Person.Chord(KeyCode.LeftControl, KeyCode.Y);
            program.Frames(2);
            Assert.Equal(new Vector2(2000, 1000), At("sofa-1"));
            Assert.Equal(new Vector2(2000, 2200), At("table-1"));

            var right = Person.ScreenPoint(arrow.Find("Right").gameObject);
            Person.Drag(right, right + step + new Vector2(0, step.x / 2), 20);        // pulled aslant: the group goes along x only
            program.Frames(3);
            Assert.Equal(2500f, At("sofa-1").x, 1);
            Assert.Equal(1000f, At("sofa-1").y, 1);
            Assert.Equal(2500f, At("table-1").x, 1);
        }
    }

    // the group's handle's knob dragged a quarter round about the handle turns the group
    // about its middle (its products turned and moved round it); one Ctrl+Z turns it back
    [Fact]
    public void GroupTurnedByItsHandleKnobTurnsAboutItsMiddleAndIsUndoneInOneStep()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurniturePlans.GroupedRoom());
            for (int i = 0; i < 2; i++)                                                // turned again after the undo: from the group as it is back
            {
                Person.Click(Person.OpenSpotOn(ShareMethods.GetProductGObj("sofa-1")));
                program.Frames(20);
                var arrow = DrawRoomScript.drawRoomScript.Arrow2D.transform;
                var centre = Person.ScreenPoint(arrow.Find("Box").gameObject);
                var knob = Person.ScreenPoint(arrow.Find("Rotation").gameObject);
                var arm = knob - centre;
                Person.Drag(knob, centre + new Vector2(-arm.y, arm.x), 100);          // a slow quarter turn about the handle
                program.Frames(3);
                Assert.Equal(90, FurnishSteps.Record("sofa-1").angle, 1);
                Assert.Equal(90, FurnishSteps.Record("table-1").angle, 1);
                // round the group's middle (1500, 1600): the sofa (600 short of it in y) goes to 600 right of it, the table to 600 left
                Assert.Equal(2100f, At("sofa-1").x, 1);
                Assert.Equal(1600f, At("sofa-1").y, 1);
                Assert.Equal(900f, At("table-1").x, 1);
                Assert.Equal(1600f, At("table-1").y, 1);

                Person.Chord(KeyCode.LeftControl, KeyCode.Z);
                program.Frames(2);
                Assert.Equal(0, FurnishSteps.Record("sofa-1").angle, 1);
                Assert.Equal(new Vector2(1500, 1000), At("sofa-1"));
                Assert.Equal(new Vector2(1500, 2200), At("table-1"));
            }
        }
    }

    // in a new design, products dropped from the catalogue in a room drawn by the mouse
    // count for the top bar's group button: with one its click opens nothing; with two it opens the
    // combine panel, and the two picked and completed make one group; Ctrl+Z takes the group
    // back (its products stay), Ctrl+Y makes it again
    [Fact]
    public void GroupButtonOpensOnceTwoProductsAreDroppedFromTheCatalogue()
    {
        using (var program = FurnishSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            PlanMouseSteps.Drag(program, new Vector2(1500, 1000), new Vector2(1900, 1300));   // a room drawn with the rectangle tool
            Person.Click(PlanMouseSteps.Top.drawRoomBtn.gameObject);                           // the tool ends
            program.Frames(2);
            FurnitureSteps.OpenCategory(program, "Furniture", "Living room");
            var placed = new string[2];
            int[] ids = { 10102, 10104 };
            for (int i = 0; i < 2; i++)
            {
                FinishSteps.Drop2D(program, ids[i], new Vector2(1700, 1060 + 140 * i));
                Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Any(p => p.productID == ids[i].ToString() && ShareMethods.GetProductGObj(p.gUID) != null), 300));
                placed[i] = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == ids[i].ToString()).gUID;
                Person.Click(PlanMouseSteps.Top.planeCombineBtn.gameObject);                   // where it shows
                program.Frames(10);
                Assert.Equal(i == 1, ProgramHarness.Shown<TormeTia.CombinePanel>());
            }
            Person.Click(ShareMethods.GetProductGObj(placed[0]));
            program.Frames(15);                                                           // past the plan's double-tap window
            Person.Click(ShareMethods.GetProductGObj(placed[1]));
            program.Frames(2);
            Person.Click(UIBaseManger.GetWindow<TormeTia.CombinePanel>().completBtn.gameObject);
            program.Frames(3);
            Assert.Equal(placed.OrderBy(g => g), LiveGroups().Single().Products.OrderBy(g => g));
            PlanMouseSteps.Ctrl(program, KeyCode.Z);                                           // the group taken back, its products stay
            Assert.Empty(LiveGroups());
            Assert.All(placed, g => Assert.Equal(0, ShareMethods.GetProductDataByGUID(g).DeleteStatus));
            PlanMouseSteps.Ctrl(program, KeyCode.Y);
            Assert.Equal(placed.OrderBy(g => g), LiveGroups().Single().Products.OrderBy(g => g));
        }
    }

    // in the 3D view turned down, the top bar's group button, the sofa and the table clicked
    // where they show and the combine panel's complete make one group of both; the top bar's 3D undo
    // takes it back, its redo makes it again; it is in the design saved on leaving and opened again
    [Fact]
    public void GroupMadeIn3DIsUndoneThereAndKeptWhenTheDesignIsReopened()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            GameObject sofa, table;
            var top = CombinedIn3D(program, out sofa, out table);
            string[] both = { "sofa-1", "table-1" };
            Assert.Equal(both, LiveGroups().Single().Products.OrderBy(g => g));

            Person.Click(top._3dLastBtn.gameObject);                                        // the group taken back, its products stay
            program.Frames(3);
            Assert.Empty(LiveGroups());
            Assert.All(both, g => Assert.Equal(0, FurnishSteps.Record(g).DeleteStatus));
            Person.Click(top._3dNextBtn.gameObject);
            program.Frames(3);
            var group = LiveGroups().Single().GUID;

            TilePanelSteps.LeaveSavingAndOpenAgain(program);
            var saved = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID))["groupProductList"];
            Assert.Equal(both, saved.Single(g => (int)g["DeleteStatus"] != 1)["Products"].Select(p => (string)p).OrderBy(g => g));
            Assert.Equal(both, LiveGroups().Single(g => g.GUID == group).Products.OrderBy(g => g));
        }
    }

    // the group made in 3D, the view turned sideways as well (a mouse drag to the right
    // turns it a quarter round, to look along x), the group double-clicked there and nudged by its
    // panel's arrows (up twice, right once) moves along the view's axes, its products in 3D and in the
    // record; the top bar's 3D undo takes the three steps back, its redo makes them again; the design
    // saved on leaving has them where they were moved; opened again, the group (its 3D node now made
    // by the 3D build) is nudged and undone in 3D as well
    [Fact]
    public void GroupNudgedIn3DMovesAlongTheViewAndIsUndoneAndRedoneThere()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            GameObject sofa, table;
            var top = CombinedIn3D(program, out sofa, out table);
            var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);
            Person.Drag(open3D, open3D + new Vector2(300, 0));
            Assert.True(program.RunUntil(() => Mathf.Abs(House3DSteps.Orbit.yaw - 90) < 0.1f, 300), "the view did not turn sideways: yaw " + House3DSteps.Orbit.yaw);
            FinishSteps.DoubleClickAt(program, sofa.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickFurnitureGroupPanel>(), 60), "the group panel did not open");
            program.Frames(30);
            var panel = UIBaseManger.GetWindow<ClickFurnitureGroupPanel>();
            Person.Click(panel.moveToggle.gameObject);
            program.Frames(2);
            foreach (var button in new[] { panel.upBtn, panel.upBtn, panel.rightBtn })
            {
                Person.Click(button.gameObject);
                program.Frames(2);
            }
            // up: away from the camera (+x); right: the view's right (-y in the plan)
            Assert.Equal(new Vector2(2010, 595), At("sofa-1"));
            Assert.Equal(new Vector2(2010, 2395), At("table-1"));
            Assert.Equal(new Vector3(20.1f, 0, 5.95f), ShareMethods.GetProduct3DGObj("sofa-1").transform.position);

            for (int i = 0; i < 3; i++) { Person.Click(top._3dLastBtn.gameObject); program.Frames(2); }
            Assert.Equal(new Vector2(2000, 600), At("sofa-1"));
            Assert.Equal(new Vector2(2000, 2400), At("table-1"));
            Assert.Equal(new Vector3(20, 0, 6), ShareMethods.GetProduct3DGObj("sofa-1").transform.position);
            for (int i = 0; i < 3; i++) { Person.Click(top._3dNextBtn.gameObject); program.Frames(2); }
            Assert.Equal(new Vector2(2010, 595), At("sofa-1"));
            Assert.Equal(new Vector3(20.1f, 0, 5.95f), ShareMethods.GetProduct3DGObj("sofa-1").transform.position);

            TilePanelSteps.LeaveSavingAndOpenAgain(program);
            var saved = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Stored(program, FurnishSteps.PlanGUID))["RoomProductDtoList"];
            Assert.Equal("2010_595", (string)saved.Single(p => (string)p["gUID"] == "sofa-1")["coordinate"]);
            Assert.Equal("2010_2395", (string)saved.Single(p => (string)p["gUID"] == "table-1")["coordinate"]);

            // the design opened again: the group, now read from the plan, nudged and undone in 3D
            FinishSteps.Go3D(program);
            Assert.True(program.RunUntil(() => (sofa = ShareMethods.GetProduct3DGObj("sofa-1")) != null, 300), "no sofa in 3D");
            Person.Drag(open3D, open3D - new Vector2(0, 200));                              // turned down again
            Assert.True(program.RunUntil(() => Mathf.Abs(House3DSteps.Orbit.pitch - 60) < 0.1f, 300), "the view did not turn down");
            FinishSteps.DoubleClickAt(program, sofa.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickFurnitureGroupPanel>(), 60), "the group panel did not open again");
            program.Frames(30);
            panel = UIBaseManger.GetWindow<ClickFurnitureGroupPanel>();
            Person.Click(panel.moveToggle.gameObject);
            Person.Click(panel.rightBtn.gameObject);
            program.Frames(2);
            Assert.Equal(new Vector2(2015, 595), At("sofa-1"));
            Person.Click(UIBaseManger.GetWindow<TopOpratePanel>()._3dLastBtn.gameObject);
            program.Frames(2);
            Assert.Equal(new Vector2(2010, 595), At("sofa-1"));
        }
    }

    // the group made in 3D and copied from its panel there, in the view turned down:
    // the copy's products are their 3D objects, so the copy's sofa double-clicked opens the group
    // panel, whose up arrow moves the copy (not the group) along the view; the 3D undo takes it back
    [Fact]
    public void GroupCopiedIn3DOpensItsPanelThereAndIsNudgedAndUndone()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            GameObject sofa, table;
            var top = CombinedIn3D(program, out sofa, out table);
            program.Frames(30);                                                             // a person's pause after the complete
            FinishSteps.DoubleClickAt(program, sofa.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickFurnitureGroupPanel>(), 60), "the group panel did not open");
            program.Frames(30);
            var panel = UIBaseManger.GetWindow<ClickFurnitureGroupPanel>();
            Person.Click(panel.copyBtn.gameObject);
            Person.Click(panel.closeBtn.gameObject);                                        // closed, to be opened by the copy
            program.Frames(30);
            var copySofa = LiveGroups().Single(g => !g.Products.Contains("sofa-1")).Products.Single(p => FurnishSteps.Record(p).productID == "10101");
            var copySofa3D = ShareMethods.GetProduct3DGObj(copySofa);
            Assert.NotNull(copySofa3D);
            Vector2 copied = At(copySofa);
            Vector3 copied3D = copySofa3D.transform.position;

            FinishSteps.DoubleClickAt(program, copySofa3D.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickFurnitureGroupPanel>(), 60), "the copy's group panel did not open");
            program.Frames(30);
            Person.Click(panel.moveToggle.gameObject);
            Person.Click(panel.upBtn.gameObject);                                           // up: away from the camera (+y in the plan)
            program.Frames(2);
            Assert.Equal(copied + new Vector2(0, 5), At(copySofa));
            Assert.Equal(copied3D.z + 0.05f, copySofa3D.transform.position.z, 3);
            Assert.Equal(new Vector2(2000, 600), At("sofa-1"));
            Person.Click(top._3dLastBtn.gameObject);
            program.Frames(2);
            Assert.Equal(copied, At(copySofa));
            Assert.Equal(copied3D.z, ShareMethods.GetProduct3DGObj(copySofa).transform.position.z, 3);   // made again by the undo
        }
    }
}
