using System.Collections.Generic;
using UnityEngine;

// The AI room planners AiRoomBuliderFactory picks besides AIRoomBoss. The living room places its
// sofa and what goes with it (AIRoomLivingroom.Builder); how the others lay out their room type
// is not in the sources: each takes its inputs and runs the shared finishing steps of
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
public partial class AIRoomLivingroom : AIRoomBuilderBase
{
    public AIRoomLivingroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        Setup(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
    }

    /// <summary>
    /// The sofa (the widest product of the AI room standing against one of its walls) goes to the
    /// middle of the room's longest wall, facing the room as it faced the AI room; what stands on
    /// it and around it (table, rug, lamps within 300) keeps its place beside it. Then the finishes.
    /// </summary>
    public override void Builder()
    {
        Dictionary<DefaultWallType, string> wallType = null;
        if (ShareMethods.currentProgramData.ProviderVersion == 1) {
            wallType = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        } else {
            wallType = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }
        float aiWallFacing;
        RoomProductDto shafaDto = GetShaFa(out aiWallFacing);
        string zuichangqiangGUID;
        RoomWallDto zuichangqiang = wallType.TryGetValue(DefaultWallType.ZuiChangQiang, out zuichangqiangGUID) ? ShareMethods.GetWallDataByGUID(zuichangqiangGUID) : null;
        if (shafaDto != null && zuichangqiang != null) {
            isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(zuichangqiang, mAddRoomDto));
            float jiaodu = ShareMethods.GetWallAngle(zuichangqiang);
            if (isclockwise) {
                jiaodu += 180;
            }
            Vector2 size = ProductSize(shafaDto);
            Vector2 shafav2 = Vector2.MoveTowards(zuichangqiang.MyBPV2(), zuichangqiang.MyEPV2(), zuichangqiang.WallLength() / 2);
            shafav2 = GetStartPointExtendPointInRoom(shafav2, zuichangqiang.MyBPV2(), size.y / 2, (float)zuichangqiang.thickness);
            RoomProductDto shafaPro = createMainProDto(shafav2, shafaDto, (float)(shafaDto.angle + jiaodu - aiWallFacing));
            createProductsOnTheMainProduct(shafaDto, shafaPro);
            createMainProAroundShiPin(shafaDto, shafaPro, 300, null);
        }
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }
}

public partial class AIRoomLivingroom
{
    /// <summary>
    /// The widest product of the AI room whose centre is half its depth (and half the wall) off
    /// one of the AI room's walls, with the direction that wall faces into the AI room.
    /// </summary>
    RoomProductDto GetShaFa(out float wallFacing)
    {
        wallFacing = 0;
        RoomProductDto shafa = null;
        if (mAIRoomDto == null) {
            return null;
        }
        Dictionary<string, RoomPointDto> points = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto p in mAIHouseDto.PointList) {
            if (p != null && p.gUID != null) {
                points[p.gUID] = p;
            }
        }
        List<Vector2> outline = new List<Vector2>();
        foreach (string pointGUID in mAIRoomDto.PointGUIDList) {
            if (points.ContainsKey(pointGUID)) {
                outline.Add(new Vector2((float)points[pointGUID].x, (float)points[pointGUID].y));
            }
        }
        bool aiClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(outline);
        foreach (RoomWallDto wall in mAIHouseDto.WallList) {
            if (wall == null || wall.DeleteStatus == 1 || !mAIRoomDto.WallGUIDList.Contains(wall.gUID) || !points.ContainsKey(wall.BeginPointGUID) || !points.ContainsKey(wall.EndPointGUID)) {
                continue;
            }
            Vector2 b = new Vector2((float)points[wall.BeginPointGUID].x, (float)points[wall.BeginPointGUID].y);
            Vector2 e = new Vector2((float)points[wall.EndPointGUID].x, (float)points[wall.EndPointGUID].y);
            foreach (RoomProductDto pro in AIRoomProducts()) {
                Vector2 size = ProductSize(pro);
                bool inSegment;
                Vector2 foot = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(b, e, ProductPosition(pro), out inSegment);
                float off = Vector2.Distance(foot, ProductPosition(pro)) - size.y / 2 - (float)wall.thickness / 2;
                if (inSegment && Mathf.Abs(off) <= 20 && (shafa == null || size.x > ProductSize(shafa).x)) {
                    shafa = pro;
                    wallFacing = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(b, e) + (aiClockwise ? 180 : 0);
                }
            }
        }
        return shafa;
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
