using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// AI sample rooms, beyond the living room's sofa (AIRoomTests): the sample's wall
/// products (TV wall, pictures) go onto the room's walls (AIRoomBuilderBase.createWallPro), a
/// bedroom sample furnishes a bedroom (AIRoomBedroom), and a sample dropped in 3D is built in 3D
/// (AIRoomManager.Load3DRoom).
/// </summary>
public class AIRoomMoreTests
{
    // The service's samples (stubs/Server seed "aiRooms"): ai-living-2 has its sofa on its first
    // wall, a picture above it and a TV wall on the wall facing it; ai-bed-1 has its bed, made up,
    // with its head against its second wall.

    // the TV wall of the sample goes onto the wall facing the sofa, at the sofa's middle,
    // standing on the wall's inner face and facing the sofa; the picture hangs on the sofa's wall
    [Fact]
    public void SampleTVWallGoesOntoTheWallFacingTheSofa()
    {
        var program = FurnishSteps.Boot();
        OpenRoom(program, "101");
        Drop(program, "ai-living-2", new Vector2(2000, 1500));

        RoomProductDto tvWall = null;
        Assert.True(program.RunUntil(() => (tvWall = Live().FirstOrDefault(p => p.productID == "10106")) != null, 1000), "the sample's TV wall was not placed");
        program.Frames(10);
        Assert.Equal(new[] { "10101", "10106", "10107" }, Live().Select(p => p.productID).OrderBy(s => s).ToArray());
        Assert.Equal("wall-2", tvWall.wallGUID);
        Assert.Equal("2000_2865", tvWall.coordinate);   // (0,3000)-(4000,3000), 120 half-wall and 15 half-depth in
        Assert.Equal(180, tvWall.angle);
        var picture = Live().Single(p => p.productID == "10107");
        Assert.Equal("wall-0", picture.wallGUID);
        Assert.Equal("2000_121.5", picture.coordinate);
        Assert.Equal(120, picture.marginFloor);
        Assert.Equal("2000_167.5", Live().Single(p => p.productID == "10101").coordinate);
        // once its products are loaded (or given up), the AI page shows what was used
        var page = UIBaseManger.GetWindow<LeftMenuManger>().GetComponentsInChildren<AIRoomPanel>(true).First();
        Assert.True(program.RunUntil(() => page.usedPanel.activeInHierarchy, 300), "no report of the products used");
        Assert.Equal(new[] { "10101", "10106", "10107" }, UnityToPC.unityToPC.ReturnData.Load.OrderBy(s => s).ToArray());
        Assert.Empty(UnityToPC.unityToPC.ReturnData.NoLoad);
    }

    // the bedroom sample dropped on a bedroom takes its sofa away and lays the bed, with its
    // bedding on it, with its head against the middle of the longest wall
    [Fact]
    public void BedroomSampleFurnishesABedroom()
    {
        var program = FurnishSteps.Boot();
        OpenRoom(program, "100");
        Drop(program, "ai-bed-1", new Vector2(2000, 1500));

        RoomProductDto bed = null;
        Assert.True(program.RunUntil(() => (bed = Live().FirstOrDefault(p => p.productID == "10001")) != null, 1000), "the sample's bed was not placed");
        program.Frames(10);
        Assert.Equal(new[] { "10001", "10003" }, Live().Select(p => p.productID).OrderBy(s => s).ToArray());
        Assert.Equal("2000_212.5", bed.coordinate);   // 120 half-wall and 92.5 half-depth from (0,0)-(4000,0)
        Assert.Equal(0, bed.angle);                   // it faced its wall (90°) as it faces this one (0°)
        var bedding = Live().Single(p => p.productID == "10003");
        Assert.Equal(bed.coordinate, bedding.coordinate);
        Assert.Equal(40, bedding.marginFloor);
        Assert.Equal("100", ShareMethods.currentProgramData.RoomList[0].romeTypeCode);
        Assert.NotNull(ShareMethods.GetProductGObj(bed.gUID));
    }

    // the room chosen in the plan, then seen in 3D: the sample dropped on its 3D floor is
    // built in 3D (AIRoomManager.Load3DRoom): the sample's products stand in the 3D room, the TV
    // wall on its wall, the door and window stay in their walls; the plan has them too; undone and
    // redone in 3D
    [Fact]
    public void SampleDroppedIn3DStandsInThe3DRoom()
    {
        var program = FurnishSteps.Boot();
        // and the person's own picture centred on the door's wall
        OpenRoom(program, "101", plan => plan.WallList[1].WallCustomImageList.Add(new RoomWallUserCustomImage { gUID = "picture-1", id = "0", ImageGUID = "upload-1", WallGUID = "wall-1", WallMeshName = "WallMesh_A", Width = 800, Height = 600, ShowType = CustomImageType.JuZhong }));
        DesignSteps.ClickRoom(program, ShareMethods.currentProgramData.RoomList[0]);
        FinishSteps.Go3D(program);
        var open3D = new Vector2(Screen.width * 0.5f, Screen.height * 0.75f);        // a spot of the 3D view under no UI
        Person.Drag(open3D, open3D - new Vector2(0, 200));                              // the view, level at the floor's height, turned to look down on it
        program.Frames(60);
        GameObject ceil, floor;
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(FurnishSteps.RoomGUID, out ceil, out floor);
        Vector3 screen = GlobalObject.camera3D.WorldToScreenPoint(floor.GetComponent<Collider>().bounds.center);
        Drop(program, "ai-living-2", new Vector2(screen.x, screen.y));

        Assert.True(program.RunUntil(() => Live().Count == 3 && Live().All(p => ShareMethods.GetProduct3DGObj(p.gUID) != null), 1000), "the sample's products do not stand in 3D");
        program.Frames(10);
        var sofa = Live().Single(p => p.productID == "10101");
        var sofa3D = ShareMethods.GetProduct3DGObj(sofa.gUID);
        Assert.Equal(20f, sofa3D.transform.localPosition.x, 3);                     // plan 2000_167.5 over exceptNum
        Assert.Equal(1.675f, sofa3D.transform.localPosition.z, 3);
        var tvWall = Live().Single(p => p.productID == "10106");
        Assert.Equal(ShareMethods.GetWall3DGObjByWallGUID("wall-2"), ShareMethods.GetProduct3DGObj(tvWall.gUID).GetComponent<FurnitureInfo3D>().parentWall);
        Assert.Equal(180f, Mathf.Abs(ShareMethods.GetProduct3DGObj(tvWall.gUID).transform.localEulerAngles.y), 1);
        Assert.NotNull(ShareMethods.GetWinAndDoor3DGObj("door-1", null));
        Assert.NotNull(ShareMethods.GetWinAndDoor3DGObj("win-1", null));
        Assert.Null(ShareMethods.GetProduct3DGObj("sofa-1"));
        var picture = ShareMethods.GetWall3DGObjByWallGUID("wall-1").transform.Find("picture-1");
        Assert.Equal("CustomImage", picture.tag);
        var corners = picture.GetComponent<MeshFilter>().mesh.vertices;
        Assert.All(corners, v => Assert.Equal(40f - 2.402f, v.x, 3));              // on face A, inside the room
        Assert.Equal(0.8f, corners.Max(v => v.z) - corners.Min(v => v.z), 3);       // 800 wide, centred on the wall
        Assert.Equal(15f, (corners.Max(v => v.z) + corners.Min(v => v.z)) / 2, 3);
        Assert.All(Live(), p => Assert.NotNull(ShareMethods.GetProductGObj(p.gUID)));

        // the 3D top bar's undo, clicked where it shows, leaves the room as before the sample (its sofa
        // alone, in 3D and the plan); its redo brings the sample's products back in their places
        var sample = Live().ToDictionary(p => p.gUID, p => p.coordinate);
        program.Frames(30);   // the question's dialog fades out
        Person.Click(House3DSteps.Top._3dLastBtn.gameObject);
        Assert.True(program.RunUntil(() => ShareMethods.GetProduct3DGObj("sofa-1") != null && ShareMethods.GetProductGObj("sofa-1") != null, 300), "the sofa is not back");
        program.Frames(10);
        Assert.Equal(new[] { "sofa-1" }, Live().Select(p => p.gUID).ToArray());
        Assert.All(sample.Keys, guid => Assert.Null(ShareMethods.GetProduct3DGObj(guid)));
        Person.Click(House3DSteps.Top._3dNextBtn.gameObject);
        Assert.True(program.RunUntil(() => Live().Count == 3 && Live().All(p => ShareMethods.GetProduct3DGObj(p.gUID) != null && ShareMethods.GetProductGObj(p.gUID) != null), 300), "the sample's products are not back");
        Assert.Equal(sample, Live().ToDictionary(p => p.gUID, p => p.coordinate));
        Assert.Null(ShareMethods.GetProduct3DGObj("sofa-1"));
    }

    /// <summary>
    /// The furnish room as the given room type, with a sofa, a door on its second wall and a window
    /// on its fourth (a sample is only taken by a room with both), opened in the design scene.
    /// </summary>
    static void OpenRoom(ProgramHarness program, string roomType, System.Action<HouseLayoutSolutionDto> more = null)
    {
        var plan = FurnishSteps.Plan(FurnishSteps.Product("sofa-1", 10102, 121, "2200_900_800", "2000_1500"));
        plan.RoomList[0].romeTypeCode = roomType;
        plan.WallList[1].WallDoorList.Add(new RoomWallDoorDto { gUID = "door-1", doorProductID = "141934", wallGUID = "wall-1", distanceFromStart = 1500, realSize = "900_240_2100", originalSize = "900_240_2100", FlipStatus = "00" });
        plan.WallList[3].WallWindowList.Add(new RoomWallWindowDto { gUID = "win-1", doorProductID = "141161", wallGUID = "wall-3", distanceFromStart = 1500, realSize = "1500_240_1500", originalSize = "1500_240_1500", FlipStatus = "00", marginFloor = 900 });
        if (more != null) more(plan);
        FurnishSteps.OpenRoom(program, false, plan);
    }

    /// <summary>
    /// The left menu's AI sample room page opened, the sample's tile dragged onto the plan point
    /// and the question whether to replace the room's furniture answered yes.
    /// </summary>
    static void Drop(ProgramHarness program, string sample, Vector2 planPoint)
    {
        var menu = UIBaseManger.GetWindow<LeftMenuManger>();
        program.Frames(10);
        Person.Click(DesignSteps.MenuItem(menu, 0, "AI sample rooms"));
        DragAIRoomImage tile = null;
        Assert.True(program.RunUntil(() => (tile = menu.GetComponentsInChildren<DragAIRoomImage>(true).FirstOrDefault(t => t.guid == sample && t.gameObject.activeInHierarchy)) != null, 300), "the sample is not listed");
        Person.Drag(Person.ScreenPoint(tile.gameObject), ShareMethods.is3D ? planPoint : FurnitureSteps.ScreenOf(planPoint));   // pressed where the tile shows
        Assert.True(program.RunUntil(() => AIRoomManager.current.addRoomDto != null, 300), "the drop did not reach the room");
        program.Frames(3);
        AccountSteps.Confirm(program);
    }

    static System.Collections.Generic.List<RoomProductDto> Live()
    {
        return ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus != 1).ToList();
    }
}
