using System.Collections.Generic;
using System.Linq;
using StandIn;
using Xunit;

/// <summary>Favourites of products and of furniture groups.</summary>
public class FavouriteTests
{
    // the star of a product's click panel adds it to the favourites; opened again later, the
    // panel shows it as a favourite and a second press removes it (DoDelFavorite)
    [Fact]
    public void StarAddsAndThenRemovesTheFavourite()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("bed-1", 10001, 111, "2100_1850_1000")));
            int customer = ZFTools.GetCustomerID();
            var requests = FurnishSteps.Requests(program);
            System.Func<List<int>> favourites = () => program.Server.Store.Get<List<int>>("productfavorites", customer.ToString()) ?? new List<int>();
            var panel = FurnishSteps.DoubleTap(program, "bed-1");
            UIPointer.Click(panel.favroiteBtn);
            Assert.True(program.RunUntil(() => favourites().Contains(10001), 200));
            UIPointer.Click(panel.closeBtn);
            program.Frames(5);
            panel = FurnishSteps.DoubleTap(program, "bed-1");
            program.Frames(20);
            UIPointer.Click(panel.favroiteBtn);
            Assert.True(program.RunUntil(() => FurnishSteps.Posted(requests, "DoDelFavorite"), 200));
            Assert.True(program.RunUntil(() => !favourites().Contains(10001), 200));
        }
    }

    // the star of a catalogue tile (shown while the mouse is over it), clicked where it shows, adds its
    // product to the favourites and, clicked again, removes it
    [Fact]
    public void TileStarAddsAndThenRemovesTheFavourite()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            int customer = ZFTools.GetCustomerID();
            System.Func<List<int>> favourites = () => program.Server.Store.Get<List<int>>("productfavorites", customer.ToString()) ?? new List<int>();
            var tile = FurnitureSteps.OpenCategory(program, "Furniture", "Living room").First(t => t.ID == 10102).GetComponent<ShowProductTip>();
            ProgramStart.Person.Move(Person.ScreenPoint(tile.gameObject));
            program.Frames(2);
            Person.Click(tile.Fav.gameObject);
            Assert.True(program.RunUntil(() => favourites().Contains(10102), 200));
            program.Frames(5);
            Person.Click(tile.Fav.gameObject);
            Assert.True(program.RunUntil(() => !favourites().Contains(10102), 200));
        }
    }
}
