using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

/// <summary>The products and the floor of a furnished room in the render request.</summary>
public class RenderProductsTests : SaveRenderTest
{
    /// <summary>
    /// For a member with coins in the furnished room with a tiled floor, in 3D (the products
    /// are placeholders, their models being encrypted): the render request the server records
    /// lists the four products with their product IDs, places (plan mm / exceptNum), turn and sizes,
    /// the floor's tile texture and the texture the person replaced on the sofa.
    /// </summary>
    [Fact]
    public void RenderRequestCarriesTheRoomsProductsAndFloorTexture()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = TiledRoomSteps.MemberInRoom(program);
            FurnishedRoomSteps.To3D(program);
            var panel = SaveRenderSteps.OpenBirdViewRender(program);
            SaveRenderSteps.ChooseResolution(panel, 2);
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var sent = JObject.Parse(SaveRenderSteps.RenderTasks(program, customer)[0].InputJson);

            var products = sent["Products"].ToDictionary(p => (string)p["gUID"]);
            Assert.Equal(new[] { "bed-1", "light-1", "rug-1", "sofa-1" }, products.Keys.OrderBy(k => k));
            Assert.Equal(10001, (long)products["bed-1"]["ProductID"]);
            Assert.Equal(12.0, (double)products["bed-1"]["Coordinate"]["X"], 3);       // 1200_1000 in the plan
            Assert.Equal(10.0, (double)products["bed-1"]["Coordinate"]["Z"], 3);
            Assert.Equal(90.0, (double)products["bed-1"]["RotateAngle"]["Y"], 2);       // as turned in the plan
            Assert.Equal(28.0, (double)products["sofa-1"]["Coordinate"]["X"], 3);
            Assert.Equal(2400, (double)products["sofa-1"]["Length"]);
            Assert.Equal(301012, (long)sent["FloorTextureID"]);                        // the tile's texture
            var change = sent["texturechangecolors"].Single();                          // the sofa's replaced texture
            Assert.Equal("sofa-1", (string)change["TargetGUID"]);
            Assert.Equal(301012, (int)change["TextureID"]);
        }
    }
}
