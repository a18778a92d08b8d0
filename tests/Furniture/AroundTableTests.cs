using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Chairs put round a table from the table's click panel (PutTheChairPanel).</summary>
public class AroundTableTests
{
    static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(o); }

    // a dining table (a "环绕桌" category of the service's configuration) dropped from the catalogue
    // (the person's favourites) shows the chair button; two chairs a side on its long sides (the
    // panel's first orientation) make four chairs round it, grouped with the table
    [Fact]
    public void FourChairsArePutRoundTheCatalogueTableAsAGroup()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(), signedIn: id => HomeSteps.Post(program, "AddCustomerFavorite", new JObject { ["CustomerID"] = id, ["ObjectID"] = 10301 }));
            var menu = UIBaseManger.GetWindow<LeftMenuManger>();
            program.Frames(10);
            UIPointer.Click(DesignSteps.MenuItem(menu, 0, "Favourites"));
            program.Frames(2);
            UIPointer.Click(DesignSteps.MenuItem(menu, 1, "全部单品"));
            Assert.True(program.RunUntil(() => DesignSteps.Tiles(menu).Any(t => t.ID == 10301), 300), "the table is not listed");
            FurnitureSteps.DragTile(program, DesignSteps.Tiles(menu).First(t => t.ID == 10301), new Vector2(2000, 1500));
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Any(p => p.productID == "10301"), 300), "the table was not placed");
            var table = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "10301");
            var click = FurnishSteps.DoubleTap(program, table.gUID);
            Assert.True(click.putChiarBtn.gameObject.activeSelf);
            UIPointer.Click(click.putChiarBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PutTheChairPanel>(), 60));
            var panel = UIBaseManger.GetWindow<PutTheChairPanel>();
            Assert.True(program.RunUntil(() => panel.chairParent.GetComponentsInChildren<Button>().Length > 0, 300), "no chairs listed");
            UIPointer.Click(panel.chairParent.GetComponentsInChildren<Button>()[0]);   // the dining chair
            UIPointer.Type(Field<InputField>(panel, "deskSpaceInput"), "100");
            var num = Field<InputField>(panel, "chairNumInput");
            UIPointer.Type(num, "2");
            UIPointer.Submit(num);
            UIPointer.Click(Field<Button>(panel, "createBtn"));
            System.Func<RoomProductDto[]> chairs = () => ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.productID == "10302" && p.DeleteStatus != 1).ToArray();
            Assert.True(program.RunUntil(() => chairs().Length == 4, 300), "tip: " + SaveRenderSteps.Tip());
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus != 1);
            Assert.Contains(table.gUID, group.Products);
            Assert.True(chairs().All(c => group.Products.Contains(c.gUID)));
            // two chairs above the table and two below, beyond its long edges (y ± 45) by the desk gap
            float y = float.Parse(table.coordinate.Split('_')[1]);
            var ys = chairs().Select(c => float.Parse(c.coordinate.Split('_')[1]) - y).OrderBy(d => d).ToArray();
            Assert.True(ys[0] < -45 && ys[1] < -45 && ys[2] > 45 && ys[3] > 45, string.Join(",", ys));
        }
    }
}
