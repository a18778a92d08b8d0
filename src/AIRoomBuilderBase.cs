using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the AI room planners (AiRoomBuliderFactory picks one by room type): it holds the AI
/// design the room is copied from, the room being furnished, the products that may be used and
/// the IDs of the products to download, and the helpers the planners share to place products
/// (plan units; products go into ShareMethods.currentProgramData and the room's product list).
/// </summary>
public class AIRoomBuilderBase
{
    /// <summary>The AI design the furnishing comes from.</summary>
    protected HouseLayoutSolutionDto mAIHouseDto;

    /// <summary>The room of the AI design (mAIRoomGUID) whose furnishing is copied.</summary>
    protected RoomDto mAIRoomDto;

    protected string mAIRoomGUID;

    /// <summary>The room of the user's plan being furnished.</summary>
    protected RoomDto mAddRoomDto;

    /// <summary>Products of the AI design that may be used.</summary>
    protected List<Products> mAllProducts;

    /// <summary>Product IDs to download for the products placed.</summary>
    protected List<string> mCreateProductIDs;

    /// <summary>GUIDs of the products placed by this planner.</summary>
    protected List<string> mCreateDefProductGUID;

    /// <summary>Corners of the room being furnished.</summary>
    protected List<Vector2> curRoomPoints;

    /// <summary>Whether the room's outline runs clockwise (the inside is then to the right of its walls).</summary>
    protected bool isclockwise;

    /// <summary>Takes the planner's inputs, as AIRoomBoss's constructor does: the AI room and the room's corners.</summary>
    protected void Setup(HouseLayoutSolutionDto aiHouseDto, string aiRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = aiHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = aiRoomGUID;
        if (mAIHouseDto != null && mAIHouseDto.RoomList != null)
        {
            foreach (RoomDto roomdto in mAIHouseDto.RoomList)
            {
                if (roomdto != null && roomdto.gUID == aiRoomGUID)
                {
                    mAIRoomDto = roomdto;
                    break;
                }
            }
        }
        curRoomPoints = new List<Vector2>();
        if (mAddRoomDto != null)
        {
            foreach (string pointGUID in mAddRoomDto.PointGUIDList)
            {
                RoomPointDto pointdto = ShareMethods.GetPointDataByGUID(pointGUID);
                if (pointdto != null && pointdto.DeleteStatus != 1)
                {
                    curRoomPoints.Add(new Vector2((float)pointdto.x, (float)pointdto.y));
                }
            }
        }
    }

    /// <summary>Furnishes the room (each planner its own way).</summary>
    public virtual void Builder()
    {
    }

    /// <summary>
    /// The point reached from point (on a wall running from wallStart through point) by going into
    /// the room, square to the wall, by distance plus half the wall thickness.
    /// </summary>
    protected Vector2 GetStartPointExtendPointInRoom(Vector2 point, Vector2 wallStart, float distance, float thickness)
    {
        Vector2 dir = point - wallStart;
        if (dir.magnitude < 0.0001f)
        {
            return point;
        }
        dir = dir.normalized;
        // The inside is left of the wall's direction for a counterclockwise outline, right for a
        // clockwise one.
        Vector2 inward = isclockwise ? new Vector2(dir.y, -dir.x) : new Vector2(-dir.y, dir.x);
        return point + inward * (distance + thickness / 2f);
    }

    /// <summary>
    /// Places a copy of template (a product of the AI design) at center, turned by angle degrees:
    /// it gets a new GUID, joins the room and the plan, and its product is queued for download.
    /// </summary>
    protected RoomProductDto createMainProDto(Vector2 center, RoomProductDto template, float angle)
    {
        if (template == null || mAddRoomDto == null || ShareMethods.currentProgramData == null)
        {
            return null;
        }
        RoomProductDto dto = template.Clone();
        dto.gUID = Guid.NewGuid().ToString();
        dto.coordinate = center.x.ToString() + "_" + center.y.ToString();
        dto.angle = angle;
        dto.RoomDtoGuid = mAddRoomDto.gUID;
        dto.DeleteStatus = 0;
        ShareMethods.currentProgramData.RoomProductDtoList.Add(dto);
        if (!mAddRoomDto.RoomProductDtoGUIDList.Contains(dto.gUID))
        {
            mAddRoomDto.RoomProductDtoGUIDList.Add(dto.gUID);
        }
        if (mCreateDefProductGUID != null)
        {
            mCreateDefProductGUID.Add(dto.gUID);
        }
        if (mCreateProductIDs != null && !string.IsNullOrEmpty(dto.productID) && !mCreateProductIDs.Contains(dto.productID))
        {
            mCreateProductIDs.Add(dto.productID);
        }
        return dto;
    }

    /// <summary>Wall types of the room's walls in a version-1 plan (none known: empty).</summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion1(RoomDto room)
    {
        return new Dictionary<DefaultWallType, string>();
    }

    /// <summary>Wall types of the room's walls in a version-2 plan (none known: empty).</summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion2(RoomDto room)
    {
        return new Dictionary<DefaultWallType, string>();
    }

    // The members below place the room's further products (on and around the main product, on
    // the walls, curtains, floor and ceiling textures, ceiling and lamps). Their rules are not in
    // the sources; each logs the request.

    protected void Log(string what)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AIRoomBuilderBase." + what, false);
    }

    protected void createProductsOnTheMainProduct(RoomProductDto mainTemplate, RoomProductDto placedMain)
    {
        Log("createProductsOnTheMainProduct");
    }

    protected void createMainProAroundShiPin(RoomProductDto mainTemplate, RoomProductDto placedMain, int distance, RoomProductDto featureWall)
    {
        Log("createMainProAroundShiPin");
    }

    protected void CreateZaoXingQiangOrChuangLianDto(Vector2 center, RoomProductDto template, RoomWallDto wall, float angle)
    {
        Log("CreateZaoXingQiangOrChuangLianDto");
    }

    protected void createWallPro()
    {
        Log("createWallPro");
    }

    protected void createChuangLianPro()
    {
        Log("createChuangLianPro");
    }

    protected void createFloorAndCeilTex()
    {
        Log("createFloorAndCeilTex");
    }

    protected void createDiaoDingAndDiaoDeng()
    {
        Log("createDiaoDingAndDiaoDeng");
    }
}
