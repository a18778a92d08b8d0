using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// In 3D: the catalogue lists its entries in the 3D view, and a tile dragged with the mouse
/// onto the floor places its product, whose 3D object is found as the 3D edit code and the render
/// request's writer find products ("&lt;GUID&gt;_3D").
/// </summary>
public class Drop3DTests
{
    [Fact]
    public void TileDraggedOntoThe3DFloorPlacesItsProductUnderItsGUID_3D()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = TiledRoomSteps.MemberInRoom(program);
            FurnishedRoomSteps.To3D(program);
            var tile = FurnitureSteps.OpenCategory(program, "Furniture", "Living room").First(t => t.ID == 10101);

            FinishSteps.WalkIn(program);
            var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
            Person.Drag(open3D, open3D - new Vector2(0, 50));                               // the view turned to look down a little
            program.Frames(60);
            Vector2 at = Vector2.zero;
            for (float y = 0.1f; y < 0.6f && at == Vector2.zero; y += 0.05f)             // a spot where the floor shows, under no UI
                for (float x = 0.3f; x < 0.7f && at == Vector2.zero; x += 0.05f)
                {
                    var s = new Vector2(Screen.width * x, Screen.height * y);
                    var seen = Physics.RaycastAll(GlobalObject.camera3D.ScreenPointToRay(s), 100000f)
                        .Where(h => !InPlan(h.transform)).OrderBy(h => h.distance).ToArray();   // the 2D plan is not in the 3D view
                    if (seen.Length > 0 && seen[0].collider.CompareTag("Floor") && UIMouse.ObjectAt(s) == null) at = s;
                }
            Assert.NotEqual(Vector2.zero, at);
            var before = ShareMethods.currentProgramData.RoomProductDtoList.Select(p => p.gUID).ToList();
            ProgramStart.Person.Press(Person.ScreenPoint(tile.gameObject), 0, tile.gameObject);   // the list lays out no screen places for its tiles
            program.Frames(1);
            for (int i = 1; i <= 10; i++)
            {
                ProgramStart.Person.Move(Vector2.Lerp(Person.ScreenPoint(tile.gameObject), at, i / 10f));
                program.Frames(1);
            }
            ProgramStart.Person.Release(0);
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Any(p => !before.Contains(p.gUID)), 300), "nothing placed");
            var placed = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => !before.Contains(p.gUID));
            Assert.Equal("10101", placed.productID);
            Assert.Equal(FurnishSteps.RoomGUID, placed.RoomDtoGuid);
            Assert.True(program.RunUntil(() => GameObject.Find(placed.gUID + "_3D") != null, 300), "not found under <guid>_3D");

            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.ChooseResolution(panel, 2);
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task; tip: " + SaveRenderSteps.Tip());
            var sent = JObject.Parse(SaveRenderSteps.RenderTasks(program, customer)[0].InputJson);
            var products = sent["Products"].ToDictionary(p => (string)p["gUID"]);
            Assert.True(products.ContainsKey(placed.gUID), "not in the render request: " + string.Join(",", products.Keys));
            var xz = placed.coordinate.Split('_').Select(float.Parse).ToArray();
            Assert.Equal(xz[0] / ShareMethods.exceptNum, (double)products[placed.gUID]["Coordinate"]["X"], 2);
        }
    }

    // in the view the top bar's 2D/3D button opens, not walked in (its camera, level at
    // the floor's height, turned by a drag to look down on the whole plan from outside and above
    // it), the mouse meets what shows through the ceiling: a rug dragged from its tile and let go on
    // the floor between the sofa and the table lies on the floor (and is saved so), the sofa
    // double-clicked where it shows opens its panel, and a pendant dragged onto the room hangs
    // under the ceiling
    [Fact]
    public void InTheOpeningViewARugLandsOnTheFloorTheSofaOpensItsPanelAndAPendantHangs()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            GameObject sofa, table;
            House3DSteps.SofaAndTableSeenFromAbove(program, out sofa, out table);
            var eye = GlobalObject.camera3D.transform.position;
            Assert.True(eye.y > 2.8f && eye.z < 0, "the camera does not look from outside the room and above its ceiling: " + eye);
            var between = (sofa.transform.position + table.transform.position) / 2;         // the floor between them

            FurnitureSteps.OpenCategory(program, "Furniture", "Living room");
            var rug = DropTile(program, 10104, between);
            Assert.Equal(0, rug.marginFloor);

            FinishSteps.DoubleClickAt(program, sofa.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DEventPanel>(), 30), "the sofa's panel did not open");
            Assert.Equal("sofa-1_3D", CHouse3D.cHouse3D.currentChooseProduct.name);
            Person.Click(UIBaseManger.GetWindow<HouseChick3DEventPanel>().closeBtn.gameObject);

            FurnitureSteps.OpenCategory(program, "Furniture", "Lighting");
            var pendant = DropTile(program, 10201, between + new Vector3(15, 0, 0));        // the bare floor beside the rug
            Assert.Equal(220, pendant.marginFloor);

            var saved = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Save(program, requests))["RoomProductDtoList"];
            Assert.Equal(0, (double)saved.Single(p => (string)p["gUID"] == rug.gUID)["marginFloor"]);
            Assert.Equal(220, (double)saved.Single(p => (string)p["gUID"] == pendant.gUID)["marginFloor"]);
        }
    }

    // in a room drawn with the rectangle tool round the plan's middle, the view turned down
    // by one drag stands the camera behind the plan's backdrop (held by the 2D camera, which stays in
    // 3D); a double click on the sofa opens its panel (the 3D view's ray met the backdrop first); the
    // group button, the sofa and the table clicked where they show (over their plan boxes, which the
    // plan's event camera, off in 3D, must not hit as well) and complete make a group of both
    [Fact]
    public void InARoomDrawnRoundThePlansMiddleTheTurnedViewsClicksOpenTheSofaAndGroupItWithTheTable()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            House3DSteps.RoomDrawnRoundThePlansMiddle(program);
            Assert.Single(PlanMouseSteps.Rooms);
            FurnitureSteps.OpenCategory(program, "Furniture", "Living room");
            var middle = new Vector2((float)PlanMouseSteps.Points.Average(p => p.x), (float)PlanMouseSteps.Points.Average(p => p.y));
            FinishSteps.Drop2D(program, 10101, middle);
            FinishSteps.Drop2D(program, 10105, middle + new Vector2(300, -100));
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Count(p => p.productID == "10101" || p.productID == "10105") == 2, 300), "no sofa and table placed");
            string sofaGUID = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "10101").gUID;
            string tableGUID = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "10105").gUID;

            FinishSteps.Go3D(program);
            GameObject sofa = null;
            Assert.True(program.RunUntil(() => (sofa = ShareMethods.GetProduct3DGObj(sofaGUID)) != null, 300), "no sofa in 3D");
            var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
            Person.Drag(open3D, open3D - new Vector2(0, 50));                               // the view turned down
            program.Frames(60);

            FinishSteps.DoubleClickAt(program, sofa.GetComponent<Collider>().bounds.center);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DEventPanel>(), 30), "the sofa's panel did not open");
            Assert.Equal(sofaGUID + "_3D", CHouse3D.cHouse3D.currentChooseProduct.name);

            UIPointer.Click(UIBaseManger.GetWindow<HouseChick3DEventPanel>().closeBtn);
            Person.Click(UIBaseManger.GetWindow<TopOpratePanel>().worldCombineBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<TormeTia.CombinePanel>(), 30), "the combine panel did not open");
            FinishSteps.PointerClickAt(program, sofa.GetComponent<Collider>().bounds.center);
            FinishSteps.PointerClickAt(program, ShareMethods.GetProduct3DGObj(tableGUID).GetComponent<Collider>().bounds.center);
            Person.Click(UIBaseManger.GetWindow<TormeTia.CombinePanel>().completBtn.gameObject);
            program.Frames(3);
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus != 1);
            Assert.Equal(new[] { sofaGUID, tableGUID }.OrderBy(g => g), group.Products.OrderBy(g => g));
        }
    }

    /// <summary>The product's shown catalogue tile dragged to where the 3D camera sees the world point; returns the product placed in the room, once settled.</summary>
    static RoomProductDto DropTile(ProgramHarness program, int productID, Vector3 world)
    {
        var before = ShareMethods.currentProgramData.RoomProductDtoList.Select(p => p.gUID).ToList();
        FinishSteps.Drop3D(program, productID, world);
        Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Any(p => !before.Contains(p.gUID)), 300), productID + " not placed; tip: " + SaveRenderSteps.Tip());
        program.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count == 0, 300);   // its model loaded, it is settled
        var placed = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => !before.Contains(p.gUID));
        Assert.Equal(productID.ToString(), placed.productID);
        Assert.Equal(FurnishSteps.RoomGUID, placed.RoomDtoGuid);
        return placed;
    }

    static bool InPlan(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t == DrawRoomScript.drawRoomScript.houseParent.transform) return true;
        return false;
    }
}
