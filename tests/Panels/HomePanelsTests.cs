/*
 * Drives the home screen's panels with simulated clicks and typing. Each test boots a program and
 * registers or signs in through the account steps before opening a panel. Data such as clients and
 * designs is saved on the in-process server before sign-in, so the home screen's lists are built
 * from it when they load. Each step waits with RunUntil on a visible state. Results are checked
 * both on screen and in the server's store, for example a client's saved name or the one record in
 * customerproducts. Failure messages carry SaveRenderSteps' recent errors.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The home screen's panels as a person opens them: each opens and works without the
/// program ending; asserts on what each shows, sends or stores.
/// </summary>
public class HomePanelsTests : SaveRenderTest
{
    /// <summary>Signing in writes the menu cache to the persistent folder (no disk alert); the activity button with no reminders says so; the coin history lists its rows.</summary>
    [Fact]
    public void HomeScreenActivityAndCoinHistory()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            // SignIn returns the account id, which is used below to add render coins to that
            // account.
            int id = AccountSteps.SignIn(program);
            Assert.True(program.RunUntil(() => File.Exists(PCController.clientMenuPath), 300), "menu cache not written; " + SaveRenderSteps.LastErrors());
            // The menu cache path must both exist as a file and contain APP.
            Assert.Contains("APP", PCController.clientMenuPath);

            var home = HomeSteps.Home();
            UIPointer.Click(home.activityBtn);
            var activity = ProgramHarness.Find<ActivityPanel>();
            // With no reminders, the activity panel shows its NoRecords object; the test waits up
            // to 300 for it.
            Assert.True(program.RunUntil(() => activity.NoRecords.activeInHierarchy, 300), "no 'no reminders' notice; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(activity.closeBtn);

            // 300 coins are added after sign-in but before the coin panel opens, so that amount is
            // there when the panel lists its history.
            RenderState.AddRenderCoins(id, 300);
            UIPointer.Click(home.renderBtn);
            var coins = ProgramHarness.Find<RenderMangerPanel>();
            // The history counts as shown when there are three views and the first view has an
            // active row whose child named 1 reads 300, the amount added above.
            Assert.True(program.RunUntil(() => coins.views.Length == 3 && coins.views[0].transform.Cast<Transform>().Any(r => r.gameObject.activeSelf && r.Find("1") != null
                && r.Find("1").GetComponent<Text>().text == "300"), 300), "the coin history shows no row; " + SaveRenderSteps.LastErrors());
            // The buy toggle starts on and the use and earn toggles start off.
            Assert.True(coins.buyRdToggle.isOn);
            Assert.False(coins.useRdToggle.isOn || coins.earnRdToggle.isOn);
            // Clicking use turns buy off and swaps the second view in for the first, so the
            // toggles switch the views as a group.
            UIPointer.Click(coins.useRdToggle);
            Assert.False(coins.buyRdToggle.isOn);
            Assert.True(coins.views[1].gameObject.activeSelf && !coins.views[0].gameObject.activeSelf);
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>A client's name is edited on their details (the edit inputs show only after Edit) and saved on the server.</summary>
    [Fact]
    public void ClientNameIsEditedAndSaved()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            // The client is saved for the registered account before sign-in. The returned object
            // keeps the client's GUID for the server lookup further down.
            var client = HomeSteps.SaveClient(program, id, "李女士");
            AccountSteps.SignIn(program, member: true);
            var home = HomeSteps.Home();
            Assert.True(program.RunUntil(() => HomeSteps.ListedClients(home).Length == 1, 300), "client not listed");
            // One frame passes after the list holds the client, before its first row is clicked.
            program.Frames(1);
            UIPointer.Click(home.viewParent.GetChild(0).gameObject);
            var details = ProgramHarness.Find<CustomDetailsPanel>();
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.customerName.text == "李女士", 300), "client details not shown");
            // The name, phone and type edit controls must all stay hidden until editing starts.
            Assert.False(details.customnameInput.gameObject.activeInHierarchy || details.telephoneInput.gameObject.activeInHierarchy
                || details.customTypeDropDown.gameObject.activeInHierarchy, "edit inputs shown before Edit");
            UIPointer.Click(details.editorBtn);
            // After the first click the same button's label changes, so one button both starts and
            // ends editing.
            Assert.Equal("保存", details.editorBtn.GetComponentInChildren<Text>().text);
            DesignSteps.Retype(details.customnameInput, "李小姐");
            UIPointer.Click(details.editorBtn);
            // The second click saves. The server's record for this client, found by account id and
            // GUID, must then hold the new name.
            Assert.True(program.RunUntil(() => program.Server.ClientByGuid(id, client.Value<string>("GUID")).Value<string>("Name") == "李小姐", 300),
                "name not saved; " + SaveRenderSteps.LastErrors());
            // Once saved, the button's label is back to its editing text.
            Assert.Equal("编辑", details.editorBtn.GetComponentInChildren<Text>().text);
        }
    }

    /// <summary>The category picker closed while its menu is still being built shows the whole menu when opened again.</summary>
    [Fact]
    public void CategoryPickerClosedWhileBuildingIsWholeOnReopen()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            UIPointer.Click(catalogue.CreateProductBtn);
            var form = ProgramHarness.Find<CreateProductPanel>();
            Assert.True(program.RunUntil(() => form.gameObject.activeInHierarchy, 100), "product form not shown");
            UIPointer.Click(form.CatBtn);
            var picker = ProgramHarness.Find<CategorySelectPanel>();
            Assert.True(program.RunUntil(() => picker.Content.childCount > 0, 300), "category picker empty");
            // The picker must be caught mid-build, with rows present but the loading object still
            // on. If the menu finished first, the test fails with "menu already built".
            Assert.True(picker.loadingGObj.activeSelf, "menu already built");
            UIPointer.Click(picker.CancelBtn);
            Assert.True(program.RunUntil(() => !picker.gameObject.activeInHierarchy, 100), "picker not closed");
            // Reopened through the same button, the loading object must turn off, and the Living
            // room row must be in the content.
            UIPointer.Click(form.CatBtn);
            Assert.True(program.RunUntil(() => !picker.loadingGObj.activeSelf, 300), "menu left half-built; " + SaveRenderSteps.LastErrors());
            Assert.Contains(picker.Content.GetComponentsInChildren<Text>(), t => t.text == "Living room");
        }
    }

    /// <summary>A product's details load and its favourite star adds it to the favourites.</summary>
    [Fact]
    public void ProductDetailsAndFavouriteStar()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            // The first listed product's name is read before its item is clicked, so the details
            // are checked against that same product.
            string product = HomeSteps.ListedProducts(catalogue)[0];
            UIPointer.Click(HomeSteps.ProductItems(catalogue)[0]);
            var details = ProgramHarness.Find<SingleDetailItem>();
            Assert.True(program.RunUntil(() => details.gameObject.activeInHierarchy && details.productName.text == product, 300), "product details not loaded");
            var star = details.AddFavBtn.GetComponentInChildren<Text>();
            // The star first shows the not-favourite label and, after the click, the favourite
            // label. A failure on the first wait prints the label it had.
            Assert.True(program.RunUntil(() => star.text == "收藏", 100), "star label: " + star.text + "; " + SaveRenderSteps.LastErrors());
            UIPointer.Click(details.AddFavBtn);
            Assert.True(program.RunUntil(() => star.text == "已收藏", 300), "not a favourite; " + SaveRenderSteps.LastErrors());
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>
    /// An own product's form: a photo added (a camera's, its extension in capitals) shows as a thumbnail with the picture and becomes the main
    /// photo; with a category (the picker lists the range's menu; its sub-categories are named by their path), a brand
    /// and series of the user's own (a new user is offered none of the catalogue's), the picks, a name, code and price it is saved.
    /// </summary>
    [Fact]
    public void OwnProductFormTakesAPhotoAndIsSaved()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            AccountSteps.SignIn(program, member: true);
            var catalogue = HomeSteps.OpenCatalogue(program);
            UIPointer.Click(catalogue.CreateProductBtn);
            var form = ProgramHarness.Find<CreateProductPanel>();
            Assert.True(program.RunUntil(() => form.gameObject.activeInHierarchy, 100), "product form not shown");
            string picture = Path.Combine(program.Folder, "CHAIR.PNG");
            // A blank 64×48 PNG with a capitalised extension is written to the program folder and
            // queued as the file dialog's next answer, so AddPhotoBtn takes it without a real
            // dialog.
            File.WriteAllBytes(picture, Png.Blank(64, 48));
            SFB.StandaloneFileBrowser.Answers.Enqueue(picture);
            UIPointer.Click(form.AddPhotoBtn);
            Assert.True(program.RunUntil(() => form.Photos.Count == 1, 300), "no photo added; " + SaveRenderSteps.LastErrors());
            Assert.True(form.Photos[0].IsMain);
            // The only photo is the main one, and its thumbnail's texture is 64 wide, the width
            // written above.
            Assert.Equal(64, form.Photos[0].Item.GetComponentInChildren<RawImage>().texture.width);

            UIPointer.Click(form.CatBtn);
            var picker = ProgramHarness.Find<CategorySelectPanel>();
            Assert.True(program.RunUntil(() => picker.Content.GetComponentsInChildren<Text>().Any(t => t.text == "Living room"), 300), "category picker empty");
            // The last button labelled Living room is the one clicked.
            UIPointer.Click(picker.Content.GetComponentsInChildren<Button>().Last(b => b.GetComponentInChildren<Text>().text == "Living room"));
            // Both the sub-category list and the material items must fill before the checks below.
            Assert.True(program.RunUntil(() => form.abcCatPopContent.childCount > 0 && form.MatItems.Count > 0, 300), "no sub-categories listed");   // the first is chosen
            // Sub-categories are named by their path joined with hyphens. Sofas shows as chosen,
            // and Rugs is among the entries offered.
            Assert.Equal("Furniture-Living room-Sofas", form.abcCatText.text);
            Assert.Contains("Furniture-Living room-Rugs", form.abcCatPopContent.GetComponentsInChildren<SingleProductFilterItem>().Select(f => f.tex.text));
            UIPointer.Click(form.BrandBtn);
            Assert.Empty(form.BrandItems);                 // a new user has no brand: the catalogue's are not his
            // A brand is added by turning on the add toggle, typing a name and confirming. The
            // brand list must then hold exactly that one name.
            UIPointer.Click(form.BrandAddTog);
            UIPointer.Type(form.BrandAddInput, "我的品牌");
            UIPointer.Click(form.BrandAddSureBtn);
            Assert.True(program.RunUntil(() => form.BrandItems.Keys.SequenceEqual(new[] { "我的品牌" }), 300), "brand not created");
            UIPointer.Click(form.SeriesBtn);
            UIPointer.Click(form.SeriesAddTog);
            UIPointer.Type(form.SeriesAddInput, "我的系列");
            UIPointer.Click(form.SeriesAddSureBtn);
            Assert.True(program.RunUntil(() => form.SeriesItems.Count == 1, 300), "series not created");
            // Material and colour are picked the same way: click the button, wait for its items,
            // and turn on the first item's toggle.
            foreach (var pick in new[] { form.MatBtn, form.ColorBtn })
            {
                UIPointer.Click(pick);
                var items = pick == form.MatBtn ? form.MatItems : form.ColorItems;
                Assert.True(program.RunUntil(() => items.Count > 0, 300), "nothing to pick at " + pick.name);
                UIPointer.Click(items.Values.First().tog);
            }
            UIPointer.Type(form.NameInput, "我的沙发");
            UIPointer.Type(form.productCodeInput, "MY-1");
            UIPointer.Type(form.priceInput, "1999");
            UIPointer.Click(form.SaveBtn);
            // The save is checked in the server store, where there must be exactly one
            // customerproducts record.
            Assert.True(program.RunUntil(() => program.Server.Store.All<JObject>("customerproducts").Count == 1, 300), "product not saved; " + SaveRenderSteps.LastErrors());
            var saved = program.Server.Store.All<JObject>("customerproducts")[0];
            Assert.Equal("我的沙发", saved.Value<string>("Name"));
            // The price typed as text 1999 is stored as a number. The category id must be other
            // than 0, so a category was really set.
            Assert.Equal(1999, saved.Value<double>("Price"));
            Assert.Equal("我的品牌", saved.Value<string>("BrandName"));
            Assert.NotEqual(0, saved.Value<int>("CategoryID"));
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>
    /// The new-product form's photo viewer: with four photos, a click where each thumbnail shows shows its own
    /// photo; the page buttons page through them, the chosen thumbnail shown in the window; delete deletes the photo shown.
    /// </summary>
    [Fact]
    public void PhotoViewerThumbnailsShowTheirOwnPhotos()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            AccountSteps.SignIn(program);
            var catalogue = HomeSteps.OpenCatalogue(program);
            program.Frames(30);     // the catalogue's page slides in
            Person.Click(catalogue.CreateProductBtn.gameObject);
            var form = ProgramHarness.Find<CreateProductPanel>();
            Assert.True(program.RunUntil(() => form.gameObject.activeInHierarchy, 100), "product form not shown");
            // Four photos of widths 40, 60, 80 and 100 are added one at a time. Each waits until
            // the count reaches i+1, so their order is known and their textures differ.
            for (int i = 0; i < 4; i++)
            {
                string picture = Path.Combine(program.Folder, "photo" + i + ".png");
                File.WriteAllBytes(picture, Png.Blank(40 + 20 * i, 48));
                SFB.StandaloneFileBrowser.Answers.Enqueue(picture);
                Person.Click(form.AddPhotoBtn.gameObject);
                Assert.True(program.RunUntil(() => form.Photos.Count == i + 1, 300), "photo not added; " + SaveRenderSteps.LastErrors());
            }
            Person.Click(form.Photos[0].Item);
            var viewer = ProgramHarness.Find<ShowImagesPanel>();
            // The viewer opened from the first photo holds one thumbnail per photo under
            // ContTrans, four in all.
            var thumbnails = viewer.ContTrans.Cast<Transform>().Select(t => t.gameObject).ToArray();
            Assert.Equal(4, thumbnails.Length);
            // Thumbnails are clicked out of order (3, 1, 2, 0), and each click must show the very
            // texture object of the photo at that index.
            foreach (int k in new[] { 3, 1, 2, 0 })
            {
                Person.Click(thumbnails[k]);
                Assert.Same(form.Photos[k].texture, viewer.PhotoTexture);
            }
            // page tracks the photo shown. The right button is used when the next index is larger
            // and the left when smaller, so going from 0 to 1, 2 and 3 takes three rights, and
            // going back to 2 and 1 takes two lefts.
            int page = 0;
            foreach (int k in new[] { 1, 2, 3, 2, 1 })
            {
                Person.Click((k > page ? viewer.RightBtn : viewer.LeftBtn).gameObject);
                page = k;
                Assert.Same(form.Photos[k].texture, viewer.PhotoTexture);
                var at = Person.ScreenPoint(thumbnails[k]);
                // The chosen thumbnail's screen point must lie inside the screen, and the toggle
                // under that point must be that thumbnail, so paging has to bring it into view.
                Assert.True(at.x < Screen.width && at.y < Screen.height && UIMouse.ObjectAt(at).GetComponentInParent<Toggle>().gameObject == thumbnails[k], "thumbnail " + k + " not in view at " + at);
            }
            // The last paging left photo 1 shown, so delete must remove that texture.
            var shown = form.Photos[1].texture;
            Person.Click(viewer.DeleteBtn.gameObject);
            program.Frames(2);
            Assert.Equal(3, form.Photos.Count);
            Assert.DoesNotContain(form.Photos, p => p.texture == shown);
            // After deleting, three photos remain, and the viewer shows the photo now at index 1,
            // formerly at index 2.
            Assert.Same(form.Photos[1].texture, viewer.PhotoTexture);
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>The designs list deletes a chosen design: delete (choosing starts), the design's marker, delete again.</summary>
    [Fact]
    public void DesignListDeletesAChosenDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            // Two designs are saved for the account before sign-in. The second's id is kept to
            // check later that it is gone from storage.
            HomeSteps.SaveDesign(program, id, "客厅");
            string gone = HomeSteps.SaveDesign(program, id, "卧室");
            AccountSteps.SignIn(program);
            var list = HomeSteps.OpenDesignsPage(program);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 2, 300), "designs not listed");
            // The same DelectBtn is clicked twice: once to start choosing, then, after the
            // design's selection marker is clicked, again to delete.
            var delete = list.transform.Find("DelectBtn").gameObject;
            UIPointer.Click(delete);
            var item = HomeSteps.DesignButtons(list).First(n => n.nameText.text == "卧室");
            Assert.True(UIPointer.Click(item.selectImage.gameObject), "no selection marker to click");
            UIPointer.Click(delete);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).SequenceEqual(new[] { "客厅" }), 300),
                "listed: " + string.Join(",", HomeSteps.ListedDesigns(list)) + "; " + SaveRenderSteps.LastErrors());
            // Besides leaving the list, the deleted design must no longer be stored.
            Assert.Null(SaveRenderSteps.Stored(program, gone));
        }
    }

    /// <summary>A design chosen for deleting on the first page is let go when the list turns to the next page; a delete there removes none.</summary>
    [Fact]
    public void DesignListTurningThePageLetsTheChoiceGo()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            int id = AccountSteps.Register(program, AccountSteps.Phone);
            // Eleven designs fill a first page of ten and a second page of one.
            var designs = Enumerable.Range(1, 11).Select(i => HomeSteps.SaveDesign(program, id, "方案" + i)).ToArray();
            AccountSteps.SignIn(program);
            var list = HomeSteps.OpenDesignsPage(program);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 10, 300), "designs not listed");
            var delete = list.transform.Find("DelectBtn").gameObject;
            UIPointer.Click(delete);
            Assert.True(UIPointer.Click(HomeSteps.DesignButtons(list)[0].selectImage.gameObject), "no selection marker to click");
            program.Frames(2);
            // The page is turned with the first design still chosen. The second page must then
            // list its single design.
            UIPointer.Click(list.pageController.nextBtn);
            Assert.True(program.RunUntil(() => HomeSteps.ListedDesigns(list).Length == 1, 300), "second page not listed");
            UIPointer.Click(delete);
            program.Frames(30);
            // Thirty frames after the second delete, every one of the eleven designs must still be
            // stored.
            Assert.All(designs, g => Assert.NotNull(SaveRenderSteps.Stored(program, g)));
        }
    }
}
