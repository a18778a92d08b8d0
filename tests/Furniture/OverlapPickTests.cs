using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// A double click where several placed products overlap lists them (MultipleFurniturePanel);
/// the one picked in the list becomes the chosen product with its click panel.
/// </summary>
public class OverlapPickTests
{
    [Fact]
    public void DoubleClickOnOverlapListsBothAndThePickOpensItsPanel()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(
                FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000"),
                FurnishSteps.Product("table-1", 10002, 111, "1200_800_750")));
            Person.Click(Overlap(ShareMethods.GetProductGObj("table-1"), ShareMethods.GetProductGObj("sofa-1")), 0, 2);
  // the smaller lies wholly on the larger
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<MultipleFurniturePanel>(), 60));
            Transform items = ProgramHarness.Find<MultipleFurniturePanel>().parent;
            var listed = Enumerable.Range(1, items.childCount - 1).Select(i => items.GetChild(i).name).ToList();
            Assert.Equal(new[] { "sofa-1", "table-1" }, listed.OrderBy(n => n));
            Assert.False(ProgramHarness.Shown<HouseClickMessagePanel>());
            string second = listed[1];
            UIPointer.Click(items.GetChild(2).GetComponent<UnityEngine.UI.Button>());
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseClickMessagePanel>(), 60));
            Assert.Equal(second, DrawRoomScript.drawRoomScript.currentChooseProduct.name);
            Assert.Equal(FurnishSteps.Record(second).productID, UIBaseManger.GetWindow<HouseClickMessagePanel>().text.text);
            Assert.False(ProgramHarness.Shown<MultipleFurniturePanel>());
        }
    }

    /// <summary>A screen point free of the UI where both objects lie under the pointer.</summary>
    static Vector2 Overlap(GameObject a, GameObject b)
    {
        var box = a.GetComponent<Collider>().bounds;
        for (int i = 1; i < 8; i++)
            for (int j = 1; j < 8; j++)
            {
                Vector2 s = GlobalObject.camera2D.WorldToScreenPoint(new Vector3(Mathf.Lerp(box.min.x, box.max.x, i / 8f), Mathf.Lerp(box.min.y, box.max.y, j / 8f), box.center.z));
                var hits = Physics.RaycastAll(GlobalObject.camera2D.ScreenPointToRay(s), 100000f).Select(h => h.collider.gameObject).ToList();
                if (UIMouse.ObjectAt(s) == null && hits.Contains(a) && hits.Contains(b)) return s;
            }
        throw new System.InvalidOperationException("no open spot where both lie");
    }
}
