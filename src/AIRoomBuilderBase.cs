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
    /// The point reached from point (on a wall running through wallStart and point) by going into
    /// the room, square to the wall, by distance plus half the wall thickness. The callers give
    /// either end of the wall as wallStart, so the side is the one the room's outline
    /// (curRoomPoints) lies on.
    /// </summary>
    protected Vector2 GetStartPointExtendPointInRoom(Vector2 point, Vector2 wallStart, float distance, float thickness)
    {
        Vector2 dir = point - wallStart;
        if (dir.magnitude < 0.0001f)
        {
            return point;
        }
        dir = dir.normalized;
        Vector2 inward = new Vector2(-dir.y, dir.x);
        if (curRoomPoints != null && curRoomPoints.Count > 2)
        {
            if (ShareMethods.isInPolygonOuterByVecs(curRoomPoints, point + inward))
            {
                inward = inward * -1f;
            }
        }
        else if (isclockwise)
        {
            // no outline: the inside is right of the wall's direction for a clockwise room
            inward = inward * -1f;
        }
        return point + inward * (distance + thickness / 2f);
    }

    /// <summary>
    /// Places a copy of template (a product of the AI design) at center, turned by angle degrees:
    /// it gets a new GUID, joins the room and the plan, and its product is queued for download.
    /// The template counts as used, so no later step (companions, walls) copies it again.
    /// </summary>
    protected RoomProductDto createMainProDto(Vector2 center, RoomProductDto template, float angle)
    {
        if (template == null || mAddRoomDto == null || ShareMethods.currentProgramData == null)
        {
            return null;
        }
        mUsedAIProductGUIDs.Add(template.gUID);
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

    /// <summary>
    /// Roles of the room's walls in a version-1 plan: the longest wall, the door wall and the
    /// window wall (the first live wall with a door, with a window or opening), and the walls
    /// beside the window and door walls, the near one (at the end the opening is nearer to) and
    /// the far one. A role no wall has gets "".
    /// </summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion1(RoomDto room)
    {
        Dictionary<DefaultWallType, string> wallType = new Dictionary<DefaultWallType, string>();
        foreach (DefaultWallType t in Enum.GetValues(typeof(DefaultWallType)))
        {
            wallType[t] = "";
        }
        if (room == null)
        {
            return wallType;
        }
        RoomWallDto longest = null;
        RoomWallDto menDto = null;
        RoomWallDto chuangDto = null;
        double menOffset = 0;
        double chuangOffset = 0;
        foreach (string wallGUID in room.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            if (longest == null || wall.WallLength() > longest.WallLength())
            {
                longest = wall;
            }
            if (menDto == null && wall.WallDoorList != null)
            {
                foreach (RoomWallDoorDto door in wall.WallDoorList)
                {
                    if (door != null && door.DeleteStatus != 1)
                    {
                        menDto = wall;
                        menOffset = door.distanceFromStart;
                        break;
                    }
                }
            }
            if (chuangDto == null && wall.WallWindowList != null)
            {
                foreach (RoomWallWindowDto win in wall.WallWindowList)
                {
                    if (win != null && win.DeleteStatus != 1)
                    {
                        chuangDto = wall;
                        chuangOffset = win.distanceFromStart;
                        break;
                    }
                }
            }
            if (chuangDto == null && wall.WallHoleList != null)
            {
                foreach (RoomWallHoleDto hole in wall.WallHoleList)
                {
                    if (hole != null && hole.DeleteStatus != 1)
                    {
                        chuangDto = wall;
                        chuangOffset = hole.distanceFromStart;
                        break;
                    }
                }
            }
        }
        if (longest != null)
        {
            wallType[DefaultWallType.ZuiChangQiang] = longest.gUID;
        }
        SetBesideWallType(room, menDto, menOffset, DefaultWallType.MenQiang, DefaultWallType.LinMenQiang_LiMenJin, DefaultWallType.LinMenQiang_LiMenYuan, wallType);
        SetBesideWallType(room, chuangDto, chuangOffset, DefaultWallType.ChuangQiang, DefaultWallType.LinChuangQiang_LiChuangJin, DefaultWallType.LinChuangQiang_LiChuangYuan, wallType);
        return wallType;
    }

    /// <summary>The wall of an opening and its two neighbours: the one at the end the opening is nearer to is the near one.</summary>
    void SetBesideWallType(RoomDto room, RoomWallDto wall, double offset, DefaultWallType self, DefaultWallType jin, DefaultWallType yuan, Dictionary<DefaultWallType, string> wallType)
    {
        if (wall == null)
        {
            return;
        }
        wallType[self] = wall.gUID;
        RoomWallDto last = ShareMethods.shareMethods.GetLastWall(room, wall);
        RoomWallDto next = ShareMethods.shareMethods.GetNextWall(room, wall);
        bool nearBegin = offset < wall.WallLength() / 2;
        RoomWallDto near = nearBegin ? last : next;
        RoomWallDto far = nearBegin ? next : last;
        if (near != null)
        {
            wallType[jin] = near.gUID;
        }
        if (far != null)
        {
            wallType[yuan] = far.gUID;
        }
    }

    /// <summary>Wall types of the room's walls in a version-2 plan (none known: empty).</summary>
    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion2(RoomDto room)
    {
        return new Dictionary<DefaultWallType, string>();
    }

    /// <summary>GUIDs of the AI design's products already copied into the room (main products and their companions).</summary>
    protected HashSet<string> mUsedAIProductGUIDs = new HashSet<string>();

    /// <summary>The live products of the AI room (mAIRoomGUID).</summary>
    protected List<RoomProductDto> AIRoomProducts()
    {
        List<RoomProductDto> list = new List<RoomProductDto>();
        if (mAIHouseDto == null || mAIHouseDto.RoomProductDtoList == null)
        {
            return list;
        }
        foreach (RoomProductDto productDto in mAIHouseDto.RoomProductDtoList)
        {
            if (productDto != null && productDto.DeleteStatus != 1 && productDto.RoomDtoGuid == mAIRoomGUID)
            {
                list.Add(productDto);
            }
        }
        return list;
    }

    /// <summary>A product's plan position ("x_y").</summary>
    protected static Vector2 ProductPosition(RoomProductDto pro)
    {
        string[] xy = pro.coordinate.Split('_');
        return new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(xy[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(xy[1]));
    }

    /// <summary>Width and depth of a product in plan units (realSize "width_depth[_height]" is ten times finer).</summary>
    protected static Vector2 ProductSize(RoomProductDto pro)
    {
        int width = 0;
        int depth = 0;
        string[] ss = (pro.realSize ?? "").Split('_');
        int.TryParse(ss[0], out width);
        if (ss.Length > 1)
        {
            int.TryParse(ss[1], out depth);
        }
        return new Vector2(width / 10, depth / 10);
    }

    /// <summary>
    /// The first main product placed (the AI room's and its copy in the room): the wall products
    /// keep their place relative to it (createWallPro).
    /// </summary>
    protected RoomProductDto mMainTemplate;
    protected RoomProductDto mMainPlaced;

    /// <summary>
    /// Copies companions of a main product of the AI room: each product not yet used whose centre
    /// lies within the main product's footprint grown by margin keeps its place and turn relative
    /// to the main product, now relative to the placed main product. Products on a wall (wallGUID)
    /// are placed with the walls (createWallPro, createChuangLianPro).
    /// </summary>
    void CopyCompanions(RoomProductDto mainTemplate, RoomProductDto placedMain, float margin, RoomProductDto exclude)
    {
        if (mainTemplate == null || placedMain == null)
        {
            return;
        }
        if (mMainTemplate == null)
        {
            mMainTemplate = mainTemplate;
            mMainPlaced = placedMain;
        }
        mUsedAIProductGUIDs.Add(mainTemplate.gUID);
        Vector2 mainPos = ProductPosition(mainTemplate);
        Vector2 placedPos = ProductPosition(placedMain);
        Vector2 half = ProductSize(mainTemplate) / 2;
        float turn = (float)(placedMain.angle - mainTemplate.angle);
        foreach (RoomProductDto pro in AIRoomProducts())
        {
            if (mUsedAIProductGUIDs.Contains(pro.gUID) || (exclude != null && pro.gUID == exclude.gUID) || AIWallOf(pro) != null)
            {
                continue;
            }
            // the companion's place in the main product's own axes
            Vector2 local = Rotate(ProductPosition(pro) - mainPos, -(float)mainTemplate.angle);
            if (Mathf.Abs(local.x) <= half.x + margin && Mathf.Abs(local.y) <= half.y + margin)
            {
                mUsedAIProductGUIDs.Add(pro.gUID);
                Vector2 center = placedPos + Rotate(local, (float)placedMain.angle);
                createMainProDto(center, pro, (float)(pro.angle + turn));
            }
        }
    }

    /// <summary>v turned by degrees (counterclockwise, as wall angles are measured).</summary>
    protected static Vector2 Rotate(Vector2 v, float degrees)
    {
        float r = degrees * Mathf.Deg2Rad;
        float c = Mathf.Cos(r);
        float s = Mathf.Sin(r);
        return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
    }

    /// <summary>
    /// The AI room's main product standing against one of its walls (its centre half its depth,
    /// and half the wall, off the wall): of the categories the category configuration names mark
    /// (e.g. "床") when one stands there, else the widest; with the direction that wall faces into
    /// the AI room.
    /// </summary>
    protected RoomProductDto GetMainProAgainstWall(string mark, out float wallFacing)
    {
        wallFacing = 0;
        RoomProductDto main = null;
        bool mainMarked = false;
        if (mAIRoomDto == null)
        {
            return null;
        }
        string categories;
        List<string> marked = mark != null && PCDatabase.allCategoryPropertiesDic.TryGetValue(mark, out categories) && categories != null
            ? new List<string>(categories.Split(',')) : new List<string>();
        foreach (string wallGUID in mAIRoomDto.WallGUIDList)
        {
            RoomWallDto wall = mAIHouseDto.WallList.Find(w => w != null && w.DeleteStatus != 1 && w.gUID == wallGUID);
            RoomPointDto bp = wall == null ? null : mAIHouseDto.PointList.Find(p => p != null && p.gUID == wall.BeginPointGUID);
            RoomPointDto ep = wall == null ? null : mAIHouseDto.PointList.Find(p => p != null && p.gUID == wall.EndPointGUID);
            if (bp == null || ep == null)
            {
                continue;
            }
            Vector2 b = new Vector2((float)bp.x, (float)bp.y);
            Vector2 e = new Vector2((float)ep.x, (float)ep.y);
            foreach (RoomProductDto pro in AIRoomProducts())
            {
                Vector2 size = ProductSize(pro);
                bool inSegment;
                Vector2 foot = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(b, e, ProductPosition(pro), out inSegment);
                float off = Vector2.Distance(foot, ProductPosition(pro)) - size.y / 2 - (float)wall.thickness / 2;
                if (!inSegment || Mathf.Abs(off) > 20 || AIWallOf(pro) != null)
                {
                    continue;
                }
                bool isMarked = marked.Contains(pro.categoryID.ToString());
                if (main == null || (isMarked && !mainMarked) || (isMarked == mainMarked && size.x > ProductSize(main).x))
                {
                    main = pro;
                    mainMarked = isMarked;
                    wallFacing = AIWallFacing(wall);
                }
            }
        }
        return main;
    }

    /// <summary>
    /// The main product (standing against an AI room wall facing aiWallFacing) goes to the middle
    /// of the room's longest wall, facing the room as it faced the AI room; what stands on it and
    /// around it (within 300) keeps its place beside it.
    /// </summary>
    protected void PlaceMainProAtLongestWall(RoomProductDto main, float aiWallFacing)
    {
        Dictionary<DefaultWallType, string> wallType = null;
        if (ShareMethods.currentProgramData.ProviderVersion == 1) {
            wallType = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        } else {
            wallType = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }
        string zuichangqiangGUID;
        RoomWallDto zuichangqiang = wallType.TryGetValue(DefaultWallType.ZuiChangQiang, out zuichangqiangGUID) ? ShareMethods.GetWallDataByGUID(zuichangqiangGUID) : null;
        if (main == null || zuichangqiang == null) {
            return;
        }
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(zuichangqiang, mAddRoomDto));
        float jiaodu = RoomWallFacing(zuichangqiang);
        Vector2 size = ProductSize(main);
        Vector2 center = Vector2.MoveTowards(zuichangqiang.MyBPV2(), zuichangqiang.MyEPV2(), zuichangqiang.WallLength() / 2);
        center = GetStartPointExtendPointInRoom(center, zuichangqiang.MyBPV2(), size.y / 2, (float)zuichangqiang.thickness);
        RoomProductDto placed = createMainProDto(center, main, (float)(main.angle + jiaodu - aiWallFacing));
        createProductsOnTheMainProduct(main, placed);
        createMainProAroundShiPin(main, placed, 300, null);
    }

    /// <summary>
    /// The main product standing free in the AI room (of the categories mark names, else the one
    /// of largest footprint not on a wall) goes to the middle of the room, turned as it was; what
    /// stands on it and around it (within 300: the chairs round a table) keeps its place beside it.
    /// </summary>
    protected void PlaceMainProAtRoomCentre(string mark)
    {
        if (curRoomPoints == null || curRoomPoints.Count < 3)
        {
            return;
        }
        string categories;
        List<string> marked = PCDatabase.allCategoryPropertiesDic.TryGetValue(mark, out categories) && categories != null
            ? new List<string>(categories.Split(',')) : new List<string>();
        RoomProductDto main = null;
        foreach (RoomProductDto pro in AIRoomProducts())
        {
            if (AIWallOf(pro) != null)
            {
                continue;
            }
            bool isMarked = marked.Contains(pro.categoryID.ToString());
            bool mainMarked = main != null && marked.Contains(main.categoryID.ToString());
            Vector2 size = ProductSize(pro);
            if (main == null || (isMarked && !mainMarked) || (isMarked == mainMarked && size.x * size.y > ProductSize(main).x * ProductSize(main).y))
            {
                main = pro;
            }
        }
        if (main == null)
        {
            return;
        }
        RoomProductDto placed = createMainProDto(Centre(curRoomPoints), main, (float)main.angle);
        createProductsOnTheMainProduct(main, placed);
        createMainProAroundShiPin(main, placed, 300, null);
    }

    // The members below place the room's further products (on and around the main product, on
    // the walls, curtains, floor and ceiling textures, ceiling and lamps). Those whose rules are
    // not in the sources log the request.

    protected void Log(string what)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AIRoomBuilderBase." + what, false);
    }

    /// <summary>The products standing on the main product in the AI room (their centres within its footprint) go onto the placed one.</summary>
    protected void createProductsOnTheMainProduct(RoomProductDto mainTemplate, RoomProductDto placedMain)
    {
        Log("createProductsOnTheMainProduct");
        CopyCompanions(mainTemplate, placedMain, 0, null);
    }

    /// <summary>
    /// The decorations around the main product in the AI room (centres within distance of its
    /// footprint; the feature wall is placed with the walls) go around the placed one.
    /// </summary>
    protected void createMainProAroundShiPin(RoomProductDto mainTemplate, RoomProductDto placedMain, int distance, RoomProductDto featureWall)
    {
        Log("createMainProAroundShiPin");
        CopyCompanions(mainTemplate, placedMain, distance, featureWall);
    }

    /// <summary>
    /// Hangs a copy of template (a feature wall, TV wall, curtain or other wall product of the AI
    /// room) on the room's wall: placed as createMainProDto places it, it belongs to that wall
    /// (wallGUID), and is no wider than the wall.
    /// </summary>
    protected void CreateZaoXingQiangOrChuangLianDto(Vector2 center, RoomProductDto template, RoomWallDto wall, float angle)
    {
        Log("CreateZaoXingQiangOrChuangLianDto");
        RoomProductDto dto = createMainProDto(center, template, angle);
        if (dto == null || wall == null)
        {
            return;
        }
        dto.wallGUID = wall.gUID;
        string[] size = (dto.realSize ?? "").Split('_');
        int width;
        if (int.TryParse(size[0], out width) && width > wall.WallLength() * 10)
        {
            size[0] = ((int)(wall.WallLength() * 10)).ToString();
            dto.realSize = string.Join("_", size);
        }
    }

    /// <summary>
    /// The AI room's wall products (on a wall without a window: TV and feature walls, pictures …)
    /// not placed yet go onto the room's wall that stands where their wall stood: the AI room is
    /// laid onto the room as its main product was (turned and moved with it; without a main
    /// product, centre on centre), and each goes to the room wall facing as its wall faced that is
    /// nearest to its place, at the foot of its place on that wall, turned as it was to its wall.
    /// </summary>
    protected void createWallPro()
    {
        Log("createWallPro");
        if (mAIRoomDto == null || mAddRoomDto == null || curRoomPoints == null || curRoomPoints.Count < 3)
        {
            return;
        }
        Vector2 aiOrigin;
        Vector2 roomOrigin;
        float turn = 0;
        if (mMainTemplate != null && mMainPlaced != null)
        {
            aiOrigin = ProductPosition(mMainTemplate);
            roomOrigin = ProductPosition(mMainPlaced);
            turn = (float)(mMainPlaced.angle - mMainTemplate.angle);
        }
        else
        {
            List<Vector2> aiOutline = AIRoomOutline();
            if (aiOutline.Count == 0)
            {
                return;
            }
            aiOrigin = Centre(aiOutline);
            roomOrigin = Centre(curRoomPoints);
        }
        foreach (RoomProductDto pro in AIRoomProducts())
        {
            RoomWallDto aiWall = AIWallOf(pro);
            if (mUsedAIProductGUIDs.Contains(pro.gUID) || aiWall == null || (aiWall.WallWindowList != null && aiWall.WallWindowList.Exists(w => w != null && w.DeleteStatus != 1)))
            {
                continue;
            }
            float facing = AIWallFacing(aiWall) + turn;
            Vector2 at = roomOrigin + Rotate(ProductPosition(pro) - aiOrigin, turn);
            RoomWallDto wall = null;
            Vector2 foot = Vector2.zero;
            float wallFacing = 0;
            float best = float.MaxValue;
            foreach (string wallGUID in mAddRoomDto.WallGUIDList)
            {
                RoomWallDto w = ShareMethods.GetWallDataByGUID(wallGUID);
                if (w == null || w.DeleteStatus == 1 || w.WallLength() <= 0)
                {
                    continue;
                }
                float f = RoomWallFacing(w);
                if (Mathf.Abs(Mathf.DeltaAngle(f, facing)) >= 45)
                {
                    continue;
                }
                Vector2 b = w.MyBPV2();
                Vector2 e = w.MyEPV2();
                float t = Mathf.Clamp01(Vector2.Dot(at - b, e - b) / (e - b).sqrMagnitude);
                Vector2 p = b + (e - b) * t;
                if (Vector2.Distance(p, at) < best)
                {
                    best = Vector2.Distance(p, at);
                    wall = w;
                    foot = p;
                    wallFacing = f;
                }
            }
            if (wall == null)
            {
                continue;
            }
            mUsedAIProductGUIDs.Add(pro.gUID);
            Vector2 center = GetStartPointExtendPointInRoom(foot, foot == wall.MyBPV2() ? wall.MyEPV2() : wall.MyBPV2(), ProductSize(pro).y / 2, (float)wall.thickness);
            CreateZaoXingQiangOrChuangLianDto(center, pro, wall, (float)(pro.angle - AIWallFacing(aiWall) + wallFacing));
        }
    }

    /// <summary>
    /// The AI room's curtains (products on a wall with a window) not placed yet hang at the room's
    /// window wall, centred on its window, turned as they were to their wall.
    /// </summary>
    protected void createChuangLianPro()
    {
        Log("createChuangLianPro");
        if (mAIRoomDto == null || mAddRoomDto == null || ShareMethods.currentProgramData.ProviderVersion != 1)
        {
            return;
        }
        string chuangqiangGUID;
        RoomWallDto chuangDto = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto).TryGetValue(DefaultWallType.ChuangQiang, out chuangqiangGUID) ? ShareMethods.GetWallDataByGUID(chuangqiangGUID) : null;
        if (chuangDto == null)
        {
            return;
        }
        RoomWallWindowDto window = chuangDto.WallWindowList.Find(w => w != null && w.DeleteStatus != 1);
        double offset = window != null ? window.distanceFromStart : chuangDto.WallLength() / 2;
        float jiaodu = RoomWallFacing(chuangDto);
        foreach (RoomProductDto pro in AIRoomProducts())
        {
            RoomWallDto aiWall = AIWallOf(pro);
            if (mUsedAIProductGUIDs.Contains(pro.gUID) || aiWall == null || aiWall.WallWindowList == null || !aiWall.WallWindowList.Exists(w => w != null && w.DeleteStatus != 1))
            {
                continue;
            }
            mUsedAIProductGUIDs.Add(pro.gUID);
            Vector2 center = Vector2.MoveTowards(chuangDto.MyBPV2(), chuangDto.MyEPV2(), (float)offset);
            center = GetStartPointExtendPointInRoom(center, chuangDto.MyBPV2(), ProductSize(pro).y / 2, (float)chuangDto.thickness);
            CreateZaoXingQiangOrChuangLianDto(center, pro, chuangDto, (float)(pro.angle - AIWallFacing(aiWall) + jiaodu));
        }
    }

    /// <summary>The AI room's wall a product stands on (its wallGUID), or null.</summary>
    protected RoomWallDto AIWallOf(RoomProductDto pro)
    {
        if (string.IsNullOrEmpty(pro.wallGUID) || mAIRoomDto == null || !mAIRoomDto.WallGUIDList.Contains(pro.wallGUID))
        {
            return null;
        }
        return mAIHouseDto.WallList.Find(w => w != null && w.DeleteStatus != 1 && w.gUID == pro.wallGUID);
    }

    /// <summary>The direction (degrees) a wall of the room runs, turned by 180 when the room's outline is clockwise.</summary>
    protected float RoomWallFacing(RoomWallDto wall)
    {
        bool clockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(wall, mAddRoomDto));
        return ShareMethods.GetWallAngle(wall) + (clockwise ? 180 : 0);
    }

    /// <summary>The AI room's corners.</summary>
    protected List<Vector2> AIRoomOutline()
    {
        List<Vector2> outline = new List<Vector2>();
        foreach (string pointGUID in mAIRoomDto.PointGUIDList)
        {
            RoomPointDto p = mAIHouseDto.PointList.Find(x => x != null && x.gUID == pointGUID);
            if (p != null)
            {
                outline.Add(new Vector2((float)p.x, (float)p.y));
            }
        }
        return outline;
    }

    /// <summary>The direction (degrees) an AI room's wall runs, turned by 180 when the AI room's outline is clockwise.</summary>
    protected float AIWallFacing(RoomWallDto aiWall)
    {
        RoomPointDto b = mAIHouseDto.PointList.Find(p => p != null && p.gUID == aiWall.BeginPointGUID);
        RoomPointDto e = mAIHouseDto.PointList.Find(p => p != null && p.gUID == aiWall.EndPointGUID);
        if (b == null || e == null)
        {
            return 0;
        }
        bool aiClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(AIRoomOutline());
        return DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)b.x, (float)b.y), new Vector2((float)e.x, (float)e.y)) + (aiClockwise ? 180 : 0);
    }

    /// <summary>The room takes the AI room's floor and ceiling finishes; their products are queued for download.</summary>
    protected void createFloorAndCeilTex()
    {
        Log("createFloorAndCeilTex");
        if (mAIRoomDto == null || mAddRoomDto == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(mAIRoomDto.floorTextureID))
        {
            mAddRoomDto.floorTextureID = mAIRoomDto.floorTextureID;
            mAddRoomDto.floorTextureDownloadURL = mAIRoomDto.floorTextureDownloadURL;
            mAddRoomDto.floorTextureColor = mAIRoomDto.floorTextureColor;
            mAddRoomDto.floorCategoryID = mAIRoomDto.floorCategoryID;
            AddTexProduct(mAIRoomDto.floorTextureID);
        }
        if (mAIRoomDto.FloorTex != null && !string.IsNullOrEmpty(mAIRoomDto.FloorTex.ProductID))
        {
            mAddRoomDto.FloorTex = mAIRoomDto.FloorTex.Clone();
            AddTexProduct(mAIRoomDto.FloorTex.ProductID);
        }
        if (!string.IsNullOrEmpty(mAIRoomDto.ceilingTextureID))
        {
            mAddRoomDto.ceilingTextureID = mAIRoomDto.ceilingTextureID;
            mAddRoomDto.ceilingTextureDownloadURL = mAIRoomDto.ceilingTextureDownloadURL;
            mAddRoomDto.ceilingTextureColor = mAIRoomDto.ceilingTextureColor;
            AddTexProduct(mAIRoomDto.ceilingTextureID);
        }
        if (mAIRoomDto.CeilingTex != null && !string.IsNullOrEmpty(mAIRoomDto.CeilingTex.ProductID))
        {
            mAddRoomDto.CeilingTex = mAIRoomDto.CeilingTex.Clone();
            AddTexProduct(mAIRoomDto.CeilingTex.ProductID);
        }
    }

    void AddTexProduct(string productID)
    {
        if (mCreateProductIDs != null && !string.IsNullOrEmpty(productID) && !mCreateProductIDs.Contains(productID))
        {
            mCreateProductIDs.Add(productID);
        }
    }

    /// <summary>
    /// The AI room's ceiling items and lamps (3D-only categories) not placed yet hang in the room
    /// at the same offset from its centre as from the AI room's centre.
    /// </summary>
    protected void createDiaoDingAndDiaoDeng()
    {
        Log("createDiaoDingAndDiaoDeng");
        if (mAIRoomDto == null || curRoomPoints == null || curRoomPoints.Count == 0)
        {
            return;
        }
        List<Vector2> aiPoints = new List<Vector2>();
        foreach (RoomPointDto p in mAIHouseDto.PointList)
        {
            if (p != null && mAIRoomDto.PointGUIDList.Contains(p.gUID))
            {
                aiPoints.Add(new Vector2((float)p.x, (float)p.y));
            }
        }
        if (aiPoints.Count == 0)
        {
            return;
        }
        Vector2 aiCenter = Centre(aiPoints);
        Vector2 roomCenter = Centre(curRoomPoints);
        foreach (RoomProductDto pro in AIRoomProducts())
        {
            if (!mUsedAIProductGUIDs.Contains(pro.gUID) && ShareMethods.shareMethods.isOnlyCreateIn3D(pro.categoryID))
            {
                mUsedAIProductGUIDs.Add(pro.gUID);
                createMainProDto(roomCenter + (ProductPosition(pro) - aiCenter), pro, (float)pro.angle);
            }
        }
    }

    static Vector2 Centre(List<Vector2> points)
    {
        Vector2 sum = Vector2.zero;
        foreach (Vector2 p in points)
        {
            sum += p;
        }
        return sum / points.Count;
    }
}
