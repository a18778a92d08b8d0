using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>B9 and G15: the product catalogue outside the design (ShowSingleProduct).</summary>
public class HomeCatalogueTests
{
    /// <summary>B9: the catalogue tab lists a page of products, the search box narrows it, a product opens its details.</summary>
    [Fact]
    public void CatalogueListsSearchesAndShowsAProduct()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            Assert.Equal(13, HomeSteps.ListedProducts(catalogue).Length);      // a page holds 13
            UIPointer.Type(catalogue.mKeyInput, "bed\n");
            Assert.True(program.RunUntil(() => HomeSteps.ListedProducts(catalogue).Length > 0
                && HomeSteps.ListedProducts(catalogue).All(n => n.ToLowerInvariant().Contains("bed")), 300), "search: " + string.Join(",", HomeSteps.ListedProducts(catalogue)));
            string first = HomeSteps.ListedProducts(catalogue)[0];
            UIPointer.Click(HomeSteps.ProductItems(catalogue)[0]);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SingleDetailItem>(), 300), "product details not shown");
        }
    }

    /// <summary>G15: past page 1 a non-member's products are masked and open the membership request; a member's open their details.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LaterCataloguePagesAreForMembersOnly(bool member)
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, member);
            var catalogue = HomeSteps.OpenCatalogue(program);
            Assert.All(HomeSteps.ProductItems(catalogue), item => Assert.False(item.transform.Find("Vipmask").gameObject.activeSelf));
            string[] page1 = HomeSteps.ListedProducts(catalogue);
            program.Frames(2);
            UIPointer.Click(catalogue.pageController.nextBtn);
            Assert.True(program.RunUntil(() => HomeSteps.ListedProducts(catalogue).Length > 0 && !HomeSteps.ListedProducts(catalogue).SequenceEqual(page1), 300), "page 2 not shown");
            var item2 = HomeSteps.ProductItems(catalogue)[0];
            Assert.Equal(!member, item2.transform.Find("Vipmask").gameObject.activeSelf);
            UIPointer.Click(item2);
            program.Frames(5);
            Assert.Equal(!member, ProgramHarness.Shown<VipRequestPanel>());
            Assert.Equal(member, ProgramHarness.Shown<SingleDetailItem>());
        }
    }
}
