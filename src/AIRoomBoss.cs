/*
 * Lays out the main furniture of one room by copying products from an AI layout solution onto the
 * walls of a target room. Builder drives the flow: it resolves the wall roles for the current
 * provider version, then GetMainPro picks at most one product per key. CreateMainPro places the
 * 老板椅/班台/会客椅 group on the longest wall, puts 文件柜 beside it, and puts the sofa and table group on a
 * wall found by GetShaFaQiangGuid. Builder then calls the inherited floor, ceiling, wall and
 * curtain steps. Sizes read from realSize are divided by 10 before use as distances along walls,
 * and wall lengths are multiplied by 10 before they are compared with sizes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Aspose.Slides;
using Aspose.Slides.Export;
using Aspose.Slides.SmartArt;
using UnityEngine.UI;
using ZXing;
using UnityEngine.Networking;
using Unity.Jobs;
using System;
using GaiaDrawingEnginee;

/// <summary>
/// Products are read from mAIHouseDto, filtered by mAIRoomGUID, while walls and points come from
/// mAddRoomDto, so the two rooms can be different records.
/// </summary>
public class AIRoomBoss : AIRoomBuilderBase {

    /// <summary>
    /// Stores the inputs and starts mCreateDefProductGUID as an empty list; AIHouseDto.RoomList and
    /// addRoomDto.PointGUIDList are read right away, so neither may be null.
    /// </summary>
    public AIRoomBoss(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto,
        List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;
        // Takes the first non-null room whose GUID matches; if none matches, mAIRoomDto keeps its
        // previous value.
        foreach (RoomDto roomdto in mAIHouseDto.RoomList) {
            if (roomdto != null && roomdto.gUID == AIRoomGUID) {
                mAIRoomDto = roomdto;
                break;
            }
        }
        // Point GUIDs that resolve to nothing or to a record with DeleteStatus 1 are skipped, so
        // curRoomPoints can hold fewer entries than PointGUIDList.
        curRoomPoints = new List<Vector2>();
        foreach (string pointGUID in mAddRoomDto.PointGUIDList) {
            RoomPointDto pointdto = ShareMethods.GetPointDataByGUID(pointGUID);
            if (pointdto != null && pointdto.DeleteStatus != 1) {
                Vector2 originalPoint = new Vector2((float)pointdto.x,
                    (float)pointdto.y);
                curRoomPoints.Add(originalPoint);
            }
        }
    }

    /// <summary>
    /// CreateMainPro can return early, but that return only ends the furniture layout; the texture,
    /// ceiling, wall and curtain steps still run afterwards in the order shown.
    /// </summary>
    public override void Builder() {
        Dictionary<DefaultWallType, string> wallType = null;
        // A ProviderVersion of exactly 1 uses the first resolver, and every other value uses the
        // second; both must return all seven DefaultWallType keys that CreateMainPro reads.
        if (ShareMethods.currentProgramData.ProviderVersion == 1) {
            wallType = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        } else {
            wallType = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }
        Dictionary<string, RoomProductDto> mainPro = GetMainPro();
        CreateMainPro(mainPro, wallType);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }

    /// <summary>
    /// Two passes over the same product list: the first fills the keys from the preferred category
    /// IDs, and the second only fills keys the first left empty. Within a pass, list order decides
    /// which product wins a key.
    /// </summary>
    private Dictionary<string, RoomProductDto> GetMainPro() {
        Dictionary<string,RoomProductDto> mainPro = new Dictionary<string, RoomProductDto>();
        foreach (RoomProductDto productDto in mAIHouseDto.RoomProductDtoList) {
            if (productDto != null && productDto.DeleteStatus != 1 && productDto.RoomDtoGuid == mAIRoomGUID) {
                if (productDto.categoryID == 1156 && !mainPro.ContainsKey("老板椅")) {
                    //老板椅
                    mainPro.Add("老板椅",productDto);
                }
                if (productDto.categoryID == 9038 && !mainPro.ContainsKey("会客椅")) {
                    //会客椅
                    mainPro.Add("会客椅",productDto);
                }
                if (productDto.categoryID == 9025 && !mainPro.ContainsKey("班台")) {
                    //班台
                    mainPro.Add("班台",productDto);
                }
                if (productDto.categoryID == 9032 && !mainPro.ContainsKey("沙发")) {
                    //沙发
                    mainPro.Add("沙发",productDto);
                }
                if (productDto.categoryID == 1153 && !mainPro.ContainsKey("茶几")) {
                    //茶几
                    mainPro.Add("茶几",productDto);
                }
                if (productDto.categoryID == 9027 && !mainPro.ContainsKey("文件柜")) {
                    //文件柜
                    mainPro.Add("文件柜",productDto);
                }
                if (productDto.categoryID == 7395 && !mainPro.ContainsKey("背景墙")) {
                    //背景墙
                    mainPro.Add("背景墙",productDto);
                }
            }
        }
        // Fallback pass; ContainsKey guards mean products found in the first pass are never
        // replaced.
        foreach (RoomProductDto productDto in mAIHouseDto.RoomProductDtoList) {
            if (productDto != null && productDto.DeleteStatus != 1 && productDto.RoomDtoGuid == mAIRoomGUID) {
                // A product with categoryID 9038 can fill "沙发" here and, through the else-if chain
                // below, also "老板椅", so one product can end up under two keys.
                if (productDto.categoryID == 9038 && !mainPro.ContainsKey("沙发")) {
                    //沙发
                    mainPro.Add("沙发",productDto);
                }
                // The else-if chain tests each product against the fallback IDs in a fixed order,
                // but across the loop the first product in list order that matches any of them
                // takes the key.
                if (productDto.categoryID == 1145 && !mainPro.ContainsKey("老板椅")) {
                    //老板椅
                    mainPro.Add("老板椅", productDto);
                } else if (productDto.categoryID == 9037 && !mainPro.ContainsKey("老板椅")) {
                    //老板椅
                    mainPro.Add("老板椅", productDto);
                } else if (productDto.categoryID == 9038 && !mainPro.ContainsKey("老板椅")) {
                    //老板椅
                    mainPro.Add("老板椅", productDto);
                } else if (productDto.categoryID == 1158 && !mainPro.ContainsKey("老板椅")) {
                    //老板椅
                    mainPro.Add("老板椅", productDto);
                }
                if (productDto.categoryID == 1151 && !mainPro.ContainsKey("班台")) {
                    //班台
                    mainPro.Add("班台", productDto);
                } else if (productDto.categoryID == 9041 && !mainPro.ContainsKey("班台")) {
                    //班台
                    mainPro.Add("班台", productDto);
                } else if (productDto.categoryID == 9024 && !mainPro.ContainsKey("班台")) {
                    //班台
                    mainPro.Add("班台", productDto);
                }
                if (productDto.categoryID == 1152 && !mainPro.ContainsKey("文件柜")) {
                    //文件柜
                    mainPro.Add("文件柜",productDto);
                }
                if (productDto.categoryID == 22290 && !mainPro.ContainsKey("背景墙")) {
                    //背景墙
                    mainPro.Add("背景墙",productDto);
                }
            }
        }
        return mainPro;
    }
    
    
    /// <summary>
    /// Reads all seven wall roles with the dictionary indexer, which throws KeyNotFoundException
    /// when a role is missing. The method anchors on the midpoint of the longest wall and places
    /// each piece by handing an offset from that wall to GetStartPointExtendPointInRoom.
    /// </summary>
    private void CreateMainPro(Dictionary<string,RoomProductDto> mainPro,Dictionary<DefaultWallType,string> wallType) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro begin");
        string zuichangqiangGUID = wallType[DefaultWallType.ZuiChangQiang];
        string linchuangliJinGUID = wallType[DefaultWallType.LinChuangQiang_LiChuangJin];
        string linchuangliYuanGUID = wallType[DefaultWallType.LinChuangQiang_LiChuangYuan];
        string menqiangGUID = wallType[DefaultWallType.MenQiang];
        string chuangqiangGUID = wallType[DefaultWallType.ChuangQiang];
        string linMenQiangLiMenJinGUID = wallType[DefaultWallType.LinMenQiang_LiMenJin];
        string linMenQiangLiMenYuanGUID = wallType[DefaultWallType.LinMenQiang_LiMenYuan];

        GaiaWall zuichangqiang = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(zuichangqiangGUID)
            ;
        RoomWallDto menDto = ShareMethods.GetWallDataByGUID(menqiangGUID);
        RoomWallDto chuangDto = ShareMethods.GetWallDataByGUID(chuangqiangGUID);
        RoomWallDto zuichangqiangDto = ShareMethods.GetWallDataByGUID(zuichangqiangGUID);
        RoomWallDto linchuangliJinDto = ShareMethods.GetWallDataByGUID(linchuangliJinGUID);
        RoomWallDto linchuangyuanDto = ShareMethods.GetWallDataByGUID(linchuangliYuanGUID);
        RoomWallDto lincmenqiangjinDto = ShareMethods.GetWallDataByGUID(linMenQiangLiMenJinGUID);
        RoomWallDto linmenqiangyuanDto = ShareMethods.GetWallDataByGUID(linMenQiangLiMenYuanGUID);
        RoomWallDto curzuichangWall = zuichangqiangDto;
        
        RoomProductDto bantaiDto = null;
        RoomProductDto laobanyiDto = null;
        RoomProductDto huikeyiDto = null;
        RoomProductDto wenjianguiDto = null;
        RoomProductDto shafaDto = null;
        RoomProductDto chajiDto = null;
        RoomProductDto bgqDto = null;

        int bantaiWidth = 0;
        int bantaiDepth = 0;
        int laobanyiWidth = 0;
        int laobanyiDepth = 0;
        int huikeyiWidth = 0;
        int huikeyiDepth = 0;
        int wenjianguiWidth = 0;
        int wenjianguiDepth = 0;
        int shafaWidth = 0;
        int shafaDepth = 0;
        int chajiWidth = 0;
        int chajiDepth = 0;
        int bgqWidth = 0;
        int bgqDepth = 0;

        // Each realSize must hold at least two '_'-separated parts: [1] throws
        // IndexOutOfRangeException otherwise. A part that is not an integer leaves that size at 0
        // through TryParse.
        if (mainPro.ContainsKey("老板椅")) {
            laobanyiDto = mainPro["老板椅"];
            int.TryParse(laobanyiDto.realSize.Split('_')[0],out laobanyiWidth);
            int.TryParse(laobanyiDto.realSize.Split('_')[1],out laobanyiDepth);
        }

        if (mainPro.ContainsKey("班台")) {
            bantaiDto = mainPro["班台"];
            int.TryParse(bantaiDto.realSize.Split('_')[0],out bantaiWidth);
            int.TryParse(bantaiDto.realSize.Split('_')[1],out bantaiDepth);
        }

        if (mainPro.ContainsKey("会客椅")) {
            huikeyiDto = mainPro["会客椅"];
            int.TryParse(huikeyiDto.realSize.Split('_')[0],out huikeyiWidth);
            int.TryParse(huikeyiDto.realSize.Split('_')[1],out huikeyiDepth);
        }

        if (mainPro.ContainsKey("沙发")) {
            shafaDto = mainPro["沙发"];
            int.TryParse(shafaDto.realSize.Split('_')[0],out shafaWidth);
            int.TryParse(shafaDto.realSize.Split('_')[1],out shafaDepth);
        }

        if (mainPro.ContainsKey("茶几")) {
            chajiDto = mainPro["茶几"];
            int.TryParse(chajiDto.realSize.Split('_')[0],out chajiWidth);
            int.TryParse(chajiDto.realSize.Split('_')[1],out chajiDepth);
        }

        if (mainPro.ContainsKey("文件柜")) {
            wenjianguiDto = mainPro["文件柜"];
            int.TryParse(wenjianguiDto.realSize.Split('_')[0],out wenjianguiWidth);
            int.TryParse(wenjianguiDto.realSize.Split('_')[1],out wenjianguiDepth);
        }

        if (mainPro.ContainsKey("背景墙")) {
            bgqDto = mainPro["背景墙"];
            int.TryParse(bgqDto.realSize.Split('_')[0],out bgqWidth);
            int.TryParse(bgqDto.realSize.Split('_')[1],out bgqDepth);
        }
        RoomWallDto beforezuichangqiangDto = null;
        GaiaWall firstLeftWall = null;
        RoomWallDto firstleftcurdto = null;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 11");
        // With a drawing wall available, its neighbours come from GetLastWall/GetNextWall.
        // Otherwise they are looked up from the room data, so the neighbours below come from one
        // of two sources.
        if (zuichangqiang != null) {
            firstLeftWall = zuichangqiang.GetLastWall();
            GaiaWall next = zuichangqiang.GetNextWall();
            beforezuichangqiangDto = ShareMethods.GetWallDataByGUID(firstLeftWall.GUID);
            firstleftcurdto = ShareMethods.GetWallDataByGUID(next.GUID);
        } else {
            beforezuichangqiangDto = ShareMethods.shareMethods.GetLastWall(mAddRoomDto,zuichangqiangDto);
            firstleftcurdto = ShareMethods.shareMethods.GetNextWall(mAddRoomDto,zuichangqiangDto);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 222");
        // havemen requires a 文件柜 and enough length for both pieces, e.g. bantaiWidth 1800 and
        // wenjianguiDepth 600 give 180 + 60 = 240, so a wall of length 400 qualifies.
        bool havemen = false;
        if (wenjianguiDto != null) {
            if (curzuichangWall.WallLength() > bantaiWidth/10+wenjianguiDepth/10) {
                havemen = true;
            }
        }
        // Integer division: bantaiWidth 1805 gives 180. A wall shorter than that ends the whole
        // method, so the sofa group is not placed either.
        if (curzuichangWall.WallLength() < bantaiWidth/10) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 333");
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro check create yigui 44");
        //判断床头是否有墙可以放衣柜
        bool havechuangtou = false;
        bool nexthaveChuangtou = false;
        // Wall length is scaled by 10 to match the size units. The else-if lets at most one
        // neighbour take the 文件柜, preferring the wall before the longest wall, and neither may be
        // the window wall.
        if (beforezuichangqiangDto.WallLength() * 10 >= wenjianguiWidth && beforezuichangqiangDto.gUID != chuangqiangGUID) {
            havechuangtou = true;
        } 
        else if (firstleftcurdto.WallLength() * 10 >= wenjianguiWidth && firstleftcurdto.gUID != chuangqiangGUID) {
            nexthaveChuangtou = true;
        }
        
        //获取房间是顺时针还是逆时针
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(
            ShareMethods.CompositionRoomOrderPointList(curzuichangWall,mAddRoomDto));
        //左边墙角度 要和顺逆时针的方向匹配 方向相反角度就要加180
        float xuangzhuanJiaodu = ShareMethods.GetWallAngle(curzuichangWall);
        // The same flip is applied to every later angle in this method, so the products' rotations
        // follow the winding of the point order.
        if (isclockwise) {
            xuangzhuanJiaodu += 180;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 555");
        // Stays Vector2.zero unless one of the two branches below sets it, and it is the anchor
        // for the 班台, 背景墙 and 会客椅 placements.
        Vector2 bantaiZhongxin = Vector2.zero;
        if (laobanyiDto != null && curzuichangWall != null) {
            #region 老板椅
            Vector2 chuangZhongxian = Vector2.MoveTowards(curzuichangWall.MyBPV2(), curzuichangWall.MyEPV2(),
                Vector2.Distance(curzuichangWall.MyBPV2(), curzuichangWall.MyEPV2()) / 2);//我这里计算的是长方形的中心点
            // The anchor slides half a 文件柜 depth away from the end the 文件柜 occupies: towards the
            // begin point when it sits on the next wall, and towards the end point when it sits on
            // the previous wall.
            if (havemen) {
                if (nexthaveChuangtou)
                {
                    chuangZhongxian = Vector2.MoveTowards(chuangZhongxian,curzuichangWall.MyBPV2(),wenjianguiDepth/10/2);
                } else if (havechuangtou) {
                    chuangZhongxian = Vector2.MoveTowards(chuangZhongxian,curzuichangWall.MyEPV2(),wenjianguiDepth/10/2);
                }
            }

            bantaiZhongxin = chuangZhongxian;
            // The division runs in int before assignment to float, e.g. laobanyiDepth 650 gives 65
            // / 2 = 32. A 背景墙 depth of 100 adds 10, for 42.
            float distance = laobanyiDepth / 10 / 2;
            if (bgqDepth > 0) {
                distance += bgqDepth / 10;
            }
            //计算平移偏移量 注意偏移量是根据内墙的朝向来的 不然武明互换了
            chuangZhongxian = GetStartPointExtendPointInRoom(chuangZhongxian,curzuichangWall.MyBPV2(),distance,
                (float) curzuichangWall.thickness);
            createMainProDto(chuangZhongxian,laobanyiDto,xuangzhuanJiaodu);
            
            #endregion
        } else if (bantaiDto !=null && curzuichangWall != null) {
            #region 班台
            bantaiZhongxin = Vector2.MoveTowards(curzuichangWall.MyBPV2(), curzuichangWall.MyEPV2(),
                Vector2.Distance(curzuichangWall.MyBPV2(), curzuichangWall.MyEPV2()) / 2);
            #endregion
        }

        // The 班台 item goes one full 老板椅 depth further out than the 老板椅 centre. The returned DTO,
        // named laobanyiProDto, is the newly created 班台 product, and it is passed to the helpers
        // that add items on and around it.
        if (bantaiDto != null && curzuichangWall != null) {
            
            #region 班台椅
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 66");
            Vector2 laobanyiZhongxin = bantaiZhongxin;
            // Example: bantaiDepth 800 and laobanyiDepth 650 give 40 + 65 = 105, or 115 with a 背景墙
            // depth of 100.
            float distance = bantaiDepth / 10 / 2+laobanyiDepth/10;
            if (bgqDepth > 0) {
                distance += bgqDepth / 10;
            }
            laobanyiZhongxin = GetStartPointExtendPointInRoom(laobanyiZhongxin, curzuichangWall.MyBPV2(), distance,
                (float) curzuichangWall.thickness);
            RoomProductDto laobanyiProDto = createMainProDto(laobanyiZhongxin,bantaiDto,xuangzhuanJiaodu);
            //添加周边摆件 1确保存在班台 2找一个离班台最近的位置创建 1.键盘，2,杯子 3,插线板 4,文件柜 5,球形摆件
            createProductsOnTheMainProduct(bantaiDto,laobanyiProDto);
            // The 背景墙 uses the unshifted anchor with a zero offset, measured against the end point
            // rather than the begin point, and it is rotated half a turn from the other pieces.
            if (bgqDto != null) {
                Vector2 bgqzhongxinV2 = GetStartPointExtendPointInRoom(bantaiZhongxin, curzuichangWall.MyEPV2(), 0,
                    (float) curzuichangWall.thickness);
                CreateZaoXingQiangOrChuangLianDto(bgqzhongxinV2, bgqDto, curzuichangWall,xuangzhuanJiaodu + 180);
            }
            // The 150 passed here and the 300 passed for the table are the only differences
            // between the two calls to this helper.
            createMainProAroundShiPin(bantaiDto,laobanyiProDto,150,bgqDto);
            #endregion
        }

        // Placed beyond the 班台, rotated 180 degrees relative to the 老板椅. It uses the same anchor,
        // so it stays Vector2.zero if neither block above set it.
        if (huikeyiDto != null && curzuichangWall != null) {
            #region 会客椅
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 77");
            Vector2 huikeyiZhongxin = bantaiZhongxin;
            // Example: 80 + 65 + 550/10/2 (27) = 172, plus the 背景墙 depth/10 when one exists.
            float distance = bantaiDepth / 10+laobanyiDepth/10+huikeyiDepth/10/2;
            if (bgqDepth > 0) {
                distance += bgqDepth / 10;
            }
            huikeyiZhongxin = GetStartPointExtendPointInRoom(huikeyiZhongxin, curzuichangWall.MyBPV2(), distance,
                (float) curzuichangWall.thickness);
            createMainProDto(huikeyiZhongxin,huikeyiDto, xuangzhuanJiaodu+ 180);
            #endregion
        }

        // Because of the earlier else-if, at most one of the two blocks below runs, so at most one
        // 文件柜 is created.
        if (havemen) {
            #region 柜子
            if (havechuangtou && wenjianguiDto != null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 888");
                float jiaodu = ShareMethods.GetWallAngle(beforezuichangqiangDto);
                if (isclockwise) {
                    jiaodu += 180;
                }
                // Set in from the begin corner by half its depth plus the neighbour wall's
                // thickness, e.g. depth 450 gives 22 and thickness 24 gives 46. The offset from
                // the wall is then half its width plus the 背景墙 depth.
                Vector2 yigui = Vector2.MoveTowards(curzuichangWall.MyBPV2(), curzuichangWall.MyEPV2(),
                    wenjianguiDepth/10/2 + (float) beforezuichangqiangDto.thickness);
                yigui = GetStartPointExtendPointInRoom(yigui, curzuichangWall.MyEPV2(),
                    wenjianguiWidth/10/2 + bgqDepth/10, (float) curzuichangWall.thickness);
                createMainProDto(yigui, wenjianguiDto, jiaodu);
            }
            if (nexthaveChuangtou && wenjianguiDto != null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 999");
                float jiaodu = ShareMethods.GetWallAngle(firstleftcurdto);
                if (isclockwise) {
                    jiaodu += 180;
                }
                // Mirror of the block above: measured from the end corner, with the next wall's
                // angle and thickness.
                Vector2 yigui = Vector2.MoveTowards(curzuichangWall.MyEPV2(), curzuichangWall.MyBPV2(),
                    wenjianguiDepth/10/2 + (float) firstleftcurdto.thickness);
                yigui = GetStartPointExtendPointInRoom(yigui, curzuichangWall.MyBPV2(),
                    wenjianguiWidth/10/2 + bgqDepth/10, (float) curzuichangWall.thickness);
                createMainProDto(yigui, wenjianguiDto, jiaodu);
            }

            #endregion
        }
        // The sofa wall search always starts from the unshifted midpoint of the longest wall,
        // whatever shift the 老板椅 anchor received.
        RoomWallDto lefttempDto = null;
        Vector2 shafazhonxinV2 = Vector2.MoveTowards(curzuichangWall.MyBPV2(), curzuichangWall.MyEPV2(),
            (float) curzuichangWall.WallLength() / 2);
        Vector2 lefttempV2 = Vector2.zero;
        // When no suitable wall is found, lefttempDto stays null and no sofa or table is created.
        GetShaFaQiangGuid(curzuichangWall.gUID, shafazhonxinV2, out lefttempDto, out lefttempV2);
        if (lefttempDto != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 10");

            #region 沙发茶几

            Vector2 shafaqiangBPV2 = Vector2.zero;
            Vector2 shafaqiangEPV2 = Vector2.zero;
            // The stretch of wall available for the sofa group runs from shafaqiangBPV2 to
            // shafaqiangEPV2. If the door wall has no usable door, both stay Vector2.zero and the
            // length is 0.
            bool issqbpdoor = false;
            if (lefttempDto.gUID == menqiangGUID) {
                if (menDto.WallDoorList != null && menDto.WallDoorList.Count > 0) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 11");
                    double dooroffset = 0;
                    double leftdis = 0;
                    Vector2 dBPV2 = Vector2.zero;
                    Vector2 dEPV2 = Vector2.zero;
                    // Only the first door with DeleteStatus 0 is used; every path inside breaks
                    // out of the loop after it.
                    foreach (RoomWallDoorDto doordoDto in menDto.WallDoorList) {
                        if (doordoDto != null && doordoDto.DeleteStatus == 0) {
                            RoomPointDto dBPDto = null;
                            RoomPointDto dEPDto = null;
                            dooroffset = doordoDto.distanceFromStart;
                            float doorwidth = float.Parse(doordoDto.originalSize.Split('_')[0]) / 10;
                            ShareMethods.GetWallBeginAndEndPoint(menDto, out dBPDto, out dEPDto);
                            if (dBPDto != null && dEPDto != null) {
                                dBPV2 = new Vector2((float) dBPDto.x, (float) dBPDto.y);
                                dEPV2 = new Vector2((float) dEPDto.x, (float) dEPDto.y);
                                // Picks the longer side of the door. Example: wall 500,
                                // distanceFromStart 350, door width 900/10 = 90, so leftdis 150 <
                                // 350 and the stretch runs from the begin point to 350 − 45 = 305.
                                // Otherwise it runs from 350 + 45 to the end point.
                                leftdis = Vector2.Distance(dBPV2, dEPV2) - dooroffset;
                                if (dooroffset > leftdis) {
                                    issqbpdoor = true;
                                    shafaqiangBPV2 = dBPV2;
                                    shafaqiangEPV2 = Vector2.MoveTowards(dBPV2, dEPV2,
                                        (float) dooroffset - doorwidth/2);
                                    break;
                                } else {
                                    shafaqiangBPV2 = Vector2.MoveTowards(dBPV2, dEPV2,
                                        (float) dooroffset + doorwidth / 2);
                                    shafaqiangEPV2 = dEPV2;
                                    break;
                                }
                            } else {
                                break;
                            }
                        }
                    }
                }
            } else {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 12");
                //如果左边没有门
                shafaqiangBPV2 = lefttempDto.MyBPV2();
                shafaqiangEPV2 = lefttempDto.MyEPV2();
            }
            Vector2 shafazhonxin = Vector2.zero;
            // Scaled by 10 so it compares with the raw sizes; the sizes here are not divided.
            float shafaqiangLen = Vector2.Distance(shafaqiangBPV2, shafaqiangEPV2);
            shafaqiangLen *= 10;
            bool haveChajiWidth = false;
            // Example with table 1200 and sofa 900: a length of 2500 lies between 2100 and 3000,
            // so only one sofa fits and this is true. A length of 3200 allows two sofas, and
            // anything under 2100 returns below.
            if (shafaqiangLen < chajiWidth + shafaWidth * 2 && shafaqiangLen > chajiWidth + shafaWidth) {
                //茶几不要被过滤掉了
                haveChajiWidth = true;
            }

            // Returning here skips only the sofa group; everything placed above stays created.
            if (shafaqiangLen < chajiWidth + shafaWidth) {
                return;
            }//沙发墙长度小于沙发宽度和茶几宽度之和 return
            if (lefttempDto.gUID == menqiangGUID) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 13");
                if (issqbpdoor) { //如果沙发的起点挨着门
                    // The centre is the sofa width plus half the table width plus 50, measured
                    // from the stretch start. In the single-sofa case the table sits half its
                    // width from the stretch end.
                    shafazhonxin = Vector2.MoveTowards(shafaqiangBPV2, shafaqiangEPV2, shafaWidth / 10 + chajiWidth/10/2 + 50);
                    if (haveChajiWidth) {
                        shafazhonxin = Vector2.MoveTowards(shafaqiangEPV2, shafaqiangBPV2, chajiWidth / 10 / 2);
                    }
                }
                else //如果沙发的起点离门远
                {
                    // Mirror of the branch above, measured back from the stretch end, e.g. 90 + 60
                    // + 50 = 200.
                    shafazhonxin= Vector2.MoveTowards(shafaqiangEPV2, shafaqiangBPV2, shafaWidth / 10 + chajiWidth/10/2+ 50);
                    if (haveChajiWidth) {
                        shafazhonxin = Vector2.MoveTowards(shafaqiangEPV2, shafaqiangBPV2, chajiWidth / 10 / 2);
                    }
                }
            } else {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 14");
                // The stretch is the whole wall here, so moving half its length from the end point
                // gives its midpoint.
                shafazhonxin = Vector2.MoveTowards(shafaqiangEPV2, shafaqiangBPV2, (float) lefttempDto.WallLength() / 2);
                // The same half-depth shift as the 老板椅 anchor, but applied in the opposite
                // direction along this wall.
                if (havemen) {
                    if (nexthaveChuangtou) {
                        shafazhonxin = Vector2.MoveTowards(shafazhonxin, lefttempDto.MyEPV2(), wenjianguiDepth / 10 / 2);
                    } else if (havechuangtou) {
                        shafazhonxin = Vector2.MoveTowards(shafazhonxin, lefttempDto.MyBPV2(), wenjianguiDepth / 10 / 2);
                    }
                }
                if (haveChajiWidth) {
                    shafazhonxin = Vector2.MoveTowards(shafaqiangEPV2, shafaqiangBPV2, chajiWidth / 10 / 2);
                }
            }
            // Rotation now follows the sofa wall, with the same clockwise flip as before.
            xuangzhuanJiaodu = ShareMethods.GetWallAngle(lefttempDto);
            if (isclockwise) {
                xuangzhuanJiaodu += 180;
            }
            if (chajiDto != null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 15");
                Vector2 chujiV2 = shafazhonxin;
                // Only half the table depth is used as the offset from the wall, so the table is
                // not spaced behind the sofa depth.
                float distance = chajiDepth / 10 / 2;
                chujiV2 = GetStartPointExtendPointInRoom(chujiV2,lefttempDto.MyBPV2(), distance,
                    (float) lefttempDto.thickness);

                RoomProductDto chaJiProDto = createMainProDto(chujiV2,chajiDto,xuangzhuanJiaodu);
                createProductsOnTheMainProduct(chajiDto,chaJiProDto);
                createMainProAroundShiPin(chajiDto,chaJiProDto,300,bgqDto);
            }

            if (shafaDto != null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 16");

                Vector2 shafav2 = Vector2.zero;
                float distance = shafaDepth / 10 / 2;
                // The first sofa sits beside the table towards the stretch start, e.g. 60 + 45 =
                // 105 from the centre.
                shafav2 = Vector2.MoveTowards(shafazhonxin, shafaqiangBPV2, chajiWidth / 10 / 2 + shafaWidth / 10 / 2);

                shafav2 = GetStartPointExtendPointInRoom(shafav2,lefttempDto.MyBPV2(),distance,(float) lefttempDto.thickness);
                RoomProductDto shafaPro = createMainProDto(shafav2,shafaDto,xuangzhuanJiaodu);
                createProductsOnTheMainProduct(shafaDto,shafaPro);
            }

            // The second sofa goes on the other side, towards the stretch end, and is only added
            // when the stretch fits two.
            if (!haveChajiWidth && shafaDto!=null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 17");
                Vector2 shafav2 = Vector2.zero;
                float distance = shafaDepth / 10 / 2;
                shafav2 = Vector2.MoveTowards(shafazhonxin, shafaqiangEPV2,
                    chajiWidth / 10 / 2 + shafaWidth / 10 / 2);

                shafav2 = GetStartPointExtendPointInRoom(shafav2,lefttempDto.MyBPV2(),distance,(float) lefttempDto.thickness);
                RoomProductDto laosanPro = createMainProDto(shafav2,shafaDto,xuangzhuanJiaodu);
                createProductsOnTheMainProduct(shafaDto,laosanPro);
            }
            #endregion
        }
    }

    /// <summary>
    /// Scans the room's other walls in WallGUIDList order and returns the first that has the same
    /// orientation class as the given wall and for which GetVerticalIntersectionPoint reports its
    /// out flag for the given point. Both outputs stay null / Vector2.zero when nothing matches.
    /// </summary>
    private void GetShaFaQiangGuid(string bantaiqiangGUID, Vector2 shafazhonxin,
        out RoomWallDto dianshiqiangDto,out Vector2 dianShiQiangZhongxinV2) {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid start");
        bool zhongxin = false;
        bool IsHeng = false;
        dianshiqiangDto = null;
        dianShiQiangZhongxinV2 = Vector2.zero;
        // Walls are split by the absolute integer angle: under 45, strictly between 135 and 225,
        // or over 315 counts as one class, and all else as the other. For example, −170 becomes
        // 170 and falls in the first class, while exactly 45 or 135 falls in the second.
        int bJiaodu =
            Mathf.Abs((int) ShareMethods.GetWallAngle(ShareMethods.GetWallDataByGUID(bantaiqiangGUID)));
        if (bJiaodu < 45 || (bJiaodu < 225 && bJiaodu > 135) || bJiaodu > 315) {
            IsHeng = true;
        }
        // Walls with DeleteStatus 1, or with a missing begin or end point, are skipped.
        foreach (string WallGUID in mAddRoomDto.WallGUIDList) {
            if (WallGUID != bantaiqiangGUID) {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(WallGUID);
                if (wall != null && wall.DeleteStatus != 1) {
                    RoomPointDto BeginPoint = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
                    RoomPointDto EndPoint = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
                    if (BeginPoint != null && EndPoint != null) {
                        Vector2 BeginPosV2 = new Vector2((float) BeginPoint.x, (float) BeginPoint.y);
                        Vector2 EndPosV2 = new Vector2((float) EndPoint.x, (float) EndPoint.y);
                        bool IsAnotheHeng = false;
                        int anotherJiaodu =
                            Mathf.Abs((int) ShareMethods.GetWallAngle(ShareMethods.GetWallDataByGUID(WallGUID)));
                        if (anotherJiaodu < 45 || (anotherJiaodu < 225 && anotherJiaodu > 135) ||
                            anotherJiaodu > 315) {
                            IsAnotheHeng = true;
                        }

                        // Both walls are in the same class here; walls in different classes are
                        // never candidates.
                        if (IsHeng & IsAnotheHeng) {
                            Vector2 shafajiaodianV2 =
                                DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(BeginPosV2,
                                    EndPosV2, shafazhonxin, out zhongxin);
                            if (zhongxin) {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(WallGUID);
                                dianShiQiangZhongxinV2 = shafajiaodianV2;
                                // The output point is computed again from the DTO's own
                                // MyBPV2/MyEPV2 and overwrites the value taken from the point
                                // records.
                                Vector2 zhongxinV2 =
                                    DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                                        dianshiqiangDto.MyBPV2(),
                                        dianshiqiangDto.MyEPV2(), shafazhonxin, out zhongxin);
                                dianShiQiangZhongxinV2 = zhongxinV2;
                                break;
                            }
                        } else if (!IsHeng && !IsAnotheHeng) {
                            Vector2 shafajiaodianV2 =
                                DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(BeginPosV2,
                                    EndPosV2, shafazhonxin, out zhongxin);
                            if (zhongxin) {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(WallGUID);
                                dianShiQiangZhongxinV2 = shafajiaodianV2;
                                Vector2 zhongxinV2 =
                                    DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                                        dianshiqiangDto.MyBPV2(),
                                        dianshiqiangDto.MyEPV2(), shafazhonxin, out zhongxin);
                                dianShiQiangZhongxinV2 = zhongxinV2;
                                break;
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid end");
    }
    
    
}
