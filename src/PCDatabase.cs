/*
 * Caches server-delivered data in memory for the rest of the program: products, their models and
 * textures, four kinds of price records, the category tree, category mark mappings, AI rooms,
 * building addresses and favorite groups. All of it is held in static dictionaries keyed by ID or
 * GUID strings, so every caller shares one copy whether or not it goes through the instance. Awake
 * publishes the component as a static instance, and Start works out a database file path and
 * rebuilds a fixed list of category IDs. The insert methods merge incoming records, some keeping
 * the first copy of a key and some overwriting it, and record which models and textures belong to
 * which product. The getters read only these dictionaries, so they return empty or default results
 * until the matching insert has run; GetPutChairData and fnGetProductSort need both the category
 * list and the category properties loaded first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

/// <summary>
/// As a MonoBehaviour it must sit on an active scene object for Awake and Start to run; the static
/// collections exist without it, but pcDBPath and facHardDisplayCategoryCIDs are only filled by
/// Start.
/// </summary>
public class PCDatabase : MonoBehaviour {

    /// <summary>
    /// Static handle to the component, null until an instance has awakened; if several instances
    /// awaken, the last one replaces the earlier ones.
    /// </summary>
    public static PCDatabase pcDatabase;

    // Use this for initialization
    void Awake()
    {
        // Setting it in Awake makes it available to other components' Start methods, because Unity
        // runs Awake on active objects before any Start.
        pcDatabase = this;
    }

    /// <summary>
    /// Full path of the database file, set only by CreateDB and therefore null until Start has run;
    /// in the editors it points at an AssetBundles folder beside the project instead of persistent
    /// storage.
    /// </summary>
    [HideInInspector]
    public static string pcDBPath = null;

    /// <summary>
    /// Builds pcDBPath in two steps: first the folder, created if absent so later file access has a
    /// parent directory, then the file name appended. The folder is created on every platform,
    /// including the editors, even though the editor branch then points pcDBPath somewhere else.
    /// </summary>
    public void CreateDB() {
        pcDBPath = Application.persistentDataPath + "/APP/Person";
        if (!Directory.Exists(pcDBPath))
        {
            Directory.CreateDirectory(pcDBPath);
        }

        // Appending only after the directory check matters: the check must see the folder path,
        // not the file path, or a directory named after the file would be created.
        pcDBPath = pcDBPath + "/app.sqlite3";

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the macOS and Windows editors, Application.dataPath is the project's Assets
            // folder, so removing "Assets" leaves the project root with its trailing slash, e.g.
            // "/Work/Proj/Assets" gives "/Work/Proj/AssetBundles/app.sqlite3".
            pcDBPath = Application.dataPath.Replace("Assets", "") + "AssetBundles/app.sqlite3";
        }
    }

    /// <summary>
    /// CreateDB runs first, and then facHardDisplayCategoryCIDs is replaced by a fresh list.
    /// Anything that reads the list before Start sees the empty list from the field initializer,
    /// and a second instance's Start rebuilds the list rather than appending to it.
    /// </summary>
    void Start() {
        CreateDB();
        // Assigning a new list instead of clearing means a reference taken to the old list keeps
        // its old contents. The 53 IDs below are stored in this fixed order; nothing here sorts or
        // de-duplicates them.
        facHardDisplayCategoryCIDs = new List<int>();
        facHardDisplayCategoryCIDs.Add(7305);
        facHardDisplayCategoryCIDs.Add(7310);
        facHardDisplayCategoryCIDs.Add(10000);
        facHardDisplayCategoryCIDs.Add(7320);
        facHardDisplayCategoryCIDs.Add(7325);
        facHardDisplayCategoryCIDs.Add(7342);
        facHardDisplayCategoryCIDs.Add(7375);
        facHardDisplayCategoryCIDs.Add(2330);
        facHardDisplayCategoryCIDs.Add(2380);
        facHardDisplayCategoryCIDs.Add(7390);
        facHardDisplayCategoryCIDs.Add(7391);
        facHardDisplayCategoryCIDs.Add(22160);
        facHardDisplayCategoryCIDs.Add(22180);
        facHardDisplayCategoryCIDs.Add(22700);
        facHardDisplayCategoryCIDs.Add(23620);
        facHardDisplayCategoryCIDs.Add(7333);
        facHardDisplayCategoryCIDs.Add(7396);
        facHardDisplayCategoryCIDs.Add(10010);
        facHardDisplayCategoryCIDs.Add(22130);
        facHardDisplayCategoryCIDs.Add(2340);
        facHardDisplayCategoryCIDs.Add(2345);
        facHardDisplayCategoryCIDs.Add(7110);
        facHardDisplayCategoryCIDs.Add(7115);
        facHardDisplayCategoryCIDs.Add(7120);
        facHardDisplayCategoryCIDs.Add(7125);
        facHardDisplayCategoryCIDs.Add(7130);
        facHardDisplayCategoryCIDs.Add(7395);
        facHardDisplayCategoryCIDs.Add(7131);
        facHardDisplayCategoryCIDs.Add(10130);
        facHardDisplayCategoryCIDs.Add(7339);
        facHardDisplayCategoryCIDs.Add(7344);
        facHardDisplayCategoryCIDs.Add(7392);
        facHardDisplayCategoryCIDs.Add(7393);
        facHardDisplayCategoryCIDs.Add(22260);
        facHardDisplayCategoryCIDs.Add(22290);
        facHardDisplayCategoryCIDs.Add(22300);
        facHardDisplayCategoryCIDs.Add(22230);
        facHardDisplayCategoryCIDs.Add(3315);
        facHardDisplayCategoryCIDs.Add(3305);
        facHardDisplayCategoryCIDs.Add(10110);
        facHardDisplayCategoryCIDs.Add(3085);
        facHardDisplayCategoryCIDs.Add(7010);
        facHardDisplayCategoryCIDs.Add(7045);
        facHardDisplayCategoryCIDs.Add(7352);
        facHardDisplayCategoryCIDs.Add(7030);
        facHardDisplayCategoryCIDs.Add(23570);
        facHardDisplayCategoryCIDs.Add(23600);
        facHardDisplayCategoryCIDs.Add(7050);
        facHardDisplayCategoryCIDs.Add(3180);
        facHardDisplayCategoryCIDs.Add(10120);
        facHardDisplayCategoryCIDs.Add(7394);
        facHardDisplayCategoryCIDs.Add(22240);
        facHardDisplayCategoryCIDs.Add(9045);
    }

    /// <summary>
    /// Shared across instances; empty until Start runs, after which it holds exactly the IDs added
    /// there.
    /// </summary>
    [HideInInspector]
    public static List<int> facHardDisplayCategoryCIDs = new List<int>();

    #region 数据操作
    void OpenDB()
    {

    }

    void CloseDB() {

    }
    #endregion

    #region 从服务器下载的数据写入本地数据集合，用于二维码选择商品时调用
    /// <summary>
    /// Product records keyed by product ID string. The private product merge only adds a product
    /// whose ID is new and never overwrites one, so a later download of the same product does not
    /// refresh this entry.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, ServiceResponseProductData> allProductsDataDic = new Dictionary<string, ServiceResponseProductData>();
    /// <summary>
    /// Model records keyed by model ID string. The private product merge keeps the first copy,
    /// while insertProductModelByModelsData overwrites it, so whichever path ran last for a model
    /// decides the stored copy.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, ServiceResponseProductModelData> allProductModelsDataDic = new Dictionary<string, ServiceResponseProductModelData>();
    /// <summary>
    /// Texture records keyed by texture ID string; both model insert paths overwrite an existing
    /// entry, so the newest copy is kept.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, ServiceResponseProductModelTextureData> allProductModelsTextureDataDic = new Dictionary<string, ServiceResponseProductModelTextureData>();
    /// <summary>
    /// Maps a product ID string to the IDs of its models. New IDs are merged in with Union, so a
    /// product keeps its earlier models and gains new ones without losing any.
    /// getProModelIDByProIDs and fnGetProducts read this map.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, List<string>> proAndModelRelationalDic = new Dictionary<string, List<string>>();
    /// <summary>
    /// Same shape for textures: product ID string to the de-duplicated IDs of every texture found
    /// on any of that product's models.
    /// </summary>
    public static Dictionary<string, List<string>> proAndTextureRelationalDic = new Dictionary<string, List<string>>();
    /// <summary>
    /// Price records keyed by price ID string; every insert path overwrites, so the last delivery
    /// of a price ID wins. GetPriceDescription reads MaterialDescription from here.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, ServiceResponseProductPriceData> allProductPriceDic = new Dictionary<string, ServiceResponseProductPriceData>();
    /// <summary>
    /// Price detail, price option and price option detail records follow the same rule: keyed by
    /// their own ID string, with the newest copy replacing the old one.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, ServiceResponseProductPriceDetailData> allProductPriceDetailsDic = new Dictionary<string, ServiceResponseProductPriceDetailData>();
    [HideInInspector]
    public static Dictionary<string, ServiceResponseProductPriceOptionData> allProductPriceOptionsDic = new Dictionary<string, ServiceResponseProductPriceOptionData>();
    [HideInInspector]
    public static Dictionary<string, ServiceResponseProductPriceOptionDetailData> allProductPriceOptionsDetailDic = new Dictionary<string, ServiceResponseProductPriceOptionDetailData>();

    /// <summary>
    ///  插入主服务器传输过来的商品数据到本地方法
    /// </summary>
    /// <param name="pro"></param>
    private void insertServerProDataToLocalDic(ServiceResponseProductData pro)
    {
        // Merges one server product into the caches. The product and each model are added only
        // when their ID is new, while textures and all price records replace existing entries.
        // Everything after the product record, prices included, sits inside the Models check, so a
        // product with a null or empty Models list stores only the product record. Example:
        // product 5 with models 50 and 51, each carrying texture 9, yields model list ["50","51"]
        // and texture list ["9"] under key "5".
        if (!allProductsDataDic.ContainsKey(pro.ID.ToString()))
        {
            allProductsDataDic.Add(pro.ID.ToString(), pro);
        }
        if(pro.Models != null && pro.Models.Count > 0)
        {
            // Built per call and merged into the relation maps after the loop, so each relation
            // map is updated once per product rather than once per model.
            List<string> tempProAndModelRalationList = new List<string>();
            List<string> tempProAndTexturesRalationList = new List<string>();
            foreach (var model in pro.Models)
            {
                if(!allProductModelsDataDic.ContainsKey(model.ID.ToString()))
                {
                    allProductModelsDataDic.Add(model.ID.ToString(), model);
                }

                if(model.Textures!=null && model.Textures.Count > 0)
                {
                    foreach (var texture in model.Textures)
                    {
                        if(!allProductModelsTextureDataDic.ContainsKey(texture.ID.ToString()))
                        {
                            allProductModelsTextureDataDic.Add(texture.ID.ToString(), texture);
                        }
                        else
                        {
                            allProductModelsTextureDataDic[texture.ID.ToString()] = texture;
                        }
                        // Texture IDs are de-duplicated here because several models of one product
                        // can share a texture. Model IDs are added without this check, so a model
                        // listed twice appears twice in a first-time entry; Union on an existing
                        // entry removes the repeat.
                        if(!tempProAndTexturesRalationList.Contains(texture.ID.ToString()))
                        {
                            tempProAndTexturesRalationList.Add(texture.ID.ToString());
                        }
                    }
                }
                tempProAndModelRalationList.Add(model.ID.ToString());
            }
            if(tempProAndModelRalationList != null)
            {
                if (!proAndModelRelationalDic.ContainsKey(pro.ID.ToString()))
                {
                    proAndModelRelationalDic.Add(pro.ID.ToString(), tempProAndModelRalationList);
                }
                else {
                    // Union keeps the existing order, appends only IDs not yet present and drops
                    // duplicates, e.g. ["50","51"] united with ["51","52"] gives ["50","51","52"].
                    // ToList produces a new list, so a list a caller fetched earlier does not see
                    // the additions.
                    proAndModelRelationalDic[pro.ID.ToString()] = proAndModelRelationalDic[pro.ID.ToString()].Union(tempProAndModelRalationList).ToList();
                }
            } 
            if (tempProAndTexturesRalationList != null)
            {
                if (!proAndTextureRelationalDic.ContainsKey(pro.ID.ToString()))
                {
                    proAndTextureRelationalDic.Add(pro.ID.ToString(), tempProAndTexturesRalationList);
                }
                else
                {
                    proAndTextureRelationalDic[pro.ID.ToString()] = proAndTextureRelationalDic[pro.ID.ToString()].Union(tempProAndTexturesRalationList).ToList();
                }
            }
            // Price, detail, option and option-detail records are keyed by their own IDs and not
            // tied to the product key, so a record shared between products is stored once, and the
            // copy from the product processed last wins.
            if(pro.Prices != null && pro.Prices.Count > 0)
            {
                foreach(var price in pro.Prices)
                {
                    if(!allProductPriceDic.Keys.Contains(price.ID.ToString()))
                    {
                        allProductPriceDic.Add(price.ID.ToString(), price);
                    }
                    else
                    {
                        allProductPriceDic[price.ID.ToString()] = price;
                    }
                }
            }
            if (pro.PriceDetails != null && pro.PriceDetails.Count > 0)
            {
                foreach (var priceDetail in pro.PriceDetails)
                {
                    if (!allProductPriceDetailsDic.Keys.Contains(priceDetail.ID.ToString()))
                    {
                        allProductPriceDetailsDic.Add(priceDetail.ID.ToString(), priceDetail);
                    }
                    else
                    {
                        allProductPriceDetailsDic[priceDetail.ID.ToString()] = priceDetail;
                    }
                }
            }
            if (pro.PriceOptions != null && pro.PriceOptions.Count > 0)
            {
                foreach (var priceOption in pro.PriceOptions)
                {
                    if (!allProductPriceOptionsDic.Keys.Contains(priceOption.ID.ToString()))
                    {
                        allProductPriceOptionsDic.Add(priceOption.ID.ToString(), priceOption);
                    }
                    else
                    {
                        allProductPriceOptionsDic[priceOption.ID.ToString()] = priceOption;
                    }
                }
            }
            if (pro.PriceOptionDetails != null && pro.PriceOptionDetails.Count > 0)
            {
                foreach (var priceOptionDetail in pro.PriceOptionDetails)
                {
                    if (!allProductPriceOptionsDetailDic.Keys.Contains(priceOptionDetail.ID.ToString()))
                    {
                        allProductPriceOptionsDetailDic.Add(priceOptionDetail.ID.ToString(), priceOptionDetail);
                    }
                    else
                    {
                        allProductPriceOptionsDetailDic[priceOptionDetail.ID.ToString()] = priceOptionDetail;
                    }
                }
            }
        }
    }
    #endregion
    #region 获取未下载过的商品ID

    public List<string> getDownloadedProByProIDs(List<string> proIDs)
    {
        List<string> tempList = new List<string>();
        OpenDB();
        return tempList;
    }
    /// <summary>
    ///根据传递过来的ID集合 查询模型产品的ID集合（drawroom界面） 
    /// </summary>
    /// <param name="proIDs"></param>
    /// <returns></returns>
    public List<string> getProModelIDByProIDs(List<string> proIDs)
    {
        // Filters rather than maps: the result holds the product IDs themselves, in input order
        // and with repeats kept, for each non-empty ID that has an entry in
        // proAndModelRelationalDic. Example: ["12", "", "40", "12"] with only "12" registered
        // returns ["12", "12"]. A null proIDs list throws NullReferenceException in the foreach.
        List<string> proModelIDs = new List<string>();

        foreach (var pid in proIDs)
        {
            if (!String.IsNullOrEmpty(pid) && proAndModelRelationalDic.ContainsKey(pid))
            {
                proModelIDs.Add(pid);
            }
        }
        return proModelIDs;
    }
    #endregion

    #region 插入产品分类数据

    /// <summary>
    /// Every category from the last insertProductCategoryByResponseDatas call, keyed by category ID
    /// string and replaced wholesale on each call; GetPutChairData, GetProductCatogory,
    /// fnGetCategoryCNameWithID and GetChairCategory read it.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, ProductCategoryABCs> allD3ProductCategoryDic = new Dictionary<string, ProductCategoryABCs>();
    /// <summary>
    /// Third-level category IDs under the first root whose Value is "家具", or under the first root
    /// whose Value is "办公" for the office list below; both stay empty until the category insert
    /// runs, or when no such root exists.
    /// </summary>
    [HideInInspector]
    public static List<int> allHomeCategoryCIDList = new List<int>();
    [HideInInspector]
    public static List<int> allOfficeCategoryCIDList = new List<int>();

    /// <summary>
    /// Rebuilds the category caches in three passes over the same input: the first registers every
    /// category and finds the two roots, the second collects their direct children, and the third
    /// sorts the grandchildren into the office and home lists. Separate passes make the result
    /// independent of input order, since a child may arrive before its parent. Example: root 1
    /// "办公", child 10 with ParentID 1 and grandchild 100 with ParentID 10 give
    /// allOfficeCategoryCIDList = [100]; 10 itself is not listed.
    /// </summary>
    public void insertProductCategoryByResponseDatas(List<ProductCategoryABCs> categorys)
    {
        // Clearing first makes this a full replace: categories absent from this response disappear
        // from the dictionary and from both lists.
        allD3ProductCategoryDic.Clear();
        allOfficeCategoryCIDList.Clear();
        allHomeCategoryCIDList.Clear();

        ProductCategoryABCs office_platarecomm = null;
        ProductCategoryABCs home_platarecomm = null;          //find 家具CID 办公CID

        
        foreach (var category in categorys)
        {

            // A repeated category ID keeps its first record in the dictionary, but the later
            // passes walk the raw input, so a grandchild given twice is added twice to its list.
            if (!allD3ProductCategoryDic.ContainsKey(category.ID.ToString()))
            {
                allD3ProductCategoryDic.Add(category.ID.ToString(), category);
            }

            // Only roots (ParentID null) qualify, and only the first root with each Value is
            // taken. Because of the else-if, a root is tested against "家具" only when it did not
            // take the "办公" branch.
            if (category.ParentID == null)
            {
                if (office_platarecomm == null && category.Value == "办公")
                {
                    office_platarecomm = category;
                }
                else if (home_platarecomm == null && category.Value == "家具")
                {
                    home_platarecomm = category;
                }
            }
        }

        List<int> officeParentIDs = new List<int>();
        List<int> homeParentIDs = new List<int>();
        foreach (var category in categorys)        //find officeParentIDs  homeParentIDs
        {                                            //家具 及 办公 的二级CID
            if (category.ParentID != null)
            {
                int parentID = (int)category.ParentID;

                // The office root is tested first, so a child is never placed in both parent
                // lists.
                if (office_platarecomm != null && parentID == office_platarecomm.ID)
                {
                    officeParentIDs.Add(category.ID);
                }
                else if (home_platarecomm != null && parentID == home_platarecomm.ID)
                {
                    homeParentIDs.Add(category.ID);
                }
            }
        }

        foreach (var category in categorys)
        {
            if (category.ParentID != null)
            {
                int parentID = (int)category.ParentID;

                // A grandchild goes to the office list when its parent is an office second-level
                // ID, otherwise to the home list if its parent is a home second-level ID. Deeper
                // levels are not followed, so a category four levels down appears in neither list.
                if (officeParentIDs.Contains(parentID))
                {
                    allOfficeCategoryCIDList.Add(category.ID);
                }
                else if (homeParentIDs.Contains(parentID))
                {
                    allHomeCategoryCIDList.Add(category.ID);
                }
            }
        }
    }
    #endregion

    #region 插入产品信息
    /// <summary>
    /// 下载服务器多个商品信息
    /// </summary>
    /// <param name="products"> 商品集合数据</param>
    /// <param name="state"> 从热卖推荐 还是下载成套商品进来的 true:下载成套商品进来的   false:从热卖推荐进来的</param>
    /// <returns></returns>
    public bool insertProductByServiceResponseDatas(List<ServiceResponseProductData> products, bool state = false) {

        // Each product goes through the same merge used for favorite products, so the first-copy
        // rule for products and models applies here too. The method returns true once the loop
        // finishes; a null products list throws before anything is returned.
        foreach (var pro in products)
        {
            insertServerProDataToLocalDic(pro);
        }
        return true;
    }
    #endregion

    #region 插入价格数据


    public void insertProductPricesByData(List<ServiceResponseProductPriceData> Prices, int productID, bool fromServicePro = true)
    {
        // Upserts each price by its own ID, so the last copy wins. productID does not form part of
        // the key, so the same price ID delivered for two products shares one entry.
        foreach (ServiceResponseProductPriceData pro in Prices)
        {
            if (!allProductPriceDic.Keys.Contains(pro.ID.ToString()))
            {
                allProductPriceDic.Add(pro.ID.ToString(), pro);
            }
            else
            {
                allProductPriceDic[pro.ID.ToString()] = pro;
            }
        }
    }
    public void insertProductPriceDetailsByData(List<ServiceResponseProductPriceDetailData> PriceDetails, int productID, bool fromServicePro = true) {
        // Same upsert rule as insertProductPricesByData, applied to price detail records.
        foreach (ServiceResponseProductPriceDetailData pro in PriceDetails)
        {
            if (!allProductPriceDetailsDic.Keys.Contains(pro.ID.ToString()))
            {
                allProductPriceDetailsDic.Add(pro.ID.ToString(), pro);
            }
            else
            {
                allProductPriceDetailsDic[pro.ID.ToString()] = pro;
            }
        }
    }
    public void insertProductPriceOptionsByData(List<ServiceResponseProductPriceOptionData> PriceOptions, int productID, bool fromServicePro = true)
    {
        // Same upsert rule, applied to price option records.
        foreach (ServiceResponseProductPriceOptionData pro in PriceOptions)
        {
            if (!allProductPriceOptionsDic.Keys.Contains(pro.ID.ToString()))
            {
                allProductPriceOptionsDic.Add(pro.ID.ToString(), pro);
            }
            else
            {
                allProductPriceOptionsDic[pro.ID.ToString()] = pro;
            }
        }
    }
    public void insertProductPriceOptionDetailsByData(List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails, int productID, bool fromServicePro = true)
    {
        // Same upsert rule, applied to price option detail records.
        foreach (ServiceResponseProductPriceOptionDetailData pro in PriceOptionDetails)
        {
            if (!allProductPriceOptionsDetailDic.Keys.Contains(pro.ID.ToString()))
            {
                allProductPriceOptionsDetailDic.Add(pro.ID.ToString(), pro);
            }
            else
            {
                allProductPriceOptionsDetailDic[pro.ID.ToString()] = pro;
            }
        }
    }
    #endregion

    #region 插入商品模型及其关系
    /// <summary>
    /// Records a product's models under the given productID rather than taking them from a product
    /// record. Unlike the private product merge, existing model entries are overwritten here, so
    /// this path does refresh model data. An empty models list still adds an empty relation entry
    /// for productID when none exists, and that is enough for getProModelIDByProIDs to report the
    /// product.
    /// </summary>
    public void insertProductModelByModelsData(List<ServiceResponseProductModelData> models, int productID, bool fromServicePro = true)
    {
        List<string> tempProAndModelRalationList = new List<string>();
        List<string> tempProAndTexturesRalationList = new List<string>();
        foreach (var model in models)
        {
            if (!allProductModelsDataDic.ContainsKey(model.ID.ToString()))
            {
                allProductModelsDataDic.Add(model.ID.ToString(), model);
            }
            else
            {
                allProductModelsDataDic[model.ID.ToString()] = model;
            }

            if (model.Textures != null && model.Textures.Count >0)
            {
                foreach (var texture in model.Textures)
                {
                    if (!allProductModelsTextureDataDic.ContainsKey(texture.ID.ToString()))
                    {
                        allProductModelsTextureDataDic.Add(texture.ID.ToString(), texture);
                    }
                    else
                    {
                        allProductModelsTextureDataDic[texture.ID.ToString()] = texture;
                    }
                    if (!tempProAndTexturesRalationList.Contains(texture.ID.ToString()))
                    {
                        tempProAndTexturesRalationList.Add(texture.ID.ToString());
                    }
                }
            }
            // The model ID is appended without a duplicate check, matching the private merge; the
            // texture list above is de-duplicated.
            tempProAndModelRalationList.Add(model.ID.ToString());
        }
        if (tempProAndModelRalationList != null)
        {
            if (!proAndModelRelationalDic.ContainsKey(productID.ToString()))
            {
                proAndModelRelationalDic.Add(productID.ToString(), tempProAndModelRalationList);
            }
            else
            {
                // Merged with Union exactly as in the private product merge: earlier IDs keep
                // their order, new ones are appended, and repeats are dropped.
                proAndModelRelationalDic[productID.ToString()] = 
                    proAndModelRelationalDic[productID.ToString()].Union(tempProAndModelRalationList).ToList();
            }
        }
        if (tempProAndTexturesRalationList != null)
        {
            if (!proAndTextureRelationalDic.ContainsKey(productID.ToString()))
            {
                proAndTextureRelationalDic.Add(productID.ToString(), tempProAndTexturesRalationList);
            }
            else
            {
                proAndTextureRelationalDic[productID.ToString()] = proAndTextureRelationalDic[productID.ToString()].Union(tempProAndTexturesRalationList).ToList();
            }
        }
    }
    #endregion
    #region 插入商品模型材质数据
    public void insertProductModelMaterialsByData(List<ServiceResponseProductModelMaterialData> materials, int productID, int modelID, bool fromServicePro)
    {
    }

    public void insertProductModelTexturesByData(List<ServiceResponseProductModelTextureData> Textures, int productID, int modelID, bool fromServicePro)
    {
    }
    #endregion
    #region 插入商品模型子组数据
    public void insertProductModelSubGroupsByData(List<ServiceResponseProductModelSubGroupData> SubGroups, int productID, int modelID, bool fromServicePro)
    {
    }
    #endregion

    #region 获取挂件家具ids     videoend     真正软装
    /// <summary>
    /// Resolves a mark name to the category IDs listed for it in allCategoryPropertiesDic, keeping
    /// only those whose parent is a second-level category under the chosen top category. The top
    /// category is the one whose Value is "办公" when DrawRoomScript's UserCompanyRange is "办公", and
    /// the one whose Value is "家具" otherwise.
    /// </summary>
    public List<int> GetPutChairData(string name)
    {
        // An empty name shows a localized tip through AlertGlobalTipPanel and returns null rather
        // than an empty list, so callers must check for null; a name with no entry in
        // allCategoryPropertiesDic returns an empty list.
        if (string.IsNullOrEmpty(name))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("要查询的数据不能为空"), 0.5f);
            return null;
        }

        List<int> categorys = new List<int>();
        if (allCategoryPropertiesDic.ContainsKey(name))
        {
            //家具二级ID集合
            string categoryParentID = allCategoryPropertiesDic[name];
            List<string> parentIDs = new List<string>();
            ProductCategoryABCs mProductCategory = null;
            // Any category with the matching Value qualifies, root or not; the loop takes the
            // first one met during dictionary enumeration and stops there.
            foreach (var categoryID in allD3ProductCategoryDic.Keys)
            {
                ProductCategoryABCs temp = allD3ProductCategoryDic[categoryID];
                if(!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                {
                    if (temp.Value == "办公")
                    {
                        mProductCategory = temp;
                        break;
                    }
                }
                else
                {
                    if (temp.Value == "家具")
                    {
                        mProductCategory = temp;
                        break;
                    }
                }
            }
            // Collects the direct children of the top category as strings so they can be compared
            // with the stringified ParentID below. If no top category was found, this list stays
            // empty and the method returns an empty list.
            foreach (var ID in allD3ProductCategoryDic.Keys)
            {
                ProductCategoryABCs temp = allD3ProductCategoryDic[ID];
                if (temp.ParentID != null)
                {
                    if (mProductCategory != null && temp.ParentID == mProductCategory.ID)
                    {
                        if (!parentIDs.Contains(temp.ID.ToString()))
                        {
                            parentIDs.Add(temp.ID.ToString());
                        }
                    }
                }
            }

            // CategoryIDText is split on commas without trimming, so "100, 200" yields " 200",
            // which matches no key. Example: text "100,200", where 100's parent 10 is a child of
            // the top category and 200's parent is not, returns [100]; an ID listed twice is added
            // once.
            string[] temps = categoryParentID.Split(',');
            for (int j = 0; j < temps.Length; j++)
            {
                if (allD3ProductCategoryDic.ContainsKey(temps[j]))
                {
                    ProductCategoryABCs temp = allD3ProductCategoryDic[temps[j]];
                    if (temp.ParentID != null)
                    {
                        int temp_id = (int)temp.ParentID;
                        if (parentIDs.Count > 0 && parentIDs.Contains(temp_id.ToString()))
                        {
                            if (!categorys.Contains(temp.ID))
                            {
                                categorys.Add(temp.ID);
                            }
                        }
                    }
                }
            }
        }
        return categorys;
    }
    #endregion

    #region 获取CategoryProperty数据集 videoend   返回人体走过路线中挂件家具ids

    /// <summary>
    /// Maps a Mark name to its comma-separated category ID text, read by GetPutChairData and
    /// fnGetProductSortOnID.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, string> allCategoryPropertiesDic = new Dictionary<string, string>();
    /// <summary>
    /// Replaces the whole map on each call. Entries with an empty Mark or an empty CategoryIDText
    /// are skipped, and for a repeated Mark the first entry wins.
    /// </summary>
    public void insertCategoryProperties(List<CategoryConfigResponseDataCategoryConfig> CategoryConfig)
    {
        allCategoryPropertiesDic.Clear();
        foreach (var itemData in CategoryConfig)
        {
            if (!string.IsNullOrEmpty(itemData.Mark) && !string.IsNullOrEmpty(itemData.CategoryIDText) && !allCategoryPropertiesDic.ContainsKey(itemData.Mark))
            {
                allCategoryPropertiesDic.Add(itemData.Mark, itemData.CategoryIDText);
            }
        }
    }
    #endregion

    #region 获取AI房间类型相关数据集
    [HideInInspector]
    public static Dictionary<string, AIRoomsData> allAIRoomsDataDic = new Dictionary<string, AIRoomsData>();

    /// <summary>
    /// Adds rooms keyed by GUID without clearing, so rooms from earlier calls stay and a repeated
    /// GUID keeps the first room; a null GUID makes ContainsKey throw ArgumentNullException.
    /// </summary>
    public void insertAIRooms(List<AIRoomsData> aiRooms)
    {
        foreach (var room in aiRooms)
        {
            if (!allAIRoomsDataDic.ContainsKey(room.GUID))
            {
                allAIRoomsDataDic.Add(room.GUID, room);
            }
        }
    }
    #endregion

    #region 用户上传图片
    [HideInInspector]
    public static Dictionary<string, GetCustomerUploadImageData> allCustomerUploadImageDic = new Dictionary<string, GetCustomerUploadImageData>();
    #endregion

    #region 缓存项目庄园信息 20181123
    /// <summary>
    /// 缓存楼盘数据
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, BuildingAddress> allBuildingAddressDataDic = new Dictionary<string, BuildingAddress>();
    /// <summary>
    /// Upserts by SolutionGUID so the newest address wins. Null addresses and empty GUIDs return
    /// early and never reach the dictionary, which would reject a null key.
    /// </summary>
    public void InsertLocation(BuildingAddress address)
    {
        if(address == null)
        {
            return;
        }
        if(string.IsNullOrEmpty(address.SolutionGUID))
        {
            return;
        }
        if(allBuildingAddressDataDic.ContainsKey(address.SolutionGUID))
        {
            allBuildingAddressDataDic[address.SolutionGUID] = address;
        }
        else
        {
            allBuildingAddressDataDic.Add(address.SolutionGUID, address);
        }
    }
    #endregion

    #region 商品软装服务器下载缓存逻辑 20181213

    /// <summary>
    /// Returns cached products in the order of ids, skipping IDs that are not cached and repeating
    /// any ID given twice. An empty list returns an empty list early; a null list throws on Count.
    /// </summary>
    public List<ServiceResponseProductData> GetProduct(List<int> ids)
    {
        List<ServiceResponseProductData> productList = new List<ServiceResponseProductData>();
        if(ids.Count <= 0)
        {
            return productList;
        }
        foreach (var id in ids)
        {
            if(allProductsDataDic.ContainsKey(id.ToString()))
            {
                productList.Add(allProductsDataDic[id.ToString()]);
            }
        }
        return productList;
    }

    /// <summary>
    /// Returns a new object in every case. For a known ID it carries only ID and a display Value,
    /// with LanguageValue preferred over Value when set; for an unknown ID it keeps the defaults of
    /// ProductCategoryABCs. Other fields of the cached category are not copied, and edits to the
    /// result do not touch the cache.
    /// </summary>
    public ProductCategoryABCs GetProductCatogory(int categoryID)
    {
        ProductCategoryABCs tempData = new ProductCategoryABCs();
        if(allD3ProductCategoryDic.ContainsKey(categoryID.ToString()))
        {
            var iniTempData = allD3ProductCategoryDic[categoryID.ToString()];
            tempData.ID = iniTempData.ID;
            tempData.Value = string.IsNullOrEmpty(iniTempData.LanguageValue) ? iniTempData.Value : iniTempData.LanguageValue;
        }
        return tempData;
    }

    /// <summary>
    ///  通过家具的categoryID来获取家具类别，
    ///  例如通过一包纸的categoryID,此函数获得的结果是 家具-客厅家具-沙发-沙发
    /// </summary>
    /// <param name="categoryID"></param>
    /// <returns></returns>
    public string fnGetCategoryCNameWithID(int categoryID)
    {
        // Returns the category's PathDescription, or an empty string when the ID is not cached.
        string cateString = "";
        if (allD3ProductCategoryDic.ContainsKey(categoryID.ToString()))
        {
            cateString = allD3ProductCategoryDic[categoryID.ToString()].PathDescription;   //查询通物类别和名称
        }
        return cateString;
    }

    /// <summary>
    /// Builds a local Products view of a cached product. The model list is rebuilt from the caches:
    /// when modelID names a cached model only that model is used, otherwise every cached model
    /// related to proID. The first model's makeup list then supplies the floor texture and corner
    /// URLs and sizes. An empty or unknown proID returns a blank Products.
    /// </summary>
    public Products fnGetProducts(string proID, string modelID = null , string makeupID = null)
    {
        Products products = new Products();
        if(!string.IsNullOrEmpty(proID))
        {
            if(allProductsDataDic.ContainsKey(proID))
            {
                products = allProductsDataDic[proID].serviceDataToLocalData();

                if (products.ModelList == null)
                {
                    products.ModelList = new List<ProductModels>();
                }
                // Clearing discards any ModelList produced by serviceDataToLocalData, so the
                // models always come from this cache.
                products.ModelList.Clear();

                if (proAndModelRelationalDic.ContainsKey(proID))
                {
                    var modelIDs = proAndModelRelationalDic[proID];
                    // The requested modelID is looked up only in the model cache; it is not
                    // checked against this product's relation list.
                    if(!string.IsNullOrEmpty( modelID))
                    {
                        if(allProductModelsDataDic.ContainsKey(modelID))
                        {
                            var modelData = allProductModelsDataDic[modelID];
                            products.ModelList.Add(modelData.serverDataToLocalData(proID));
                        }
                    }
                    // Falls back to all related models when no modelID was given or it was not
                    // cached; related IDs missing from the model cache are skipped.
                    if(products.ModelList.Count == 0)
                    {
                        foreach (var id in modelIDs)
                        {
                            if (allProductModelsDataDic.ContainsKey(id))
                            {
                                var modelData = allProductModelsDataDic[id];
                                products.ModelList.Add(modelData.serverDataToLocalData(proID));
                            }
                        }
                    }
                }
                if(products.ModelList != null && products.ModelList.Count>0)
                {
                    ProductModels tempModelData = products.ModelList[0];
                    // Example: makeups ["a","b"] with makeupID "b" take "b"'s URLs and sizes,
                    // while makeupID "z" or null takes "a". Only the first model's makeups are
                    // considered, and with no makeups these fields are left as they were.
                    if (tempModelData.ModelMakeUPList != null && tempModelData.ModelMakeUPList.Count > 0)
                    {
                        bool find = false;
                        if (makeupID != null)
                        {
                            foreach (var makeup in tempModelData.ModelMakeUPList)
                            {
                                if (makeup.ID == makeupID)
                                {
                                    find = true;
                                    products.FloorTexturedownloadURL = makeup.ImageU3DUrl;
                                    products.FloorTextureResourceSize = makeup.ImageU3DFileResourceSize;
                                    products.AroundCornerURL = makeup.AroundCornerU3DUrl;
                                    products.AroundCornerResourceSize = makeup.AroundCornerU3DFileResourceSize;
                                    break;
                                }
                            }
                        }
                        if (!find)
                        {
                            var makeUpData = tempModelData.ModelMakeUPList[0];
                            products.FloorTexturedownloadURL = makeUpData.ImageU3DUrl;
                            products.FloorTextureResourceSize = makeUpData.ImageU3DFileResourceSize;
                            products.AroundCornerURL = makeUpData.AroundCornerU3DUrl;
                            products.AroundCornerResourceSize = makeUpData.AroundCornerU3DFileResourceSize;
                        }
                    }
                } 
            }
        }
        return products;
    }

    public Products fnGetReleaseData(string strProductID, string roomProModelID = null , string roomProMakeupID = null)
    {
        Products proResult = new Products();
        return proResult;
    }


    /// <summary>
    ///  返回products中 productID 对应的列表类型
    /// </summary>
    /// <param name="strProductID"> 商品ID </param>
    /// <returns></returns>
    public ProduceSortList fnGetProductSort(string strProductID, long categoryID = 0)
    {
        // The checks run in order and the first match returns: a null product ID gives
        // defaultCommon before anything else, category 3315 wins over product ID "8888", and only
        // then are the other fixed category IDs tested. Anything unmatched falls through to
        // fnGetProductSortOnID and the mark mapping.
        if (strProductID == null)
            return ProduceSortList.defaultCommon;

        // Boxing and ToString give the decimal text of the long, e.g. 22260 becomes "22260", which
        // is the form used by the string constants and by the ID lists in
        // allCategoryPropertiesDic; the default 0 becomes "0" and goes to the fallback.
        object nameobj = categoryID;
        string typeCategoryID = nameobj.ToString();
        if (string.Equals(typeCategoryID, "3315"))
        {    //壁灯
            return ProduceSortList.defaultWallDengID;
        }
        if (strProductID == "8888")
        {
            return ProduceSortList.defaultZhengQiang;
        }
        if (string.Equals(typeCategoryID, "7342"))
        {
            return ProduceSortList.defultYangTai;
        }
        if (string.Equals(typeCategoryID, "3180"))
        {
            return ProduceSortList.defaultDiTanID;
        }
        if (string.Equals(typeCategoryID, "7390"))
        {
            return ProduceSortList.defaultPinHua;
        }
        if (string.Equals(typeCategoryID, "7375"))
        {
            return ProduceSortList.defaultWallHole;
        }
        if (string.Equals(typeCategoryID, "7392"))
        {
            return ProduceSortList.defaultYaoXian;
        }
        if (string.Equals(typeCategoryID, "7391"))
        {
            return ProduceSortList.defaultBoDaXian;
        }

        //四种  硅藻泥 壁纸 涂料 硅藻泥图案
        if (string.Equals(typeCategoryID, "22260"))   //硅藻泥商品  
        {
            return ProduceSortList.defaultGuiZaoNiChanPin;
        }
        if (string.Equals(typeCategoryID, "22270"))   //22270 硅藻泥图案
        {
            return ProduceSortList.defaultGuiZaoNiSuCai;
        }
        if (string.Equals(typeCategoryID, "22800"))  // 硅藻泥材质
        {
            return ProduceSortList.defaultGuiZaoNiCaiZhi;
        }

        if (string.Equals(typeCategoryID, "22180"))
        {
            return ProduceSortList.defaultDiTai;
        }



        return fnGetProductSortOnID(typeCategoryID);
    }

    /// <summary>
    /// Finds which mark's ID list contains categoryID and maps that mark name to a sort type.
    /// Example: mark "地毯" with text "501,502" and categoryID "502" returns defaultDiTanID. With no
    /// match, name stays empty, reaches default and gives defaultCommon.
    /// </summary>
    private ProduceSortList fnGetProductSortOnID(string categoryID)
    {
        string name = "";
        // There is no break, so when several marks list the same ID, the last one met during
        // enumeration decides the name.
        foreach (var key in allCategoryPropertiesDic.Keys)
        {
            // Split yields exact segments, so an ID preceded by a space in the stored text does
            // not match.
            if (allCategoryPropertiesDic[key].Split(',').Contains(categoryID))
            {
                name = key;
            }
        }

        ProduceSortList categoryName = ProduceSortList.defaultCommon;
        switch (name)
        {
            case "墙壁":
                categoryName = ProduceSortList.default3DWallParentID;
                break;
            case "床品":
                categoryName = ProduceSortList.defaultBeddingID;
                break;
            case "床":
                categoryName = ProduceSortList.defaultBedID;
                break;
            case "窗":
                categoryName = ProduceSortList.defaultChuangID;
                break;
            case "窗帘":
                categoryName = ProduceSortList.defaultChuangLianID;
                break;
            case "吊灯":
                categoryName = ProduceSortList.defaultDiaoDengID;
                break;
            case "地板":
                categoryName = ProduceSortList.defaultDiBanID;
                break;
            case "地灯":
                categoryName = ProduceSortList.defaultDiDengID;
                break;
            case "地毯":
                categoryName = ProduceSortList.defaultDiTanID;
                break;
            case "拼花":
                categoryName = ProduceSortList.defaultPinHua;
                break;
            case "地砖":
                categoryName = ProduceSortList.defaultDiZhuanID;
                break;
            case "地胶":
                categoryName = ProduceSortList.defaultDiJiaoID;
                break;
            case "挂画":
                categoryName = ProduceSortList.defaultGuaHuaID;
                break;
            case "落地窗":
                categoryName = ProduceSortList.defaultLuoDiChuangID;
                break;
            case "落地灯":
                categoryName = ProduceSortList.defaultLuoDiDengID;
                break;
            case "门":
                categoryName = ProduceSortList.defaultMenID;
                break;
            case "墙纸":
                categoryName = ProduceSortList.defaultQiangZhiID;
                break;
            case "墙砖":
                categoryName = ProduceSortList.defaultQiangZhuanID;
                break;
            case "饰品":
                categoryName = ProduceSortList.defaultShiPinID;
                break;
            case "台灯":
                categoryName = ProduceSortList.defaultTaiDengID;
                break;
            case "天花板":
                categoryName = ProduceSortList.defaultTianHuaBanID;
                break;
            case "壁灯":
                categoryName = ProduceSortList.defaultWallDengID;
                break;
            case "吸顶灯":
                categoryName = ProduceSortList.defaultXiDingDengID;
                break;
            case "墙洞":
                categoryName = ProduceSortList.defaultWallHole;
                break;
            case "整墙":
                categoryName = ProduceSortList.defaultZhengQiang;
                break;
            case "造型墙":
                categoryName = ProduceSortList.defaultZaoXinQiang;
                break;
            case "吊顶":
                categoryName = ProduceSortList.defaultDiaoDing;
                break;
            case "梁":
                categoryName = ProduceSortList.defaultLiang;
                break;
            case "柱子":
                categoryName = ProduceSortList.defaultZhuZi;
                break;
            case "假影":
                categoryName = ProduceSortList.defaultJiaYing;
                break;
            case "踢脚线":
                categoryName = ProduceSortList.defaultTiJiaoXian;
                break;
            case "顶线":
                categoryName = ProduceSortList.defaultDingXian;
                break;
            case "波打线":
                categoryName = ProduceSortList.defaultBoDaXian;
                break;
            case "腰线":
                categoryName = ProduceSortList.defaultYaoXian;
                break;
            case "环绕桌":
                categoryName = ProduceSortList.defaultHuanRaoZhuo;
                break;
            case "环绕椅":
                categoryName = ProduceSortList.defaultHuanRaoYi;
                break;
            case "顶漆":
                categoryName = ProduceSortList.defaultDingQi;
                break;
            case "扣板":
                categoryName = ProduceSortList.defaultKouBan;
                break;
            case "石膏线":
                categoryName = ProduceSortList.defaultShiGaoXian;
                break;

            case "硅藻泥商品":
                categoryName = ProduceSortList.defaultGuiZaoNiChanPin;
                break;
            case "硅藻泥图案":
                categoryName = ProduceSortList.defaultGuiZaoNiSuCai;
                break;
            case "硅藻泥材质":
                categoryName = ProduceSortList.defaultGuiZaoNiCaiZhi;
                break;


            default:
                categoryName = ProduceSortList.defaultCommon;
                break;
        }
        return categoryName;
    }

    #endregion

    #region 收藏夹
    /// <summary>
    /// 获取产品折线标题
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public List<string> GetChairCategory(List<int> ids) {
        // Collects display names for category IDs, de-duplicated and with LanguageValue preferred.
        // An empty ids list returns null rather than an empty list, and unknown IDs are skipped.
        List<string> value = new List<string>();
        if (ids.Count <= 0) {
            return null;
        }
        foreach (var id in ids) {
            if (allD3ProductCategoryDic.ContainsKey(id.ToString()))
            {
                var temp = allD3ProductCategoryDic[id.ToString()];
                // When LanguageValue is set but already collected, the else branch still runs and
                // may add Value. Example: two categories with LanguageValue "A" and Values "X" and
                // "Y" give ["A","Y"].
                if (!string.IsNullOrEmpty(temp.LanguageValue) && !value.Contains(temp.LanguageValue))
                {
                    value.Add(temp.LanguageValue);
                }
                else
                {
                    if (!string.IsNullOrEmpty(temp.Value) && !value.Contains(temp.Value))
                    {
                        value.Add(temp.Value);
                    }
                }
            }
        }
        return value;
    }

    /// <summary>
    /// 获取产品价格描述
    /// </summary>
    /// <param name="priceID"></param>
    /// <returns></returns>
    public string GetPriceDescription(int priceID)
    {
        // Returns the cached price's MaterialDescription, or an empty string when the price ID is
        // unknown.
        var result = string.Empty;
        if (allProductPriceDic.ContainsKey(priceID.ToString()))
        {
            result = allProductPriceDic[priceID.ToString()].MaterialDescription;
        }
        return result;
    }

    /// <summary>
    /// Favorite groups keyed by GUID, overwritten on each InsertFavrioutGroup; GetFavrioutGroupGUID
    /// searches it.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, RequestGroupsData> allGroupDataDic = new Dictionary<string, RequestGroupsData>();
    /// <summary>
    /// Favorite group products keyed by GUID, also overwritten so the newest copy wins.
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, RequestGroupsProductsData> allGroupProductDataDic = new Dictionary<string, RequestGroupsProductsData>();

    /// <summary>
    /// Upserts groups and group products by GUID, then merges CoreProducts through the private
    /// product merge, where products and models already cached keep their first copy. None of the
    /// three lists may be null, because a foreach over null throws.
    /// </summary>
    public void InsertFavrioutGroup(FavrioutGroupsDetailReponseResultData data)
    {
        foreach (var group in data.FavoriteGroups)
        {
            if(allGroupDataDic.ContainsKey(group.GUID))
            {
                allGroupDataDic[group.GUID] = group;
            }
            else
            {
                allGroupDataDic.Add(group.GUID, group);
            }
        }

        foreach (var groupPro in data.FavoriteGroupProducts)
        {
            if (allGroupProductDataDic.ContainsKey(groupPro.GUID))
            {
                allGroupProductDataDic[groupPro.GUID] = groupPro;
            }
            else
            {
                allGroupProductDataDic.Add(groupPro.GUID, groupPro);
            }
        }
        foreach (var product in data.CoreProducts)
        {
            insertServerProDataToLocalDic(product);
        }
    }

    private void InsertFavrioutGroupProduct(List<RequestGroupsProductsData> data,bool state)
    {
    }
    private void InsertFavrioutGroupRelation(List<FavoriteGroupRelationData> groupRelations,bool state)
    {
    }

    /// <summary>
    /// Linear search for the first group whose GroupRelaionGUID equals guid. It returns that
    /// group's GUID, or an empty string when none matches; a null guid matches a group whose
    /// GroupRelaionGUID is null.
    /// </summary>
    public string GetFavrioutGroupGUID(string guid)
    {
        string groupGUID = string.Empty;
        foreach (var itemGuid in allGroupDataDic.Keys)
        {
            if(allGroupDataDic[itemGuid].GroupRelaionGUID == guid)
            {
                groupGUID = allGroupDataDic[itemGuid].GUID;
                break;
            }
        }
        return groupGUID;
    }

    public void DeleteFavrioutGroupGUID(string guid)
    {
    }

    public void InsertFavrioutGroupCallBackGUID(FavoriteGroupsResultData data)
    {
    }

    public void insertD3ProductScreenshotRelationshipDto(D3ProductScreenshotRelationshipDto dto)
    {
    }

    public void insertD3ProductScreenshotRelationshipDto(List<BuildingImages> imgs, string houseGUID)
    {
    }

    #endregion


    public void ClearLogInfo()
    {

    }

  
    /// <summary>
    /// Held per instance, unlike the static caches above, so it is not shared between components.
    /// </summary>
    private List<LogInfoObject> logInfoList = new List<LogInfoObject>();
    public void AddServiceLogToLogInfo(string APIUrl, string json, string returnStr, string CallingParams, bool isSuccess)
    {
        
    }
}
