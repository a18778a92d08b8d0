using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>The catalogue's shopping list of a client, with its prices.</summary>
public class ShoppingListTests : SaveRenderTest
{
    /// <summary>
    /// From the catalogue, a product's price options are listed; added to a client's shopping
    /// list it keeps its sale price, and the list (QuotationOrderPanel from the order button) shows it;
    /// a discount saved there is shown again when the list is opened anew.
    /// </summary>
    [Fact]
    public void ShoppingListKeepsTheProductsSalePrice()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            string client;
            var catalogue = HomeSteps.OpenCatalogueForClient(program, "张先生", out client);

            UIPointer.Click(HomeSteps.ProductItems(catalogue)[0]);
            var details = ProgramHarness.Find<SingleDetailItem>();
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.ItemData != null, 300), "product details not loaded");
            program.Frames(2);
            UIPointer.Click(details.sureOrderBtn);
            program.Frames(2);
            Assert.True(details.priceParent.childCount > 0, "the price panel lists no options");
            UIPointer.Click(details.sureGoodsBtn);
            string file = Path.Combine(ZFTools.GeneralPath, client + ".txt");
            Assert.True(program.RunUntil(() => File.Exists(file), 100), "shopping list not written");
            var kept = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file))["info"].Single();
            Assert.Equal(4999, (double)kept["price"]);

            UIPointer.Click(details.orderBtn);
            var panel = QuotationOrderPanel.Instance;
            Assert.True(program.RunUntil(() => panel.gameObject.activeInHierarchy, 300), "no shopping list; " + SaveRenderSteps.LastErrors());
            program.Frames(20);
            var data = (returnPrintData)typeof(QuotationOrderPanel).GetField("returnData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
            Assert.Equal(4999, data.ProductList.Single(l => l.ID == "10001").price);

            UIPointer.Click(panel.disBtn);
            UIPointer.Type(panel.disInput, "8\n");
            UIPointer.Click(panel.savaeDisBtn);
            Assert.Equal("￥3999.20", panel.amountText.text);
            UIPointer.Click(panel.closeBtn);
            program.Frames(5);
            UIPointer.Click(details.orderBtn);
            Assert.True(program.RunUntil(() => panel.gameObject.activeInHierarchy, 300), "no shopping list; " + SaveRenderSteps.LastErrors());
            program.Frames(20);
            Assert.Equal("￥3999.20", panel.amountText.text);
        }
    }

}
