using System.Collections.Generic;
using System.Linq;
using StandIn;
using StandInServer;
using Xunit;

/// <summary>
/// Furniture in the design scene: a plan with placed products opened as the program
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

    // the click panel turns the product in the plan and deletes it (record marked deleted, its
    // object hidden)
    [Fact]
    public void ClickPanelTurnsAndDeletesTheProduct()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, SofaRoom());
            var panel = FurnishSteps.DoubleTap(program, Sofa);
            UIPointer.Click(panel.nineDegressBtn);
            program.Frames(3);
            Assert.Equal(90f, ShareMethods.GetProductGObj(Sofa).transform.localEulerAngles.z, 1);
            UIPointer.Click(panel.delBtn);
            program.Frames(3);
            Assert.Equal(1, FurnishSteps.Record(Sofa).DeleteStatus);
            Assert.False(ShareMethods.GetProductGObj(Sofa).activeSelf);
            Assert.False(ProgramHarness.Shown<HouseClickMessagePanel>());
        }
    }

    // a platform (category 22180) copied from its click panel in the plan and the copy deleted
    // there: the room's platform count is back where it was before the copy
    [Fact]
    public void PlatformCopiedAndDeletedInThePlanLeavesTheRoomsPlatformCount()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product("platform-1", SofaID, 22180, "1000_800_200")));
            int count = DrawRoomScript.drawRoomScript.CurRoomhasDiTai;
            UIPointer.Click(FurnishSteps.DoubleTap(program, "platform-1").copyBtn);
            program.Frames(30);
            var copy = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.categoryID == 22180 && p.gUID != "platform-1");
            Assert.Equal(count + 1, DrawRoomScript.drawRoomScript.CurRoomhasDiTai);
            UIPointer.Click(FurnishSteps.DoubleTap(program, copy.gUID).delBtn);
            program.Frames(3);
            Assert.Equal(1, copy.DeleteStatus);
            Assert.Equal(count, DrawRoomScript.drawRoomScript.CurRoomhasDiTai);
        }
    }

    // the click panel's favourite star adds the product to the customer's favourites on the
    // server; pressed again it removes it
    [Fact]
    public void FavouriteStarAddsAndRemovesTheProduct()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, SofaRoom());
            int customer = ZFTools.GetCustomerID();
            var panel = FurnishSteps.DoubleTap(program, Sofa);
            System.Func<List<int>> favourites = () => program.Server.Store.Get<List<int>>("productfavorites", customer.ToString()) ?? new List<int>();
            UIPointer.Click(panel.favroiteBtn);
            Assert.True(program.RunUntil(() => favourites().Contains(SofaID), 200));
            program.Frames(5);
            UIPointer.Click(panel.favroiteBtn);   // a second press takes it out again
            Assert.True(program.RunUntil(() => !favourites().Contains(SofaID), 200));
        }
    }

    // the matching-products tab asks the server for suggestions for the product and lists them
    [Fact]
    public void AssortTabListsSuggestionsForTheProduct()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, SofaRoom());
            var requests = FurnishSteps.Requests(program);
            var panel = FurnishSteps.DoubleTap(program, Sofa);
            UIPointer.Click(panel.AssortToggle);      // the tab
            Assert.True(panel.AssortPanel.activeSelf);
            Assert.True(program.RunUntil(() => FurnishSteps.Posted(requests, "GetRecommedingProductsOnline"), 200));
            Assert.True(program.RunUntil(() => !panel.assortPanelCtl.LoadImage.activeSelf, 100), "the suggestions reply was not taken");
        }
    }

    /// <summary>Opens the sofa room with one of the customer's uploaded pictures (upload-1, 800 × 600) on wall-0.</summary>
    static void OpenRoomWithPicture(ProgramHarness program)
    {
        var plan = SofaRoom();
        plan.WallList[0].WallCustomImageList.Add(new RoomWallUserCustomImage
        {
            gUID = "pic-on-wall", id = "0", ImageGUID = "upload-1", WallGUID = "wall-0", Width = 800, Height = 600, ShowType = CustomImageType.PingPu,
        });
        FurnishSteps.OpenRoom(program, false, plan, CustomerIdentity.YeZhu, customer =>
            program.Server.Store.Put(StandInServer.Service.UserImages, customer.ToString(), new List<Newtonsoft.Json.Linq.JObject>
            {
                Newtonsoft.Json.Linq.JObject.FromObject(new { ID = 7, GUID = "upload-1", DownloadUrl = program.Server.BlankImageUrl(800, 600), DefaultWidth = 800.0, DefaultHeight = 600.0 }),
            }));
    }

    // a plan that shows one of the customer's uploaded pictures on a wall fetches the customer's
    // uploads on opening and keeps them locally; the picture moves into the plan's list of used images
    [Fact]
    public void OpeningAPlanWithAnUploadedPictureFetchesTheUploads()
    {
        using (var program = FurnishSteps.Boot())
        {
            OpenRoomWithPicture(program);
            Assert.True(program.RunUntil(() => CSencesController.Instance.fnGetUserCustomImageLocal("upload-1").State == 1, 200));
            Assert.Equal("7", CSencesController.Instance.fnGetUserCustomImageLocal("upload-1").ID);
            Assert.Contains(ShareMethods.currentProgramData.HouseUsedCustomImage, i => i.ImageGUID == "upload-1" && i.WallGUID == "wall-0");
            Assert.Empty(ShareMethods.currentProgramData.WallList[0].WallCustomImageList);
        }
    }

    // in the 3D house (the top bar's 2D/3D switch) the picture lies on its wall with its file downloaded
    [Fact]
    public void AnUploadedPictureShowsOnItsWallIn3D()
    {
        using (var program = FurnishSteps.Boot())
        {
            OpenRoomWithPicture(program);
            Assert.True(program.RunUntil(() => CSencesController.Instance.fnGetUserCustomImageLocal("upload-1").State == 1, 200));
            FinishSteps.Go3D(program);
            Assert.True(program.RunUntil(() => ShareMethods.GetWall3DGObjByWallGUID("wall-0").transform.Find("pic-on-wall") != null, 100), "no picture on the wall");
            var picture = ShareMethods.GetWall3DGObjByWallGUID("wall-0").transform.Find("pic-on-wall").gameObject;
            Assert.True(picture.CompareTag("CustomImage"));
            Assert.True(program.RunUntil(() => picture.GetComponent<UnityEngine.Renderer>().material.mainTexture != null, 600), "the picture's file was not downloaded");
            Assert.Equal(800, picture.GetComponent<UnityEngine.Renderer>().material.mainTexture.width);
            Person.ScreenPoint(picture);      // the 3D camera shows it
        }
    }

    // custom light packages of a room (room mode: the room clicked), through the render panel:
    // made from a preset, named on finishing, deleted; at most ten are kept
    [Fact]
    public void CustomLightPackagesAreMadeRenamedDeletedAndLimitedToTen()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, SofaRoom());
            Assert.Equal(AppMode.RoomMode, DrawRoomScript.drawRoomScript.AppCurrentMode);
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Person.Click(Person.OpenSpotOn(ShareMethods.GetFloorGObj(room.gUID)));
            FinishSteps.Go3D(program);
            System.Func<List<CustomerLightModeDto>> modes = () => room.customerLightModeList ?? new List<CustomerLightModeDto>();
            System.Action<string> finish = name =>      // the light setting's name typed and "finish"
            {
                var setting = UIBaseManger.GetWindow<RenderImageLightSettingPanel>();
                DesignSteps.Retype(setting.NameField, name);
                UIPointer.Click(setting.AccomplishBtn);
                program.Frames(10);
            };
            FinishSteps.OpenLightSetting(program, "CVRenderHandle");
            finish("Dinner");
            Assert.Single(modes());
            Assert.Equal(RenderLightPackage.CVRenderHandle, modes()[0].renderLightPackage);
            Assert.Equal("Dinner", modes()[0].name);
            string first = modes()[0].GUID;
            Assert.Equal(first, room.curSelectCustomerLightModeGUID);
            var render = UIBaseManger.GetWindow<RenderImagePanel>();
            FinishSteps.NewLightPackage(program, "Empty");
            finish("Blank");
            Assert.Equal(2, modes().Count);
            UIPointer.Click(render.CusLightTrans.Find(first).GetComponent<CusRenderlightNode>().DeleteBtn);
            UIPointer.Click(GlobalAlterPanel.Instance.sureBtn);
            program.Frames(5);
            Assert.Single(modes());
            Assert.Equal("Blank", modes()[0].name);
            for (int i = 0; i < 9; i++) { FinishSteps.NewLightPackage(program); finish("p" + i); }
            Assert.Equal(10, modes().Count);
            UIPointer.Click(render.CreatCusLightBtn);     // the eleventh is refused
            program.Frames(5);
            Assert.False(ProgramHarness.Shown<RenderCreateLightPanel>());
            Assert.Equal(10, modes().Count);
        }
    }

    // the top bar's combine mode groups the products picked (a drag rectangle around them) on
    // "complete"; the group's click panel splits it again after the confirmation
    [Fact]
    public void CombineGroupsPickedProductsAndTheGroupPanelSplitsThem()
    {
        using (var program = FurnishSteps.Boot())
        {
            var table = FurnishSteps.Product("table-1", 10002, 111, "1200_800_750", "2000_500");
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan(FurnishSteps.Product(Sofa, SofaID, 111, "2100_1850_1000"), table));
            UIPointer.Click(UIBaseManger.GetWindow<TopOpratePanel>().planeCombineBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<TormeTia.CombinePanel>(), 30));
            Assert.True(ShareMethods.shareMethods.isAddProductGroup);
            // the plan view's rectangle round both products: a left click at one corner (finger 0), a right click at the other (finger 1)
            Person.Click(FurnitureSteps.ScreenOf(new UnityEngine.Vector2(1200, 400)));
            program.Frames(2);
            Person.Click(FurnitureSteps.ScreenOf(new UnityEngine.Vector2(3300, 2700)), 1);
            program.Frames(2);
            UIPointer.Click(UIBaseManger.GetWindow<TormeTia.CombinePanel>().completBtn);
            program.Frames(3);
            var groups = ShareMethods.currentProgramData.groupProductList.FindAll(g => g.DeleteStatus != 1);
            Assert.Single(groups);
            Assert.Equal(1, groups[0].Level);
            Assert.Equal(new[] { Sofa, "table-1" }, groups[0].Products.OrderBy(x => x));
            Assert.False(ShareMethods.shareMethods.isAddProductGroup);

            program.Frames(30);                       // half a second on: the double click is not taken with the clicks before it
            FurnishSteps.DoubleClick(Sofa);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ClickFurnitureGroupPanel>(), 60));
            UIPointer.Click(UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().UndoGroupBtn);
            program.Frames(3);
            UIPointer.Click(GlobalAlterPanel.Instance.sureBtn);
            program.Frames(3);
            Assert.Empty(ShareMethods.currentProgramData.groupProductList.FindAll(g => g.DeleteStatus != 1));
            Assert.Equal(0, FurnishSteps.Record(Sofa).DeleteStatus);
        }
    }
}
