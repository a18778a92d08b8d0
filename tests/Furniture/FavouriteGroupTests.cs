/*
 * Favourites a furniture group from its click panel, then drops it back into the plan from the
 * favourites list. The service hands back a favourite GUID for the group. That GUID is then the
 * key for finding the group's tile under the favourites' all-groups entry. The tile is dragged
 * onto the plan, and the test checks that one new two-product group appears with its sofa moved to
 * match the drop point.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A furniture group favourited from its click panel and dropped from the favourites into the plan.</summary>
public class FavouriteGroupTests
{
    [Fact]
    public void FavouriteGroupIsDroppedIntoThePlan()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurniturePlans.GroupedRoom());
            FurnishSteps.DoubleClick("sofa-1");
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickFurnitureGroupPanel>(), 60));
            UIPointer.Click(UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().favroiteBtn);
            var group = ShareMethods.currentProgramData.groupProductList.Single(g => g.GUID == "group-1");
            // The GUID is set once the service answers, so it is polled for rather than read at
            // once.
            Assert.True(program.RunUntil(() => !string.IsNullOrEmpty(group.FavoriteGroupGUID), 300), "the favourite's GUID did not come back");
            UIPointer.Click(UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().closeBtn);

            var menu = UIBaseManger.GetWindow<LeftMenuManger>();
            program.Frames(10);
            UIPointer.Click(DesignSteps.MenuItem(menu, 0, "Favourites"));
            program.Frames(2);
            // The menu entry is matched by its localized text, so the key is translated first.
            UIPointer.Click(DesignSteps.MenuItem(menu, 1, MultilingualController.GetLocalizationStringByKey("全部组合")));
            // A function, so each poll searches the tiles present at that moment.
            System.Func<DragProductItem> tile = () => menu.ProductParent.GetComponentsInChildren<DragProductItem>().FirstOrDefault(t => t.guid == group.FavoriteGroupGUID);
            Assert.True(program.RunUntil(() => tile() != null, 300), "the favourite group is not listed");
            FurnitureSteps.DragTile(program, tile(), new Vector2(3000, 1500));
            // Leaves out the original group and deleted groups, so only the dropped copy counts.
            System.Func<HouseGroupProduct[]> dropped = () => ShareMethods.currentProgramData.groupProductList.Where(g => g.DeleteStatus != 1 && g.GUID != "group-1").ToArray();
            Assert.True(program.RunUntil(() => dropped().Length == 1, 300), "the group was not placed");
            var copy = dropped()[0];
            Assert.Equal(2, copy.Products.Length);
            // The sofa is found by product ID instead of the sofa-1 GUID.
            var sofa = FurnishSteps.Record(copy.Products.Single(p => FurnishSteps.Record(p).productID == "10101"));
            var at = sofa.coordinate.Split('_').Select(float.Parse).ToArray();
            Assert.Equal(3000f, at[0], 0);                     // the group's centre (1500, 1600) moved to the drop point
            // Expects the sofa to keep a y offset of -600 from the group's centre.
            Assert.Equal(1500f - 600f, at[1], 0);
            Assert.NotNull(ShareMethods.GetProductGObj(sofa.gUID));
        }
    }
}
