using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>The quotation (price list) made from the design's products.</summary>
public class DesignQuotationTests : SaveRenderTest
{
    /// <summary>The quotation button lists the design's products, one line per product and room with its count, and asks the server for their sale prices.</summary>
    [Fact]
    public void QuotationListsTheDesignsProductsWithTheirCounts()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            var plan = FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000"),
                FurnishSteps.Product("sofa-2", 10001, 111, "2100_1850_1000", "300_200_0"), FurnishSteps.Product("table-1", 10002, 111, "1200_800_750"));
            FurnishSteps.OpenRoom(program, false, plan);   // the products' data comes with the design (GetProductDetailsOnline)
            var menu = SaveRenderSteps.OpenBottomMenu(program);
            Assert.True(UIPointer.Click(menu.quotationBtn), "quotation button not clickable");
            Assert.True(program.RunUntil(() => QuotationOrderPanel.Instance.gameObject.activeInHierarchy && SaveRenderSteps.Posted(requests, "GetProductSalePriceDetails"), 300),
                "no quotation; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var data = (returnPrintData)typeof(QuotationOrderPanel).GetField("returnData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(QuotationOrderPanel.Instance);
            Assert.Equal(2, data.ProductList.Count(p => !p.isShoppingCart));
            Assert.Equal(2, data.ProductList.Single(p => p.ID == "10001").count);
            Assert.Equal(FurnishSteps.RoomGUID, data.ProductList.Single(p => p.ID == "10002").RoomGUID);
        }
    }

    /// <summary>
    /// A product placed outside the room, of no catalogue (no price ID), is listed with the room's
    /// products, in a room of its own, and the loading view closes.
    /// </summary>
    [Fact]
    public void QuotationListsAProductOutsideTheRoomsWithoutAPrice()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            var stray = FurnishSteps.Product("stool-1", 99901, 111, "400_400_450", "5000_1500");
            var plan = FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10001, 111, "2100_1850_1000"), stray);
            stray.RoomDtoGuid = null;          // outside the room
            plan.RoomList[0].RoomProductDtoGUIDList.Remove(stray.gUID);
            FurnishSteps.OpenRoom(program, false, plan);
            var menu = SaveRenderSteps.OpenBottomMenu(program);
            Assert.True(UIPointer.Click(menu.quotationBtn), "quotation button not clickable");
            var panel = QuotationOrderPanel.Instance;
            Assert.True(program.RunUntil(() => panel.gameObject.activeInHierarchy && SaveRenderSteps.Posted(requests, "GetProductSalePriceDetails"), 300),
                "no quotation; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            Assert.True(program.RunUntil(() => !LoadingPanel.loadingPanel.mLodingPangelGameObject.activeSelf, 300), "the loading view stays shown");
            var rooms = panel.productNode.Where(n => n.item.activeSelf).ToList();
            Assert.Equal(2, rooms.Count);
            Assert.Contains(rooms, r => r.SortData.Single().ID == "99901");
            Assert.Contains(rooms, r => r.SortData.Single().ID == "10001" && r.RoomGuid == FurnishSteps.RoomGUID);
        }
    }
}
