/*
 * Builds the render lighting for one room and appends each light to roomDto.addLightList. It makes
 * four kinds of lights: a rectangular ceiling strip light, lights over products of categories 3305
 * and 10110, wall lights along shaped wall products, and spot lights above low furniture;
 * createSun_CV then sets the room's sun. Sizes and coordinates arrive as underscore-separated
 * strings, are parsed to floats, and are written back into LightDto fields as strings in the same
 * form. The static wall and point dictionaries are only read here, so they must be filled before
 * any method that looks up walls runs. The ceiling builder also raycasts against scene colliders
 * tagged "Furniture" to find the underside of ceiling products.
 */
using Dest.Math;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// Walls looked up by the GUID a product or window stores in wallGUID. Each wall is also one of
    /// the segments in the final wall-distance filter of createProLight_CV, which checks every wall
    /// in this dictionary, not just the current room's walls. A GUID that is missing from it makes
    /// the dependent step skip quietly.
    /// </summary>
    static Dictionary<string, RoomWallDto> allWallDic = new Dictionary<string, RoomWallDto>();
    /// <summary>
    /// Wall end points looked up by a wall's BeginPointGUID or EndPointGUID. Both ends must be
    /// present before a wall light is placed or the sun is moved toward a window.
    /// </summary>
    static Dictionary<string, RoomPointDto> allPointDic = new Dictionary<string, RoomPointDto>();

    /// <summary>
    /// Category IDs stored as strings and compared against categoryID.ToString(). Membership lets a
    /// product into the wall-light pass, makes that pass rewrite the product's marginLeft, and
    /// selects the lower light height (product height minus 200).
    /// </summary>
    static List<string> zaoXingQiangCategorys = new List<string>();

    /// <summary>
    /// 创建吊顶面的灯带备选列表
    /// </summary>
    static LightDto createCeilLightDto_CV(RoomDto roomDto, Vector2 centerV2,
        float width, float length, float brightness, double lightDistribution,
        float marginFloor, float angle, List<Vector2> orderDotsList,
        Dictionary<string, RoomProductDto> allRoomProDic, Dictionary<string, GameObject> diaoDingGObjDic)
    {
        // Stays null when the rectangle does not give four corners or any corner falls outside the
        // room, so callers must handle a null return; in that case nothing is added to the room.
        LightDto lightDto = null;

        // Length and width are multiplied by exceptNum before the corners are computed, and the
        // angle in degrees becomes radians through the factor 0.017453292 (π/180). For example, 90
        // degrees becomes about 1.5708.
        List<Vector2> vec4 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(length * ShareMethods.exceptNum,
            width * ShareMethods.exceptNum, centerV2, 0.017453292f * angle);

        // Filled only after the rectangle passes the inside test; the overlap checks against
        // products below use it.
        Polygon2 poly = new Polygon2(4);

        if (vec4.Count == 4)
        {
            bool isIn = false;

            // When an explicit outline is given, each of the four corners must not lie outside it.
            // Otherwise each corner is checked against the room's own walls through allWallDic.
            // One corner outside is enough to reject the whole light.
            if (orderDotsList != null)
            {
                if (
                    (!ShareMethods.isInPolygonOuterByVecs(orderDotsList, vec4[0])) &&
                    (!ShareMethods.isInPolygonOuterByVecs(orderDotsList, vec4[1])) &&
                    (!ShareMethods.isInPolygonOuterByVecs(orderDotsList, vec4[2])) &&
                    (!ShareMethods.isInPolygonOuterByVecs(orderDotsList, vec4[3]))
                    )
                {
                    isIn = true;
                }
            }
            else
            {
                if (
                    (!ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, vec4[0], allWallDic)) &&
                    (!ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, vec4[1], allWallDic)) &&
                    (!ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, vec4[2], allWallDic)) &&
                    (!ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, vec4[3], allWallDic))
                    )
                {
                    isIn = true;
                }
            }

            if (isIn)
            {
                // The corners are stored in reverse order. The overlap test further down runs only
                // when both polygons report convex with CCW orientation, so this order decides
                // whether any product can be excluded by overlap.
                poly[0] = vec4[3];
                poly[1] = vec4[2];
                poly[2] = vec4[1];
                poly[3] = vec4[0];
                // Edges are rebuilt after all four vertices are set, so that IsConvex and the
                // intersection test work on the current shape.
                poly.UpdateEdges();

                // Starts from the default window light (argument 90) and then overrides
                // reflection, specular, colour, angle, size, position and brightness for the
                // strip.
                lightDto = ShareMethods.createDefaultWindowLight(90);

                lightDto.openAffectReflections = false;
                lightDto.closeAffectSpecualr = true;

                lightDto.color = "255_241_230";
                lightDto.angleX = 0;
                // Each ceiling strip gets a fresh GUID, because it is not tied to any product.
                lightDto.productGUID = Guid.NewGuid().ToString();
                lightDto.angle = angle;

                // Size is written as "length_width" after multiplying by exceptNum and the program
                // Scale and truncating to int. For example, a scaled length of 1234.7 is stored as
                // "1234".
                lightDto.size = ((int)(length * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale)).ToString() + "_" + ((int)(width * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale)).ToString();
                // The centre is stored unscaled, unlike size.
                lightDto.coordinate = centerV2.x.ToString() + "_" + centerV2.y.ToString();
                lightDto.brightness = brightness;

                lightDto.excludeList = new List<string>();
                lightDto.lightDistribution = lightDistribution;

                // The floor margin is recalculated only when there are ceiling objects to measure
                // against. Otherwise the caller's marginFloor is used as given.
                if (diaoDingGObjDic != null && diaoDingGObjDic.Keys.Count > 0)
                {
                    // marginFloor
                    CalculateCeilLightMarginFloor(vec4, centerV2, allRoomProDic, diaoDingGObjDic, ref marginFloor);
                }

                lightDto.marginFloor = marginFloor;

                // Builds excludeList, the set of room products this light should not affect. A
                // product GUID missing from allRoomProDic is skipped.
                foreach (var item in roomDto.RoomProductDtoGUIDList)
                {
                    RoomProductDto _tempDto = null;

                    if (allRoomProDic.ContainsKey(item))
                    {
                        _tempDto = allRoomProDic[item];
                    }

                    // Deleted products and categories 7333 and 22300 are never excluded. Category
                    // 7333 is also the one CalculateCeilLightMarginFloor measures.
                    if (_tempDto != null && _tempDto.DeleteStatus != 1 && _tempDto.categoryID != 7333 && _tempDto.categoryID != 22300)
                    {
                        // Categories 3305 and 10110 are always excluded, whatever their height or
                        // position; createCellProLight_CV builds separate lights for these same
                        // categories.
                        if (_tempDto.categoryID == 3305 || _tempDto.categoryID == 10110)
                        {
                            lightDto.excludeList.Add(_tempDto.gUID);
                        }
                        else
                        {
                            // Only products whose top reaches the light's height are tested for
                            // overlap. For example, with height 800, marginFloor 100 and Scale 10,
                            // the top is 1800, which is at least a light marginFloor of 1750, so
                            // that product is tested.
                            if (_tempDto._tempProHeight + _tempDto.marginFloor * ShareMethods.currentProgramData.Scale >= lightDto.marginFloor)
                            {
                                // Product footprint: length and width are divided by
                                // furnitureScale, centred at the stored _tempX/_tempY, and rotated
                                // by the product angle converted to radians.
                                List<Vector2> vec4_other = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(_tempDto._tempProlength / ShareMethods.furnitureScale
                                    , _tempDto._tempProWidth / ShareMethods.furnitureScale, new Vector2(_tempDto._tempX, _tempDto._tempY), 0.017453292f * (float)_tempDto.angle);

                                if (vec4.Count == 4 && vec4_other.Count == 4)
                                {
                                    // Corners are reversed the same way as the light polygon, so
                                    // both polygons have matching orientation for the CCW check.
                                    Polygon2 poly_other = new Polygon2(4);

                                    poly_other[0] = vec4_other[3];
                                    poly_other[1] = vec4_other[2];
                                    poly_other[2] = vec4_other[1];
                                    poly_other[3] = vec4_other[0];

                                    poly_other.UpdateEdges();

                                    Orientations orientation1;
                                    bool b1 = poly.IsConvex(out orientation1);

                                    Orientations orientation2;
                                    bool b2 = poly_other.IsConvex(out orientation2);

                                    // A product is excluded only when both shapes are convex with
                                    // CCW orientation and their footprints intersect. If either
                                    // check fails, the product stays lit.
                                    if (b1 && b2 && orientation1 == Orientations.CCW &&
                                        orientation2 == Orientations.CCW && Intersection.TestConvexPolygon2ConvexPolygon2(poly, poly_other) == true)
                                    {
                                        lightDto.excludeList.Add(_tempDto.gUID);
                                    }
                                }
                            }
                        }
                    }
                }

                // The light is added only after excludeList and marginFloor are final;
                // saveDefJsonStr is called last, after every field is set.
                roomDto.addLightList.Add(lightDto);
                lightDto.saveDefJsonStr();
            }
        }

        return lightDto;
    }

    /// <summary>
    /// 计算吊顶灯带的高度
    /// </summary>
    static void CalculateCeilLightMarginFloor(List<Vector2> Points, Vector2 center,
        Dictionary<string, RoomProductDto> allRoomProDic, Dictionary<string, GameObject> diaoDingGObjDic, ref float marginfloor)
    {
        // Works on a copy, so adding the centre does not grow the caller's corner list. That list
        // is still used for the overlap tests afterwards.
        Points = new List<Vector2>(Points);
        Points.Add(center);

        float _temp_marginfloor = marginfloor / 1000 - 1;

        // Default result when no ceiling product is hit. The input is divided by 1000 here and
        // multiplied back by 1000 at the end, so with no hit the result is the input minus 10. For
        // example, 2800 becomes 2790.
        float brightness_drawer = marginfloor / 1000.0f;

        foreach (var item in Points)
        {
            // Casts upward from height 0.5 at each corner and at the centre, converting plan
            // coordinates to world units by dividing by exceptNum. The ray length is 10000.
            RaycastHit[] hits = Physics.RaycastAll(new Vector3(item.x / ShareMethods.exceptNum, 0.5f, item.y / ShareMethods.exceptNum), Vector3.up, 10000);

            if (hits.Length != 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    // Only colliders tagged "Furniture" count. The product GUID is the part of the
                    // grandparent object's name before the first '_'.
                    if (hits[i].transform.CompareTag("Furniture"))
                    {
                        string productGUID = hits[i].transform.parent.parent.name.Split('_')[0];
                        RoomProductDto _tempRoomProDto = null;
                        // Looks in the supplied dictionary first and falls back to a global lookup
                        // for products outside it.
                        if (allRoomProDic.ContainsKey(productGUID))
                        {
                            _tempRoomProDto = allRoomProDic[productGUID];
                        }
                        else
                        {
                            _tempRoomProDto = ShareMethods.GetProductDataByGUID(productGUID);
                        }

                        // Only category 7333 moves the light height.
                        if (_tempRoomProDto != null && _tempRoomProDto.categoryID == 7333)
                        {
                            Vector3 up = new Vector3(hits[i].point.x, _temp_marginfloor, hits[i].point.z);
                            Vector3 down = new Vector3(hits[i].point.x, _temp_marginfloor + 5, hits[i].point.z);

                            GameObject _tempGObj = null;

                            if (diaoDingGObjDic != null && diaoDingGObjDic.ContainsKey(_tempRoomProDto.gUID))
                            {
                                _tempGObj = diaoDingGObjDic[_tempRoomProDto.gUID];
                            }
                            else
                            {
                                _tempGObj = ShareMethods.GetProduct3DGObj(_tempRoomProDto.gUID);
                            }

                            // Each break below leaves the hit loop for the current point only. The
                            // outer loop continues, so a later point that hits a ceiling product
                            // overwrites the value, and the last matching point wins.
                            if (_tempGObj != null)
                            {
                                string[] size_diaoding = _tempRoomProDto.realSize.Split(new char[] { '_' });

                                // A size with fewer than three parts, or an unparsable height,
                                // stops this point's hit loop without changing the value.
                                if (size_diaoding.Length < 3)
                                {
                                    break;
                                }

                                float height_diaoDing = 0;

                                if (!float.TryParse(size_diaoding[2], out height_diaoDing))
                                {
                                    break;
                                }

                                // The ceiling product's marginFloor divided by 100, minus its
                                // height plus 10 divided by 1000. For example, marginFloor 280 and
                                // height 200 give 2.8 - 0.21 = 2.59, which the last line turns
                                // into 2580.
                                brightness_drawer = ((float)_tempRoomProDto.marginFloor / 100.0f) - (height_diaoDing + 10) / 1000.0f;

                                break;
                            }
                        }
                    }
                }
            }
        }

        // Written back through ref: value times 1000, minus another 10.
        marginfloor = brightness_drawer * 1000 - 10;
    }

    /// <summary>
    /// 创建投影灯
    /// </summary>
    static void createCellProLight_CV(RoomDto roomDto)
    {
        // Walks every product in the program, not only this room's list, and decides room
        // membership for each product separately.
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                // Only categories 3305 and 10110 get a light here.
                if (item.categoryID == 3305 || item.categoryID == 10110)
                {
                    string[] _tempCoors = item.coordinate.Split('_');

                    string roomGUID = "";

                    HouseGroupProduct hgp1 = null;
                    HouseGroupProduct hgp2 = null;

                    // For a grouped product, the room is found from the second group's coordinate,
                    // and that room GUID is written into both groups as a side effect, even when
                    // it is not this room.
                    GroupController.Instance.GetProductInGroupAndLevel1Group(item.gUID,
                        out hgp1, out hgp2);

                    if (hgp1 != null && hgp2 != null)
                    {
                        string[] hgp2Coors = hgp2.coordinate.Split('_');

                        roomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(hgp2Coors[0]), float.Parse(hgp2Coors[1])));

                        hgp2.RoomDtoGUID = roomGUID;
                        hgp1.RoomDtoGUID = roomGUID;
                    }
                    else
                    {
                        // An ungrouped product keeps its own RoomDtoGuid when it matches this
                        // room. Otherwise the room is located from its coordinate, so a product
                        // with a stale room GUID can still be matched by position.
                        if (item.RoomDtoGuid == roomDto.gUID)
                        {
                            roomGUID = item.RoomDtoGuid;
                        }
                        else
                        {
                            roomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(_tempCoors[0]), float.Parse(_tempCoors[1])));
                        }
                    }

                    // Lights are made only for products located in this room.
                    if (roomGUID == roomDto.gUID)
                    {
                        string[] size_sp = item.realSize.Split(new char[] { '_' });
                        string[] cor_sp = item.coordinate.Split(new char[] { '_' });

                        float width_sp = 0;
                        float length_sp = 0;
                        float height_sp = 0;
                        float cor_x = 0;
                        float cor_y = 0;

                        // A missing or unparsable size or coordinate part skips the product.
                        if (size_sp.Length >= 3 && float.TryParse(size_sp[0], out width_sp) && float.TryParse(size_sp[1], out length_sp) &&
                            float.TryParse(size_sp[2], out height_sp) && float.TryParse(cor_sp[0], out cor_x) &&
                            float.TryParse(cor_sp[1], out cor_y))
                        {

                            // A grouped product's stored coordinate is replaced with its 3D
                            // object's position relative to the house anchor, using local x and y.
                            // If the object is not found, the parsed coordinate stays.
                            if (hgp1 != null && hgp2 != null)
                            {
                                GameObject _tempProduct3D = ShareMethods.GetProductGObj(item.gUID);

                                if (_tempProduct3D != null)
                                {
                                    Vector3 productPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.position);
                                    cor_x = productPoint.x;
                                    cor_y = productPoint.y;
                                }
                            }

                            // The light is tied to the product through productGUID, unlike the
                            // ceiling strip, which gets a new GUID.
                            LightDto lightDto = ShareMethods.createDefaultWindowLight(90);

                            lightDto.brightness = 2;
                            lightDto.color = "255_241_230";
                            lightDto.angleX = 0;
                            lightDto.angle = 0;

                            // Placed 100 below the product's underside: marginFloor times Scale,
                            // minus the product height, minus 100. For example, 250 × 10 - 300 -
                            // 100 = 2100.
                            lightDto.marginFloor = (float)(item.marginFloor * ShareMethods.currentProgramData.Scale - height_sp - 100);

                            // The light is 10% larger than the product footprint, then truncated
                            // to int and capped at 500 per side. For example, a width of 400 gives
                            // 440, and 480 gives 528, which is capped to 500.
                            int width = (int)(width_sp * 1.1f);
                            int height = (int)(length_sp * 1.1f);

                            if (width > 500)
                            {
                                width = 500;
                            }

                            if (height > 500)
                            {
                                height = 500;
                            }

                            lightDto.size = width.ToString() + "_" + height.ToString();
                            lightDto.productGUID = item.gUID;
                            lightDto.coordinate = cor_x.ToString() + "_" + cor_y.ToString();

                            roomDto.addLightList.Add(lightDto);
                            lightDto.saveDefJsonStr();
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// 通过灯槽,经过计算方式去布局的灯光    例如: 造型内侧墙。  这种情况使用的灯光。
    /// </summary>
    static void createWallProductLight_CV(RoomDto roomDto,int lightValue = 1000)
    {
        // Room height times 1000. It is the ceiling cap for non-listed categories when the
        // wall-light height is computed below.
        float height = ShareMethods.returnRoomHeight(roomDto) * 1000;

        // Uses the room's own product GUID list; GUIDs with no product data are skipped.
        foreach (var lt in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto item = ShareMethods.GetProductDataByGUID(lt);

            if (item != null && item.DeleteStatus != 1)
            {
                string[] size_sp = item.realSize.Split(new char[] { '_' });
                string[] cor_sp = item.coordinate.Split(new char[] { '_' });

                float width_sp = 0;
                float depth_sp = 0;
                float height_sp = 0;
                float cor_x = 0;
                float cor_y = 0;

                // Products whose size has fewer than three parts, or whose size or coordinate does
                // not parse, are skipped.
                if (size_sp.Length >= 3 && float.TryParse(size_sp[0], out width_sp) && float.TryParse(size_sp[1], out depth_sp) &&
                    float.TryParse(size_sp[2], out height_sp) && float.TryParse(cor_sp[0], out cor_x) &&
                    float.TryParse(cor_sp[1], out cor_y))
                {
                    HouseGroupProduct hgp1 = null;
                    HouseGroupProduct hgp2 = null;

                    GroupController.Instance.GetProductInGroupAndLevel1Group(item.gUID,
                        out hgp1, out hgp2);

                    // Grouped products use their 3D object's position relative to the house anchor
                    // instead of the stored coordinate, the same way as in createCellProLight_CV.
                    if (hgp1 != null && hgp2 != null)
                    {
                        GameObject _tempProduct3D = ShareMethods.GetProductGObj(item.gUID);

                        if (_tempProduct3D != null)
                        {
                            Vector3 productPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.position);
                            cor_x = productPoint.x;
                            cor_y = productPoint.y;
                        }
                    }

                    //  造型类的才需要用到内侧顶线
                    if (zaoXingQiangCategorys.Contains(item.categoryID.ToString()) || item.categoryID == 7010
                        || item.categoryID == 7045 || item.categoryID == 7352 || item.categoryID == 7030)
                    {
                        string[] hds = item.realSize.Split(new char[] { '_' });

                        // Passes when the product is raised off the floor, when the size lacks a
                        // height part, or when the height is 1000 or more. For example,
                        // marginFloor 0 with height 800 is skipped, and with height 1200 it is
                        // kept.
                        if (item.marginFloor != 0 || hds.Length < 3 || !(float.Parse(hds[2]) < 1000))
                        {
                            RoomWallDto hitWallDto = null;

                            if (allWallDic.ContainsKey(item.wallGUID))
                            {
                                hitWallDto = allWallDic[item.wallGUID];
                            }

                            // A missing wall or wall end point makes the product produce no light.
                            if (hitWallDto != null)
                            {
                                RoomPointDto point_1 = null;
                                RoomPointDto point_2 = null;

                                if (allPointDic.ContainsKey(hitWallDto.BeginPointGUID))
                                {
                                    point_1 = allPointDic[hitWallDto.BeginPointGUID];
                                }

                                if (allPointDic.ContainsKey(hitWallDto.EndPointGUID))
                                {
                                    point_2 = allPointDic[hitWallDto.EndPointGUID];
                                }

                                if (point_1 != null && point_2 != null)
                                {
                                    // Writes to the product itself: marginLeft becomes the plan
                                    // distance from the wall's begin point to the product
                                    // position, for listed categories on a wall only.
                                    if (zaoXingQiangCategorys.Contains(item.categoryID.ToString()) && (!string.IsNullOrEmpty(item.wallGUID)))
                                    {
                                        item.marginLeft = Vector2.Distance(new Vector2(cor_x, cor_y), point_1.MyV2());
                                    }

                                    // The offset passed to getp is depth/10 + 40. For example, a
                                    // depth of 600 gives 100. The four returned points supply the
                                    // two candidate sides used next.
                                    Vector2[] vec4 = DrawRoomScript.drawRoomScript.shareMathD.getp(point_1.MyV2(), new Vector2(cor_x, cor_y), depth_sp / 10 + 40);

                                    Vector2 pro_1 = Vector2.zero;
                                    Vector2 pro_2 = Vector2.zero;

                                    Vector2 cor2D = Vector2.zero;

                                    // If the midpoint of points 0 and 1 passes either guideline
                                    // ray test against the room walls, the lights run from point 1
                                    // toward point 0. Otherwise they run from point 2 toward point
                                    // 3.
                                    if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint
                                        (vec4[0], vec4[1]), allPointDic, allWallDic) ||
                                        ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint
                                            (vec4[0], vec4[1]), allPointDic, allWallDic))
                                    {
                                        // pro_1 and pro_2 lie width/20 on either side of the start
                                        // point; a negative MoveTowards distance moves away from
                                        // the target. For example, a width of 2400 places them 120
                                        // each way.
                                        pro_1 = Vector2.MoveTowards(vec4[1], vec4[0], (width_sp / 2.0f) / 10);
                                        pro_2 = Vector2.MoveTowards(vec4[1], vec4[0], (-width_sp / 2.0f) / 10);
                                    }
                                    else
                                    {
                                        pro_1 = Vector2.MoveTowards(vec4[2], vec4[3], (width_sp / 2.0f) / 10);
                                        pro_2 = Vector2.MoveTowards(vec4[2], vec4[3], (-width_sp / 2.0f) / 10);
                                    }

                                    // Normally equals the start point. It shifts only when the
                                    // forward move stops short at the target because that target
                                    // is closer than width/20.
                                    cor2D = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(pro_1, pro_2);

                                    // Listed categories put the light 200 below the product
                                    // height. Other categories use height + marginFloor × 10 +
                                    // 200, capped at room height minus 10. For example, 300 + 2200
                                    // + 200 = 2700 stays 2700 in a 2800 room but becomes 2590 in a
                                    // 2600 room.
                                    float lightFor_D_coordinateY = height_sp - 200;

                                    if (!zaoXingQiangCategorys.Contains(item.categoryID.ToString()))
                                    {
                                        lightFor_D_coordinateY = height_sp + (float)item.marginFloor * 10 + 200;

                                        if (height < lightFor_D_coordinateY)
                                        {
                                            lightFor_D_coordinateY = height - 10;
                                        }
                                    }

                                    // Wide products get a centre light plus symmetric pairs.
                                    // accNum = floor(width / 2 / 1200), so a width of 3600 gives 1
                                    // pair and 4800 gives 2 pairs, set 120 and 240 from the centre
                                    // toward pro_1 and pro_2.
                                    if (width_sp >= 2400)
                                    {
                                        LightDto lightDto = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFor_D_coordinateY, lightValue);

                                        lightDto.productGUID = Guid.NewGuid().ToString();
                                        lightDto.coordinate = cor2D.x.ToString() + "_" + cor2D.y.ToString();

                                        roomDto.addLightList.Add(lightDto);
                                        lightDto.saveDefJsonStr();

                                        int accNum = Mathf.FloorToInt(width_sp / 2 / 1200f);

                                        for (int i = 0; i < accNum; i++)
                                        {
                                            // MoveTowards stops at pro_1 or pro_2, so a pair can
                                            // never land beyond the product's ends.
                                            Vector2 pro1_light_cor2D = Vector2.MoveTowards(cor2D, pro_1, 120 * (i + 1));
                                            Vector2 pro2_light_cor2D = Vector2.MoveTowards(cor2D, pro_2, 120 * (i + 1));

                                            LightDto lightDto1 = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFor_D_coordinateY, lightValue);

                                            lightDto1.productGUID = Guid.NewGuid().ToString();
                                            lightDto1.coordinate = pro1_light_cor2D.x.ToString() + "_" + pro1_light_cor2D.y.ToString();

                                            roomDto.addLightList.Add(lightDto1);
                                            lightDto1.saveDefJsonStr();

                                            LightDto lightDto2 = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFor_D_coordinateY, lightValue);

                                            lightDto2.productGUID = Guid.NewGuid().ToString();
                                            lightDto2.coordinate = pro2_light_cor2D.x.ToString() + "_" + pro2_light_cor2D.y.ToString();

                                            roomDto.addLightList.Add(lightDto2);
                                            lightDto2.saveDefJsonStr();
                                        }
                                    }
                                    else
                                    {
                                        // Narrower products get a single light at the centre
                                        // point.
                                        LightDto lightDto = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFor_D_coordinateY, lightValue);

                                        lightDto.productGUID = Guid.NewGuid().ToString();
                                        lightDto.coordinate = cor2D.x.ToString() + "_" + cor2D.y.ToString();

                                        roomDto.addLightList.Add(lightDto);
                                        lightDto.saveDefJsonStr();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places spot lights above low furniture in this room. It first picks one mounting height from
    /// the tallest ceiling product of category 7333 or 22300, then collects candidate positions,
    /// merges near-duplicates and counts close neighbours, drops candidates near any wall, and sets
    /// each light's brightness from E, lightPackage and its neighbour count.
    /// </summary>
    static void createProLight_CV(RoomDto roomDto, RenderLightPackage lightPackage, float E)
    {
        // Default mounting height: room height times 1000, minus 50.
        float height = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;

        //构建包含特殊灯带的高度
        float _tempDrawerHeight = 0;

        foreach (var item in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto RroomProDto = ShareMethods.GetProductDataByGUID(item);

            if (RroomProDto != null && RroomProDto.DeleteStatus != 1)
            {
                if (RroomProDto.categoryID == 7333 || RroomProDto.categoryID == 22300)
                {
                    float width_light_D = 0;
                    float length_light_D = 0;
                    float height_light_D = 0;

                    string[] size_drawer = RroomProDto.realSize.Split(new char[] { '_' });

                    // The size must have exactly three parts. The product with the largest third
                    // part wins (the first one on a tie), and its underside minus 50 becomes the
                    // height: marginFloor × Scale - height - 50.
                    if (size_drawer.Length == 3 && float.TryParse(size_drawer[0], out width_light_D)
                        && float.TryParse(size_drawer[1], out length_light_D) && float.TryParse(size_drawer[2], out height_light_D))
                    {
                        if (height_light_D > _tempDrawerHeight)
                        {
                            _tempDrawerHeight = height_light_D;
                            height = (float)(RroomProDto.marginFloor * ShareMethods.currentProgramData.Scale - height_light_D - 50);
                        }
                    }
                }
            }
        }

        // Candidates collected before filtering, so that neighbour counts can be adjusted as each
        // new light is added.
        List<RealProLight> rpLightList = new List<RealProLight>();

        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                // Products that exist only in 3D, and the listed category IDs, never get a spot
                // light.
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID)
                    && item.categoryID != 3219 && item.categoryID != 3306 && item.categoryID != 7360
                    && item.categoryID != 3220 && item.categoryID != 3235
                    && item.categoryID != 3085 && item.categoryID != 3090 && item.categoryID != 3180
                    && item.categoryID != 3175 && item.categoryID != 9046 && item.categoryID != 3405
                    && item.categoryID != 9034 && item.categoryID != 3307)
                {
                    string[] _tempCoors = item.coordinate.Split('_');

                    string roomGUID = "";

                    HouseGroupProduct hgp1 = null;
                    HouseGroupProduct hgp2 = null;

                    GroupController.Instance.GetProductInGroupAndLevel1Group(item.gUID,
                        out hgp1, out hgp2);

                    // Room membership is resolved the same way as in createCellProLight_CV,
                    // including the side effect of writing the room GUID into both groups.
                    if (hgp1 != null && hgp2 != null)
                    {
                        string[] hgp2Coors = hgp2.coordinate.Split('_');

                        roomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(hgp2Coors[0]), float.Parse(hgp2Coors[1])));

                        hgp2.RoomDtoGUID = roomGUID;
                        hgp1.RoomDtoGUID = roomGUID;
                    }
                    else
                    {
                        if (item.RoomDtoGuid == roomDto.gUID)
                        {
                            roomGUID = item.RoomDtoGuid;
                        }
                        else
                        {
                            roomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(_tempCoors[0]), float.Parse(_tempCoors[1])));
                        }
                    }

                    if (roomGUID == roomDto.gUID)
                    {
                        string[] size_sp = item.realSize.Split(new char[] { '_' });
                        string[] cor_sp = item.coordinate.Split(new char[] { '_' });

                        float width_sp = 0;
                        float length_sp = 0;
                        float height_sp = 0;
                        float cor_x = 0;
                        float cor_y = 0;

                        if (size_sp.Length >= 3 && float.TryParse(size_sp[0], out width_sp) && float.TryParse(size_sp[1], out length_sp) &&
                            float.TryParse(size_sp[2], out height_sp) && float.TryParse(cor_sp[0], out cor_x) &&
                            float.TryParse(cor_sp[1], out cor_y))
                        {
                            // Products whose top (marginFloor × Scale + height) is above 1700 get
                            // no light.
                            if (item.marginFloor * ShareMethods.currentProgramData.Scale + height_sp > 1700)
                            {
                                continue;
                            }

                            // If both footprint sides are under 1000, one light goes at the
                            // product position. Otherwise lights go at the two ends of each side
                            // that is 1000 or longer, so a product long in both directions gets
                            // four lights.
                            if (width_sp < 1000 && length_sp < 1000)
                            {
                                if (hgp1 != null && hgp2 != null)
                                {
                                    GameObject _tempProduct3D = ShareMethods.GetProductGObj(item.gUID);

                                    if (_tempProduct3D != null)
                                    {
                                        Vector3 productPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.position);
                                        cor_x = productPoint.x;
                                        cor_y = productPoint.y;
                                    }
                                }

                                LightDto lightDto = ShareMethods.createDefaultSheDeng(height);

                                lightDto.lightType = "128";

                                lightDto.color = "255_241_230";
                                lightDto.angleX = 0;
                                lightDto.angle = 0;

                                lightDto.productGUID = item.gUID;
                                lightDto.coordinate = cor_x.ToString() + "_" + cor_y.ToString();

                                RealProLight rpLight = new RealProLight();

                                rpLight.lightdto = lightDto;
                                rpLight.vec = new Vector2(cor_x, cor_y);

                                bool isIn = false;

                                // Scans from the newest candidate backward. Within 50 of an
                                // existing light, the new light is dropped and the scan stops.
                                // Within 200, the new light's rangeNum is set to 1 and the
                                // neighbour's count goes up. Neighbours scanned before a duplicate
                                // is found keep that increment even though the new light is
                                // dropped.
                                for (int i = rpLightList.Count - 1; i >= 0; i--)
                                {
                                    if (Vector2.Distance(rpLight.vec, rpLightList[i].vec) < 50)
                                    {
                                        isIn = true;
                                        break;
                                    }

                                    if (Vector2.Distance(rpLight.vec, rpLightList[i].vec) < 200)
                                    {
                                        rpLight.rangeNum = 1;
                                        rpLightList[i].rangeNum += 1;
                                    }
                                }

                                if (isIn == false)
                                {
                                    rpLightList.Add(rpLight);
                                }
                            }
                            else
                            {
                                if (length_sp >= 1000)
                                {
                                    // Needs the product's 3D object. Without it, no end lights are
                                    // made for the long side.
                                    GameObject _tempProduct3D = ShareMethods.GetProductGObj(item.gUID);

                                    if (_tempProduct3D != null)
                                    {
                                        Vector3 productPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.position);


                                        BoxCollider boxCollider = _tempProduct3D.transform.GetComponent<BoxCollider>();

                                        // The ends of the collider along its local y axis (centre
                                        // ± half size.y), moved to world space and then into
                                        // house-anchor space. The local x and y become the plan
                                        // coordinates.
                                        Vector3 firstPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.TransformPoint(boxCollider.center - new Vector3(0, boxCollider.size.y, 0) * 0.5f));
                                        Vector3 secondPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.TransformPoint(boxCollider.center + new Vector3(0, boxCollider.size.y, 0) * 0.5f));

                                        LightDto lightDto = ShareMethods.createDefaultSheDeng(height);

                                        lightDto.lightType = "128";

                                        lightDto.color = "255_241_230";
                                        lightDto.angleX = 0;
                                        lightDto.angle = 0;

                                        lightDto.productGUID = item.gUID;
                                        lightDto.coordinate = firstPoint.x.ToString() + "_" + firstPoint.y.ToString();

                                        RealProLight rpLight = new RealProLight();

                                        rpLight.lightdto = lightDto;
                                        rpLight.vec = new Vector2(firstPoint.x, firstPoint.y);

                                        bool isIn = false;

                                        for (int i = rpLightList.Count - 1; i >= 0; i--)
                                        {
                                            if (Vector2.Distance(rpLight.vec, rpLightList[i].vec) < 50)
                                            {
                                                isIn = true;
                                                break;
                                            }

                                            if (Vector2.Distance(rpLight.vec, rpLightList[i].vec) < 200)
                                            {
                                                rpLight.rangeNum = 1;
                                                rpLightList[i].rangeNum += 1;
                                            }
                                        }

                                        if (isIn == false)
                                        {
                                            rpLightList.Add(rpLight);
                                        }

                                        // Second end light, built and merged exactly like the
                                        // first.
                                        LightDto lightDto_two = ShareMethods.createDefaultSheDeng(height);

                                        lightDto_two.lightType = "128";

                                        lightDto_two.color = "255_241_230";
                                        lightDto_two.angleX = 0;
                                        lightDto_two.angle = 0;

                                        lightDto_two.productGUID = item.gUID;
                                        lightDto_two.coordinate = secondPoint.x.ToString() + "_" + secondPoint.y.ToString();

                                        RealProLight rpLight_two = new RealProLight();

                                        rpLight_two.lightdto = lightDto_two;
                                        rpLight_two.vec = new Vector2(secondPoint.x, secondPoint.y);

                                        isIn = false;

                                        for (int i = rpLightList.Count - 1; i >= 0; i--)
                                        {
                                            if (Vector2.Distance(rpLight_two.vec, rpLightList[i].vec) < 50)
                                            {
                                                isIn = true;
                                                break;
                                            }

                                            if (Vector2.Distance(rpLight_two.vec, rpLightList[i].vec) < 200)
                                            {
                                                rpLight_two.rangeNum = 1;
                                                rpLightList[i].rangeNum += 1;
                                            }
                                        }

                                        if (isIn == false)
                                        {
                                            rpLightList.Add(rpLight_two);
                                        }
                                    }
                                }

                                if (width_sp >= 1000)
                                {
                                    GameObject _tempProduct3D = ShareMethods.GetProductGObj(item.gUID);

                                    if (_tempProduct3D != null)
                                    {
                                        Vector3 productPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.position);


                                        BoxCollider boxCollider = _tempProduct3D.transform.GetComponent<BoxCollider>();

                                        // Same as the length case, but along the collider's local
                                        // x axis.
                                        Vector3 firstPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.TransformPoint(boxCollider.center - new Vector3(boxCollider.size.x, 0, 0) * 0.5f));
                                        Vector3 secondPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(_tempProduct3D.transform.TransformPoint(boxCollider.center + new Vector3(boxCollider.size.x, 0, 0) * 0.5f));

                                        LightDto lightDto = ShareMethods.createDefaultSheDeng(height);

                                        lightDto.lightType = "128";

                                        lightDto.color = "255_241_230";
                                        lightDto.angleX = 0;
                                        lightDto.angle = 0;

                                        lightDto.productGUID = item.gUID;
                                        lightDto.coordinate = firstPoint.x.ToString() + "_" + firstPoint.y.ToString();

                                        RealProLight rpLight = new RealProLight();

                                        rpLight.lightdto = lightDto;
                                        rpLight.vec = new Vector2(firstPoint.x, firstPoint.y);

                                        bool isIn = false;

                                        for (int i = rpLightList.Count - 1; i >= 0; i--)
                                        {
                                            if (Vector2.Distance(rpLight.vec, rpLightList[i].vec) < 50)
                                            {
                                                isIn = true;
                                                break;
                                            }

                                            if (Vector2.Distance(rpLight.vec, rpLightList[i].vec) < 200)
                                            {
                                                rpLight.rangeNum = 1;
                                                rpLightList[i].rangeNum += 1;
                                            }
                                        }

                                        if (isIn == false)
                                        {
                                            rpLightList.Add(rpLight);
                                        }

                                        LightDto lightDto_two = ShareMethods.createDefaultSheDeng(height);

                                        lightDto_two.lightType = "128";

                                        lightDto_two.color = "255_241_230";
                                        lightDto_two.angleX = 0;
                                        lightDto_two.angle = 0;

                                        lightDto_two.productGUID = item.gUID;
                                        lightDto_two.coordinate = secondPoint.x.ToString() + "_" + secondPoint.y.ToString();

                                        RealProLight rpLight_two = new RealProLight();

                                        rpLight_two.lightdto = lightDto_two;
                                        rpLight_two.vec = new Vector2(secondPoint.x, secondPoint.y);

                                        isIn = false;

                                        for (int i = rpLightList.Count - 1; i >= 0; i--)
                                        {
                                            if (Vector2.Distance(rpLight_two.vec, rpLightList[i].vec) < 50)
                                            {
                                                isIn = true;
                                                break;
                                            }

                                            if (Vector2.Distance(rpLight_two.vec, rpLightList[i].vec) < 200)
                                            {
                                                rpLight_two.rangeNum = 1;
                                                rpLightList[i].rangeNum += 1;
                                            }
                                        }

                                        if (isIn == false)
                                        {
                                            rpLightList.Add(rpLight_two);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Final pass: only candidates that survive the wall check are saved and added.
        foreach (var item in rpLightList)
        {
            float maxRange = 50;

            bool isCanCreate = true;

            foreach (var item1 in allWallDic)
            {
                // A light closer than 50 to any wall segment in allWallDic is dropped.
                if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(item1.Value.MyBPV2(), item1.Value.MyEPV2(), item.vec) < maxRange)
                {
                    isCanCreate = false;
                    break;
                }
            }

            //计算
            if (isCanCreate)
            {
                // A = 15000 + E × 10000, or 10000 + E × 5000 for the two Gamma22 packages.
                // Brightness is A - rangeNum × 1000, but never below A/2. For example, E = 0.6
                // gives A = 21000: rangeNum 3 gives 18000, and rangeNum 12 gives 9000, which is
                // raised to 10500.
                float A = 15000 + E * 10000;

                if (lightPackage == RenderLightPackage.CVRenderNormalGamma22
                    || lightPackage == RenderLightPackage.CVRenderHandleGamma22)
                {
                    A = 10000 + E * 5000;
                }

                float B = 1000;

                item.lightdto.brightness = A - (item.rangeNum) * B > A * 0.5f ? A - (item.rangeNum) * B : A * 0.5f;
                item.lightdto.saveDefJsonStr();

                roomDto.addLightList.Add(item.lightdto);
            }
        }
    }

    /// <summary>
    /// 添加太阳光
    /// </summary>
    static void createSun_CV(RoomDto roomDto, RoomWallWindowDto mainLight, RenderLightPackage lightPackage, float E = 0.6f)
    {
        // Replaces any sun already on the room.
        roomDto.sunDto = new SunDto();

        roomDto.sunDto.GUID = Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = false;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 60;
        roomDto.sunDto.marginFloor = 10000;
        roomDto.sunDto.waiJing = 1;

        // Sun brightness is E × 0.05 for the Gamma22 packages and E × 0.08 otherwise. For example,
        // the default E of 0.6 gives 0.03 or 0.048.
        if (lightPackage == RenderLightPackage.CVRenderNormalGamma22 || lightPackage == RenderLightPackage.CVRenderHandleGamma22)
        {
            roomDto.sunDto.SunBrightness = E * 0.05f;
        }
        else
        {
            roomDto.sunDto.SunBrightness = E * 0.08f;
        }

        roomDto.sunDto.E = E;
        roomDto.sunDto.isTargetDirectionalSun = false;
        roomDto.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";

        roomDto.sunDto.SunType = 1;
        roomDto.sunDto.kNum = 5800;
        roomDto.sunDto.r = 255;
        roomDto.sunDto.g = 241;
        roomDto.sunDto.b = 231;

        roomDto.sunDto.isAutoSet = true;

        float maxRange = 0;

        // maxRange comes back from GetRoomCenter and sets how far from the centre the sun is
        // placed.
        Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out maxRange);

        // Moves the light-range object to the room centre in world units, just below floor level.
        GlobalObject.lightRange.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, -0.01f, roomCenter.y / ShareMethods.exceptNum);

        // Rounds maxRange/exceptNum up to the next multiple of 15, strictly above it: 40 gives 45,
        // and exactly 45 gives 60.
        float step = ((int)(maxRange / ShareMethods.exceptNum / 15) + 1) * 15;

        // Default position is step world units along +x from the centre, converted back to plan
        // units with exceptNum.
        roomDto.sunDto.coordinate = (roomCenter.x + step * ShareMethods.exceptNum).ToString() + "_" + roomCenter.y.ToString();

        // With a main window on a known wall whose two end points are not deleted, the sun is
        // moved toward that window instead.
        if (mainLight != null)
        {
            RoomWallDto hitWallDto = null;

            if (allWallDic.ContainsKey(mainLight.wallGUID))
            {
                hitWallDto = allWallDic[mainLight.wallGUID];
            }

            if (hitWallDto != null)
            {
                RoomPointDto point_1 = null;
                RoomPointDto point_2 = null;

                if (allPointDic.ContainsKey(hitWallDto.BeginPointGUID))
                {
                    point_1 = allPointDic[hitWallDto.BeginPointGUID];
                }

                if (allPointDic.ContainsKey(hitWallDto.EndPointGUID))
                {
                    point_2 = allPointDic[hitWallDto.EndPointGUID];
                }

                if (point_1 != null && point_2 != null)
                {
                    if (point_1.DeleteStatus == 0 && point_2.DeleteStatus == 0)
                    {
                        // Point on the window's wall at distanceFromStart from the begin point,
                        // used as the window position.
                        Vector2 p1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(point_1.MyV2()
                            , point_2.MyV2(), (float)mainLight.distanceFromStart);

                        Vector3 p2 = new Vector3(p1.x, 0, p1.y);

                        Vector3 p3 = new Vector3(roomCenter.x + step * ShareMethods.exceptNum, 0, roomCenter.y);

                        float minDis = Vector3.Distance(new Vector3(roomCenter.x, 0, roomCenter.y), p3);
                        float maxDis = Vector3.Distance(new Vector3(roomCenter.x, 0, roomCenter.y), p2);

                        // Moving from the window toward the centre by maxDis - minDis leaves the
                        // sun at distance minDis from the centre, on the window's side. The move
                        // reverses when the window is nearer, giving the same distance. For
                        // example, centre (0,0), window (600,0) and minDis 450 give (450,0).
                        Vector3 _tempP3 = Vector3.MoveTowards(p2, new Vector3(roomCenter.x, 0, roomCenter.y), maxDis - minDis);

                        // The 3D point's x and z are the plan x and y.
                        roomDto.sunDto.coordinate = _tempP3.x.ToString() + "_" + _tempP3.z.ToString();
                    }
                }
            }
        }
    }
}
