using System.Collections.Generic;

// The AI room planners AiRoomBuliderFactory picks besides AIRoomBoss. How each lays out its room
// type is not in the sources: each takes its inputs and runs the shared finishing steps of
// AIRoomBuilderBase (floor and ceiling textures, ceiling and lamps, wall products, curtains), as
// AIRoomBoss does after placing its main furniture.

/// <summary>AI planner of a bedroom (type codes 100, 106).</summary>
public class AIRoomBedroom : AIRoomBuilderBase
{
    public AIRoomBedroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        Setup(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
    }

    public override void Builder()
    {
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

    public override void Builder()
    {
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

    public override void Builder()
    {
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

    public override void Builder()
    {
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

    public override void Builder()
    {
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
}
