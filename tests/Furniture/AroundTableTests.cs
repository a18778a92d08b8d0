using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job D11: chairs put round a table from the table's click panel (PutTheChairPanel).</summary>
public class AroundTableTests
{
    static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(o); }

    // a dining table (a "环绕桌" category of the service's configuration) shows the chair button;
    // two chairs a side on its long sides make four chairs round it, grouped with the table
    [Fact]
    public void FourChairsArePutRoundTheTableAsAGroup()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("table-1", 10301, 141, "1600_900_750", "2000_1500")));
            var click = FurnishSteps.DoubleTap(program, "table-1");
            Assert.True(click.putChiarBtn.gameObject.activeSelf);
            UIPointer.Click(click.putChiarBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<PutTheChairPanel>(), 60));
            var panel = UIBaseManger.GetWindow<PutTheChairPanel>();
            Assert.True(program.RunUntil(() => panel.chairParent.GetComponentsInChildren<Button>().Length > 0, 300), "no chairs listed");
            UIPointer.Click(panel.chairParent.GetComponentsInChildren<Button>()[0]);   // the dining chair
            UIPointer.Click(Field<Toggle>(panel, "verticalToggle"));                 // along the long sides
            UIPointer.Type(Field<InputField>(panel, "deskSpaceInput"), "100");
            var num = Field<InputField>(panel, "chairNumInput");
            UIPointer.Type(num, "2");
            UIPointer.Submit(num);
            UIPointer.Click(Field<Button>(panel, "createBtn"));
            System.Func<RoomProductDto[]> chairs = () => ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.productID == "10302" && p.DeleteStatus != 1).ToArray();
            Assert.True(program.RunUntil(() => chairs().Length == 4, 300));
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus != 1);
            Assert.Contains("table-1", group.Products);
            Assert.True(chairs().All(c => group.Products.Contains(c.gUID)));
            // two chairs above the table and two below, beyond its edge (y 1455..1545) by the desk gap
            var ys = chairs().Select(c => float.Parse(c.coordinate.Split('_')[1])).OrderBy(y => y).ToArray();
            Assert.True(ys[0] < 1455 && ys[1] < 1455 && ys[2] > 1545 && ys[3] > 1545);
        }
    }
}
