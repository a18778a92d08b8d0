/*
 * Answers product, category, image and location lookups from shared in-memory dictionaries on
 * PCDatabase, and declares the data objects that carry products, models, textures, scans, lights
 * and save requests. Only a few lookups read data: the uploaded-image, category-name,
 * category-property, product-sort and solution-location methods. The rest hand back a new empty or
 * default value without reading their arguments. insertCustomerUploadImageToDB writes into
 * PCDatabase.allCustomerUploadImageDic, so an image GUID is found by fnGetUserCustomImageData only
 * after it has been inserted. The classes below the database class are mostly plain property bags,
 * and SaveDataBaseDto round-trips itself through Json.NET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// Holds no fields of its own; every lookup that returns real data reads the static dictionaries on
/// PCDatabase. Instances can therefore be created freely, and all of them see the same data.
/// </summary>
public class CDataBaseLocal
{
    /// <summary>
    /// A null or empty path returns early, and any other path also opens nothing, so OpenDB and
    /// CloseDB create no connection state that later calls depend on.
    /// </summary>
    public void OpenDB(string path) { if (string.IsNullOrEmpty(path)) return; }

    public void CloseDB() { }

    /// <summary>
    /// Neither argument is read, and both branches of the device-type check are empty, so calling
    /// this changes no state on any platform.
    /// </summary>
    public void fnUpdateLoadStatusModel(string strProductID, string strRenew)
    {
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {

        }
        else
        {

        }
    }


    /// <summary>
    /// Returns 0 for any GUID, so callers cannot tell a known layout from an unknown one by this
    /// result.
    /// </summary>
    public int fnGetHouseLayoutIDByGUID(string guid)
    {
        int result = 0;
        return result;
    }

    public void fnCheckHouseLayoutDownloadStatus()
    {
        
    }

    /// <summary>
    /// Upserts each item by its GUID: an existing key is overwritten and a new key is added. If the
    /// same GUID appears twice in one list, the later item wins. Items already in the dictionary
    /// but absent from the list are kept, and a null list throws in the foreach.
    /// </summary>
    public void insertCustomerUploadImageToDB(List<GetCustomerUploadImageData> UserImages)
    {
        foreach (GetCustomerUploadImageData m in UserImages)
        {
            if (PCDatabase.allCustomerUploadImageDic.ContainsKey(m.GUID))
            {
                PCDatabase.allCustomerUploadImageDic[m.GUID] = m;
            }
            else
            {
                PCDatabase.allCustomerUploadImageDic.Add(m.GUID, m);
            }
        }
    }

    /// <summary>
    /// Always returns a new object and never null. On a hit the fields are copied from the stored
    /// upload and State is set to 1. On a miss every string is null and State, DefaultWidth and
    /// DefaultHeight are 0, so callers can test State to tell the two cases apart.
    /// </summary>
    public UserCustomImage fnGetUserCustomImageData(string GUID)
    {
        UserCustomImage _temp = new UserCustomImage();

        if (PCDatabase.allCustomerUploadImageDic.ContainsKey(GUID))
        {
            GetCustomerUploadImageData data = PCDatabase.allCustomerUploadImageDic[GUID];
            _temp.GUID = GUID;
            // The stored ID is numeric or otherwise non-string, and it is turned into text here
            // because UserCustomImage.ID is a string.
            _temp.ID = data.ID.ToString();
            _temp.DownloadUrl = data.DownloadUrl;
            _temp.State = 1;
            _temp.DefaultWidth = data.DefaultWidth;
            _temp.DefaultHeight = data.DefaultHeight;
        }
        return _temp;
    }

    /// <summary>
    /// Returns null for every product ID, not an empty string, so callers that concatenate or
    /// compare the result must handle null.
    /// </summary>
    public string fnGetD3ProductTexDownloadNameByProID(long strProductID)
    {
        string rstr = null;
        return rstr;
    }

    /// <summary>
    /// Returns a fresh MyDBAIRoomData with every property at its default, whatever GUID is passed.
    /// </summary>
    public MyDBAIRoomData fnGetAIRoomDataByGUID(string guid)
    {
        MyDBAIRoomData data = new MyDBAIRoomData();

        return data;
    }

    /// <summary>
    /// Neither the ID nor the GUID is read; the result is always a newly constructed option object.
    /// </summary>
    public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetailByIDOrGUID(string dID, string dGUID)
    {
        ProductPriceOptionDetails option = new ProductPriceOptionDetails();
        return option;
    }

    public void fnGroupDownloadedUpdateDB(string groupGUID)
    {

    }

    /// <summary>
    /// Gives 0 for every product ID.
    /// </summary>
    public long getTextureIDByProductID(string proID)
    {

        long TextureID = 0;
        return TextureID;
    }

    /// <summary>
    /// Reports false for every GUID.
    /// </summary>
    public bool fnCheckHouseNeedFixGUIDByGUID(string guid)
    {
        bool status = false;

        return status;
    }

    public void fnDeleteHouseImageData(List<string> guids)
    {

    }

    /// <summary>
    /// Each call returns a new empty dictionary, so callers may add to it without touching shared
    /// state.
    /// </summary>
    public Dictionary<string, Products> fnGetReleaseDataByIDs(List<string> proIDs)
    {
        Dictionary<string, Products> products = new Dictionary<string, Products>();

        return products;
    }

    /// <summary>
    /// The two optional model and makeup IDs are accepted but not read; the result is a new
    /// Products whose ModelList starts empty.
    /// </summary>
    public Products fnGetReleaseData(string strProductID, string roomProModelID = null, string roomProMakeupID = null)
    {
        Products products = new Products();

        return products;
    }

    /// <summary>
    /// Looks the category up by the decimal text of its ID, so categoryID 12 checks key "12".
    /// LanguageValue is preferred, and Value is used only when LanguageValue is null or empty. A
    /// missing category yields "", never null.
    /// </summary>
    public string fnGetCategoryCNameWithID(int categoryID)
    {
        string catename = "";
        if (PCDatabase.allD3ProductCategoryDic.ContainsKey(categoryID.ToString()))
        {
            var cItem = PCDatabase.allD3ProductCategoryDic[categoryID.ToString()];
            catename =  string.IsNullOrEmpty(cItem.LanguageValue) ?  cItem.Value : cItem.LanguageValue;
        }
        return catename;
    }

    public RelationProduct fnGetRelationProduct(string productID)
    {
        RelationProduct product = new RelationProduct();


        return product;
    }

    /// <summary>
    /// Returns the comma-separated property text stored under strName, or "" when the key is
    /// absent.
    /// </summary>
    public string fnGetCategorysOnName(string strName)
    {
        string catepro = "";
        if (PCDatabase.allCategoryPropertiesDic.ContainsKey(strName))
        {
            catepro = PCDatabase.allCategoryPropertiesDic[strName];
        }
        return catepro;
    }

    /// <summary>
    /// Returns a separate dictionary filled from the shared one. Callers can add or remove entries
    /// without changing PCDatabase.allCategoryPropertiesDic, but later changes to the shared
    /// dictionary do not show up in the returned copy.
    /// </summary>
    public Dictionary<string, string> fnGetAllCategoryProperties()
    {
        Dictionary<string, string> allcategoryProper = new Dictionary<string, string>();
        allcategoryProper = new Dictionary<string, string>(PCDatabase.allCategoryPropertiesDic);
        return allcategoryProper;
    }

    
    /// <summary>
    /// Fixed checks run first, then the property-table lookup. A null product ID returns
    /// defaultCommon before the category is looked at. The category check for "3315" comes before
    /// the product check for "8888", so a product "8888" in category 3315 gets defaultWallDengID.
    /// When categoryID is left at 0, its text "0" matches none of the fixed checks and goes to
    /// fnGetProductSortOnID("0").
    /// </summary>
    public ProduceSortList fnGetProductSort(string strProductID, long categoryID = 0)
    {
        if (strProductID == null)
            return ProduceSortList.defaultCommon;

        long classifyID = categoryID;

        // Each fixed check compares the category's decimal string form, so categoryID 3315
        // produces "3315" and matches here.
        if (classifyID.ToString().Equals("3315"))
        {
            return ProduceSortList.defaultWallDengID;
        }

        if (strProductID == "8888")
        {
            return ProduceSortList.defaultZhengQiang;
        }

        if (classifyID.ToString().Equals("7342"))
        {
            return ProduceSortList.defultYangTai;
        }
        if (classifyID.ToString().Equals("3180"))
        {
            return ProduceSortList.defaultDiTanID;
        }
        if (classifyID.ToString().Equals("7390"))
        {
            return ProduceSortList.defaultPinHua;
        }
        if (classifyID.ToString().Equals("7375"))
        {
            return ProduceSortList.defaultWallHole;
        }
        if (classifyID.ToString().Equals("7392"))
        {
            return ProduceSortList.defaultYaoXian;
        }
        if (classifyID.ToString().Equals("7391"))
        {
            return ProduceSortList.defaultBoDaXian;
        }
        //硅藻泥商品分类晒图层级控制
        if (classifyID.ToString().Equals("22260"))
        {
            return ProduceSortList.defaultGuiZaoNiChanPin;
        }

        //硅藻泥素材分类晒图层级控制
        if (classifyID.ToString().Equals("22270"))
        {
            return ProduceSortList.defaultGuiZaoNiSuCai;
        }

        //硅藻泥材质分类晒图层级控制
        if (classifyID.ToString().Equals("22800"))
        {
            return ProduceSortList.defaultGuiZaoNiCaiZhi;
        }

        //地台分类商品晒图层级控制
        if (classifyID.ToString().Equals("22180"))
        {
            return ProduceSortList.defaultDiTai;
        }


        // Any category that no fixed check matched is resolved through the substring search over
        // the category-property table.
        return fnGetProductSortOnID(classifyID.ToString());

    }

    /// <summary>
    /// Finds which property key lists the category ID, then maps that key to a sort value.
    /// </summary>
    private ProduceSortList fnGetProductSortOnID(string categoryID)
    {
        string sortStr = "";
        // The loop does not stop at the first hit, so when several values contain the ID, the key
        // seen last in enumeration order wins.
        foreach (var i in PCDatabase.allCategoryPropertiesDic.Keys)
        {
            // The match is a substring test on the whole comma-separated value, not an exact token
            // match. For example, the ID "73" would match a value such as "7342,7390" even though
            // 73 is not in the list.
            if (PCDatabase.allCategoryPropertiesDic[i].Contains(categoryID))
            {
                sortStr = i;
            }
        }
        // This default is replaced on every path through the switch; an empty sortStr (no key
        // matched) or any key not listed below ends in defaultCommon.
        ProduceSortList rlist = ProduceSortList.defaultCommon;

        switch (sortStr)
        {
            case "墙壁":
                rlist = ProduceSortList.default3DWallParentID;
                break;
            case "床品":
                rlist = ProduceSortList.defaultBeddingID;
                break;
            case "床":
                rlist = ProduceSortList.defaultBedID;
                break;
            case "窗":
                rlist = ProduceSortList.defaultChuangID;
                break;
            case "窗帘":
                rlist = ProduceSortList.defaultChuangLianID;
                break;
            case "吊灯":
                rlist = ProduceSortList.defaultDiaoDengID;
                break;
            case "地板":
                rlist = ProduceSortList.defaultDiBanID;
                break;
            case "地灯":
                rlist = ProduceSortList.defaultDiDengID;
                break;
            case "地毯":
                // This key leads to the same result as the fixed category check for "3180" in
                // fnGetProductSort, so both routes agree for that category.
                rlist = ProduceSortList.defaultDiTanID;
                break;
            case "拼花":
                rlist = ProduceSortList.defaultPinHua;
                break;
            case "地砖":
                rlist = ProduceSortList.defaultDiZhuanID;
                break;
            case "地胶":
                rlist = ProduceSortList.defaultDiJiaoID;
                break;
            case "挂画":
                rlist = ProduceSortList.defaultGuaHuaID;
                break;
            case "落地窗":
                rlist = ProduceSortList.defaultLuoDiChuangID;
                break;
            case "落地灯":
                rlist = ProduceSortList.defaultLuoDiDengID;
                break;
            case "门":
                rlist = ProduceSortList.defaultMenID;
                break;
            case "墙纸":
                rlist = ProduceSortList.defaultQiangZhiID;
                break;
            case "墙砖":
                rlist = ProduceSortList.defaultQiangZhuanID;
                break;
            case "饰品":
                rlist = ProduceSortList.defaultShiPinID;
                break;
            case "台灯":
                rlist = ProduceSortList.defaultTaiDengID;
                break;
            case "天花板":
                rlist = ProduceSortList.defaultTianHuaBanID;
                break;
            case "壁灯":
                rlist = ProduceSortList.defaultWallDengID;
                break;
            case "吸顶灯":
                rlist = ProduceSortList.defaultXiDingDengID;
                break;
            case "墙洞":
                rlist = ProduceSortList.defaultWallHole;
                break;
            case "整墙":
                rlist = ProduceSortList.defaultZhengQiang;
                break;
            case "造型墙":
                rlist = ProduceSortList.defaultZaoXinQiang;
                break;
            case "吊顶":
                rlist = ProduceSortList.defaultDiaoDing;
                break;
            case "梁":
                rlist = ProduceSortList.defaultLiang;
                break;
            case "柱子":
                rlist = ProduceSortList.defaultZhuZi;
                break;
            case "假影":
                rlist = ProduceSortList.defaultJiaYing;
                break;
            case "踢脚线":
                rlist = ProduceSortList.defaultTiJiaoXian;
                break;
            case "顶线":
                rlist = ProduceSortList.defaultDingXian;
                break;
            case "波打线":
                rlist = ProduceSortList.defaultBoDaXian;
                break;
            case "腰线":
                rlist = ProduceSortList.defaultYaoXian;
                break;
            case "环绕桌":
                rlist = ProduceSortList.defaultHuanRaoZhuo;
                break;
            case "环绕椅":
                rlist = ProduceSortList.defaultHuanRaoYi;
                break;
            case "顶漆":
                rlist = ProduceSortList.defaultDingQi;
                break;
            case "扣板":
                rlist = ProduceSortList.defaultKouBan;
                break;
            case "石膏线":
                rlist = ProduceSortList.defaultShiGaoXian;
                break;
            case "硅藻泥商品":
                rlist = ProduceSortList.defaultGuiZaoNiChanPin;
                break;
            case "硅藻泥图案":
                rlist = ProduceSortList.defaultGuiZaoNiSuCai;
                break;
            case "硅藻泥材质":
                rlist = ProduceSortList.defaultGuiZaoNiCaiZhi;
                break;
            default:
                rlist = ProduceSortList.defaultCommon;
                break;

        }

        return rlist;
    }

    /// <summary>
    /// Uses the same category-property dictionary as fnGetCategorysOnName, keyed by whatever string
    /// the caller passes. The stored value is split on commas without trimming, so "a, b" yields
    /// "a" and " b", and an empty stored value yields a list holding one empty string. A missing
    /// key gives an empty list.
    /// </summary>
    public List<string> fnGetProductSortOnProperties(string strProductID)
    {
        List<string> rlist = new List<string>();
        if (PCDatabase.allCategoryPropertiesDic.ContainsKey(strProductID))
        {
            string strSorts = PCDatabase.allCategoryPropertiesDic[strProductID];
            rlist = strSorts.Split(',').ToList();

        }
        return rlist;
    }

    /// <summary>
    /// Every output is set before returning: both URLs to null and both sizes to 0, for any product
    /// ID.
    /// </summary>
    public void fnGetFloorTextureDownLoadUrl(string strProductID, out string bakingImagePath, out int bakingImageResourceSize,
        out string AroundCornerURL, out int AroundCornerResourceSize)
    {
        bakingImagePath = null;
        AroundCornerURL = null;
        bakingImageResourceSize = 0;
        AroundCornerResourceSize = 0;
    }

    /// <summary>
    /// Both dimensions come back as -10 for every product, so a caller cannot get a zero or
    /// positive size from this method.
    /// </summary>
    public void fnGetFloorTextureWidthHegiht(string strProductID, out double width, out double height)
    {
        width = -10;
        height = -10;
    }

    /// <summary>
    /// Returns a new empty list on each call, so iterating the result never throws.
    /// </summary>
    public List<ProductPriceOptionDetails> getPinHuaPriceOptions(string productID)
    {
        List<ProductPriceOptionDetails> optionList = new List<ProductPriceOptionDetails>();

        return optionList;
    }

    /// <summary>
    /// Returns a new empty list; the model ID string is not split or read.
    /// </summary>
    public List<string> fnGetOverlookingImgPathByIDs(string strModelID)
    {
        return new List<string>();
    }

    /// <summary>
    /// Returns a new empty dictionary regardless of the IDs passed.
    /// </summary>
    public Dictionary<string, ProductModels> fnGetModelLocalByIDs(string strModelID)
    {
        return new Dictionary<string, ProductModels>();
    }
    /// <summary>
    /// The returned ProductModels has empty ModelMakeUPList and ModelMaterialList, because those
    /// fields are initialised where they are declared.
    /// </summary>
    public ProductModels fnGetModelLocal(string strModelID)
    {
        ProductModels proModels = new ProductModels();

        return proModels;
    }

    /// <summary>
    /// Returns a new texture object whose TextureList is already an empty list.
    /// </summary>
    public ProductModelTextures fnGetProductModelTextures(string strMakeUPID)
    {
        ProductModelTextures product = new ProductModelTextures();

        return product;
    }


    #region 新增
    /// <summary>
    /// The IDs string is not parsed; callers always receive an empty dictionary.
    /// </summary>
    public Dictionary<int, Products> GetProductInfoByProductIDs(string IDs)
    {
        Dictionary<int, Products> dic = new Dictionary<int, Products>();

        return dic;
    }
    //得到产品价格隐藏标示
    public Dictionary<int, int> GetIfShowPriceByProductIDs(string IDs)
    {
        var res = new Dictionary<int, int>();

        return res;
    }
    /// <summary>
    /// Returns an empty map from price ID to option strings.
    /// </summary>
    public Dictionary<int, List<string>> GetProductPriceOptionByPriceIDs(string IDs)
    {
        var res = new Dictionary<int, List<string>>();

        return res;
    }
    /// <summary>
    /// Returns an empty map, so no product gets dealer entries from this method.
    /// </summary>
    public Dictionary<int, List<ProductJingXiaoShang>> GetProductStoreAddressByProductIDs(string IDs)
    {
        var res = new Dictionary<int, List<ProductJingXiaoShang>>();

        return res;
    }
    /// <summary>
    /// Gives a price of 0 for any price ID.
    /// </summary>
    public double GetProPriceByPriceID(int priceID)
    {
        double result = 0;
        return result;
    }

    /// <summary>
    /// Returns an empty dictionary; the price-ID string is ignored.
    /// </summary>
    public Dictionary<int, double> GetProductPricesByPriceIDsStr(string priceIDs)
    {
        Dictionary<int, double> dic = new Dictionary<int, double>();
        return dic;
    }

    //通过多个价格ID获取价格
    public Dictionary<int, float> GetProPricesByPriceIDs(string IDs)
    {
        var res = new Dictionary<int, float>();

        return res;
    }

    /// <summary>
    /// Both lists are created up front, so callers can enumerate groupList and groupProList without
    /// null checks even though nothing is loaded for the GUID.
    /// </summary>
    public FavoritesGroup fnFavoritesGroupDataByGUID(string guid)
    {
        FavoritesGroup groupInfo = new FavoritesGroup()
        {
            groupList = new List<HouseGroupProduct>(),
            groupProList = new List<RoomProductDto>()
        };

        return groupInfo;

    }

    #endregion


    #region 保存图片列表
    //通过方案guid获取保存的图片列表(传入参数为方案的guid)
    public List<D3ProductScreenshotRelationshipDto> getHouseImageByHouseGUID(string guid)
    {
        // Returns an empty list for any solution GUID.
        var rList = new List<D3ProductScreenshotRelationshipDto>();
        return rList;
    }
    //通过空间guid获取保存的图片列表（传入值为空间guid）
    public List<D3ProductScreenshotRelationshipDto> getHouseImageByRoomGUID(string guid)
    {
        var rList = new List<D3ProductScreenshotRelationshipDto>();

        return rList;
    }
    //通过多个GUID取出丢失imageSmalPath的值
    public Dictionary<String, String> getNoSmallImgHouseImageByGUIDs(string guids)
    {
        // Returns an empty map of GUID to path for any input.
        var dic = new Dictionary<string, string>();

        return dic;
    }
    #endregion

    #region 通过遍历方案产品列表获取已下载产品
    /// <summary>
    /// Returns a new empty list no matter how many IDs are passed.
    /// </summary>
    public List<Products> fnGetProductReleaseDataByProductIDs(List<string> productIDs)
    {
        var outPutPro = new List<Products>();

        return outPutPro;
    }
    #endregion

    #region 修改产品贴图模式

    //根据方案和空间ID及地板或天花板的贴图ID取出下载链接
    public TextureChangeColorData fnGetTextureChangeColorDataByGUID(string guid)
    {
        // Returns a TextureChangeColorData with null strings and TextureID 0.
        var tccData = new TextureChangeColorData();

        return tccData;

    }
    #endregion

    //通过proid查看当前是哪个硅藻泥的分类
    public int fnGetGuiZaoNiSuCaiDisplayTypeByProID(string strProductID)
    {
        // Reports display type 1 for every product ID.
        int rint = 1;

        return rint;
    }

    public string fnGetD3ProductPriceOptionDetailByTextureID(string textureID)
    {
        // Returns null for every texture ID.
        string rstr = null;


        return rstr;
    }



    /// <summary>
    /// 通过产品ID获取产品价格
    /// </summary>
    /// <param name="proIDs"></param>
    /// <returns></returns>
    public List<ProductPriceDto> fnGetProductPriceAndDetailsByProductIDs(string proIDs)
    {
        // Always returns a new empty list.
        List<ProductPriceDto> allInfo = new List<ProductPriceDto>();
        return allInfo;
    }

    public List<ProductPriceOptionDetails> fnGetD3ProductPriceOptionDetailByProductIDs(string proIDs)
    {
        List<ProductPriceOptionDetails> productPrice = new List<ProductPriceOptionDetails>();

        return productPrice;
    }

    public List<ProductModelTextures> fnGetProAllModelTexturesByProID(string proID)
    {
        // Returns an empty list of textures for any product.
        List<ProductModelTextures> productModelTex = new List<ProductModelTextures>();
        return productModelTex;
    }

    public Dictionary<string, ProductModelTextures> fnGetProductModelTexturesList(string strMakeUPID)
    {
        // Returns an empty dictionary; the makeup ID is not read.
        Dictionary<string, ProductModelTextures> pmtlist = new Dictionary<string, ProductModelTextures>();


        return pmtlist;
    }
    /// <summary>
    /// Accepts the log list and writes nothing, so the entries are not kept anywhere by this call.
    /// </summary>
    public void fnWriteLogInfoToSql(List<LogInfoObject> logInfoList)
    {

    }

    /// <summary>
    /// Returns null when the solution GUID has no stored address, so callers must null-check. On a
    /// hit a new HouseSolutionArea is filled field by field from the stored building data.
    /// </summary>
    public HouseSolutionArea fnReadLocationBySolutionGUID(string guid)
    {
        HouseSolutionArea info = null;
        if (PCDatabase.allBuildingAddressDataDic.ContainsKey(guid))
        {
            var buildData = PCDatabase.allBuildingAddressDataDic[guid];
            info = new HouseSolutionArea();

            info.SolutionGUID = buildData.SolutionGUID;
            info.Province = buildData.Province;
            info.City = buildData.City;
            info.County = buildData.County;
            // HouseType is nullable at the source; its value is turned into text only when
            // present, and otherwise info.HouseType is left unassigned.
            if (buildData.HouseType != null) info.HouseType = buildData.HouseType.Value.ToString();
            info.CommunityName = buildData.CommunityName;
        }
       
        return info;
    }

    public void insertMaterialCategoriesData(List<MaterialCategoriesData> categorys, int ParentID)
    {

    }

    /// <summary>
    /// Returns an empty list whatever the category ID and load flag are.
    /// </summary>
    public List<MaterialCategoriesData> getMaterialCategoriesData(int categoryID, bool loadProductOrMaterails)
    {
        var rList = new List<MaterialCategoriesData>();

        return rList;
    }

    public void insertMaterialLibraryData(List<MaterialLibraryData> materialLibraryData, int categoryID, int type, bool isClear)
    {

    }

    public void UpdateMaterialLibraryData(int matID, string downloadURL)
    {

    }

    /// <summary>
    /// Page number and page size are not applied; the result is always an empty list.
    /// </summary>
    public List<MaterialLibraryData> getMaterialLibraryData(int categoryID, int type, int pageNum, int pageSize)
    {
        var rList = new List<MaterialLibraryData>();

        return rList;
    }

    /// <summary>
    /// 获取客户ID和QY ID
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="companyID"></param>
    public void getCustomerIDAndCompanyIDFromDB(out int customerID, out int companyID)
    {
        // Both outputs are always 0.
        customerID = 0;
        companyID = 0;
    }

    public string getDBRoomTypeNameByRoomTypeID(int roomTypeID)
    {
        // Returns "" rather than null for every room type ID.
        string roomTypeName = "";

        return roomTypeName;
    }
}
#region 独立类 1
/// <summary>
/// Wraps a single enum value. A new instance, or JSON that omits the property, leaves ForUIType at
/// defaultUIType because that member has the value 0.
/// </summary>
public class ForUITypeDto
{
    public ForUITypeEnum ForUIType { get; set; }
}
/// <summary>
/// Members take the values 0 to 4 in the order declared. Without a converter attribute Json.NET
/// writes them as those integers, so reordering or inserting members changes what existing JSON
/// means.
/// </summary>
public enum ForUITypeEnum
{
    /// <summary>
    /// 默认的UI界面
    /// </summary>
    defaultUIType,
    /// <summary>
    /// 从产品库加载模型到截图
    /// </summary>
    LoadModelToSnap,
    /// <summary>
    /// 观景台规格改变，模型变为硬包
    /// </summary>
    Change_GJT_To_Yingbao,
    /// <summary>
    /// 三维扫描
    /// </summary>
    TDScanning,
    /// <summary>
    /// 取消自动灵动 不显示启动AI 工序显示
    /// </summary>
    DisplayAIPanel
}
#endregion


#region 独立类 2
/// <summary>
/// One dealer or store record for a product. GetProductStoreAddressByProductIDs groups these by
/// product ID in the shape Dictionary&lt;int, List&lt;ProductJingXiaoShang&gt;&gt;.
/// </summary>
public class ProductJingXiaoShang
{
    /// <summary>
    /// Integer here while Products.ID is a string, so linking the two needs a conversion.
    /// </summary>
    public int ProductID { get; set; }
    public int ID { get; set; }
    public string Contacts { get; set; }
    public string address { get; set; }
    public string cityid { get; set; }
    /// <summary>
    /// 营业时间
    /// </summary>
    public string BusinessHours { get; set; }
    public string ContactNumber { get; set; }
    public string DealerName { get; set; }
}
#endregion

#region 独立类3

//数据库
public class Products
{
    /// <summary>
    /// 产品对应的下载状态
    /// </summary>
    public int downloadStatus { get; set; }
    /// <summary>
    /// 默认的价格ID
    /// </summary>
    public int DefaultPriceID { get; set; }
    /// <summary>
    /// 价格
    /// </summary>
    public double DefaultFinallyPrice { get; set; }

    public String ID { get; set; }       //bigint NOT NULL DEFAULT ((0)) /* DefalutColumn */ , ,  
    public int ProductCompanyID { get; set; } //  int not null default 0 /*生产厂家*/ , 
    public int CategoryID { get; set; }  //int not null default 0,  
    public string categoryName { get; set; }
    public string Name { get; set; }           //String、  
    /// <summary>
    /// Holds a sort value of the kind fnGetProductSort returns.
    /// </summary>
    public ProduceSortList proSort { get; set; }
    public String Unit { get; set; }
    public Boolean IsMaterial { get; set; }    //bit  NOT NULL DEFAULT ((1)) ,  
    public String FloorTexturedownloadURL { get; set; }   //地板材质的3d准备下载路径 char(150)
    public int FloorTextureResourceSize { get; set; }
    public String AroundCornerURL { get; set; }
    public int AroundCornerResourceSize { get; set; }
    public String ImageURL { get; set; }      //640图的下载路径 char(150),  
    public String SmallImageURL { get; set; }           //char(150)  
    public String ButtonImageUrl { get; set; }          //按钮图标的下载路径 char(150),  
    public double DefaultCrossedPrice { get; set; }     //int NOT NULL DEFAULT ((0)) /* ,  吊牌价*/
    public int CanUseIn3D { get; set; }
    public bool CanSell { get; set; }       //bit NOT NULL DEFAULT ((0)) ,  
    public double AreaSizeSquareMeters { get; set; }   //char(20) NOT NULL,  平方数用于铺地板时计算用量
    public bool isMiniVersion { get; set; }       //bit NOT NULL DEFAULT ((0)) ,  //是否微缩版
    public bool RenderCanPassLight { get; set; }    // bit NOT NULL DEFAULT ((0)) ,  /*默认产品默认规格是否能透光*/
    public String DefaultSpecification { get; set; }     //char(50) NOT NULL DEFAULT '', /*产品默认规格*/
    public int ModelLength { get; set; }
    public int ModelWidth { get; set; }
    public int ModelHeight { get; set; }
    public string BrandName { get; set; }

    /// <summary>
    /// A public field, not a property, initialised to an empty list so a new Products never has a
    /// null ModelList; Json.NET serialises public fields as well.
    /// </summary>
    public List<ProductModels> ModelList = new List<ProductModels>();
}

/// <summary>
/// One model of a product, with its makeup textures and materials held in child lists.
/// </summary>
public class ProductModels
{
    public string ID { get; set; }
    public string ProductID { get; set; }     //bigint NOT NULL DEFAULT ((0)) /* 所属产品标识 */ , ,  
    public string U3DFileUrl { get; set; }       //char(150) NOT NULL DEFAULT '', /*模型3DMAX的扩展名为.U3D文件下载下载链接*/
    public int U3DFileResourceSize { get; set; }     //bigint NOT NULL DEFAULT ((0)) ,  3DMAX的扩展名为.U3D文件下载下载链接
    public string PlanformUrl { get; set; }       //char(150) NOT NULL DEFAULT '', /*饰品产品的平面图地址*/
    public double Length { get; set; }       //decimal(10, 2) NOT NULL DEFAULT ((0)) /*长，单位为厘米*/ , 
    public double Weight { get; set; }       //decimal(10, 2) NOT NULL DEFAULT ((0)) /*宽，单位为厘米*/ , 
    public double Height { get; set; }       //decimal(10, 2) NOT NULL DEFAULT ((0)) /*高，单位为厘米*/ , 
    public double ProductLength { get; set; }    //decimal(10, 2) NOT NULL DEFAULT ((0)) /*产品长，单位为厘米，目前存储的是计划文基店的数据，不是图片的数据*/ , 
    public double ProductWeight { get; set; }    //decimal(10, 2) NOT NULL DEFAULT ((0)) /*产品宽，单位为厘米，目前存储的是计划文基店的数据，不是图片的数据*/ , 
    public double ProductHeight { get; set; }    //decimal(10, 2) NOT NULL DEFAULT ((0)) /*产品高，单位为厘米，目前存储的是计划文基店的数据，不是图片的数据*/ ,  

    //List对象
    public List<ProductModelTextures> ModelMakeUPList = new List<ProductModelTextures>();
    public List<ProductMaterial> ModelMaterialList = new List<ProductMaterial>();
}

/// <summary>
/// One material slot on a model, linking to a texture through the nullable ModelTextureID.
/// </summary>
public class ProductMaterial//产品材质相关
{
    public int ID { get; set; }
    public int ProductID { get; set; }
    public int ModelID { get; set; }       //bigint NOT NULL DEFAULT ((0)) /* 所属模型标识 */ , , 
    public string Name { get; set; }         //char(50) NOT NULL DEFAULT '', /*可用为材质名称，如“背景材质、木地板材质、铜材料”*/
    /// <summary>
    /// Nullable, so a material with no linked texture can be told apart from one linked to ID 0.
    /// </summary>
    public int? ModelTextureID { get; set; }     //bigint NOT NULL DEFAULT ((0)) , /*产品模型贴图文件类型为.glb关联的模型贴图标识，对应tbProductModelTexture表*/
    public string RGBAColor { get; set; }        //char(50) NOT NULL DEFAULT '',   /*用于报价，订货单，及产品预览效果图平面展列效果图上，颜色或材质组合的RGBA色值，用逗号隔开，存储元组如："0.5,0.5,0.5,1.0" */ , 
    public string HSVString { get; set; }      //char(50) NOT NULL DEFAULT '', /*HSV颜色值，如果为null或空则为不可调色*/
    public string TextureUVString { get; set; } //char(200) NOT NULL DEFAULT '', /*贴图UV值 */
    public string UseImageAndColor { get; set; } //char(20) NOT NULL DEFAULT '', /*值为0，使用随机颜色;值为1，使用贴图和颜色; 值为2，使用贴图*/
}

/// <summary>
/// One texture set for a product model, covering several download URLs with their sizes and the
/// sub-groups in TextureList.
/// </summary>
public class ProductModelTextures
{
    public string ID { get; set; }
    public string ProductID { get; set; }     //bigint NOT NULL DEFAULT ((0)) , /*所属产品标识*/
    public string ModelID { get; set; }       //bigint NOT NULL DEFAULT ((0)) , 
    public double Width { get; set; }        //decimal(10, 2) NOT NULL DEFAULT ((0)) /*贴图对应的素材宽，为0代表是模型转成的贴图或是平铺无需设置贴图大小*/ ,
    public double Height { get; set; }       //decimal(10, 2) NOT NULL DEFAULT ((0)) /*贴图对应的素材高，为0代表是模型转成的贴图或是平铺无需设置贴图大小*/ , 
    public string ImageU3DUrl { get; set; }      //char(150) NOT NULL DEFAULT '', /*装U3D工具用 效果图U3D文件下载路径*/
    public string smallImageU3DUrl { get; set; }       //char(150) NOT NULL DEFAULT '', /*效果图小图 小图素材*/
    public int ImageU3DFileResourceSize { get; set; }     //bigint NOT NULL DEFAULT ((0)) , 
    public int smallImageU3DUrlResourceSize { get; set; }      //bigint NOT NULL DEFAULT ((0)) , 
    public string AroundCornerU3DUrl { get; set; }       //char(150) NOT NULL DEFAULT '', /*角线材质U3D文件下载路径*/
    public int AroundCornerU3DFileResourceSize { get; set; }   //bigint NOT NULL DEFAULT ((0)) ,  
    public string NormalU3DUrl { get; set; }      //char(150) NOT NULL DEFAULT '', /*法线材质U3D文件下载路径*/
    public int NormalU3DFileSizeByte { get; set; }     //bigint NOT NULL DEFAULT ((0)) , 
    public string ImageTextureUrl { get; set; }      //文件素材Glb格式文件的下载路径 char(150) NOT NULL DEFAULT '',
    public int ImageTextureFileSizeByte { get; set; }     //bigint NOT NULL DEFAULT ((0)) ,  //文件素材Glb格式文件的文件大小
    public string SmallImageTextureUrl { get; set; }      //小图素材Png格式的下载路径 char(150) NOT NULL DEFAULT '', 
    public int SmallImageTextureFileSizeByte { get; set; }   //bigint NOT NULL DEFAULT ((0)) ,  //小图素材Png格式的文件大小
    public string WrapperUrl { get; set; }      //贴图或模型包装后的产品材质包Glb文件下载路径地址 char(150) NOT NULL DEFAULT '', 
    public int WrapperFileSizeByte { get; set; }           //bigint NOT NULL DEFAULT ((0)) ,  //贴图或模型包装后的glb文件大小
    public string SmallWrapperUrl { get; set; }      //效果图小图包装后的产品材质包Glb文件下载路径地址 char(150) NOT NULL DEFAULT '', 
    public int SmallWrapperFileSizeByte { get; set; }    //bigint NOT NULL  //效果图小图包装后的产品材质包Glb文件大小
    public int materialID { get; set; }


    //纹理和shader列表
    public List<ProductModelSubGroups> TextureList = new List<ProductModelSubGroups>();
}

/// <summary>
/// The result type of fnGetTextureChangeColorDataByGUID, which always returns it with default
/// values.
/// </summary>
public class TextureChangeColorData
{
    public string guid { get; set; }                //char(50) NOT NULL ,  
    public string SolutionGUID { get; set; }          //char(50) NULL DEFAULT null /* 关联方案guid */ , 
    public string RoomGUID { get; set; }              //char(50) NULL DEFAULT null , 
    public int TextureID { get; set; }              //int NOT NULL DEFAULT 0 , 
    public string TextureChangedUrl { get; set; }     //char(150) NULL DEFAULT null , 
    public string TargetGUID { get; set; }
}
#endregion

#region 独立类4
/// <summary>
/// One sub-group entry inside ProductModelTextures.TextureList, pairing a node code with a shader
/// download.
/// </summary>
public class ProductModelSubGroups
{
    public string ID { get; set; }       //bigint NOT NULL DEFAULT ((0)) , 
    public string ProductID { get; set; }     //bigint NOT NULL DEFAULT ((0)) /*所属产品标识*/ ,  
    public string ModelID { get; set; }       //bigint NOT NULL DEFAULT ((0)) /*模型贴图标识*/, 
    public string Code { get; set; }          //char(150) NOT NULL DEFAULT '', /*模型命名，对应tbProductModelTexture表的Glb包用于格式出桌面3D程序内存放内存的模型节点名*/
    public string ShaderUrl { get; set; }     //char(150) NOT NULL DEFAULT '', /*桌面3D程序匹配的shader下载地址 glb包路径*/
    public int ShaderFileResourceSize { get; set; }     //bigint NOT NULL DEFAULT ((0)) ,  //用于记录shader的文件大小
}
#endregion

#region 独立类5
/// <summary>
/// Built by fnGetUserCustomImageData, which sets State to 1 only when the GUID was found in the
/// upload dictionary.
/// </summary>
public class UserCustomImage
{
    public string ID { get; set; }      //int32 NOT NULL ,  决定texture上限
    public string GUID { get; set; }       //char(50) NOT NULL ,  text、图片的唯一索引
    public string DownloadUrl { get; set; }     //char(150) NOT NULL DEFAULT '',  图片下载路径
    public int State { get; set; }      //bit NOT NULL , 根据状态判断是否要加载
    public double DefaultWidth { get; set; }
    public double DefaultHeight { get; set; }
}
#endregion

#region 独立类6
/// <summary>
/// Pairs an angle with a Unity Vector3 position; the names are kept as spelled.
/// </summary>
public class CanYiPostionAndAngel
{
    public double myAngel { get; set; }
    public Vector3 myPostion { get; set; }
}
#endregion


#region 导出方案U3D厨卫153产品参数文件

/// <summary>
/// Carries three full file paths: one JSON input and two outputs, an image and a JSON file.
/// </summary>
public class ExportUnityDataDto
{
    public string InputJsonFileFullName { get; set; }
    public string OutputSolutionImageFileFullName { get; set; }
    public string OutputSolutinJsonFileFullName { get; set; }
}
#endregion


#region 三维扫描

/// <summary>
/// Outcome of a scan operation, with error text and trace strings beside the success flag.
/// </summary>
public class ScanImageResult
{
    public bool IsSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorTrace { get; set; }
}

/// <summary>
/// Uses public fields with no initialisers, so both lists are null unless assigned or present in
/// the deserialised JSON.
/// </summary>
public class ScanningDto
{
    public List<ScanningPointDto> PointList;
    public List<ScanningWallDto> WallList;
}

/// <summary>
/// Coordinates are doubles, and deleteStatus is an int rather than a bool.
/// </summary>
public class ScanningPointDto
{
    public string gUID { get; set; }
    public double x { get; set; }
    public double y { get; set; }
    public int deleteStatus { get; set; }
}
/// <summary>
/// Walls carry no coordinates of their own; they refer to points by their gUID.
/// </summary>
public class ScanningWallDto
{
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
}
#endregion

/// <summary>
/// A flat bundle of session parameters. Several flags are ints, such as IsFromC, while others are
/// bools, so JSON for the int fields needs numbers, not true or false.
/// </summary>
public class PlayU3DData
{
    public int houseLayoutSolutionID { get; set; }
    public string houseLayoutSolutionData { get; set; }
    public int ProviderVersion { get; set; }
    public string RoomGUID { get; set; }
    public int IsFromC { get; set; }
    public int RoomStyle { get; set; }
    public int RoomType { get; set; }
    public bool isOpenDiagnosis { get; set; }
    public string diagnosisFolderName { get; set; }
    public string UserCompanyRange { get; set; }
    public bool IsRestore { get; set; }
    public string HouseLayoutSolutionName { get; set; }
    public string ClientGUID { get; set; }
    public string DesignInfoDataJson { get; set; }
    public bool isOpenSolutionLibrary { get; set; }
    public string iPadFacsimileImageFilePath { get; set; }
    //用于标记当前户型设计是否 计算硬装价格
    public bool isDisplayFacHard { get; set; }
}


#region 3d激光测量实体类 2018-11-30
/// <summary>
/// The room height is a float field, while point coordinates in LIDARPointDto are doubles.
/// </summary>
public class LIDARDto
{
    public float roomHeight;
    public List<LIDARPointDto> PointList;
    public List<LIDARWalltDto> WallList;
}

public class LIDARPointDto
{
    public string gUID { get; set; }
    public double x { get; set; }
    public double y { get; set; }
}
/// <summary>
/// Unlike ScanningWallDto, each wall here has its own gUID besides its two endpoint GUIDs.
/// </summary>
public class LIDARWalltDto
{
    public string gUID { get; set; }
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
}
#endregion

#region 3D扫描实体类版本2 2019-02-21

/// <summary>
/// Door and window openings reuse the wall type, so they are described by point GUIDs in the same
/// way as walls. Both scale values are floats.
/// </summary>
public class ScanningDtoV2
{
    public float defaultRulerperPixel;
    public float rulerperPixel;
    public List<ScanningPointDtoV2> PointList;
    public List<ScanningWallDtoV2> WallList;
    public List<ScanningWallDtoV2> DoorWindowList;
}

public class ScanningPointDtoV2
{
    public string gUID { get; set; }
    public double x { get; set; }
    public double y { get; set; }
    public int deleteStatus { get; set; }
}
/// <summary>
/// Besides the two endpoints, the extra point references CornerPointGUID and P3 to P6 are plain
/// strings; Type is a string as well.
/// </summary>
public class ScanningWallDtoV2
{
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
    public string Type { get; set; }
    public string CornerPointGUID { get; set; }
    public string P3 { get; set; }
    public string P4 { get; set; }
    public string P5 { get; set; }
    public string P6 { get; set; }
}
#endregion

#region 点击保存

/// <summary>
/// The only constructor takes two parameters, so Json.NET builds instances through it, matching
/// parameter names to JSON properties. AutoClickSave is not a parameter and is set afterwards
/// through its property.
/// </summary>
public class SaveDataBaseDto
{
    public SaveDataBaseDto(int DisplayType, int IsShowSaveSucMsg) {
        this.DisplayType = DisplayType;
        this.IsShowSaveSucMsg = IsShowSaveSucMsg;
    }

    /// <summary>
    /// Serialises all three public properties. For example, new SaveDataBaseDto(1, 0) gives JSON
    /// with DisplayType 1, IsShowSaveSucMsg 0 and AutoClickSave 0.
    /// </summary>
    public string toJsonStr()
    {
        return JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// The reverse of toJsonStr. Properties missing from the JSON stay at 0.
    /// </summary>
    public static SaveDataBaseDto toObject(string json)
    {
        return JsonConvert.DeserializeObject<SaveDataBaseDto>(json);
    }

    public int DisplayType { get; set; }
    public int IsShowSaveSucMsg { get; set; }

    public int AutoClickSave { get; set; }
}
#endregion

#region 红蓝灯位移或者旋转

public class WeiTiaoOrXuanZhuanLightDto
{
    /// <summary>
    /// MemberwiseClone makes a shallow copy. Every member is a string or an int, so changing a
    /// property on the clone does not affect the original.
    /// </summary>
    public WeiTiaoOrXuanZhuanLightDto Clone()
    {
        return (WeiTiaoOrXuanZhuanLightDto)this.MemberwiseClone();
    }
    public string GUID { get; set; }//灯光模型的GUID
    public int type { get; set; }//类型
    public int num { get; set; }//数量计数

    public string zhouXiang { get; set; }//轴向

    public string action { get; set; }
}
#endregion


#region 全局加灯光

/// <summary>
/// Position and colour travel as strings, so their format is set by whatever code writes and parses
/// them.
/// </summary>
public class AddLightDto
{
    public string LightType { get; set; }
    public string pos { get; set; }
    public int brightness { get; set; }
    public string color { get; set; }
    public double angle { get; set; }

    public string intensityType { get; set; }
}
#endregion

#region 获取双击灯的Json方法
/// <summary>
/// Combines the tapped light, held in a public LightDto field, with the three room dimensions.
/// </summary>
public class DoubleTapLightDto
{
    public LightDto clickLight;
    public double roomHeight { get; set; }
    public double roomLength { get; set; }
    public double roomWidth { get; set; }
}
#endregion




#region 修改灯光
/// <summary>
/// The single-axis angle sits next to the separate X and Z angles.
/// </summary>
public class ChangeLightDto
{
    public string ChangeType { get; set; }
    public string size { get; set; }
    public double marginFloor { get; set; }
    public double brightness { get; set; }
    public string color { get; set; }
    public double angle { get; set; }
    public bool isUseAll { get; set; }
    public bool userTemperature { get; set; }
    public int temperature { get; set; }
    public bool isOff { get; set; }
    //2019年2月28日，增加三维红蓝灯XZ双轴旋转支持
    public double angleX { get; set; }
    public double angleZ { get; set; }
}

#endregion


#region 双击产品后加载菜单组件
/// <summary>
/// The two group markers use different types: isGroup is an int, while isFavoriteGroup is a string.
/// </summary>
public class DoubleClickProduct
{
    public int isGroup { get; set; }
    public string isFavoriteGroup { get; set; }
    public string FavoriteGroupGUID { get; set; }
    public ChairArrayMessage ChairArraymsg { get; set; }
    public int Type { get; set; }
    public double AroundRadian { get; set; }
    public RoomProductDto RoomProduct { get; set; }
    public string FlipStatus { get; set; }
    public int canDelete { get; set; }
    public string HouseLayoutSolutionGuid { get; set; }
    public double roomHeight { get; set; }
    public double GroupMarginFloor { get; set; }
    public ShowMenuControllerPointDto MenuLocation { get; set; }
}
#endregion

#region 双击产品展示菜单
/// <summary>
/// Pairs a room product's GUID with its product data.
/// </summary>
public class DoubleClickRoomProData
{
    public string RoomProGUID { get; set; }
    public Products proData { get; set; }
}
#endregion

/// <summary>
/// Returned with every property at its default by fnGetAIRoomDataByGUID. ProductIDs holds all IDs
/// in one string.
/// </summary>
public class MyDBAIRoomData
{
    public string GUID { get; set; }
    public int StyleID { get; set; }
    public int RoomType { get; set; }
    public string JsonFilePath { get; set; }
    public string ImageFilePath { get; set; }
    public string SmallImageFilePath { get; set; }
    public string ProductIDs { get; set; }
    public string AIHouseJsonURL { get; set; }
}

#region 点击灵动登录后提交RoomType获取其服务器返回的json到桌面
/// <summary>
/// All three identifiers are strings here, while returnUnuserdProducts carries StyleID as an int.
/// </summary>
public class OntapRoomJson
{
    public string AIRoomID { get; set; }
    public string StyleID { get; set; }
    public string RoomType { get; set; }
}
#endregion

#region 点击灵动生成方案的返回
/// <summary>
/// NoLoad and Load are public fields initialised to empty lists, so product IDs can be sorted into
/// them straight away without null checks.
/// </summary>
public class returnUnuserdProducts
{
    public string HouseGUID { get; set; }
    public string AIRoomID { get; set; }
    public int StyleID { get; set; }
    public string RoomType { get; set; }
    public string downLoadUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public List<string> NoLoad = new List<string>();
    public List<string> Load = new List<string>();
}
#endregion
