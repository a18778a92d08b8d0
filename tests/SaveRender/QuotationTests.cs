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
}
