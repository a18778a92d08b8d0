using System.Collections.Generic;
using Newtonsoft.Json;
using StandIn;
using StandInServer;
using Xunit;

/// <summary>
/// Jobs D6–D16 (furniture in the design scene): a plan with placed products opened as the program
/// restores a design (FurnishSteps.OpenRoom), a product's click panel reached by a double tap on it.
/// </summary>
public class FurnishTests
{
    const string Sofa = "sofa-1";
    const int SofaID = 10001;

    static HouseLayoutSolutionDto SofaRoom()
    {
        return FurnishSteps.Plan(FurnishSteps.Product(Sofa, SofaID, 111, "2100_1850_1000"));
    }

    // D6: the click panel's delete removes the product from the plan (record marked deleted, its object hidden)
    [Fact]
    public void DeleteOnTheClickPanelRemovesTheProduct()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, SofaRoom());
            var panel = FurnishSteps.DoubleTap(program, Sofa);
            UIPointer.Click(panel.delBtn);
            program.Frames(3);
            Assert.Equal(1, FurnishSteps.Record(Sofa).DeleteStatus);
            Assert.False(ShareMethods.GetProductGObj(Sofa).activeSelf);
            Assert.False(ProgramHarness.Shown<HouseClickMessagePanel>());
        }
    }

    // D13: of several overlapping items the one picked in the list gets its click panel
    [Fact]
    public void PickingOneOfOverlappingItemsOpensItsPanel()
    {
        using (var program = FurnishSteps.Boot())
        {
            var table = FurnishSteps.Product("table-1", 10002, 111, "1200_800_750");
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product(Sofa, SofaID, 111, "2100_1850_1000"), table));
            var list = new List<DoubleClickRoomProData>
            {
                new DoubleClickRoomProData { RoomProGUID = Sofa, proData = CSencesController.Instance.fnGetProducts(SofaID.ToString()) },
                new DoubleClickRoomProData { RoomProGUID = "table-1", proData = CSencesController.Instance.fnGetProducts("10002") },
            };
            CSencesController.Instance.fnDoubleClickPros(JsonConvert.SerializeObject(list));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<MultipleFurniturePanel>(), 30));
            var item = ProgramHarness.Find<MultipleFurniturePanel>().parent.Find("table-1");
            UIPointer.Click(item.GetComponent<UnityEngine.UI.Button>());
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseClickMessagePanel>(), 60));
            Assert.Equal("table-1", DrawRoomScript.drawRoomScript.currentChooseProduct.name);
            Assert.Equal("10002", UIBaseManger.GetWindow<HouseClickMessagePanel>().text.text);
        }
    }

    // D9: the click panel's favourite star adds the product to the customer's favourites on the server
    [Fact]
    public void FavouriteStarAddsTheProductToTheFavourites()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, SofaRoom());
            int customer = ZFTools.GetCustomerID();
            var panel = FurnishSteps.DoubleTap(program, Sofa);
            UIPointer.Click(panel.favroiteBtn);
            Assert.True(program.RunUntil(() =>
            {
                var fav = program.Server.Store.Get<List<int>>("productfavorites", customer.ToString());
                return fav != null && fav.Contains(SofaID);
            }, 200));
        }
    }

    // D12: the matching-products tab asks the server for suggestions for the product and lists them
    [Fact]
    public void AssortTabListsSuggestionsForTheProduct()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, SofaRoom());
            var requests = FurnishSteps.Requests(program);
            var panel = FurnishSteps.DoubleTap(program, Sofa);
            panel.AssortToggle.isOn = true;           // the tab (in the panel's prefab one toggle with the list's assortTog)
            panel.assortPanelCtl.assortTog.isOn = true;
            Assert.True(panel.AssortPanel.activeSelf);
            Assert.True(program.RunUntil(() => FurnishSteps.Posted(requests, "GetRecommedingProductsOnline"), 200));
            Assert.True(program.RunUntil(() => !panel.assortPanelCtl.LoadImage.activeSelf, 100), "the suggestions reply was not taken");
        }
    }

    // E6 / G13: editing a model's materials needs a membership unless the user is the home owner;
    // others get the membership request instead of the editor
    [Theory]
    [InlineData(CustomerIdentity.Home, false, false)]
    [InlineData(CustomerIdentity.Home, true, true)]
    [InlineData(CustomerIdentity.YeZhu, false, true)]
    public void MaterialEditorNeedsMembershipUnlessOwner(CustomerIdentity identity, bool member, bool editor)
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, member, SofaRoom(), identity);
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            program.Frames(5);
            Assert.Equal(editor, ProgramHarness.Shown<TormeTia.ChangeMatPanel>());
            Assert.Equal(!editor, VipRequestPanel.Instance.gameObject.activeInHierarchy);
        }
    }
}
