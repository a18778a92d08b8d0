using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The product catalogue outside the design (ShowSingleProduct).</summary>
public class HomeCatalogueTests
{
    /// <summary>The catalogue tab lists a page of products, the search box narrows it, a product opens its details.</summary>
    [Fact]
    public void CatalogueListsSearchesAndShowsAProduct()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            // The count is exact, so a full first page is expected straight after opening, before
            // any search.
            Assert.Equal(13, HomeSteps.ListedProducts(catalogue).Length);      // a page holds 13
            // The trailing newline submits the search; the typed text alone would only sit in the
            // input.
            UIPointer.Type(catalogue.mKeyInput, "bed\n");
            // Length > 0 is needed because All over an empty list is true, so a search that
            // emptied the list would otherwise pass. On failure the message lists the names then
            // shown.
            Assert.True(program.RunUntil(() => HomeSteps.ListedProducts(catalogue).Length > 0
                && HomeSteps.ListedProducts(catalogue).All(n => n.ToLowerInvariant().Contains("bed")), 300), "search: " + string.Join(",", HomeSteps.ListedProducts(catalogue)));
            program.Frames(30);     // the found products' page shows
            Person.Click(HomeSteps.ProductItems(catalogue)[0]);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SingleDetailItem>(), 300), "product details not shown");
        }
    }

    /// <summary>A product's details list its price's description, a row a segment but the last, and its price in red; opening them posts no crash report.</summary>
    [Fact]
    public void ProductDetailsListTheDescriptionAndThePrice()
    {
        // keepCrashReporter is passed so that the diagnoses collection checked at the end of this
        // test means something.
        using (var program = new ProgramHarness().Boot(keepCrashReporter: true))
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            // The details view is looked up before the click, and the wait checks its product name
            // as well as its activity. Being active alone would not show that the right product's
            // data has arrived.
            var details = ProgramHarness.Find<SingleDetailItem>();
            program.Frames(30);     // the tiles laid out
            // IndexOf maps the product's name to its tile. If the name were not listed it would
            // give -1, and indexing the tiles would throw instead of failing with a message.
            Person.Click(HomeSteps.ProductItems(catalogue)[System.Array.IndexOf(HomeSteps.ListedProducts(catalogue), "Urban three-seat sofa")]);
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == "Urban three-seat sofa", 300), "product details not loaded");
            program.Frames(30);
            // The Text rows are taken in hierarchy order under the price node's detail parent.
            var rows = details.mBottomParent.GetComponentInChildren<PriceDetailNode>().detailParent.GetComponentsInChildren<Text>();
            // Worked example: the description "Urban three-seat sofa" gives rows " Urban" and "
            // three-seat", each with a leading space. The last segment "sofa" gets no row of its
            // own. The price follows as a red rich-text row with two decimals and two trailing
            // spaces.
            Assert.Equal(new[] { " Urban", " three-seat", "<color=red>￥:5999.00</color>  " }, rows.Select(r => r.text));
            // Checked at once, with no wait: the earlier 30 frames are the only time given for a
            // report to be posted.
            Assert.Empty(program.Server.Store.All<JObject>("diagnoses"));
        }
    }

    /// <summary>The home's tabs are one group: 单品 after the home tab opens the catalogue each time, a tile reached where it shows.</summary>
    [Fact]
    public void CatalogueTabAfterTheHomeTabShowsItsTilesEachTime()
    {
        using (var program = new ProgramHarness().Boot())
        {
            // This test reaches the catalogue through the home tab buttons rather than
            // HomeSteps.OpenCatalogue, because switching tabs is what it checks.
            AccountSteps.SignIn(program);
            var home = HomeSteps.Home();
            var catalogue = ProgramHarness.Find<ShowSingleProduct>();
            var details = ProgramHarness.Find<SingleDetailItem>();
            // Two rounds: the second checks that coming back from the home tab lays the tiles out
            // again, not only the first time.
            for (int i = 0; i < 2; i++)
            {
                Person.Click(home.singleItemBtn.gameObject);
                Assert.True(program.RunUntil(() => HomeSteps.ListedProducts(catalogue).Length > 0, 300), "catalogue not listed");
                program.Frames(60);
                var tile = Person.ScreenPoint(HomeSteps.ProductItems(catalogue)[0]);
                // A tile can be listed yet laid out off screen. Checking its screen point against
                // the window rectangle catches that before the click.
                Assert.True(new Rect(0, 0, Screen.width, Screen.height).Contains(tile), "the tiles out of the window, round " + i);
                Person.Click(tile);
                Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy, 300), "no product details, round " + i);
                Person.Click(details.closeBtn.gameObject);
                // The details must be closed before switching tabs, or the next round's activity
                // check would pass on the old view.
                Assert.True(program.RunUntil(() => !details.gameObject.activeInHierarchy, 300), "details not closed");
                Person.Click(home.selfBtn.gameObject);
                program.Frames(60);
            }
        }
    }

    /// <summary>A product's "contact the factory" → the contact form (phone filled in) → confirm sends the enquiry (feedback type 201).</summary>
    [Fact]
    public void ContactingTheFactorySendsAnEnquiry()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            // The first tile's name is captured before the click so the wait can tell this
            // product's details from stale ones.
            string product = HomeSteps.ListedProducts(catalogue)[0];
            UIPointer.Click(HomeSteps.ProductItems(catalogue)[0]);
            var details = ProgramHarness.Find<SingleDetailItem>();
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == product, 300), "product details not loaded");
            UIPointer.Click(details.CallFacBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ProductContactPanel>(), 100), "contact form not shown");
            var form = ProgramHarness.Find<ProductContactPanel>();
            // The contact form must come pre-filled with AccountSteps.Phone without any typing.
            Assert.Equal(AccountSteps.Phone, form.PhoneNumberField.text);
            program.Frames(2);
            UIPointer.Click(form.ConfirmBtn);
            // The count must be exactly 1, so a duplicate send on confirm would also fail.
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("feedback").Count == 1, 300), "enquiry not sent");
            var sent = program.Server.Store.All<JObject>("feedback")[0];
            Assert.Equal(201, sent.Value<int>("Type"));
            // Content starts "phone#productID#productName#", with the ID taken from the details
            // view. For example, phone P, ID 10 and product S give a prefix of "P#10#S#". Anything
            // after the last # is not checked.
            Assert.StartsWith(AccountSteps.Phone + "#" + details.productID.text + "#" + product + "#", sent.Value<string>("Content"));
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<ProductContactPanel>(), 300), "contact form not closed");
        }
    }

    /// <summary>
    /// A client chosen for the catalogue, a product added to their shopping list: the list is kept
    /// in the client's file (persistentDataPath/APP/Person/&lt;client GUID&gt;.txt).
    /// </summary>
    [Fact]
    public void ProductAddedToAClientsShoppingList()
    {
        using (var program = new ProgramHarness().Boot())
        {
            string client;
            // The out parameter returns the client's GUID, which names the shopping-list file read
            // later.
            var catalogue = HomeSteps.OpenCatalogueForClient(program, "张先生", out client);
            Assert.Equal("张先生", catalogue.customNameTxt.text);

            string product = HomeSteps.ListedProducts(catalogue)[0];
            UIPointer.Click(HomeSteps.ProductItems(catalogue)[0]);
            var details = ProgramHarness.Find<SingleDetailItem>();
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == product, 300), "product details not loaded");
            program.Frames(2);
            // sureOrderBtn opens the price pop-up and sureGoodsBtn confirms the add. The frame
            // between lets the pop-up come up first.
            UIPointer.Click(details.sureOrderBtn);
            program.Frames(2);
            UIPointer.Click(details.sureGoodsBtn);
            string file = System.IO.Path.Combine(ZFTools.GeneralPath, client + ".txt");
            Assert.True(program.RunUntil(() => System.IO.File.Exists(file), 100), "shopping list not written");
            // A loose check: the product ID only has to appear somewhere in the file's text.
            Assert.Contains(details.productID.text, System.IO.File.ReadAllText(file));
        }
    }

    /// <summary>
    /// A tile's Add opens the price pop-up over the catalogue, the details closed: its count stepped, the product added to the
    /// client's quotation with its price and PriceID; closed, it is not left over another tile's details.
    /// </summary>
    [Fact]
    public void TileAddShowsThePricePopUpAndAddsTheProduct()
    {
        using (var program = new ProgramHarness().Boot())
        {
            string client;
            var catalogue = HomeSteps.OpenCatalogueForClient(program, "张先生", out client);
            var details = ProgramHarness.Find<SingleDetailItem>();
            var tiles = HomeSteps.ProductItems(catalogue);
            // Both tiles are located by name, so the test does not depend on catalogue order.
            int wall = System.Array.IndexOf(HomeSteps.ListedProducts(catalogue), "Urban oak TV wall"), sofa = System.Array.IndexOf(HomeSteps.ListedProducts(catalogue), "Urban three-seat sofa");
            program.Frames(30);     // the tiles laid out
            Person.Click(tiles[wall].transform.Find("Add").gameObject);
            // The pop-up's priceIDTxt holds the product's name, which identifies which tile's
            // pop-up opened.
            Assert.True(program.RunUntil(() => details.showPriceGame.activeInHierarchy && details.priceIDTxt.text == "Urban oak TV wall", 300), "price pop-up not shown");
            program.Frames(30);     // slid in
            // The pop-up is active in the hierarchy while the details object itself is inactive,
            // so the pop-up does not sit under the details object.
            Assert.False(details.gameObject.activeSelf);
            Person.Click(details.plusBtn.gameObject);
            // One plus click takes the count from its starting 1 to "2".
            Assert.Equal("2", details.goodsNumberTxt.text);
            Person.Click(details.sureGoodsBtn.gameObject);
            Assert.True(SaveRenderSteps.WaitTip(program, "成功加入报价单"), "not added: " + SaveRenderSteps.Tip());
            // The file is JSON with an "info" array. Single requires exactly one row, so the
            // client's list held no earlier entry for this add.
            var row = JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(ZFTools.GeneralPath, client + ".txt")))["info"].Single();
            // The row is compared as one array: name, count 2, price 4599.0 and PriceID "101061".
            Assert.Equal(new JArray("Urban oak TV wall", 2, 4599.0, "101061"), new JArray(row["Name"], row["count"], row["price"], row["PriceID"]));
            Assert.False(details.showPriceGame.activeInHierarchy);

            Person.Click(tiles[sofa].transform.Find("Add").gameObject);
            Assert.True(program.RunUntil(() => details.showPriceGame.activeInHierarchy && details.priceIDTxt.text == "Urban three-seat sofa", 300), "price pop-up not shown again");
            program.Frames(30);
            // The second pop-up is dismissed with its close button instead of being confirmed.
            Person.Click(details.closeGoodsBtn.gameObject);
            Assert.True(program.RunUntil(() => !details.showPriceGame.activeInHierarchy, 100), "price pop-up not closed");
            Person.Click(tiles[wall]);
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == "Urban oak TV wall", 300), "product details not loaded");
            program.Frames(30);
            // Opening the first tile's details afterwards must not bring back the closed pop-up.
            Assert.False(details.showPriceGame.activeInHierarchy);
        }
    }

    /// <summary>A tile's Add with the network cable pulled: the price lookup fails with a tip and the loading view closes.</summary>
    [Fact]
    public void TileAddWithoutNetworkClosesTheLoadingView()
    {
        using (var program = new ProgramHarness().Boot())
        {
            string client;
            var catalogue = HomeSteps.OpenCatalogueForClient(program, "张先生", out client);
            program.Frames(30);     // the tiles laid out
            // The cable is pulled only after the tiles are laid out, so only the price lookup
            // meets the outage.
            Person.Cable(false);
            Person.Click(HomeSteps.ProductItems(catalogue)[0].transform.Find("Add").gameObject);
            bool failed = SaveRenderSteps.WaitTip(program, "网络链接较慢");
            // The cable is restored before asserting, because a failed assertion throws and would
            // otherwise leave it unplugged.
            Person.Cable(true);
            Assert.True(failed, "tip: " + SaveRenderSteps.Tip());
            Assert.True(program.RunUntil(() => !LoadingPanel.loadingPanel.mLodingPangelGameObject.activeSelf, 100), "the loading view stays shown");
        }
    }

    /// <summary>The catalogue's client picker searched for a name no client has lists no rows.</summary>
    [Fact]
    public void ClientPickerSearchWithoutMatchesListsNoRows()
    {
        using (var program = new ProgramHarness().Boot())
        {
            // A client is saved for a freshly registered account before signing in, so the picker
            // has a row to hide.
            HomeSteps.SaveClient(program, AccountSteps.Register(program, AccountSteps.Phone), "张先生");
            AccountSteps.SignIn(program, member: true);
            Person.Click(HomeSteps.OpenCatalogue(program).selectCustomBtn.gameObject);
            var picker = ProgramHarness.Find<SingleSelectCustomerPanel>();
            // The first row being active means the picker has been filled.
            Assert.True(program.RunUntil(() => picker.gameObject.activeInHierarchy && picker.viewParent.GetChild(0).gameObject.activeSelf, 300), "client picker not listed");
            program.Frames(30);     // slid in
            UIPointer.Type(picker.searchInput, "李");
            // Rows are kept as hidden objects rather than removed, so the test checks that every
            // child is inactive, not the child count.
            Assert.True(program.RunUntil(() => picker.viewParent.Cast<Transform>().All(row => !row.gameObject.activeSelf), 300), "the earlier rows stay listed");
        }
    }

    /// <summary>The catalogue's photo search: a picture chosen in the file dialog is uploaded and the similar products are listed.</summary>
    [Fact]
    public void PhotoSearchUploadsThePictureAndListsSimilarProducts()
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            string picture = System.IO.Path.Combine(program.Folder, "sofa.png");
            // A blank 64×48 PNG is written into the program folder to serve as the chosen picture.
            System.IO.File.WriteAllBytes(picture, StandInServer.Png.Blank(64, 48));
            // The path is queued as the file dialog's answer, so the dialog returns it without a
            // person.
            SFB.StandaloneFileBrowser.Answers.Enqueue(picture);
            UIPointer.Click(catalogue.ScanBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SingleProductScanImagePanel>(), 100), "photo search not shown");
            var scan = ProgramHarness.Find<SingleProductScanImagePanel>();
            var parent = scan.productSummariesParent;
            Assert.True(program.RunUntil(() => Enumerable.Range(0, parent.childCount).Any(i => parent.GetChild(i).gameObject.activeSelf), 600), "no similar products listed");
            // The upload is found by its file name anywhere under the server folder.
            Assert.NotEmpty(System.IO.Directory.GetFiles(System.IO.Path.Combine(program.Folder, "server"), "sofa.png", System.IO.SearchOption.AllDirectories));   // the upload kept
        }
    }

    /// <summary>
    /// An own product (made with CreateOrEditCustomerProduct) has edit and delete buttons in its
    /// details; delete, confirmed, removes it on the server and from the catalogue. Products of the
    /// catalogue itself have neither button.
    /// </summary>
    [Fact]
    public void OwnProductIsDeletedFromItsDetails()
    {
        using (var program = new ProgramHarness().Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            // The own product is made by posting straight to the server for the registered
            // customer ID, not through the UI.
            var made = HomeSteps.Post(program, "CreateOrEditCustomerProduct", new JObject
            {
                ["CustomerID"] = id, ["ProductName"] = "我的沙发", ["CategoryCID"] = 111, ["ProductCode"] = "MY-1", ["Size"] = "2000*900*800", ["Price"] = "3000",
            });
            // The failure message includes the server's response.
            Assert.True(made.Value<bool>("IsOperationSuccess"), "set-up: product not made: " + made);
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            var details = ProgramHarness.Find<SingleDetailItem>();

            // The first listed product is a catalogue product, and neither of its buttons should
            // be shown.
            UIPointer.Click(HomeSteps.ProductItems(catalogue)[0]);
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == HomeSteps.ListedProducts(catalogue)[0], 300), "product details not loaded");
            Assert.False(details.DeleteBtn.gameObject.activeSelf);
            Assert.False(details.EditBtn.gameObject.activeSelf);
            UIPointer.Click(details.closeBtn);
            program.Frames(10);

            UIPointer.Type(catalogue.mKeyInput, "我的沙发\n");
            // SequenceEqual requires that exactly the own product is listed, so the tile at index
            // 0 is it.
            Assert.True(program.RunUntil(() => HomeSteps.ListedProducts(catalogue).SequenceEqual(new[] { "我的沙发" }), 300), "own product not found: " + string.Join(",", HomeSteps.ListedProducts(catalogue)));
            UIPointer.Click(HomeSteps.ProductItems(catalogue)[0]);
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == "我的沙发", 300), "own product details not loaded");
            Assert.True(details.EditBtn.gameObject.activeSelf);
            UIPointer.Click(details.DeleteBtn);
            // The delete asks for confirmation through a dialog, and its sure button confirms.
            UIPointer.Click(HomeSteps.Dialog(program).sureBtn);
            // The customerproducts store held only this product, so an empty store means it was
            // deleted.
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("customerproducts").Count == 0, 300), "product not deleted on the server");
            Assert.True(program.RunUntil(() => HomeSteps.ListedProducts(catalogue).Length == 0, 300), "deleted product still listed");
        }
    }

    /// <summary>Past page 1 a non-member's products are masked and open the membership request; a member's open their details.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LaterCataloguePagesAreForMembersOnly(bool member)
    {
        using (var program = new ProgramHarness().Boot())
        {
            AccountSteps.SignIn(program, member);
            var catalogue = HomeSteps.OpenCatalogue(program);
            // On page 1 no tile is masked, for members and non-members alike.
            Assert.All(HomeSteps.ProductItems(catalogue), item => Assert.False(item.transform.Find("Vipmask").gameObject.activeSelf));
            string[] page1 = HomeSteps.ListedProducts(catalogue);
            program.Frames(2);
            UIPointer.Click(catalogue.pageController.nextBtn);
            // Page 1's names are kept so the wait can tell that the list changed and is not empty.
            Assert.True(program.RunUntil(() => HomeSteps.ListedProducts(catalogue).Length > 0 && !HomeSteps.ListedProducts(catalogue).SequenceEqual(page1), 300), "page 2 not shown");
            var item2 = HomeSteps.ProductItems(catalogue)[0];
            Assert.Equal(!member, item2.transform.Find("Vipmask").gameObject.activeSelf);
            Person.Click(item2);
            program.Frames(5);
            // A non-member's click opens the membership request and no details; a member's opens
            // the details and no request.
            Assert.Equal(!member, ProgramHarness.Shown<VipRequestPanel>());
            Assert.Equal(member, ProgramHarness.Shown<SingleDetailItem>());
        }
    }

    /// <summary>
    /// A product of two specifications: its price pop-up shows the title "规格:" and both options where a
    /// person clicks them; the second chosen shows its stock and price, and sure adds it to the client's quotation
    /// at its own price and PriceID.
    /// </summary>
    [Fact]
    public void ChoosingTheSecondSpecificationAddsItsOwnPrice()
    {
        using (var program = new ProgramHarness().Boot())
        {
            string client;
            var catalogue = HomeSteps.OpenCatalogueForClient(program, "张先生", out client);
            var details = ProgramHarness.Find<SingleDetailItem>();
            program.Frames(30);     // the tiles laid out
            Person.Click(HomeSteps.ProductItems(catalogue)[System.Array.IndexOf(HomeSteps.ListedProducts(catalogue), "Urban corner sofa")]);
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == "Urban corner sofa", 300), "product details not loaded");
            program.Frames(30);
            // From the details, sureOrderBtn brings up the price pop-up with its specification
            // options.
            Person.Click(details.sureOrderBtn.gameObject);
            Assert.True(program.RunUntil(() => details.showPriceGame.activeInHierarchy, 100), "price pop-up not shown");
            program.Frames(2);
            // The title is found as a child named 规格 under priceParent.
            var title = details.priceParent.Find("规格").GetComponent<Text>();
            var options = details.priceParent.GetComponentsInChildren<PriceOptionButtonNode>();
            Assert.Equal("规格:", title.text);
            // The options' ContextTitle values are compared in hierarchy order.
            Assert.Equal(new[] { "2800*1800*850", "3200*1800*850" }, options.Select(o => o.ContextTitle));
            // the title and each option seen where they stand, nothing over them
            Assert.Equal(title.gameObject, UIMouse.ObjectAt(Person.ScreenPoint(title.gameObject)));
            // The hit may be a child of an option, so GetComponentInParent resolves it to its
            // node. A miss gives null, which fails the comparison with the option's name in the
            // message.
            Assert.All(options, o => Assert.True(UIMouse.ObjectAt(Person.ScreenPoint(o.gameObject))?.GetComponentInParent<PriceOptionButtonNode>() == o, o.name + " covered"));
            Person.Click(options[1].gameObject);
            // Choosing the second option updates the stock shown to 160 and the final price to
            // ￥11999.
            Assert.Equal("库存:160", details.priceStockCountTxt.text);
            Assert.Equal("￥11999", details.priceFinallyPriceTxt.text);
            Person.Click(details.sureGoodsBtn.gameObject);
            Assert.True(SaveRenderSteps.WaitTip(program, "成功加入报价单", 100), "tip: " + SaveRenderSteps.Tip());
            var row = JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(ZFTools.GeneralPath, client + ".txt")))["info"].Single();
            Assert.Equal("3200*1800*850", row.Value<string>("GuiGe"));
            Assert.Equal(11999, row.Value<double>("price"));
            // The row carries the chosen specification in GuiGe, with that specification's price
            // and PriceID.
            Assert.Equal("101032", row.Value<string>("PriceID"));
        }
    }
}
