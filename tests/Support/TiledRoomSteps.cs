using System.Linq;

/// <summary>
/// Steps of the render-products and CAD-picture tests (tests/Pictures): the furnished room of
/// FurnishedRoomSteps as a saved design holds it, its products naming the models and looks the catalogue
/// gave them (model ID, "0" for no look), the bed turned a quarter, and its floor laid with a catalogue tile.
/// </summary>
public static class TiledRoomSteps
{
    public const int FloorTile = 30101;

    /// <summary>The furnished room with its floor tile (the products' models as the service lists them: ID × 10 + 1).</summary>
    public static HouseLayoutSolutionDto FurnishedPlan()
    {
        var plan = FurnishedRoomSteps.FurnishedPlan();
        foreach (var p in plan.RoomProductDtoList)
        {
            p.ModelID = (int.Parse(p.productID) * 10 + 1).ToString();
            p.MakeupID = "0";
        }
        plan.RoomProductDtoList[0].angle = 90;                                   // the bed turned a quarter
        var room = plan.RoomList.Single();
        room.floorTextureID = FloorTile.ToString();
        room.FloorTex = new MyTextureDto { GUID = "floor-tex-1", ParentGUID = room.gUID, ProductID = FloorTile.ToString(), TexSize = "600_600", TexOffset = "0_0" };
        // a texture the person replaced on the sofa (kept with the design)
        plan.roomProSubTexs.Add(new RoomProductSubTexture { gUID = "subtex-1", roomProductGUID = "sofa-1", productID = "30101", MakeupID = "301012", categoryID = 312 });
        return plan;
    }

    /// <summary>Signs in as a paid member with render coins in the furnished room; returns the customer ID.</summary>
    public static int MemberInRoom(ProgramHarness program, double coins = 20)
    {
        int customer = 0;
        FurnishSteps.OpenRoom(program, true, FurnishedPlan(), CustomerIdentity.Home, c => customer = c);
        if (coins > 0) StandInServer.RenderState.AddRenderCoins(customer, coins);
        return customer;
    }
}
