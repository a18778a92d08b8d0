using System.Collections.Generic;
using UnityEngine;

// The AI room planners AiRoomBuliderFactory picks besides AIRoomBoss. Each places its room type's
// main product as AIRoomBoss places the desk group (a bed or sofa against the room's longest
// wall, a table in the middle of the room) with what stands on and around it, then runs the
// shared finishing steps of AIRoomBuilderBase (floor and ceiling textures, ceiling and lamps,
// wall products, curtains), as AIRoomBoss does after placing its main furniture.

/// <summary>AI planner of a bedroom (type codes 100, 106).</summary>
public class AIRoomBedroom : AIRoomBuilderBase
{
    public AIRoomBedroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        Setup(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
    }

    /// <summary>
    /// The bed (of the "床" categories, else the widest product, standing against one of the AI
    /// room's walls) goes with its head to the middle of the room's longest wall, with what lies on
    /// it and stands around it. Then the finishes.
    /// </summary>
    public override void Builder()
    {
        float aiWallFacing;
        RoomProductDto chuangDto = GetMainProAgainstWall("床", out aiWallFacing);
        PlaceMainProAtLongestWall(chuangDto, aiWallFacing);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
}

/// <summary>AI planner of a living room (101, 110).</summary>
public class AIRoomLivingroom : AIRoomBuilderBase
{
    public AIRoomLivingroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        Setup(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
    }

    /// <summary>
    /// The sofa (the widest product of the AI room standing against one of its walls) goes to the
    /// middle of the room's longest wall, facing the room as it faced the AI room; what stands on
    /// it and around it (table, rug, lamps within 300) keeps its place beside it. Then the
    /// finishes; the TV wall goes to the wall facing the sofa (createWallPro).
    /// </summary>
    public override void Builder()
    {
        float aiWallFacing;
        RoomProductDto shafaDto = GetMainProAgainstWall(null, out aiWallFacing);
        PlaceMainProAtLongestWall(shafaDto, aiWallFacing);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
}

/// <summary>AI planner of a dining room (102).</summary>
public class AIRoomRestaurant : AIRoomBuilderBase
{
    public AIRoomRestaurant(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        Setup(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
    }

    /// <summary>
    /// The dining table (of the "环绕桌" categories, else the largest product not on a wall) goes
    /// to the middle of the room with the chairs round it. Then the finishes.
    /// </summary>
    public override void Builder()
    {
        PlaceMainProAtRoomCentre("环绕桌");
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
}

/// <summary>AI planner of a children's room (115).</summary>
public class AIRoomChildren : AIRoomBuilderBase
{
    public AIRoomChildren(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        Setup(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
    }

    /// <summary>The bed against the longest wall, as in a bedroom (AIRoomBedroom). Then the finishes.</summary>
    public override void Builder()
    {
        float aiWallFacing;
        RoomProductDto chuangDto = GetMainProAgainstWall("床", out aiWallFacing);
        PlaceMainProAtLongestWall(chuangDto, aiWallFacing);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
}

/// <summary>AI planner of a meeting room (704).</summary>
public class AIRoomMeeting : AIRoomBuilderBase
{
    public AIRoomMeeting(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        Setup(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
    }

    /// <summary>
    /// The meeting table (of the "环绕桌" categories, else the largest product not on a wall) goes
    /// to the middle of the room with the chairs round it. Then the finishes.
    /// </summary>
    public override void Builder()
    {
        PlaceMainProAtRoomCentre("环绕桌");
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
}
