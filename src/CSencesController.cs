/*
 * Routes messages between the host side and the Unity house-design scene. Host calls arrive as
 * public methods, usually with one string that is split on '_' or ',' or deserialised from JSON,
 * and are passed on to the 2D drawer (DrawRoomScript), the 3D house (CHouse3D), and the drag,
 * undo/redo, lighting, render-camera and accurate-drawing components. Scene events go the other
 * way through CUserInterface. Product, model, texture and price lookups read the in-memory
 * PCDatabase caches; other data comes from a local SQLite file through one CDataBaseLocal that
 * each method opens, uses once and closes. The connection string is the static
 * strDataLocalCurrenPath: Awake sets it per platform and fnStartInitDataBase replaces it, also
 * seeding the drawer's category lists once. Awake must run first, because it publishes Instance
 * and finds the Draw2D and Draw3D components that many handlers need.
 */
using DilitechUnityShare;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UIComponents;
using UnityEngine;
using Screen = UnityEngine.Screen;
using TormeTia;

/// <summary>
/// Needs scene objects named HouseAnchor and CHouse3D. It also needs the static singletons of the
/// other scene scripts (DrawRoomScript.drawRoomScript, CHouse3D.cHouse3D, ShareMethods.shareMethods
/// and others) to be set before its handlers are called.
/// </summary>
public class CSencesController : MonoBehaviour
{
    /// <summary>
    /// Set to the most recently awakened component in fnInitSence. It is null until Awake has run,
    /// so calls made through Instance before then cannot reach this component.
    /// </summary>
    public static CSencesController Instance;

    /// <summary>
    /// Found by name at startup. If no HouseAnchor exists it stays null, as does Draw2D, and every
    /// handler guarded on Draw2D returns early.
    /// </summary>
    GameObject ga2dObject; //绘制的2D物体所在父物体对象
    DrawRoomScript Draw2D;//绘制2D物体脚本
    /// <summary>
    /// Found by name at startup. When it is missing, Draw3D stays null and fnReturn3Dto2D returns
    /// without restoring the 2D view.
    /// </summary>
    GameObject ga3dObject; //绘制的3D物体所在父物体对象
    CHouse3D Draw3D;//绘制3D物体脚本
    /// <summary>
    /// One helper object reused by every database method. Each call site opens it with
    /// strDataLocalCurrenPath, runs a single query and closes it, so no connection stays open
    /// between host calls.
    /// </summary>
    CDataBaseLocal database;//本地数据库操作脚本
    CHouse2D cHouse2D;//绘制的2D脚本
    ProduceSortList pSort2D = ProduceSortList.defaultCommon;

    /// <summary>
    /// Connection string of the form URI=file:&lt;path&gt;, shared as a static. Awake fills it on
    /// editors, desktop players and non-iOS players. On an iOS player none of the Awake branches
    /// match, so it stays empty until fnStartInitDataBase; until then the category readers return
    /// empty lists.
    /// </summary>
    static string strDataLocalCurrenPath = "";//数据库的路径

    /// <summary>
    /// Folder that holds the database file. fnStartInitDataBase derives it by removing the file
    /// name zxb.db from the given path, so a path ending in /files/zxb.db leaves /files/. It is set
    /// only when the device is neither iOS nor Android.
    /// </summary>
    static public string strAndroidPath { get; set; }

    /// <summary>
    /// Default language code for the UI. The value is replaced elsewhere; only the default is set
    /// here.
    /// </summary>
    static public string curLanguageStr = "zh-Hans"; //当前选择的语言
    /// <summary>
    /// Language code sent with server data requests. It starts equal to the UI language.
    /// </summary>
    static public string toServerLanguageStr = "zh-Hans"; //请求服务器获取数据时 选择的语言
    /// <summary>
    /// One-shot guard for seeding the DrawRoomScript category lists in fnStartInitDataBase. It is
    /// cleared on first use, so later database re-initialisations leave the lists alone.
    /// </summary>
    bool setStartWallCategorys = true;
    private void Awake()
    {
        // Runs in Awake so Instance and the Draw2D/Draw3D references exist before other scripts'
        // Start methods call in.
        fnInitSence();
    }

    /// <summary>
    /// 获得连个主要的脚本  Draw2D Draw3D
    /// </summary>
    void fnInitSence()
    {
        // Published first, so later lookups in this method and any script reading Instance during
        // its own Awake see this component.
        Instance = this;
        // Parent of the 2D drawing; its DrawRoomScript is the Draw2D used by the 2D wrappers.
        ga2dObject = GameObject.Find("HouseAnchor"); //绘制2D房屋对象
        ga3dObject = GameObject.Find("CHouse3D");//绘制3D房屋对象
        // Looks HouseAnchor up again without the null test used for ga2dObject, so this line needs
        // that object to exist in the scene.
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
        if (ga2dObject)
        {
            Draw2D = ga2dObject.GetComponent<DrawRoomScript>();
        }
        if (ga3dObject)
        {
            Draw3D = ga3dObject.GetComponent<CHouse3D>();
        }

        // A single database helper for the component's lifetime; the connection string is passed
        // on every OpenDB call rather than stored here.
        database = new CDataBaseLocal();

        // The branches run in order and later ones overwrite earlier ones. On the Windows editor
        // the backslash path from the else branch is replaced by the forward-slash path below.
        // Desktop players end with the StreamingAssets copy. Stripping Assets from dataPath turns
        // C:/Proj/Assets into C:/Proj/, so the editor reads AssetBundles/app.sqlite3 beside the
        // project's Assets folder.
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                // The OS X editor gets forward slashes; this value is written again, identically,
                // by the editor branch below.
                strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace("Assets", "") + "AssetBundles/app.sqlite3";//数据库的路径
            }
            else
            {
                // Backslash form for non-iOS platforms that are not the OS X editor; the Windows
                // editor and desktop players later overwrite it.
                strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace("Assets", "") + "AssetBundles\\app.sqlite3";//数据库的路径
            }
        }
        // Both editors settle on the forward-slash AssetBundles path whatever the earlier branches
        // chose.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace("Assets", "") + "AssetBundles/app.sqlite3";
        }
        // Desktop players read the database from StreamingAssets instead of the project folder.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            strDataLocalCurrenPath = "URI=file:" + Application.streamingAssetsPath + "/app.sqlite3";//数据库的路径
        }
        // Shifts two UI panels according to screen aspect ratio. It returns at once on iOS and
        // Android.
        AdaptiveUI();
    }

    //backup
    public void fnBackOnFullScreen()
    {
        // Turns off rectangle drawing and then free drawing, so both 2D draw modes are off on
        // return from full screen.
        fnEndDrawRoom();
        fnEndDrawHouse();
    }

    /// <summary>
    /// 初始化数据库和存储的数据
    /// </summary>
    public void fnStartInitDataBase(string strPath)
    {

        // Both branches build the same connection string from strPath. Only the non-mobile branch
        // also records the folder in strAndroidPath.
        if (!ShareMethods.isIOSandAndroid())
        {
            strDataLocalCurrenPath = "URI=file:" + strPath;

            strAndroidPath = strPath.Replace("zxb.db", "");
        }
        else
        {
            strDataLocalCurrenPath = "URI=file:" + strPath;
        }

        // Seeding happens only on the first call. The flag is cleared before the work starts, so
        // repeated calls never reseed.
        if (setStartWallCategorys)
        {
            setStartWallCategorys = false;

            // fnGetAllCategorys returns a copy of the PCDatabase category dictionary, so clearing
            // it below leaves the shared cache intact. Each value is a comma-separated list of
            // category IDs.
            Dictionary<string, string> categorys = fnGetAllCategorys();

            // A list is seeded only when it already exists and is empty; a null list or one filled
            // elsewhere is kept. For example, a 墙壁 entry of '12,15,20' becomes the string list
            // ["12", "15", "20"].
            if (DrawRoomScript.drawRoomScript.wallCategorys != null && DrawRoomScript.drawRoomScript.wallCategorys.Count == 0)
            {
                if (categorys.ContainsKey("墙壁"))
                {
                    string[] strs = categorys["墙壁"].Split(',');
                    DrawRoomScript.drawRoomScript.wallCategorys = new List<string>(strs);
                }
            }

            // Same rule for the 饰品 list: it must exist and be empty, and the 饰品 key must be
            // present.
            if (DrawRoomScript.drawRoomScript.floorShiPinCategorys != null && DrawRoomScript.drawRoomScript.floorShiPinCategorys.Count == 0)
            {
                if (categorys.ContainsKey("饰品"))
                {
                    string[] strs = categorys["饰品"].Split(',');
                    DrawRoomScript.drawRoomScript.floorShiPinCategorys = new List<string>(strs);
                }
            }


            // Same rule for the 环绕桌 list used by surround tables.
            if (DrawRoomScript.drawRoomScript.aroundTableCategorys != null && DrawRoomScript.drawRoomScript.aroundTableCategorys.Count == 0)
            {
                if (categorys.ContainsKey("环绕桌"))
                {
                    string[] strs = categorys["环绕桌"].Split(',');
                    DrawRoomScript.drawRoomScript.aroundTableCategorys = new List<string>(strs);
                }
            }


            // Same rule for the 造型墙 list.
            if (DrawRoomScript.drawRoomScript.modelingWallCategorys != null && DrawRoomScript.drawRoomScript.modelingWallCategorys.Count == 0)
            {
                if (categorys.ContainsKey("造型墙"))
                {
                    string[] strs = categorys["造型墙"].Split(',');
                    DrawRoomScript.drawRoomScript.modelingWallCategorys = new List<string>(strs);
                }
            }

            // Clears only the local copy; the PCDatabase dictionary is untouched.
            categorys.Clear();
            categorys = null;
        }
       
    }

    /// <summary>
    /// 启动2D 绘制
    /// </summary>
    public void fnStartDrawHouse(bool fromMobile)
    {
        // Unity's bool test on Draw2D is false for a missing component and also for a destroyed
        // one, so these wrappers do nothing in either case.
        if (!Draw2D)
            return;
        // fromMobile is passed straight to the drawer, which decides how drawing starts on mobile.
        Draw2D.BeginDrawRoom(fromMobile);//启动绘制
    }

    /// <summary>
    /// 停用2D绘制
    /// </summary>
    public void fnEndDrawHouse()
    {
        // Ends free drawing on the 2D drawer; it is a no-op when the drawer is missing.
        if (!Draw2D)
            return;
        Draw2D.EndDrawRoom();
    }

    /// <summary>
    /// 启动2D 绘制
    /// </summary>
    public void fnStartDrawRoom()
    {
        // Starts rectangle drawing, which is separate from the free drawing started by
        // fnStartDrawHouse.
        if (!Draw2D)
            return;
        Draw2D.BeginRectDrawRoom();//启动绘制
    }

    /// <summary>
    /// 停用2D绘制
    /// </summary>
    public void fnEndDrawRoom()
    {
        if (!Draw2D)
            return;
        Draw2D.EndRectDrawRoom();
    }


    /// <summary>
    /// 3D转2D激活
    /// </summary>
    public void fnReturn3Dto2D()
    {
        // Needs the 3D house component; without it none of the 2D restore steps run.
        if (!Draw3D)
            return;
        // The drawer's state goes back to 2D first. Panning is then reset, so Back2D starts from a
        // centred camera pivot.
        DrawRoomScript.drawRoomScript.From3DHomeTo2D();
        fnSetResetPanning();
        Draw3D.Back2D(true, true);//执行
        // Clears the 3D lock that fnSetLock3D may have set. It also restores the 3D wall switch
        // and home-mode wall status to their starting values.
        IsLock3D = false;
        CHouse3D.isShowHideWallSwitch = true;
        CHouse3D.homeModeWallStatus = 0;

        // Closes the 3D facsimile view and restores the orbit camera's lowest pitch to -90 for the
        // next 3D visit.
        CUserInterface.userInterface.fnSetfacsimile3D("close");
        //摄像头
        GlobalObject.camera3D.GetComponent<TBOrbit>().minPitch = -90;

        // Unity's Destroy defers removal to the end of the frame, so childCount does not shrink
        // during this loop and every ceiling-partition child is visited.
        for (int i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; i++)
        {
            Destroy(GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject);
        }

        // Re-evaluates whether the group button should show now that the view is 2D.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// 3D 切换成U3D
    /// </summary>
    public void fnGo3DToU3D()
    {
        // Switches from 3D to the Unity 3D view through the drawer's own click handler.
        DrawRoomScript.drawRoomScript.Goto3DClickDown();
    }

    /// <summary>
    /// 墙线中线
    /// </summary>
    public void fnWallsMidline()
    {
        if (!Draw2D)
            return;
        Draw2D.ShowWallsMidline();
    }

    /// <summary>
    /// 墙线内线
    /// </summary>
    public void fnWallsWithin()
    {
        if (!Draw2D)
            return;
        Draw2D.ShowWallsWithin();
    }

    /// <summary>
    /// 显示产品标尺
    /// </summary>
    public void fnShowFurnitureSize()
    {
        if (!Draw2D)
            return;
        Draw2D.ShowLengthRulers();
    }

    /// <summary>
    /// 隐藏产品标尺
    /// </summary>
    public void fnHideFurnitureSize()
    {
        if (!Draw2D)
            return;
        Draw2D.HideLengthRulers();
    }


    public void fnHideRulers()
    {
        if (!Draw2D)
            return;
        // Behaves the same as fnHideFurnitureSize; both hide the length rulers.
        Draw2D.HideLengthRulers();
    }


    /// <summary>
    /// 2D产品拖动开始事件
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserDragEvent2D(string strID)
    {
        // Uses the common sort unless the product is in the cached product dictionary.
        ProduceSortList pSort = ProduceSortList.defaultCommon;

        if (PCDatabase.allProductsDataDic.ContainsKey(strID))
        {
            ServiceResponseProductData prod = PCDatabase.allProductsDataDic[strID];
            // The sort is resolved by the database helper from the product ID and its cached
            // category ID.
            pSort = database.fnGetProductSort(strID, prod.CategoryID);
        }

        // The drag controller is told only the sort at drag start; the product itself is resolved
        // on release.
        DragProductToU3D.dragProductToU3D.beginDrag(pSort);

    }


    /// <summary>
    /// 2D产品拖动中事件
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserMovingEvent2D(string strID)
    {
        // The message is '<id>_<x>_<y>' and only the coordinates are used. For example,
        // '1024_350.5_120' gives pos (350.5, 120). float.Parse throws if a coordinate is missing
        // or not numeric.
        string[] strs = strID.Split('_');
        Vector2 pos;
        pos.x = float.Parse(strs[1]);
        pos.y = float.Parse(strs[2]);


        // false marks the move as coming from the 2D view.
        DragProductToU3D.dragProductToU3D.moveDrag(pos, false);

    }

    /// <summary>
    /// 2D产品拖动完成事件
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserReleaseEvent2D(string strID)
    {

        // Same '<id>_<x>_<y>' format as the move event; strs[0] is the dropped item.
        string[] strs = strID.Split('_');
        Vector2 pos;
        pos.x = float.Parse(strs[1]);
        pos.y = float.Parse(strs[2]);

        // Offline iPad drops load the product record from the local database. Every other case
        // goes through the loading-box path, which fetches the data itself.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            // Opened and closed around the single read, as in the other database wrappers.
            database.OpenDB(strDataLocalCurrenPath);
            Products products = new Products();
            products = database.fnGetReleaseData(strs[0], null, null);
            database.CloseDB();

            // IDs longer than 10 characters go to endDragZuHe; shorter ones are placed as a single
            // product with the record read above.
            if (strs[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(strs[0], pos, false);
            }
            else
            {
                DragProductToU3D.dragProductToU3D.endDrag(products, pos, false);
            }

            // During the mobile guide, a drop made while the OK prompt is visible swaps it for the
            // congratulation prompt and ends the fitment guide.
            if (MobileGuid.IsMobileGuid)
            {
                if (MobileGuid.mobileguid.OK.activeSelf)
                {
                    MobileGuid.mobileguid.OK.SetActive(false);
                    MobileGuid.mobileguid.Congratulation.SetActive(true);

                    CUserInterface.fnEndFitmentGuide();
                }
            }
        }
        else
        {
            // Online, or on other devices, the same length rule decides between endDragZuHe and
            // the loading-box creation path.
            if (strs[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(strs[0], pos, false);
            }
            else
            {
                DragEndCreateLoadingBox.DragEnd(strs[0], false);
            }

        }
    }

    /// <summary>
    /// 通过筛选条件获取当前类型所有的产品的ID（返回数组）
    /// </summary>
    /// <param name="properties"></param>
    public List<string> fnGetCategoryIDsByProperties(string properties)
    {
        // Returns the IDs the local database matches for the filter string; the connection is
        // closed before returning.
        database.OpenDB(strDataLocalCurrenPath);
        List<string> proids = database.fnGetProductSortOnProperties(properties);
        database.CloseDB();
        return proids;
    }

    /// <summary>
    /// 通过产品ID返回产品的贴图下载地址
    /// </summary>
    /// <param name="proID"></param>
    /// <returns></returns>
    public string fnGetD3ProductTexDownloadURLByProID(long proID)
    {
        string downloadName;

        database.OpenDB(strDataLocalCurrenPath);
        // The returned name comes straight from the database helper; this method adds no fallback.
        downloadName = database.fnGetD3ProductTexDownloadNameByProID(proID);
        database.CloseDB();

        return downloadName;
    }

    /// <summary>
    /// Returns whatever the database helper gives for the category ID.
    /// </summary>
    public string fnGetCategoryCNameWithID(int ID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        string category = database.fnGetCategoryCNameWithID(ID);
        database.CloseDB();
        return category;

    }
    /// <summary>
    /// 通过产品ID或者产品GUID(二选一) 给列表指定规格 PDID
    /// </summary>
    /// <param name="dID"></param>
    /// <param name="dGUID"></param>
    /// <returns></returns>
    public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetail(string dID, string dGUID = null)
    {
        // dGUID is optional; the helper selects the price option by ID or by GUID.
        ProductPriceOptionDetails priceOptionDetails;
        database.OpenDB(strDataLocalCurrenPath);
        priceOptionDetails = database.fnGetD3ProductPriceOptionDetailByIDOrGUID(dID, dGUID);
        database.CloseDB();

        return priceOptionDetails;
    }

    /// <summary>
    /// 退出一面墙或者地面的整体删除
    /// </summary>
    public void fnDeleteHouseImage(List<string> guids)
    {
        // Deletes image rows for all given GUIDs in one database call.
        database.OpenDB(strDataLocalCurrenPath);
        database.fnDeleteHouseImageData(guids);
        database.CloseDB();
    }

    #region Models

    /// <summary>
    /// 获取产品的贴图宽 高
    /// </summary>
    /// <returns></returns>
    public Products fnGetProducts(string proID, string modelID = null,string makeupID = null)
    {
        // Starts from an empty Products, so callers get a non-null object even for an empty or
        // unknown ID. fnReplaceProductToU3D relies on this and checks ID and CategoryID instead of
        // null.
        Products products = new Products();
        if (!string.IsNullOrEmpty(proID) && PCDatabase.allProductsDataDic.ContainsKey(proID))
        {
            // Converted from the cached server data. The model list is then rebuilt from the
            // product-to-model relation rather than kept from the conversion.
            products = PCDatabase.allProductsDataDic[proID].serviceDataToLocalData();

            if (products.ModelList == null)
                products.ModelList = new List<ProductModels>();

            // Cleared so that only models listed in proAndModelRelationalDic end up in the result.
            // Model GUIDs missing from allProductModelsDataDic are skipped.
            products.ModelList.Clear();
            if (PCDatabase.proAndModelRelationalDic.ContainsKey(proID))
            {
                foreach (string modelGUID in PCDatabase.proAndModelRelationalDic[proID])
                {
                    if (PCDatabase.allProductModelsDataDic.ContainsKey(modelGUID))
                    {
                        ServiceResponseProductModelData modelData = PCDatabase.allProductModelsDataDic[modelGUID];
                        products.ModelList.Add(modelData.serverDataToLocalData(proID));
                    }
                }
            }

            // Only the first model's first makeup texture fills the floor and around-corner
            // download fields; other models and textures do not affect them.
            if (products.ModelList != null && products.ModelList.Count > 0)
            {
                ProductModels model = products.ModelList[0];
                if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
                { 
                    ProductModelTextures texture = model.ModelMakeUPList[0];
                    products.FloorTexturedownloadURL = texture.ImageU3DUrl;
                    products.FloorTextureResourceSize = texture.ImageU3DFileResourceSize;
                    products.AroundCornerURL = texture.AroundCornerU3DUrl;
                    products.AroundCornerResourceSize = texture.AroundCornerU3DFileResourceSize;
                }
            }
        }

        return products;

    }

    /// <summary>
    /// iOS 本地自我remove mesh 使用
    /// </summary>
    /// <param name="proIDs"></param>
    /// <returns></returns>
    public Dictionary<string, Products> fnGetProductsByIDs(List<string> proIDs)
    {
        // Keyed by product ID, and empty or unknown IDs are left out. A known ID must not appear
        // twice in proIDs, because Dictionary.Add throws on a duplicate key.
        Dictionary<string, Products> results = new Dictionary<string, Products>();
        foreach (string proid in proIDs)
        {
            if (!string.IsNullOrEmpty(proid) && PCDatabase.allProductsDataDic.ContainsKey(proid))
            {
                Products products = PCDatabase.allProductsDataDic[proid].serviceDataToLocalData();

                if (products.ModelList == null)
                    products.ModelList = new List<ProductModels>();
                products.ModelList.Clear();
                if (PCDatabase.proAndModelRelationalDic.ContainsKey(proid))
                {
                    foreach (string modelGUID in PCDatabase.proAndModelRelationalDic[proid])
                    {
                        if (PCDatabase.allProductModelsDataDic.ContainsKey(modelGUID))
                        {
                            ServiceResponseProductModelData modelData = PCDatabase.allProductModelsDataDic[modelGUID];
                            products.ModelList.Add(modelData.serverDataToLocalData(proid));
                        }
                    }
                }


                // The same first-model, first-texture rule as fnGetProducts fills the download
                // fields.
                if (products.ModelList != null && products.ModelList.Count > 0)
                {
                    ProductModels model = products.ModelList[0];
                    if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
                    {
                        ProductModelTextures texture = model.ModelMakeUPList[0];
                        products.FloorTexturedownloadURL = texture.ImageU3DUrl;
                        products.FloorTextureResourceSize = texture.ImageU3DFileResourceSize;
                        products.AroundCornerURL = texture.AroundCornerU3DUrl;
                        products.AroundCornerResourceSize = texture.AroundCornerU3DFileResourceSize;
                    }
                }

                results.Add(proid, products);
            }
        }

        return results;

    }
    #endregion

    /// <summary>
    /// 检查户型是否需要修复guid
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public bool fnCheckHouseNeedFixGUID(string guid)
    {
        bool isFix;

        database.OpenDB(strDataLocalCurrenPath);
        // The database decides whether the house with this GUID needs its GUIDs repaired; this
        // wrapper only opens and closes around the check.
        isFix = database.fnCheckHouseNeedFixGUIDByGUID(guid);
        database.CloseDB();
        return isFix;
    }


    public long fnGetTextureIDByProductID(string proID)
    {
        // Returns 0 when the product, its models or its textures are missing, and also when the
        // texture ID is not numeric, because TryParse writes 0 on failure.
        long id = 0;

        if (!string.IsNullOrEmpty(proID) && PCDatabase.allProductsDataDic.ContainsKey(proID))
        {
            Products products = PCDatabase.allProductsDataDic[proID].serviceDataToLocalData();

            if (products.ModelList == null)
                products.ModelList = new List<ProductModels>();
            products.ModelList.Clear();
            if (PCDatabase.proAndModelRelationalDic.ContainsKey(proID))
            {
                foreach (string modelGUID in PCDatabase.proAndModelRelationalDic[proID])
                {
                    if (PCDatabase.allProductModelsDataDic.ContainsKey(modelGUID))
                    {
                        ServiceResponseProductModelData modelData = PCDatabase.allProductModelsDataDic[modelGUID];
                        products.ModelList.Add(modelData.serverDataToLocalData(proID));
                    }
                }
            }


            if (products.ModelList != null && products.ModelList.Count > 0)
            {
                ProductModels model = products.ModelList[0];

                if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
                {
                    ProductModelTextures texture = model.ModelMakeUPList[0];
                    // The first model's first texture ID is used, matching the texture that
                    // fnGetProducts exposes.
                    long.TryParse(texture.ID, out id);
                }
            }
        }

        return id;
    }

    /// <summary>
    /// 获取种类相关信息
    /// </summary>
    /// <param name="allproids"></param>
    /// <returns></returns>
    public Dictionary<string, ProduceSortList> fnGetProductSort(List<string> allproids)
    {
        // A repeated ID just overwrites its entry with the same sort, so duplicates in allproids
        // are accepted.
        Dictionary<string, ProduceSortList> sorts = new Dictionary<string, ProduceSortList>();

        foreach (string proid in allproids)
        {
            // Products missing from the cache keep the common sort.
            ProduceSortList pSort = ProduceSortList.defaultCommon;
            if (PCDatabase.allProductsDataDic.ContainsKey(proid))
            {
                ServiceResponseProductData prod = PCDatabase.allProductsDataDic[proid];
                pSort = database.fnGetProductSort(proid, prod.CategoryID);
            }
            if (!sorts.ContainsKey(proid))
            {
                sorts.Add(proid, pSort);
            }
            else
            {
                sorts[proid] = pSort;
            }
        }

        return sorts;
    }

    /// <summary>
    /// 不是服务器顺序  应该使用LocalSort
    /// </summary>
    /// <param name="proIDStr"></param>
    /// <returns></returns>
    public ProduceSortList fnGetProductSortByProductID(string proIDStr)
    {
        // The cached product's category ID is needed for the lookup; unknown IDs fall through to
        // the common sort.
        if (PCDatabase.allProductsDataDic.ContainsKey(proIDStr))
        {
            ServiceResponseProductData prod = PCDatabase.allProductsDataDic[proIDStr];
            return database.fnGetProductSort(proIDStr, prod.CategoryID);
        }

        return ProduceSortList.defaultCommon;
    }

    /// <summary>
    /// 户型下载完成更新
    /// </summary>
    /// <param name="groupGUID"></param>
    public void fnGroupDownloadedUpdateByGroupGUID(string groupGUID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // Marks the group as downloaded in the local database.
        database.fnGroupDownloadedUpdateDB(groupGUID);
        database.CloseDB();
    }

    /// <summary>
    /// 获取关联产品
    /// </summary>
    /// <returns></returns>
    public RelationProduct fnGetRelationProduct(string proID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        RelationProduct product = database.fnGetRelationProduct(proID);
        database.CloseDB();
        return product;
    }

    /// <summary>
    /// 3D 用户拖动释放
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserReleaseEvent3D(string strID)
    {
        // The payload is '<id>_<x>_<y>' plus optional fields. For a tap-add the fourth field is
        // TapAddProduct. For qiang, ding and yaoxian, fields 3 to 5 form the material name.
        string[] strs = strID.Split('_');
        Vector2 pos;
        pos.x = float.Parse(strs[1]);
        pos.y = float.Parse(strs[2]);

        // A tap-add of a single product on iPad (ID of at most 10 characters) first turns the 3D
        // camera toward where the product belongs. Ceiling items force the pitch to -75 or lower;
        // everything else to 65 or higher. A ceiling light tapped at idealPitch 30 sets it to -75;
        // a sofa tapped at 30 sets it to 65.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && strs.Length >= 4 && strs[3] == "TapAddProduct" &&strs[0].Length <= 10)
        {
            ProduceSortList prodSort = Instance.fnGetProductSortByProductID(strs[0]);
            // Ceiling-light and ceiling-structure sorts share the downward clamp.
            if (prodSort == ProduceSortList.defaultXiDingDengID || prodSort == ProduceSortList.defaultDiaoDengID || prodSort == ProduceSortList.defaultDiaoDing || prodSort == ProduceSortList.defaultLiang)
            {
                // Rotation is enabled on the global 3D camera, while the pitch is read and written
                // on the 3D house's own camera.
                GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = true;

                if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch > -75f)
                {
                    CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = -75f;
                }
      
            }
            else if (prodSort == ProduceSortList.defaultTianHuaBanID || prodSort == ProduceSortList.defaultDingQi || prodSort == ProduceSortList.defaultKouBan)
            {
                // The ceiling-surface sorts get the same -75 clamp as the ceiling lights.
                GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = true;
                if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch > -75f)
                {
                    CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = -75f;
                }

            }
            else
            {
                // All other sorts are floor or wall items; a pitch below 65 is raised to 65.
                GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = true;
                if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch < 65f)
                {
                    CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 65f;
                }

            }
        } 



        // Offline iPad drops build or load the product locally instead of going through the
        // loading box.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            Products products = new Products();
            // The three material keywords create a placeholder material with ID '0' whose name
            // joins fields 3 to 5 with '_'. For example, 'qiang_10_20_a_b_c' gives the name
            // 'a_b_c'. These payloads need at least six fields.
            if (strs[0] == "qiang")
            {
                products.ID = "0";
                products.IsMaterial = true;
                products.Name = strs[3] + "_" + strs[4] + "_" + strs[5];
                products.proSort = ProduceSortList.defaultQiangZhiID;
            }
            else if (strs[0] == "ding")
            {
                products.ID = "0";
                products.IsMaterial = true;
                products.Name = strs[3] + "_" + strs[4] + "_" + strs[5];
                products.proSort = ProduceSortList.defaultTianHuaBanID;
            }
            else if (strs[0] == "yaoxian")
            {
                products.ID = "0";
                products.IsMaterial = true;
                products.Name = strs[3] + "_" + strs[4] + "_" + strs[5];
                products.proSort = ProduceSortList.defaultYaoXian;
            }
            else
            {
                // Any other ID is read from the local database.
                database.OpenDB(strDataLocalCurrenPath);
                products = database.fnGetReleaseData(strs[0], null, null);
                database.CloseDB();
            }

            // The length rule matches fnUserReleaseEvent2D: more than 10 characters uses
            // endDragZuHe. true marks the drop as 3D.
            if (strs[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(strs[0], pos, true);
            }
            else
            {
                DragProductToU3D.dragProductToU3D.endDrag(products, pos, true);
            }
        }
        else
        {
            // Online drops use endDragZuHe for long IDs and the loading-box path with the 3D flag
            // otherwise.
            if (strs[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(strs[0], pos, true);
            }
            else
            {
                DragEndCreateLoadingBox.DragEnd(strs[0], true);
            }
        }
    }

    /// <summary>
    /// 3D 用户拖动开始
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserDragEvent3D(string strID)
    {

        // Mirrors the material keywords in fnUserReleaseEvent3D so the drag begins with the same
        // sort the drop will use.
        ProduceSortList pSort;

        if (strID == "qiang")//立体
        {
            pSort = ProduceSortList.defaultQiangZhiID;
        }
        else if (strID == "ding")//平面
        {
            pSort = ProduceSortList.defaultTianHuaBanID;
        }
        else if (strID == "yaoxian")//腰线
        {
            pSort = ProduceSortList.defaultYaoXian;
        }
        else
        {
            // Ordinary products use the common sort unless they are cached with a category.
            pSort = ProduceSortList.defaultCommon;


            if (PCDatabase.allProductsDataDic.ContainsKey(strID))
            {
                ServiceResponseProductData prod = PCDatabase.allProductsDataDic[strID];
                pSort = database.fnGetProductSort(strID, prod.CategoryID);
            }
        }

        DragProductToU3D.dragProductToU3D.beginDrag(pSort);
    }

    /// <summary>
    /// 3D 用户自定义图片拖动中
    /// </summary>
    /// <param name="strID"></param>
    public void fnsendOnFingerCustomMove3D(string strID)
    {
        // This payload has no leading ID: it is '<x>_<y>'. On iOS the point is converted with
        // IosPositionToU3D before use.
        string[] strs = strID.Split('_');
        Vector2 pos;
        pos.x = float.Parse(strs[0]);
        pos.y = float.Parse(strs[1]);

        if (ShareMethods.CheckPlatformIsiOS())
        {
            pos = ShareMethods.IosPositionToU3D(pos);
        }

        CHouse3D_DragObject.current.fingerBeginEventCreateUserCustomImage(pos);
    }

    /// <summary>
    /// 3D 创建用户自定义图片
    /// </summary>
    /// <param name="strID"></param>
    public void fnsendCreateCustomObject3D(string strID)
    {
        // Here the first field names the image: '<name>_<x>_<y>'. The same iOS conversion applies.
        string[] strs = strID.Split('_');
        Vector2 pos;
        pos.x = float.Parse(strs[1]);
        pos.y = float.Parse(strs[2]);

        if (ShareMethods.CheckPlatformIsiOS())
        {
            pos = ShareMethods.IosPositionToU3D(pos);
        }

        CHouse3D_DragObject.current.fingerUpEventCreateUserCustomImage(pos, strs[0]);
    }

    public void fnsendClickCustomObject3D(string jsonvalue)
    {
        // The JSON is handed to the 3D house unchanged; that component parses it.
        CHouse3D.cHouse3D.ModificationCustomImageTransitionData(jsonvalue);
    }

    public void fnsendDeleteCustomObject3D()
    {
        CHouse3D.cHouse3D.DeleteCustomImageTransitionData();
    }

    public void fnCancelDragEnabled_True3D()
    {
        // Turns dragging back on in the 3D house; the False variant below turns it off.
        CHouse3D.cHouse3D.CancelDragEnabled_True();
    }

    public void fnCancelDragEnabled_False3D()
    {
        CHouse3D.cHouse3D.CancelDragEnabled_False();
    }

    public void fnCancelDragEnabled_True2D()
    {
        // Sets the 2D drawer's IsUserCntrol flag directly; fnCancelDragEnabled_False2D clears it.
        DrawRoomScript.drawRoomScript.IsUserCntrol = true;
    }

    public void fnCancelDragEnabled_False2D()
    {
        DrawRoomScript.drawRoomScript.IsUserCntrol = false;
    }

    public void fnSetHouseOwnerRequestIDToU3D(string jsonvalue)
    {
        // Requires Draw2D to be present.
        Draw2D.SetHouseOwnerRequestID(jsonvalue);
    }

    public void fnShowHideInterWall3D(string state)
    {
        CHouse3D.cHouse3D.ShowHideInterWall(state);
    }

    public void fnShowHideFloor2D(string state)
    {
        // Shows or hides the 2D facsimile image; the state string is interpreted by the drawer.
        Draw2D.ShowHideFacsimileImage(state);
    }

    /// <summary>
    /// 生成云渲染数据
    /// </summary>
    public void fnCloudRenderJSON()
    {
        // Home mode builds the whole-home cloud-render result; any other mode builds the regular
        // one.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            CHouse3D.cHouse3D.CreateHomeModeCloudrenderResult();
        }
        else
        {
            CHouse3D.cHouse3D.CreateCloudRenderResult();
        }
    }

    public void fnSetCloudRender(string state)
    {
        CHouse3D.cHouse3D.SetCurCloudRenderStatus(state);
    }

    public void fnSetCurCloudPanorama(string state)
    {
        CHouse3D.cHouse3D.SetCurCloudPanorama(state);
    }

    public void fnAutoCurCloudPanorama()
    {
        // Sets the panorama automatically and then rebuilds the cloud-render JSON, so the result
        // reflects the new panorama.
        CHouse3D.cHouse3D.AutoSetCurCloudPanorama();
        fnCloudRenderJSON();
    }

    public void fnDisplayRenderImgOrPanoramaClearAll3D()
    {
        ShareMethods.shareMethods.displayRenderImgOrPanoramaClearAll3D();
    }

    public void fnCloseRenderImgOrPanoramaDisplay3D()
    {
        ShareMethods.shareMethods.closeRenderImgOrPanoramaDisplay3D();
    }

    public void fnCheckCloudPanorama(string info)
    {
        CHouse3D.cHouse3D.checkCloudPanorama(info);
    }

    /// <summary>
    /// 云渲染进度更新
    /// </summary>
    /// <param name="state"></param>
    public void fnCloudRenderProgress(string state)
    {
        // Both undo histories are marked changed before the payload is checked, so even an ignored
        // payload marks the design as modified.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;

        // Payloads of five characters or fewer are ignored; this also covers null and empty.
        if (string.IsNullOrEmpty(state) || state.Length <= 5)
            return;

        SetRenderProgressData progressData = JsonConvert.DeserializeObject<SetRenderProgressData>(state);
        // Only the first screenshot with a matching CloudRenderID is updated, and the break ends
        // the search there. A progress of 100 or more also stores the final image URLs, with both
        // the download URL and the full URL set to ImageURL.
        foreach (D3ProductScreenshotRelationshipDto data in ShareMethods.currentProgramData.solutionTextures)
        {
            if (data.CloudRenderID == progressData.RenderID)
            {
                data.CloudRenderProgress = progressData.RenderProgress;
                if (progressData.RenderProgress >= 100)
                {
                    data.downLoadUrl = progressData.ImageURL;
                    data.SmallImageUrl = progressData.SmallImageURL;
                    data.downLoadAllUrl = progressData.ImageURL;
                }
                break;
            }
        }
    }

    public void fnSetCloudPerspective(string cValue)
    {
        CHouse3D.cHouse3D.SetCurCloudPerspective(cValue);
    }

    /// <summary>
    /// 设置腰线宽度和离地高度
    /// </summary>
    /// <param name="cValue"></param>
    public void SetYaoXianTypeToU3D(string cValue)
    {
        // The payload is '<width>_<marginFloor>_<applyToGroup>', for example '120_900_1'. With
        // flag '1' and a group GUID, every waist line in allYaoXianDtoList that shares the group
        // gets the new values; otherwise only the selected one changes. Each changed item is
        // refreshed.
        string[] strs = cValue.Split('_');
        // Needs a selected 3D product that carries FurnitureInfo3D with a yaoXianDto.
        YaoXianDto yaoXian = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
        if (strs[2] == "1" && !string.IsNullOrEmpty(yaoXian.MyGroupGUID))
        {
            foreach (YaoXianDto item in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList)
            {
                if (item.MyGroupGUID == yaoXian.MyGroupGUID)
                {
                    item.Width = float.Parse(strs[0]);
                    item.MarginFloor = float.Parse(strs[1]);
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(item, false);
                }
            }
        }
        else
        {
            yaoXian.Width = float.Parse(strs[0]);
            yaoXian.MarginFloor = float.Parse(strs[1]);
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(yaoXian, false);
        }
    }

    /// <summary>
    /// 手动绘制波打线
    /// </summary>
    /// <param name="cValue"></param>
    public void CreateBoDaXianByStrToU3D(string cValue)
    {
        // Only 'Hand' is handled. Drawing starts only in 3D. In 2D the user is told to enter 3D
        // first, and the drawing state is switched off.
        if (cValue == "Hand")
        {
            if (ShareMethods.is3D)
            {
                CHouse3D.cHouse3D.isBeginDrawBoDaXian = true;
                CHouse3D.cHouse3D.setBoDaXianOpenDrawState(true);
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("请先进入3D,再进行手动绘制波打线", 0);
                CHouse3D.cHouse3D.isBeginDrawBoDaXian = false;
                CHouse3D.cHouse3D.setBoDaXianOpenDrawState(false);
            }
        }
    }

    public void AutoCreateBoDaXianToU3D(string cValue)
    {
        // The whole value goes to the automatic creator, which parses it.
        DownloadAndCreateAssect.downloadAndCreateAssect.autoCreateBoDaXianData(cValue);
    }

    public void fnSetBoDaXianTypeToU3D(string cValue)
    {
        // The value is parsed as a float length; non-numeric text throws.
        Draw3D.SetCurrentBoDaXianLength(float.Parse(cValue));
    }

    /// <summary>
    /// 修改瓷砖规格
    /// </summary>
    /// <param name="cValue"></param>
    public void CiZhuanGuiGeToU3D(string cValue)
    {
        // Dispatch on the selected object's tag. Floor changes the room floor texture,
        // boDaXianFenQu objects change their own floor texture, and any other selection is handled
        // as a wall or waist-line surface.
        if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.tag == "Floor")
        {
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(Draw3D.currentChooseProduct.name);
            // Undo is recorded and the UV change applied only when the room already has a floor
            // texture.
            if (!string.IsNullOrEmpty(room.floorTextureID))
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFloorTexture, room, (BoDaXianDto)null, (string)null, (Products)null, cValue);
                ShareMethods.SetNewFloorUVMeshChange(Draw3D.currentChooseProduct, cValue);
            }
        }
        else if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.tag == "boDaXianFenQu")
        {
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
            // The boDaXianFenQu object carries its data on FurnitureInfo3D; its floor texture must
            // have a product ID before anything changes.
            BoDaXianDto boDaXian = Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
            if (boDaXian.FloorTex != null && boDaXian.FloorTex.ProductID != null)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFloorTexture, (RoomDto)null, boDaXian, (string)null, (Products)null, cValue);
                // Product IDs above ShareMethods.newDizhuanID use the newer UV routine and others
                // use the older one. If newDizhuanID were 5000, ID '6001' would take
                // SetNewFloorUVMeshChange.
                if (int.Parse(boDaXian.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(Draw3D.currentChooseProduct, cValue);
                }
                else
                {
                    ShareMethods.SetFloorUVMeshChange(Draw3D.currentChooseProduct, cValue);
                }
            }
        }
        else if (Draw3D.currentChooseProduct != null)
        {
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
            // Any value containing '1_' gets a '_0' suffix before use; for example, '1_600_300'
            // becomes '1_600_300_0'.
            if (cValue.Contains("1_"))
            {
                cValue += "_0";
            }

            // Wall pieces are children of the wall object, so the wall record is looked up by the
            // parent's name.
            if (Draw3D.currentChooseProduct.transform.parent != null && Draw3D.currentChooseProduct.CompareTag("Wall"))
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(Draw3D.currentChooseProduct.transform.parent.name);
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeWallTexture, wall, (RoomProductDto)null, (List<string>)null, cValue, (List<string>)null);
            }
            else if (Draw3D.currentChooseProduct.CompareTag("yaoxianfenqu") && Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>() != null && Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
            {
                YaoXianDto yaoXian = Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
                // The current waist-line record is serialised before the change and kept as the
                // undo snapshot.
                List<string> oldDatas = new List<string>();
                oldDatas.Add(JsonConvert.SerializeObject(yaoXian));
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXianWallTexture, (RoomWallDto)null, (RoomProductDto)null, (List<string>)null, (string)null, oldDatas);
            }
            // Applied to every non-floor selection, whether or not an undo entry was recorded
            // above.
            ShareMethods.SetYaoxianUVMeshChange(Draw3D.currentChooseProduct, cValue);
        }
    }

    public void MiniModelMaterialChange(string value)
    {
    }

    /// <summary>
    /// 拼花操作：0 平移 1 尺寸 2 角度 3 贴图 4 复制 5 镜像 6 删除
    /// </summary>
    /// <param name="cValue"></param>
    public void PinHuaGuiGeTo3D(string cValue)
    {
        // In 3D the 3D house's selection is used, in 2D the drawer's; without a selection nothing
        // happens.
        GameObject chooseObj = null;
        if (ShareMethods.is3D)
        {
            chooseObj = CHouse3D.cHouse3D.currentChooseProduct;
        }
        else
        {
            chooseObj = DrawRoomScript.drawRoomScript.currentChooseProduct;
        }

        if (chooseObj == null)
            return;

        // The payload is '<op>_...'. Op 0 moves up, down, left or right; 1 sets the size from
        // '<w>_<h>'; 2 sets the angle; 3 changes the texture using two fields; 4 copies; 5 mirrors
        // with one field; 6 deletes. Other ops do nothing.
        string[] strs = cValue.Split('_');
        if (strs[0] == "0")
        {
            // An unknown direction leaves both steps at 0, so setPinHuaPos is still called with no
            // movement. '0_left' moves by (-1, 0).
            float moveX = 0f;
            float moveY = 0f;
            string direction = strs[1];
            if (direction == "up")
            {
                moveY = 1f;
            }
            else if (direction == "down")
            {
                moveY = -1f;
            }
            else if (direction == "left")
            {
                moveX = -1f;
            }
            else if (direction == "right")
            {
                moveX = 1f;
            }
            DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaPos(chooseObj, moveX, moveY);
        }
        else if (strs[0] == "1")
        {
            float width = float.Parse(strs[1]);
            float height = float.Parse(strs[2]);
            DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaSize(chooseObj, width, height);
        }
        else if (strs[0] == "2")
        {
            float angle = float.Parse(strs[1]);
            DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaAngle(chooseObj, angle);
        }
        else if (strs[0] == "3")
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaTexture(chooseObj, strs[1], strs[2]);
        }
        else if (strs[0] == "4")
        {
            // Copying runs as a coroutine on this component, so it continues over later frames.
            StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(chooseObj, ShareMethods.is3D));
        }
        else if (strs[0] == "5")
        {
            ChangeProduct.Instance.FurnitureMirrorImage(strs[1], chooseObj, ShareMethods.is3D, true);
        }
        else if (strs[0] == "6")
        {
            ChangeProduct.Instance.DeleteFurniture(chooseObj, true, ShareMethods.is3D);
        }
    }

    /// <summary>
    /// 设置贴图质量
    /// </summary>
    /// <param name="str"></param>
    public void fnSetTextureQualityToU3D(string str)
    {
        // The payload is '<quality>_<source>'. The quality is stored only when it differs from the
        // current one, and textures refresh only when the source is also 'iOSSet'. An unchanged
        // quality does nothing.
        string[] strs = str.Split('_');
        if (ShareMethods.shareMethods.curTextureQuality != strs[0])
        {
            ShareMethods.shareMethods.curTextureQuality = strs[0];
            if (strs[1] == "iOSSet")
            {
                CHouse3D.cHouse3D.refreshTextureByCurTextureQuality();
            }
        }
    }

    /// <summary>
    /// 把当前产品的材质应用到房间内相同的产品
    /// </summary>
    public void fnSetMatRefreshPro()
    {
        // Without a 3D selection the host gets a failure toast.
        if (CHouse3D.cHouse3D.currentChooseProduct == null)
        {
            Instance.fnNewAlertCommonToast3DToIOS("应用失败,请重新尝试", 0);
            return;
        }

        // the chosen 3D object is named "<GUID>_3D"
        string chooseName = CHouse3D.cHouse3D.currentChooseProduct.name.Split('_')[0];
        // Targets are limited to the clicked room: its product list for products and its wall list
        // for doors, holes and windows.
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        RoomProductDto product = ShareMethods.GetProductDataByGUID(chooseName);
        // Mini-version products are tried first, then doors, holes and windows looked up by the
        // same GUID. The first mini-version match handles the request and returns.
        if (product != null && product.isMiniVersion)
        {
            // Serialising once and deserialising for each target gives every matching product its
            // own freshly built material list.
            string matJson = JsonConvert.SerializeObject(product.miniModelChangeMat);
            List<string> oldDatas = new List<string>();
            // Only products in the room with the same productID, not deleted (DeleteStatus 0) and
            // with a 3D object are changed. Each one's prior state is serialised into oldDatas
            // before the change, for the undo entry.
            foreach (string guid in room.RoomProductDtoGUIDList)
            {
                if (guid == product.gUID)
                    continue;
                RoomProductDto other = ShareMethods.GetProductDataByGUID(guid);
                if (other != null && other.DeleteStatus == 0 && product.productID == other.productID)
                {
                    GameObject otherObj = ShareMethods.GetProduct3DGObj(other.gUID);
                    if (otherObj != null)
                    {
                        oldDatas.Add(JsonConvert.SerializeObject(other));
                        other.miniModelChangeMat = JsonConvert.DeserializeObject<List<RoomProductMiniModelChangeMat>>(matJson);
                        ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(otherObj, other.miniModelChangeMat, other.productID, false);
                    }
                }
            }
            // One undo entry covers every product changed in this pass, with the source product as
            // its reference.
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, product, oldDatas, (RoomWallDoorDto)null, (RoomWallWindowDto)null, (RoomWallHoleDto)null);
            Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
            return;
        }

        RoomWallDoorDto doorDto = ShareMethods.GetDoorDataByGUID(chooseName);
        RoomWallHoleDto holeDto = ShareMethods.GetHoleDataByGUID(chooseName);
        RoomWallWindowDto windowDto = ShareMethods.GetWindowDataByGUID(chooseName);

        // Doors are matched by doorProductID across the room's walls. Each match gets a new list
        // built from the selected door's materials and is repainted in 3D.
        if (doorDto != null && doorDto.isMiniVersion)
        {
            List<string> oldDatas = new List<string>();
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (!room.WallGUIDList.Contains(wall.gUID))
                    continue;
                foreach (RoomWallDoorDto other in wall.WallDoorList)
                {
                    if (doorDto.gUID != other.gUID && other != null && other.DeleteStatus == 0 && doorDto.doorProductID == other.doorProductID)
                    {
                        GameObject otherObj = ShareMethods.GetWinAndDoor3DGObj(other.gUID, null);
                        if (otherObj != null)
                        {
                            oldDatas.Add(JsonConvert.SerializeObject(other));
                            other.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(doorDto.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(otherObj, other.miniModelChangeMat, other.doorProductID, false);
                        }
                    }
                }
            }
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, (RoomProductDto)null, oldDatas, doorDto, (RoomWallWindowDto)null, (RoomWallHoleDto)null);
            Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
            return;
        }

        // Holes follow the same rule as doors, also matched on doorProductID.
        if (holeDto != null && holeDto.isMiniVersion)
        {
            List<string> oldDatas = new List<string>();
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (!room.WallGUIDList.Contains(wall.gUID))
                    continue;
                foreach (RoomWallHoleDto other in wall.WallHoleList)
                {
                    if (holeDto.gUID != other.gUID && other != null && other.DeleteStatus == 0 && holeDto.doorProductID == other.doorProductID)
                    {
                        GameObject otherObj = ShareMethods.GetWinAndDoor3DGObj(other.gUID, null);
                        if (otherObj != null)
                        {
                            oldDatas.Add(JsonConvert.SerializeObject(other));
                            other.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(holeDto.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(otherObj, other.miniModelChangeMat, other.doorProductID, false);
                        }
                    }
                }
            }
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, (RoomProductDto)null, oldDatas, (RoomWallDoorDto)null, (RoomWallWindowDto)null, holeDto);
            Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
            return;
        }

        // Windows follow the same rule, again matched on doorProductID.
        if (windowDto != null && windowDto.isMiniVersion)
        {
            List<string> oldDatas = new List<string>();
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (!room.WallGUIDList.Contains(wall.gUID))
                    continue;
                foreach (RoomWallWindowDto other in wall.WallWindowList)
                {
                    if (windowDto.gUID != other.gUID && other != null && other.DeleteStatus == 0 && windowDto.doorProductID == other.doorProductID)
                    {
                        GameObject otherObj = ShareMethods.GetWinAndDoor3DGObj(other.gUID, null);
                        if (otherObj != null)
                        {
                            oldDatas.Add(JsonConvert.SerializeObject(other));
                            other.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(windowDto.miniModelChangeMat);
                            ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(otherObj, other.miniModelChangeMat, other.doorProductID, false);
                        }
                    }
                }
            }
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, (RoomProductDto)null, oldDatas, (RoomWallDoorDto)null, windowDto, (RoomWallHoleDto)null);
            Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
            return;
        }

        // Reached when the selection is none of the mini-version kinds.
        Instance.fnNewAlertCommonToast3DToIOS("应用失败,请重新尝试", 0);
    }

    public void fnBaseCompileModelSetList(string str)
    {
        CHouse3D.cHouse3D.GetModelMeshCountList(str);
    }

    /// <summary>
    /// 上传图片
    /// </summary>
    /// <param name="str"></param>
    public void fnUploadImage(string str)
    {
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            if (!string.IsNullOrEmpty(str))
            {
                if (str.ToLower().StartsWith("https://") || str.ToLower().StartsWith("http://"))
                {
                    CUserInterface.fnSetLoading("0");
                    return;
                }
                CUserInterface.fnSetLoading("0");
                MobileController.Instance.UploadImage(str);
            }
            else
            {
                CUserInterface.fnSetLoading("0");
            }
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            // On desktop and WebGL a local path goes to the facsimile real-scale handler instead;
            // URLs and empty values are ignored.
            if (!string.IsNullOrEmpty(str) && !str.ToLower().StartsWith("https://") && !str.ToLower().StartsWith("http://"))
            {
                UnityToPC.unityToPC._UserFacsimileRealScaleEnd(str);
            }
        }
    }

    public void fnClickHomePageLevel()
    {
        CUserInterface.fnModifyRecordMessage(ShareMethods.IsHaveModifyRecord());
    }

    public void fnSolutionIsChangedToHost()
    {
        CUserInterface.fnSolutionIsChanged();
    }

    public void fnPrintInventoryData()
    {
        // The 3D house builds the inventory data and the host receives it as one call.
        CUserInterface.fnPrintInventoryDataToIos(CHouse3D.cHouse3D.RequestPrintInventoryData());
    }

    public void fnBuyProductsData()
    {
        CUserInterface.fnBuyProductsDataToiOS(CHouse3D.cHouse3D.RequestBuyProductsData());
    }

    /// <summary>
    /// 3D 用户拖动中
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserMovingEvent3D(string strID)
    {
        string[] strs = strID.Split('_');
        Vector2 pos;
        pos.x = float.Parse(strs[0]);
        pos.y = float.Parse(strs[1]);

        // Unlike the 2D move, this payload has no ID field: '<x>_<y>'. true marks the 3D view.
        DragProductToU3D.dragProductToU3D.moveDrag(pos, true);
    }



    /// <summary>
    /// 3D 修改参数
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserModifyProduce3D(string strMessage)
    {
        CHouse3D.cHouse3D.Modification3DHouseParams(strMessage);
    }

    /// <summary>
    /// 3D 修改窗或门
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserModifyWinAndDoor3D(string strMessage)
    {
        GameObject obj = CHouse3D.cHouse3D.currentChooseProduct;
        if (obj == null)
            return;
        // The selected object's name identifies which door or window to change; false is passed as
        // the last flag.
        CHouse3D.cHouse3D.Modification3DHouseWinDoor(strMessage, obj.name, false);
    }

    /// <summary>
    /// 修改是否消息提示 data继续
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnModifySaveDataBaseTo(string strMessage)
    {

        // All rooms are closed before the save starts.
        AccurateDrawShareMathods.current.AllRoomIsClosed();
        SaveDataBaseDto saveData = SaveDataBaseDto.toObject(strMessage);

        // DisplayType is normalised: 0 stays 0 and any other value becomes 1.
        if (saveData.DisplayType == 0)
        {
            ShareMethods.currentProgramData.DisplayType = 0;
        }
        else
        {
            ShareMethods.currentProgramData.DisplayType = 1;
        }
        ShareMethods.currentProgramData.IsShowSaveSucMsg = saveData.IsShowSaveSucMsg;
        bool autoClickSave = false;
        // Only AutoClickSave equal to 1 counts as an automatic save.
        if (saveData.AutoClickSave == 1)
        {
            autoClickSave = true;
        }
        // Saving runs as a coroutine with both leading flags false.
        StartCoroutine(Draw2D.SaveProgramDataToJson(false, false, autoClickSave));
    }

    /// <summary>
    /// iOS传译录入数据接口
    /// </summary>
    /// <param name="strMessage"></param>
    public void facsimileImageFilePathTo2D(string strMessage)
    {
        // The traced plan's design is made as a new room's is: the current design's id and GUID
        // (a new GUID when it has none), Scale 10.
        ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(ShareMethods.currentProgramData.id, ShareMethods.currentProgramData.gUID);
        // The new design object takes the owner request ID from the drawer.
        ShareMethods.currentProgramData.HouseOwnerRequestID = DrawRoomScript.drawRoomScript.HouseOwnerRequestID;
        // The drawer switches to version 1 before the facsimile image is loaded.
        Draw2D.changeVersionTo1();
        StartCoroutine(Draw2D.facsimileImageFilePath2(strMessage, true));
    }


    /// <summary>
    /// 我的方案进BUG 再进 进入套装平面图 修复方法
    /// iPad传译录入数据接口
    /// </summary>
    /// <param name="strMessage"></param>
    public void iPadFacsimileImageFilePathTo2D(string strMessage)
    {
        // Closes the iPad draw-way panel when one is present.
        DrawWayPanel drawWay = HouseUIManger.Instance.DrawWay_iPad;
        if (drawWay != null)
        {
            drawWay.Close();
        }

        PlayU3DData playU3DData = JsonConvert.DeserializeObject<PlayU3DData>(strMessage);

        string guid = System.Guid.NewGuid().ToString();
        // The default ID is a random negative number from -9999 to -100, because Random.Range
        // excludes its int upper bound of 10000. A non-zero houseLayoutSolutionID from the payload
        // replaces it. A new GUID is always generated.
        int proID = -UnityEngine.Random.Range(100, 10000);

        if (playU3DData != null)
        {
            if (playU3DData.houseLayoutSolutionID != 0)
            {
                proID = playU3DData.houseLayoutSolutionID;
            }
        }
        ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(proID, guid);
        
        if (playU3DData != null)
        {
            // ProviderType, basicsProviderType and ProviderVersion all take the payload's
            // ProviderVersion.
            ShareMethods.currentProgramData.ProviderType = playU3DData.ProviderVersion;
            ShareMethods.currentProgramData.basicsProviderType = playU3DData.ProviderVersion;
            ShareMethods.currentProgramData.ProviderVersion = playU3DData.ProviderVersion;

            // The client GUID and the name are overwritten only when the payload provides them.
            if (!string.IsNullOrEmpty(playU3DData.ClientGUID))
            {
                ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
            }

            if (!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
            {
                ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
            }

            DrawRoomScript.drawRoomScript.UserCompanyRange = playU3DData.UserCompanyRange;
        }

        ShareMethods.currentProgramData.HouseOwnerRequestID = DrawRoomScript.drawRoomScript.HouseOwnerRequestID;

        Draw2D.changeVersionTo1();
        // Reads the image path from the payload, so strMessage must deserialise to an object.
        StartCoroutine(Draw2D.facsimileImageFilePath2(playU3DData.iPadFacsimileImageFilePath, true));
    }

    public void OpenFacimileWithPath(string path)
    {
        // Phones close the draw-way window, load the image, open the facsimile panel in Fasmile
        // mode and show its tip. Every device then calls CombineInfo(1).
        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
        {
            MobileUIManager.GetWindow<MobileDrawWay>().Close();
            CUserInterface.userInterface.facsimileImageFilePath(path);
            MobileUIManager.GetWindow<MobileFacsimilePanel>().Open();
            MobileUIManager.GetWindow<MobileTopBtnPanel>().OpenWithType(OpenType.Fasmile);

            MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.SetActive(true);
        }
        PanelManger.CombineInfo(1);
    }
    /// <summary>
    /// 显隐面积
    /// </summary>
    /// <param name="jsonStr"></param>
    public void fnChangeShowLinMoDiTuStatusToMobile(string jsonStr)
    {
        CUserInterface.fnChangeShowLinMoDiTuStatus(jsonStr);
    }

    /// <summary>
    /// iOS传译平面图实际尺寸比接口
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnFacsimileRealScaleTo2D(string strMessage)
    {

        // The drawer parses the proportion message itself.
        Draw2D.facsimileChooseProportion(strMessage);
    }
    /// <summary>
    /// iOS扫描平面图结果读取计算
    /// </summary>
    /// <param name="strMessage"></param>
    public void facsimileScanningEnd(string strMessage)
    {
        DrawRoomScript.drawRoomScript.ReadOpenCVJson(strMessage);
    }

    /// <summary>
    /// 关闭扫描传译标志
    /// </summary>
    /// <param name="strMessage"></param>
    public void closeFacsimileScanningStatus(string strMessage)
    {
        // The scanning flag is always cleared. '2' also discards the OpenCV data, while '1' and
        // other values keep it.
        DrawRoomScript.drawRoomScript.isBeginFacsimileScanning = false;
        if (strMessage == "1")
        {

        }
        else if (strMessage == "2")
        {
            DrawRoomScript.drawRoomScript.clearOpenCVData();
        }
    }

    /// <summary>
    /// 给2D底图房间位置的参数
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnUserDrawRectRoom_End(string jsonstr)
    {
        Draw2D.SetRoomLocation(jsonstr);
    }

    /// <summary>
    /// 调整梯级线和顶限线高度入口
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnChangeTiJiaoXianAndDingXianHeight(string jsonstr)
    {
        // The value is integer-divided by 10 before use, so '125' becomes 12 and '9' becomes 0.
        int value = int.Parse(jsonstr);

        CHouse3D.cHouse3D.ChangeTiJiaoXianAndDingXianHeight(value / 10, true);
    }

    /// <summary>
    /// 删除梯级线和顶限线入口
    /// </summary>
    public void fnDeleteTiJiaoXianAndDingXian()
    {
        CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(true);
    }

    /// <summary>
    /// 撤销和重做入口
    /// </summary>
    /// <param name="status"></param>
    public void fnUndoOrRedoOperation(UndoOrRedoStatus status)
    {
        // 2D undo and redo go to the 2D history; 3D has its own history below.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.UndoOrRedoOperation(status);
    }

    public void fnUndoOrRedoOperation3D(UndoOrRedoStatus status)
    {
        CHous3D_UndoAndRedo.Instance.UndoOrRedoOperation(status);
    }
    /// <summary>
    /// 2D 进入3D 判断是否有房间
    /// </summary>
    public void fnGoto3DIsHaveWall3D()
    {
        IsGoto3D isGoto3D = new IsGoto3D();
        // IsFacimile is set only when a facsimile texture exists. It is true when the design has a
        // facsimile image name and the image did not fail to load. IsHaveWall comes from the
        // current house.
        if (GlobalObject.facsimileTexture != null)
        {
            isGoto3D.IsFacimile = string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename) ? false : !DrawRoomScript.drawRoomScript.FailedLoadFas;
        }
        isGoto3D.IsHaveWall = ShareMethods.CurrentHouseIsHaveWall();
        CUserInterface.fnReturnCurrentHouseIsHaveWall(JsonConvert.SerializeObject(isGoto3D));
    }

    public void fnGoto3DIsFacimileU3D()
    {
        IsGoto3D isGoto3D = new IsGoto3D();
        if (GlobalObject.facsimileTexture != null)
        {
            // Same facsimile test as fnGoto3DIsHaveWall3D, without the wall check.
            isGoto3D.IsFacimile = string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename) ? false : !DrawRoomScript.drawRoomScript.FailedLoadFas;
        }
        CUserInterface.fnReturnCurrentHouseIsFacimile(JsonConvert.SerializeObject(isGoto3D));
    }
    /// <summary>
    /// 设置传译图贴图
    /// </summary>
    /// <param name="URL"></param>
    public void fnSetFasimileTexture(string URL)
    {
        // The V2 image name and its download URL both take the URL before the host is asked to
        // recheck.
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagenameV2 = URL;
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2 = URL;
        CUserInterface.userInterface.fnGoto3DIsFacimile();
    }

    /// <summary>
    /// 显示隐藏2D面积
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnShowHideAreaLabel3D(string jsonvalue)
    {

        // Only 'show' and 'hide' are acted on.
        if (jsonvalue == "show")
        {
            Draw2D.ShowAreaRulers();
        }
        else if (jsonvalue == "hide")
        {
            Draw2D.HideAreaRulers();
        }
    }

    public void fnChangeNameAndAddress3D(string jsonvalue)
    {
        Draw2D.ChangeNameAndAddress(jsonvalue);
    }

    #region 产品组合代码---------------------开始

    /// <summary>
    /// 二次开发 收藏组合
    /// </summary>
    public void fnFavoriteGroupToU3D()
    {
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.currentChooseProduct != null)
            {
                // The selected object's full name is passed; in 3D this keeps any '_' suffix.
                GroupController.Instance.returnHostFavoritesGroupData(CHouse3D.cHouse3D.currentChooseProduct.name);
            }
        }
        else
        {
            if (Draw2D.currentChooseProduct != null)
            {
                GroupController.Instance.returnHostFavoritesGroupData(Draw2D.currentChooseProduct.name);
            }
        }
    }

    /// <summary>
    /// 二次开发 应用周边
    /// </summary>
    public void fnGetCurrentAroundDataToU3D()
    {
        // The drawer collects the surround data of the current selection.
        Draw2D.TapCurrentAroundData();

    }

    /// <summary>
    /// 二次开发 获取收藏组合返回
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnFavoriteGroupEndToU3D(string jsonvalue)
    {
        GroupController.Instance.favoritesGroupSuccess(jsonvalue);
    }

    /// <summary>
    /// 二次开发 周边添加
    /// </summary>
    /// <param name="jsonvalue"></param>
    public IEnumerator fnCreateAroundToU3d(string jsonvalue)
    {
        // Coroutine. It marks the 2D history changed, records which products and groups exist,
        // creates the surrounding items, and then treats everything new as one undoable creation.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;

        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d jsonvalue = " + jsonvalue, false);

        HouseProAround houseAround = JsonConvert.DeserializeObject<HouseProAround>(jsonvalue);
        // AroundType is a comma list and each entry goes through Convert.ToInt32. '1,3' makes two
        // passes, with types 1 and 3.
        string[] AroundTypes = houseAround.AroundType.Split(',');

        string mainProName = null;
        // In 3D the main product GUID is the selected name's part before '_'. Otherwise the 2D
        // selection's whole name is used, including in 3D when nothing is selected there.
        if (ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null && !string.IsNullOrEmpty(CHouse3D.cHouse3D.currentChooseProduct.name))
        {
            string[] strs = CHouse3D.cHouse3D.currentChooseProduct.name.Split('_');
            if (strs.Length > 0)
            {
                mainProName = strs[0];
            }
        }
        else if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
        {
            mainProName = DrawRoomScript.drawRoomScript.currentChooseProduct.name;
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d 2", false);

        //修改环绕逻辑（为了调用逻辑代码）
        List<string> oldPros = new List<string>();
        List<string> oldGroups = new List<string>();
        
        // Snapshot of live product GUIDs before creation; deleted (DeleteStatus 1) and null
        // entries are skipped.
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proDto == null || proDto.DeleteStatus == 1)
                continue;
            if (!oldPros.Contains(proDto.gUID))
            {
                oldPros.Add(proDto.gUID);
            }
        }

        // The same snapshot for groups, keyed by GUID.
        foreach (HouseGroupProduct group in ShareMethods.currentProgramData.groupProductList) 
        {
            if (group == null || group.DeleteStatus == 1)
                continue;
            if (!oldGroups.Contains(group.GUID))
            {
                oldGroups.Add(group.GUID);
            }
        }
        //创建新的环绕
        if (mainProName != null)
        {
            // Spacing values are divided by ShareMethods.furnitureScale and truncated to int; if
            // the scale were 0.1, a spacing of 50 would pass 500. Each pass is yielded, so the
            // next type waits until the previous creation finishes.
            foreach (string aroundType in AroundTypes)
            {
                int intType = Convert.ToInt32(aroundType);
                yield return Draw2D.CreateSurroundDeskChair(mainProName, houseAround.AroundProID, houseAround.AroundProNum, (int)(houseAround.AroundProSpace / ShareMethods.furnitureScale), (int)(houseAround.MainProSpace / ShareMethods.furnitureScale), intType);
            }
        }
        //存储环绕创建的产品模型
        List<RoomProductDto> newPros = new List<RoomProductDto>();
        List<HouseGroupProduct> newGrpups = new List<HouseGroupProduct>();
        // Anything live now but absent from the snapshot was created by the passes above.
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proDto == null || proDto.DeleteStatus == 1)
                continue;
            if (!oldPros.Contains(proDto.gUID))
            {
                if (!newPros.Contains(proDto))
                    newPros.Add(proDto);
            }
        }

        foreach (HouseGroupProduct group in ShareMethods.currentProgramData.groupProductList)
        {
            if (group == null || group.DeleteStatus == 1)
                continue;
            if (!oldGroups.Contains(group.GUID))
            {
                if (!newGrpups.Contains(group))
                    newGrpups.Add(group);
            }
        }
        //放入撤回重做
        if (newPros.Count > 0 || newGrpups.Count > 0)
        {
            // An undo entry is added only when something was created. It goes to the 3D history in
            // 3D and to the 2D history otherwise.
            if (ShareMethods.is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddAroundChair, null, newGrpups, null, newPros);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CreateAround, newGrpups, newPros, null);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d 3", false);
    }

    /// <summary>
    /// 二次开发 改变环绕角度
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnChangeAroundRadianToU3d(string jsonvalue)
    {

        if (ShareMethods.is3D)
        {
            if (Draw3D.currentChooseProduct != null)
            {
                ChangeProduct.Instance.ChangeSurroundDeskChairRadian(Draw3D.currentChooseProduct.name.Split(('_'))[0], (float)Convert.ToDouble(jsonvalue), true);
            }
        }
        else
        {
            if (Draw2D.currentChooseProduct != null)
            {
                ChangeProduct.Instance.ChangeSurroundDeskChairRadian(Draw2D.currentChooseProduct.name, (float)Convert.ToDouble(jsonvalue), true);
            }
        }
    }

    #endregion 产品组合代码---------------------结束

    /// <summary>
    /// 2D墙体修改末尾处理
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnDrawDrawWallComplete(string jsonvalue)
    {
        CUserInterface.fnDrawDrawWallComplete2DtoIOS(jsonvalue);
    }

    public void fnFacsimileRealScaleEnd(string jsonvalue)
    {
        CUserInterface.fnFacsimileRealScaleEndIOS(jsonvalue);
    }


    #region  给UI的方法******************************************

    /// <summary>
    /// 加载套装平面图结束
    /// </summary>
    public void fnLoadFacsimileImageEnd()
    {

        CUserInterface.fnLoadFacsimileImageEndIOS();
    }


    /// <summary>
    /// 2D点击房间
    /// </summary>
    public void fnUserChickEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickEvent2DtoIOS(strJSON);
    }

    /// <summary>
    /// 双击刷新产品规格
    /// </summary>
    public void fnDoubleClickPros(string strJSON)
    {
        CUserInterface.fnDoubleClickProsToIOS(strJSON);
    }

    /// <summary>
    /// 业主端是否可以设置工厂尺寸
    /// </summary>
    public void uiSelectDesignHouseLayoutInfo(string strJSON)
    {
        CUserInterface.DesignHouseLayoutInfoToPlantform(strJSON);
    }

    /// <summary>
    /// 业主端选择好 拖动产品 提示
    /// </summary>
    public void fnYeZhuGuideChangeDragAlert(string strJSON)
    {
        CUserInterface.fnYeZhuGuideChangeDragAlerttoIOS(strJSON);
    }

    /// <summary>
    /// 户型保存
    /// </summary>
    public void fnUserChickEventSaveProgramData(string strJSON)
    {
        CUserInterface.fnUserHouseSaveToDataBasetoIOS(strJSON);
    }

    /// <summary>
    /// 进全装修方案保存
    /// </summary>
    public void fnEnterDecoSaveProgramData(string strJSON)
    {
        CUserInterface.fnEnterDecoSaveProgramDatatoIOS(strJSON);
    }

    /// <summary>
    /// 点击数字键盘用
    /// </summary>
    public void fnInputNumberState()
    {
        CUserInterface.fnInputNumberStatetoIOS();
    }

    /// <summary>
    /// 3D点击房间
    /// </summary>
    public void fnUserChickEvent3D(string strJSON)
    {
        CUserInterface.fnUserChickEvent3DtoIOS(strJSON);
    }

    public void fnUserClickPinHuaEvent3D(string strJson)
    {
        CUserInterface.fnUserClickEventPinHua3DtoIOS(strJson);
    }

    public void fnUserClickPinHuaEvent2D(string strJson)
    {
        CUserInterface.fnUserClickEventPinHua3DtoIOS(strJson);
    }
    /// <summary>
    /// 用户点击素材产品3D
    /// </summary>
    public void fnUserChickEventSucai3D(string strJSON)
    {
        CUserInterface.fnUserChickEventSucaiToIOS(strJSON);
    }

    /// <summary>
    /// 点击梯级线或者顶限线
    /// </summary>
    public void fnUserChickTiJiaoXianAndDingXian(string strJSON)
    {
        CUserInterface.fnUserChickTiJiaoXianAndDingXian3DtoIOS(strJSON);
    }

    public void fnUserChickEventHole3D(string strJSON)
    {
        CUserInterface.fnUserChickEventHole3DtoIOS(strJSON);
    }

    public void fnUserChickEventFurredCeiling3D(string strJSON)
    {
        CUserInterface.fnUserChickEventFurredCeiling3DtoIOS(strJSON);
    }

    public void fnUserChickEventCeilingLight3D(string strJSON)
    {
        CUserInterface.fnUserChickEventCeilingLight3DtoIOS(strJSON);
    }
    public void fnUserChickEventSculpture3D(string strJSON)
    {
        CUserInterface.fnUserChickEventSculpture3DtoIOS(strJSON);
    }

    public void fnUserChickEventShadow3D(string strJSON)
    {
        CUserInterface.fnUserChickEventShadow3DtoIOS(strJSON);
    }

    public void fnUserChickEventYaoXian3D(string strJson)
    {
        CUserInterface.fnUserChickEventYaoXian3DtoIOS(strJson);
    }

    public void fnUserChickEventWallDecor3D(string strJSON)
    {
        CUserInterface.fnUserChickEventWallDecor3DtoIOS(strJSON);
    }

    public void fnUserChickEventCustomImage3D(string strJSON)
    {
        CUserInterface.fnUserChickEventCustomImage3DtoIOS(strJSON);
    }

    public void fnUserClickMapGoto2D()
    {
        CUserInterface.fnUserClickMapGoto2D();
    }

    public void fnUserClickMapGoto3D()
    {
        CUserInterface.fnUserClickMapGoto3D();
    }

    public void ListeningLogMessage(string strJSON)
    {
        CUserInterface.fnListeningLogMessage(strJSON);
    }
    #endregion
    /// <summary>
    /// 清空3D数据
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnClearCurrentProgramDataTo3D(string strMessage)
    {
        // Requires the 3D house. 'QuitUnity' passes true to the clearing coroutine and any other
        // message passes false; the message itself is forwarded unchanged.
        if (CHouse3D.cHouse3D != null)
        {
            if (strMessage == "QuitUnity")
            {
                StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(true, strMessage));
            }
            else
            {
                StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(false, strMessage));
            }
        }
    }

    /// <summary>
    /// 绘制矩形房间过程数据
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnUserDrawRectRoomEnd(string jsonvalue)
    {

        CUserInterface.fnUserDrawRectRoomEndToIOS(jsonvalue);
    }

    /// <summary>
    /// 绘制点房间
    /// </summary>
    public void fnUserDrawPoint()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            // On phones the host is told only when the top panel is missing or was opened for
            // createByHand. Other devices always tell it.
            if (MobileUIManager.GetWindow<MobileTopBtnPanel>() == null || MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.createByHand)
            {
                CUserInterface.fnUserDrawPointAddedNewRoom();
            }
        }
        else
        {
            CUserInterface.fnUserDrawPointAddedNewRoom();
        }
    }

    /// <summary>
    /// 户型里面没有墙了
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnUserHouseNull(string jsonvalue)
    {
        CUserInterface.fnUserHouseNullToIOS(jsonvalue);
    }

    /// <summary>
    /// 效果图截取
    /// </summary>
    public void fnProCaptureEffectPictureTo3D()
    {
        // Starts the effect-image capture as a coroutine, with the flag false.
        StartCoroutine(CHouse3D.cHouse3D.CutImage(false));
    }

    /// <summary>
    /// 效果图库
    /// </summary>
    /// <param name="json"></param>
    public void fnEffectPictureLibraryTo3D(string json)
    {
        // Builds one library object for the host, covering design-level fields and one RoomImage
        // per screenshot.
        RoomImageLibrary library = new RoomImageLibrary();
        library.MainImageFullName = ShareMethods.currentProgramData.MainImageFullName;
        library.ListType = json;
        library.houseName = ShareMethods.currentProgramData.name;
        library.houseGUID = ShareMethods.currentProgramData.gUID;
        foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
        {
            RoomImage roomImage = new RoomImage();
            // Prefers the full download URL and falls back to downLoadUrl.
            if (!string.IsNullOrEmpty(item.downLoadAllUrl))
                roomImage.imagepath = item.downLoadAllUrl;
            else
                roomImage.imagepath = item.downLoadUrl;
            roomImage.SmallImageUrl = item.SmallImageUrl;
            // For panorama thumbnails, a small-image URL containing vtour/tour.html has that part
            // replaced by '<CloudRenderID>_thumb.jpg'; CloudRenderID 501234 gives
            // .../501234_thumb.jpg. The corrected URL is also written back to the screenshot
            // record.
            if (!string.IsNullOrEmpty(roomImage.SmallImageUrl) && roomImage.SmallImageUrl.ToLower().Contains("vtour/tour.html"))
            {
                string imgName = item.CloudRenderID.ToString() + "_thumb.jpg";
                roomImage.SmallImageUrl = roomImage.SmallImageUrl.Replace("vtour/tour.html", imgName);
                item.SmallImageUrl = roomImage.SmallImageUrl;
            }

            roomImage.imageID = item.gUID;
            roomImage.Type = item.Type;
            roomImage.CloudRenderID = item.CloudRenderID;
            roomImage.CloudRenderProgress = item.CloudRenderProgress;
            roomImage.CloudRenderImageSize = item.CloudRenderImageSize;
            roomImage.RoomGUID = item.RoomGUID;
            roomImage.HouseGUID = ShareMethods.currentProgramData.gUID;
            roomImage.CreatTime = item.CreatTime;
            int romeTypeCode = 0;
            string roomName = null;
            // Room type code and name come from the first room whose GUID matches. No match, or a
            // non-numeric code, leaves 0 and null.
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null && item.RoomGUID == room.gUID)
                {
                    int.TryParse(room.romeTypeCode, out romeTypeCode);
                    roomName = room.name;
                    break;
                }
            }
            roomImage.RoomTypeId = romeTypeCode;
            roomImage.roomTypeName = roomName;
            library.RoomImages.Add(roomImage);
        }
        // The whole library is sent to the host as a single JSON string.
        CUserInterface.fnOpenEffectPictureLibraryToIos(JsonConvert.SerializeObject(library));
    }

    /// <summary>
    /// 添加效果图
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnAddEffectPictureLibrary(string jsonvalue)
    {
        AddScreenshotRelationship effect = JsonConvert.DeserializeObject<AddScreenshotRelationship>(jsonvalue);
        D3ProductScreenshotRelationshipDto effectData = new D3ProductScreenshotRelationshipDto();
        effectData.gUID = effect.gUID;
        // The creation date is written as year-month-day without zero padding.
        effectData.CreatTime = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
        // URL fields start as empty strings rather than null and are filled only when the payload
        // has values.
        effectData.downLoadUrl = "";
        effectData.downLoadAllUrl = "";
        effectData.SmallImageUrl = "";
        if (!string.IsNullOrEmpty(effect.downLoadUrl))
            effectData.downLoadUrl = effect.downLoadUrl;
        if (!string.IsNullOrEmpty(effect.SmallImageUrl))
            effectData.SmallImageUrl = effect.SmallImageUrl;
        effectData.statusUpload = 0;
        effectData.houseGUID = ShareMethods.currentProgramData.gUID;
        effectData.Type = effect.Type;
        effectData.CloudRenderID = effect.CloudRenderID;
        effectData.CloudRenderProgress = effect.CloudRenderProgress;
        effectData.CloudRenderImageSize = effect.CloudRenderImageSize;
        // Windows and WebGL keep the payload's room GUID. Other devices clear it in home mode or
        // for Type 5, and otherwise use the clicked room; Type 5 entries there are also marked
        // fully rendered with progress 100.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            effectData.RoomGUID = effect.RoomGUID;
        }
        else
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode || effectData.Type == 5)
            {
                effectData.RoomGUID = null;
            }
            else
            {
                effectData.RoomGUID = ShareMethods.currentClickRoomGUID;
            }

            if (effectData.Type == 5)
            {
                effectData.CloudRenderProgress = 100;
            }
        }

        // New entries go to index 0, so the newest screenshot comes first.
        if (ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            ShareMethods.currentProgramData.solutionTextures.Insert(0, effectData);
        }
        else
        {
            ShareMethods.currentProgramData.solutionTextures.Add(effectData);
        }

        // A Type 5 entry with no room is attached to the first non-deleted room.
        if (effect.Type == 5 && string.IsNullOrEmpty(effectData.RoomGUID))
        {
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null && room.DeleteStatus == 0)
                {
                    effectData.RoomGUID = room.gUID;
                    break;
                }
            }
        }

        string effectMessage = JsonConvert.SerializeObject(effectData);
        // The host gets the new entry. The render-list button is then shown, since the list is
        // non-empty here, and the layout data is written out.
        Instance.fnCreateEffectPictureEndAddDBSendMessage(effectMessage);

        if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            Instance.fnSetRenderListButtonStatusToiOS("display");
        }
        else
        {
            Instance.fnSetRenderListButtonStatusToiOS("hide");
        }
        ShareMethods.shareMethods.writeCurHouseLayoutData();

        // Restarts the autosave countdown unless an autosave is running.
        if (!AutoSave.autoSaving)
        {
            AutoSave.autoSaveCurTimer = AutoSave.autoSaveTimer;
        }
    }

    /// <summary>
    /// 添加创建设置加载完房款的图片
    /// </summary>
    /// <param name="json"></param>
    public void fnAddHouseLayoutImageToU3D(string json)
    {
        RoomImage effect = JsonConvert.DeserializeObject<RoomImage>(json);

        foreach (D3ProductScreenshotRelationshipDto data in ShareMethods.currentProgramData.solutionTextures)
        {
            if (data != null && data.gUID == effect.imageID)
            {
                // downLoadUrl keeps only the last path segment, so 'a/b/c.jpg' gives 'c.jpg'.
                // downLoadAllUrl keeps the full path.
                string[] strs = effect.imagepath.Split('/');
                data.downLoadUrl = strs[strs.Length - 1];
                data.SmallImageUrl = effect.SmallImageUrl;
                data.downLoadAllUrl = effect.imagepath;
                break;
            }
        }

        // The layout data is written even when no screenshot matched.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
    }

    /// <summary>
    /// 删除效果图
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnDelEffectPictureLibrary(string jsonvalue)
    {
        // Both histories are marked changed before lookup, even when no entry matches.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;

        AddScreenshotRelationship effect = JsonConvert.DeserializeObject<AddScreenshotRelationship>(jsonvalue);

        // The loop breaks right after Remove, because continuing a foreach over a modified List
        // throws. Only the first matching entry is removed.
        foreach (D3ProductScreenshotRelationshipDto data in ShareMethods.currentProgramData.solutionTextures)
        {
            if (data.gUID == effect.gUID)
            {
                ShareMethods.currentProgramData.solutionTextures.Remove(data);
                break;
            }
        }
    }

    /// <summary>
    /// 设置全景房间属性
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSetPanoramRoomTypeToU3D(string jsonvalue)
    {
        // Renames the room from its type ID and updates the 2D floor's labels and material. It
        // then refreshes the 2D and 3D floor meshes with the same width and height.
        PanoRoomType roomType = JsonConvert.DeserializeObject<PanoRoomType>(jsonvalue);

        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(roomType.RoomGUID);

        GameObject floorTemp = ShareMethods.GetFloorGObj(roomType.RoomGUID);

        // Nothing changes unless both the room record and its 2D floor object exist.
        if (room != null && floorTemp != null)
        {
            string name;
            // The display name comes from the type ID; the type code is stored as text.
            ShareMethods.shareMethods.Returnroomproperties(roomType.RoomTypeId, out name);
            room.name = name;
            room.romeTypeCode = roomType.RoomTypeId.ToString();
            if (floorTemp.transform.Find("NameLabel") != null)
            {
                floorTemp.transform.Find("NameLabel").GetComponent<UILabel>().text = name;
                // A missing AreaLabel or NameAndAreaLabel child is ignored by the empty catch,
                // leaving the combined label unchanged.
                try
                {
                    UILabel label3 = floorTemp.transform.Find("AreaLabel").GetComponent<UILabel>();
                    // The combined label is the name, a line break, then the current area text.
                    floorTemp.transform.Find("NameAndAreaLabel").GetComponent<UILabel>().text = name + " \r\n" + label3.text;
                }
                catch
                {

                }

            }
            ChangeFloorMaterial.changeFloorMaterial(floorTemp, room);
            float width;
            float height;
            ChangeFloorMaterial.getFloorWidthAndHeight(room, out width, out height);
            ShareMethods.Refresh2DFloorMesh(floorTemp, width, height);

            // Refresh3DFloorMesh

            GameObject floor3DTemp;
            // The 3D floor may not exist yet, for example before entering 3D; it is updated only
            // when found.
            ShareMethods.GetRoom3DFloorByRoomGUID(room.gUID, out floor3DTemp);

            if (floor3DTemp != null)
            {
                ChangeFloorMaterial.changeFloorMaterial(floor3DTemp, room);
                ShareMethods.Refresh3DFloorMesh(floor3DTemp, width, height);
            }
        }
    }

    /// <summary>
    /// 隐藏显示右侧按钮
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnShowMenuController(string strJSON)
    {
        CUserInterface.fnShowMenuControllertoIOS(strJSON);
    }

    /// <summary>
    /// 点击门窗
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickWindowEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickWindowEvent2DtoIOS(strJSON);
    }

    /// <summary>
    /// 点击房间
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickRoomEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickRoomEvent2DtoIOS(strJSON);
    }

    /// <summary>
    /// 平面方案文件中点击房间
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnLibrarySolution2DRoomChick(string strJSON)
    {
        CUserInterface.fnLibrarySolution2DRoomChicktoIOS(strJSON);
    }

    /// <summary>
    /// 点击门窗
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickWindowEvent3D(string strJSON)
    {
        CUserInterface.fnUserChickWindowEvent3DtoIOS(strJSON);
    }

    public void fnTwoClickCloseIOSUI(string typename)
    {
        // On PC this closes the light settings panel. Phones forward only when the top panel is
        // missing or was opened for createByHand; other devices always forward. After forwarding,
        // 3D also re-enables dragging.
        if (ShareMethods.CheckPlatformIsPC())
        {
            UIBaseManger.GetWindow<RenderImageLightSettingPanel>().CloseLightSetting();
        }
        else
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                if (MobileUIManager.GetWindow<MobileTopBtnPanel>() == null || MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.createByHand)
                {
                    CUserInterface.fnTwoClickCloseToIOSUI(typename);
                    if (ShareMethods.is3D)
                    {
                        CHouse3D.cHouse3D.CancelDragEnabled_True();
                    }
                }
            }
            else
            {
                CUserInterface.fnTwoClickCloseToIOSUI(typename);
                if (ShareMethods.is3D)
                {
                    CHouse3D.cHouse3D.CancelDragEnabled_True();
                }
            }
        }
    }
    /// <summary>
    /// iOS端点击隐藏传译右侧按钮
    /// </summary>
    public void fnReturnFasmileView()
    {
        // Only an iPhone on a non-PC platform is told to return to the facsimile view.
        if (!ShareMethods.CheckPlatformIsPC())
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone)
            {
                CUserInterface.fnReturnFasmileViewToIOSUI();
            }
        }
    }

    /// <summary>
    /// 设置二级菜单开关状态
    /// </summary>
    /// <param name="isStart"></param>
    public void fnStartOrEndRotateProductIn2D(bool isStart)
    {
        // Passes the rotate start/end flag to the drawer, which manages the secondary menu state.
        Draw2D.isStartOrEndRotateProduct(isStart);
    }

    /// <summary>
    /// 2D 修改产品
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserModifyProduce2D(string strMessage)
    {
        // Products, walls, and doors or windows all go through the same 2D parameter parser; the
        // message says which kind it is.
        Draw2D.Modification2DHouseParams(strMessage);
    }

    /// <summary>
    /// 2D 修改墙
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserModify2dWall(string strMessage)
    {

        Draw2D.Modification2DHouseParams(strMessage);
    }

    /// <summary>
    ///删除效果图
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnDeleteSolutionTexture3D(string jsonvalue)
    {

        // The payload is GUIDs joined by '_'. Each GUID removes the first matching screenshot, and
        // the undo flags are set only when something is removed.
        string[] strs = jsonvalue.Split('_');
        foreach (string str in strs)
        {
            foreach (D3ProductScreenshotRelationshipDto data in ShareMethods.currentProgramData.solutionTextures)
            {
                if (str == data.gUID)
                {
                    CHouse2D_UndoAndRedo.isRecordHave2D = true;
                    CHous3D_UndoAndRedo.isRecordHave3D = true;
                    ShareMethods.currentProgramData.solutionTextures.Remove(data);
                    // The break is needed because the list was just modified inside the foreach.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 2D修改门窗
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserModifyDoorAndWindow2D(string strMessage)
    {
        Draw2D.Modification2DHouseParams(strMessage);
    }

    /// <summary>
    /// 控制3D物体快捷按钮
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnMenuContrllerClickItemToU3D(string strJSON)
    {
        ShowMenuControllerCallbackDto showController = JsonConvert.DeserializeObject<ShowMenuControllerCallbackDto>(strJSON);
        // Two-level dispatch: the menu type picks the selected object kind, and the click action
        // picks the operation. Unknown combinations do nothing.
        switch (showController.MenuType)
        {
            case ActionTopViewType.WallEditType:

                switch (showController.MenuItemClickActionType)
                {
                    case ActionTopButtonType.DeleteAction:
                        // Deletes the drawer's currently selected wall, with both flags true.
                        DrawRoomScript.drawRoomScript.DeleteWall(DrawRoomScript.drawRoomScript.currentChooseWall, true, true);
                        break;
                    case ActionTopButtonType.ThicknessAction:
                        // Opens the mobile thickness input for the selected wall.
                        WallCenterLineDrawScript.current.showMobileWallThicknessInput(DrawRoomScript.drawRoomScript.currentChooseWall);
                        break;
                    case ActionTopButtonType.ChaiFenAction:
                        // Splitting needs both the selected wall object and its data record; the
                        // wall's thickness is passed to SplitWall.
                        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
                        {
                            RoomWallDto wall = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
                            if (wall != null)
                            {
                                DrawRoomScript.drawRoomScript.SplitWall(DrawRoomScript.drawRoomScript.currentChooseWall, wall.thickness);
                            }
                        }
                        break;
                    case ActionTopButtonType.SizeAction:

                        // Refreshes the walls related to the change as a coroutine.
                        StartCoroutine(WallCenterLineDrawScript.current.refreshRelationAthenaWalls(true));
                        break;

                    case ActionTopButtonType.WallAddDoorAction:
                        // true adds a door and false a window, on the selected wall.
                        DrawRoomScript.drawRoomScript.WallAddWinOrDoor(true);
                        break;
                    case ActionTopButtonType.WallAddWindowAction:
                        DrawRoomScript.drawRoomScript.WallAddWinOrDoor(false);
                        break;
                    default:
                        break;
                }
                break;
            case ActionTopViewType.ClickSplitPointType:
                switch (showController.MenuItemClickActionType)
                {
                    case ActionTopButtonType.DeleteAction:
                        // Deletes the selected split point with the flag true.
                        DrawRoomScript.drawRoomScript.DeleteSinglePoint(DrawRoomScript.drawRoomScript.currentChoosePoint, true);
                        break;
                    default:
                        break;
                }
                break;
            case ActionTopViewType.MiniModelClickType:
                switch (showController.MenuItemClickActionType)
                {
                    case ActionTopButtonType.MiniModelMoveAction:
                        // Mini-model actions go to the mobile mini panel: move, rotate or size.
                        MobileMiniPanel.Instance.TrimAct();//平移
                        break;
                    case ActionTopButtonType.MiniModelRotationAction:
                        MobileMiniPanel.Instance.RotateAct();//旋转
                        break;
                    case ActionTopButtonType.MiniModelScaleAction:
                        MobileMiniPanel.Instance.SizeAct(); // 尺寸
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 平面方案进入
    /// </summary>
    /// <param name="strJSON"></param>
    public void EnterSolutionDetails(string strJSON)
    {
        if (DrawRoomScript.drawRoomScript != null)
        {
            // Logs the open time only when the drawer exists; the JSON is then loaded regardless.
            DrawRoomScript.drawRoomScript.mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CallerStartTime, null);
        }
        ShareMethods.shareMethods.AddLogStrMessage("EnterSolutionDetails ", false);
        // true is passed with the house JSON so the drawer loads it as an opened solution.
        Draw2D.setHouseJsonToU3D(strJSON, true);
    }

    /// <summary>
    /// 给2D序列化方案另存为
    /// </summary>
    public void fnSaveAsNewHouseToU3D()
    {
        // Save-as runs as a coroutine on this component.
        StartCoroutine(DrawRoomScript.drawRoomScript.saveAsNewHouse());
    }

    /// <summary>
    /// 编辑墙体时给函数入口
    /// </summary>
    public void fnDrawSingleWallDataTo2D(string strJSON)
    {
        Draw2D.SetWallLengthseThinknessAngle(strJSON);
    }

    #region 快速拷贝
    /// <summary>
    /// 移动傻瓜式东西到 客户端拖动 传当前位置过来
    /// </summary>
    public void fnQuickCopyShowroomDragUpDateToU3D(string jsonvalue)
    {
        // The payload is '<x>_<y>', parsed with the drawer's StringToFloat. On iOS the point is
        // converted to Unity coordinates.
        string[] strs = jsonvalue.Split('_');

        Vector2 pos = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strs[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strs[1]));

        if (ShareMethods.CheckPlatformIsiOS())
        {
            pos = ShareMethods.IosPositionToU3D(pos);
        }

        DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragUpDate(pos);

    }
    
    /// <summary>
    /// 结束傻瓜式设计  执行的移动 安装拖动结束的 在 2D里 房间没有严格校验
    /// </summary>
    public void fnQuickCopyShowroomDragEndToU3D(string jsonvalue)
    {
        string[] strs = jsonvalue.Split('_');

        // Same parsing and iOS conversion as the drag update, then the drop is placed.
        Vector2 pos = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strs[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strs[1]));

        if (ShareMethods.CheckPlatformIsiOS())
        {
            pos = ShareMethods.IosPositionToU3D(pos);
        }
        DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragEnd(pos);

    }
    /// <summary>
    ///  读取历史快速拷贝   已废弃用的快速拷贝到完整方案的 专注解决 iPad端的快速拷贝完整方案本地崩溃问题
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnLoadQuickCopyToU3D(string jsonvalue)
    {
        FastLoadShowRoom.current.LoadQuickCopy(jsonvalue);
    }

    /// <summary>
    /// 快速拷贝方案 第一次点击关闭
    /// </summary>
    public void fnQuickCopyShowroomChangeCompleteToU3D()
    {
        FastLoadShowRoom.current.QuickCopyShowroomChangeComplete();
    }

    /// <summary>
    /// 在改变image的位置时发送当前单一产品序列化过来
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSendSingleZuHeToU3D(string jsonvalue)
    {
        FastLoadShowRoom.current.CreateUseSingleGroup(jsonvalue);
    }

    #endregion

    #region iOS 完成了电脑端的绘制 通知过去链接3D展示

    /// <summary>
    /// 保存状态成功
    /// </summary>
    public void fnSaveProgramDataSuccessTo2D()
    {
        Draw2D.SaveProgramDataSuccess();
    }

    /// <summary>
    /// 设置当前户型主图
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnChangeMainPhoto(string jsonvalue)
    {
        if (!string.IsNullOrEmpty(jsonvalue))
        {
            // The main image name is stored even if no screenshot matches it.
            ShareMethods.currentProgramData.MainImageFullName = jsonvalue;
            // oneMain lets only the first matching screenshot become the main photo.
            bool oneMain = true;
            string chuangeGUID = null;
            foreach (D3ProductScreenshotRelationshipDto screen in ShareMethods.currentProgramData.solutionTextures)
            {
                if (screen != null)
                {
                    if (!string.IsNullOrEmpty(screen.downLoadAllUrl))
                    {
                        if (oneMain)
                        {
                            // A match is case-insensitive equality, or either URL containing the
                            // other, so a full URL ending in /img/a.jpg matches 'a.jpg'.
                            if (screen.downLoadAllUrl.ToLower() == jsonvalue.ToLower() || screen.downLoadAllUrl.ToLower().Contains(jsonvalue.ToLower()) || jsonvalue.ToLower().Contains(screen.downLoadAllUrl.ToLower()))
                            {
                                chuangeGUID = screen.gUID;
                                screen.isMainPhoto = true;
                                oneMain = false;
                            }
                        }

                    }
                }
            }

            // Other screenshots are unset only when a match was found; with no match their flags
            // stay as they were.
            if (!string.IsNullOrEmpty(chuangeGUID))
            {
                foreach (D3ProductScreenshotRelationshipDto screen in ShareMethods.currentProgramData.solutionTextures)
                {
                    if (screen != null)
                    {
                        if (screen.gUID != chuangeGUID)
                        {
                            screen.isMainPhoto = false;
                        }
                    }
                }
            }

        }
    }
    #endregion

    /// <summary>
    /// 根据guid点击产品   双击选择
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSelectDoubleClickFurGUID(string jsonvalue)
    {
        GameObject gObj = ShareMethods.GetProductGObj(jsonvalue, null);
        // The object is found by GUID and handed to the drawer's double-tap handling.
        DrawRoomScript.drawRoomScript.doubleTapFurniture(gObj);
    }

    /// <summary>
    /// 通过guid 获得 guidkey
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public int GetHouseLayoutIDByGUID(string guid)
    {
        int houseLayoutID;
        database.OpenDB(strDataLocalCurrenPath);
        // The local database maps the GUID to its integer key.
        houseLayoutID = database.fnGetHouseLayoutIDByGUID(guid);
        database.CloseDB();
        return houseLayoutID;
    }

    /// <summary>
    /// 处理本地户型的下载状态
    /// srareProductData.DownloadStatus = 2006 //下载完成 不存在户型
    /// d3_model -----Model的状态更新为： UpdateStatus = 1004  -- 已删除
    /// d3_xmodel -----Model的状态更新为： UpdateStatus = 1004  -- 已删除
    /// d3_texture-----Texture的状态更新为：LoadStatus = 1004 --- ；AroundCornerLoadStatus = 1004
    /// </summary>
    public void CheckHouseLayoutDownloadStatus()
    {
        database.OpenDB(strDataLocalCurrenPath);
        database.fnCheckHouseLayoutDownloadStatus();
        database.CloseDB();
    }

    /// <summary>
    /// 修改所有的状态
    /// </summary>
    /// <param name="strProductID"></param>
    /// <param name="enumRenew"></param>
    public void fnSetModelLoadStatus(string strProductID, SourcesLoadStatus enumRenew)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // The enum's integer value is passed as text, so the database stores the numeric status.
        database.fnUpdateLoadStatusModel(strProductID, ((int)enumRenew).ToString());
        database.CloseDB();
    }


    #region 初始化墙壁和造型墙的种类

    /// <summary>
    /// 获取墙壁的分类
    /// </summary>
    /// <param name="categoryList"></param>
    public void fnWallCategorys(out List<string> categoryList)
    {
        // An empty connection string gives an empty list without touching the database. Otherwise
        // the named category's comma-separated IDs become the list; '3,8' gives ["3", "8"].
        categoryList = new List<string>();
        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }
        database.OpenDB(strDataLocalCurrenPath);
        string stepCategoryIDs = database.fnGetCategorysOnName("墙壁");
        database.CloseDB();
        string[] stepIDs = stepCategoryIDs.Split(',');
        categoryList = new List<string>(stepIDs);
    }

    /// <summary>
    /// 地面饰品的分类
    /// </summary>
    /// <param name="categoryList"></param>
    public void fnFloorShiPinCategory(out List<string> categoryList)
    {
        categoryList = new List<string>();
        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }
        database.OpenDB(strDataLocalCurrenPath);
        string stepCategoryIDs = database.fnGetCategorysOnName("饰品");
        database.CloseDB();
        string[] stepIDs = stepCategoryIDs.Split(',');
        categoryList = new List<string>(stepIDs);
    }


    public void fnZaoXingQiangCategory(out List<string> categoryList)
    {
        categoryList = new List<string>();
        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }
        database.OpenDB(strDataLocalCurrenPath);
        // Reads the same 造型墙 entry as fnModelingWallCategorys.
        string stepCategoryIDs = database.fnGetCategorysOnName("造型墙");
        database.CloseDB();
        string[] stepIDs = stepCategoryIDs.Split(',');
        categoryList = new List<string>(stepIDs);
    }


    public void fnAroundTableCategorys(out List<string> categoryList)
    {
        categoryList = new List<string>();
        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }
        database.OpenDB(strDataLocalCurrenPath);
        // The 环绕桌 entry supplies the surround-table category IDs.
        string stepCategoryIDs = database.fnGetCategorysOnName("环绕桌");
        database.CloseDB();
        string[] stepIDs = stepCategoryIDs.Split(',');
        categoryList = new List<string>(stepIDs);
    }

    /// <summary>
    /// 获取 造型墙的分类
    /// </summary>
    /// <param name="categoryList"></param>
    public void fnModelingWallCategorys(out List<string> categoryList)
    {
        categoryList = new List<string>();
        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }
        database.OpenDB(strDataLocalCurrenPath);
        string stepCategoryIDs = database.fnGetCategorysOnName("造型墙");
        database.CloseDB();
        string[] stepIDs = stepCategoryIDs.Split(',');
        categoryList = new List<string>(stepIDs);
    }


    /// <summary>
    /// 获取所有大类
    /// </summary>
    public Dictionary<string, string> fnGetAllCategorys()
    {
        // A new dictionary holding the cached entries, so callers can change or clear it without
        // touching PCDatabase.
        return new Dictionary<string, string>(PCDatabase.allCategoryPropertiesDic);
    }
    #endregion 初始化墙壁和造型墙的种类
    #region 获取D2或D3的俯视图图片名称
    /// <summary>
    /// D2或者D3的通过ID字符串（以逗号为分割）的在此获取俯视图图片链接或路径 的数组
    /// </summary>

    public List<string> fnGetD3ProductDtoOverlookingImgPathByIDs(string ids)
    {
        List<string> imgNames = new List<string>();
        database.OpenDB(strDataLocalCurrenPath);
        imgNames = database.fnGetOverlookingImgPathByIDs(ids);
        database.CloseDB();

        return imgNames;
    }
    #endregion 获取D2或D3的俯视图图片名称
    #region 获取模型和模型对应的贴图

    public ProductModels fnGetProductModels(string strID)
    {
        ProductModels models = new ProductModels();
        if (PCDatabase.allProductModelsDataDic.ContainsKey(strID))
        {
            // Converted with product ID '0'. Unknown IDs give an empty ProductModels.
            models = PCDatabase.allProductModelsDataDic[strID].serverDataToLocalData("0");
        }
        return models;
    }
    public Dictionary<string, ProductModels> fnGetProductModelsByIDs(List<string> strIDs)
    {
        Dictionary<string, ProductModels> models = new Dictionary<string, ProductModels>();
        foreach (string strID in strIDs)
        {
            if (PCDatabase.allProductModelsDataDic.ContainsKey(strID))
            {
                ServiceResponseProductModelData model = PCDatabase.allProductModelsDataDic[strID];
                // A known ID repeated in strIDs makes Add throw on the duplicate key; unknown IDs
                // are skipped.
                models.Add(strID, model.serverDataToLocalData("0"));
            }
        }
        return models;

    }

    public ProductModelTextures fnGetProductModelTextures(string strID)
    {
        ProductModelTextures modelTex = new ProductModelTextures();
        if (PCDatabase.allProductModelsTextureDataDic.ContainsKey(strID))
        {
            ServiceResponseProductModelTextureData model = PCDatabase.allProductModelsTextureDataDic[strID];
            // The texture's own product and model IDs are passed as strings during conversion.
            modelTex = model.serverDataToLocalData(model.ProductID.ToString(), model.ModelID.ToString());
        }
        return modelTex;
    }

    public List<ProductModelTextures> fnGetProAllModelTextures(string proID)
    {
        List<ProductModelTextures> modelTex = new List<ProductModelTextures>();

        if (PCDatabase.proAndModelRelationalDic.ContainsKey(proID) && PCDatabase.proAndModelRelationalDic.ContainsKey(proID))
        {
            // Collects every makeup texture of every model related to the product, in relation
            // order.
            foreach (string modelGUID in PCDatabase.proAndModelRelationalDic[proID])
            {
                if (PCDatabase.allProductModelsDataDic.ContainsKey(modelGUID))
                {
                    ProductModels model = PCDatabase.allProductModelsDataDic[modelGUID].serverDataToLocalData(proID);
                    if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
                    {
                        modelTex.AddRange(model.ModelMakeUPList);
                    }
                }
            }
        }

        return modelTex;
    }

    /// <summary>
    /// 获取网址转换成对应的J 值
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, ProductModelTextures> fnGetProductModelTexturesListProductIDs(string proTexIDs)
    {
        Dictionary<string, ProductModelTextures> textures = new Dictionary<string, ProductModelTextures>();

        // Comma-separated texture IDs. Unknown ones are skipped; a known one repeated makes Add
        // throw.
        string[] strs = proTexIDs.Split(',');

        foreach (string ids in strs)
        {
            if (PCDatabase.allProductModelsTextureDataDic.ContainsKey(ids))
            {
                ServiceResponseProductModelTextureData model = PCDatabase.allProductModelsTextureDataDic[ids];
                textures.Add(ids, model.serverDataToLocalData(model.ProductID.ToString(), model.ModelID.ToString()));
            }
        }

        return textures;
    }
    #endregion 获取模型和模型对应的贴图
    #region 获取用户端上传的图片信息
    /// <summary>
    /// 添加服务器获取的用户端上传的图片
    /// </summary>
    /// <param name="UserImages"></param>
    public void insertCustomerUploadImage(List<GetCustomerUploadImageData> UserImages)
    {
        // The database is touched only when there is at least one image.
        if (UserImages.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.insertCustomerUploadImageToDB(UserImages);
            database.CloseDB();
        }
    }

    /// <summary>
    /// 获取用户端上传的图片
    /// </summary>
    /// <param name="strID">用户端图片ID</param>
    /// <returns></returns>
    public UserCustomImage fnGetUserCustomImageLocal(string strID)
    {
        UserCustomImage model = new UserCustomImage();

        database.OpenDB(strDataLocalCurrenPath);
        model = database.fnGetUserCustomImageData(strID);
        database.CloseDB();
        return model;
    }
    #endregion 获取用户端上传的图片信息

    #region 螺旋桌子用 获取制定背景的 长宽  -1为默认
    /// <summary>
    /// 获取贴图的 X Y  长宽
    /// </summary>
    /// <param name="strID"></param>
    /// <returns></returns>
    public void fnGetTextureWidthHeight(string strID, out double width, out double height)
    {
        // Both stay -10 when nothing is found. Each related model with textures overwrites the
        // result, so the first texture of the last such model wins.
        width = -10;
        height = -10;

        if (!string.IsNullOrEmpty(strID))
        {
            if (PCDatabase.proAndModelRelationalDic.ContainsKey(strID))
            {
                foreach (string modelGUID in PCDatabase.proAndModelRelationalDic[strID])
                {
                    if (PCDatabase.allProductModelsDataDic.ContainsKey(modelGUID))
                    {
                        ServiceResponseProductModelData modelData = PCDatabase.allProductModelsDataDic[modelGUID];
                        if (modelData.Textures != null && modelData.Textures.Count > 0)
                        {
                            ServiceResponseProductModelTextureData tempTex = modelData.Textures[0];
                            width = tempTex.Width;
                            height = tempTex.Height;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region 获取产品的规格和推荐页面的产品规格
    /// <summary>
    /// 获取规格列表
    /// </summary>
    /// <param name="productID"></param>
    /// <returns></returns>
    public List<ProductPriceOptionDetails> fnGetPinHuaPriceOptions(string productID)
    {
        List<ProductPriceOptionDetails> priceOptionDetails;

        database.OpenDB(strDataLocalCurrenPath);
        // The database returns the full list of price options for the product.
        priceOptionDetails = database.getPinHuaPriceOptions(productID);
        database.CloseDB();

        return priceOptionDetails;
    }

    /// <summary>
    /// 获取默认的规格列表的产品
    /// </summary>
    /// <param name="cList"></param>
    /// <returns></returns>
    public ProductPriceOptionDetails fnGetPinHuaDefaultPriceOption(List<ProductPriceOptionDetails> cList)
    {
        ProductPriceOptionDetails data = null;

        // An in-place exchange sort on the caller's list. For each i, j pair of non-zero IDs, the
        // entries swap when cList[i].ID < cList[j].ID, which leaves the non-zero IDs ascending.
        // IDs [5, 3, 8] become [3, 5, 8], and the entry with 3 is returned. Zero-ID entries are
        // never moved, so a zero at index 0 is what gets returned.
        if (cList != null && cList.Count > 0)
        {
            for (int i = 0; i < cList.Count; i++)
            {
                if (cList[i].ID != 0)
                {
                    for (int j = 0; j < cList.Count; j++)
                    {
                        if (cList[j].ID != 0)
                        {
                            if (cList[i].ID < cList[j].ID)
                            {
                                ProductPriceOptionDetails temp = cList[i];
                                cList[i] = cList[j];
                                cList[j] = temp;
                            }
                        }
                    }
                }
            }

            // The first entry after sorting is the default; null is returned for a null or empty
            // list.
            data = cList[0];
        }


        return data;

    }

    #endregion
    #region 创建新的空户型
    /// <summary>
    /// 创建新的空户型
    /// </summary>
    public void fnNewRoomInOtherRoom()
    {
        CUserInterface.fnAlertMessageNewRoomInOtherRoom();
    }
    #endregion

    #region 加载户型方案完成
    /// <summary>
    /// 方案户型加载完成
    /// </summary>
    public void fnLoadHouseEnd()
    {
        CUserInterface.fnHouseLoadingComplete();
    }
    #endregion

    public void fnClearCurrentProgramDataEmd(string clearEndStrMessage)
    {
        CUserInterface.fnClearDataEmd(clearEndStrMessage);
    }

    public void panoImgDisplayEnd()
    {
        CUserInterface.fnPanoImgDisplayEnd();
    }

    #region ---------------2D 更新左侧产品模块底图 And 贴图更换

    /// <summary>
    /// 锁定墙体和点不支持左右拖动
    /// </summary>
    /// <param name="isLock"></param>
    public void fnLockWallAndPointToU3D(string isLock)
    {
        // Selection markers are moved far off-screen to (10000, 10000, 10000) instead of being
        // hidden.
        if (GlobalObject.pointChooseState != null)
        {
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        }
        if (GlobalObject.wallChooseState != null)
        {
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        }
        // Point and wall selections are dropped before the lock changes, so no selection stays
        // active while locked.
        DrawRoomScript.drawRoomScript.currentChoosePoint = null;

        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material != null)
            {
                // The selected wall's colour goes back to defaultWallColor before the selection is
                // dropped.
                DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            }
            DrawRoomScript.drawRoomScript.currentChooseWall = null;
        }

        if (Draw2D != null)
        {
            // Only the exact string 'true' locks; anything else unlocks.
            if (isLock == "true")
            {
                Draw2D.lockWallAndPoint = true;
            }
            else
            {
                Draw2D.lockWallAndPoint = false;
            }
        }
    }

    /// <summary>
    /// 登录则店铺左产品界面不隐藏
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserInterFace(string strMessage)
    {
        // The payload is '<flag>_<x>_<y>'. Flag '1' also offsets the 2D map panel by -760 on x:
        // '1_20_0' puts it at (-740, 0, 0), while '0_20_0' gives (20, 0, 0).
        string[] strs = strMessage.Split('_');

        float mInitX = float.Parse(strs[1]);
        float mInitY = float.Parse(strs[2]);
        if (strs[0] == "1")
        {
            GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3(-760f + mInitX, 0f + mInitY, 0f);
        }
        else
        {
            GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3(0f + mInitX, 0f + mInitY, 0f);
        }
    }
    /// <summary>
    /// iOS 2D 关闭垭口
    /// </summary>
    public void fnCloseBiLiChi()
    {
        DrawRoomScript.drawRoomScript.DeleteBiLiChiWall();
    }

    /// <summary>
    /// 商户端拖动产品 提示 拖动不加入到当前户型
    /// </summary>
    /// <param name="dontAdd"></param>
    public void fnDragProDontAdd(bool dontAdd)
    {
        CUserInterface.fnDragProDontAddToiOS(dontAdd);
        // When the drop is accepted, Unity input resumes and both undo histories are marked
        // changed.
        if (!dontAdd)
        {
            ShareMethods.shareMethods.isPauseUnity = false;
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
            CHous3D_UndoAndRedo.isRecordHave3D = true;
        }
    }

    public void fnDragProDataError()
    {
        CUserInterface.fnDragProDataErrorToiOS();
    }

    #endregion 2D 更新左侧产品模块底图 And 贴图更换

    #region 弹窗问题

    public void fnCloseLightPopUI()
    {
        CUserInterface.fnCloseLightPopUIToIOsUI();
    }
    #endregion 弹窗问题


    #region 提示界面用的

    public void fnCaptureEffectPictureEnd()
    {//效果图截图完成
        CUserInterface.fnAlertCaptureEffectPictureEnd();
    }

    public void fnCreateCloudRenderResultEndSendMessage(string json)
    {
        CUserInterface.fnCreateCloudRenderResultEnd(json);
    }

    public void fnCreateEffectPictureEndAddDBSendMessage(string json)
    {
        CUserInterface.fnCreateEffectPictureEndAddDB(json);
    }

    public void fnCreateSmallImgByLocalPath(string json)
    {
        CUserInterface.fnSendiOSCreateSmallImgByLocalPath(json);
    }
    #endregion 提示界面用的

    #region 修改UI界面
    public void AdaptiveUI()
    {
        if (ShareMethods.isIOSandAndroid())
            return;

        // The aspect ratio decides the shift. A ratio of 1.4 to 1.6 (1440x960 is 1.5) moves the
        // panels 100 units right; above 1.6 (1920x1080 is about 1.78) moves them 150. Narrower
        // screens such as 4:3 stay as they are, and missing objects are skipped.
        float scale = (float)Screen.width / Screen.height;
        GameObject mapPanel = GameObject.Find("mapBG");
        GameObject gementra = GameObject.Find("Title");

        if (scale >= 1.4f && scale <= 1.6f)
        {
            if (mapPanel != null)
            {
                mapPanel.transform.localPosition += new Vector3(100, 0, 0);
            }
            if (gementra != null)
            {
                gementra.transform.localPosition += new Vector3(100, 0, 0);
            }
        }
        else if (scale > 1.6f)
        {
            if (mapPanel != null)
            {
                mapPanel.transform.localPosition += new Vector3(150, 0, 0);
            }
            if (gementra != null)
            {
                gementra.transform.localPosition += new Vector3(150, 0, 0);
            }
        }
    }

    /// <summary>
    /// The same aspect-ratio rule as AdaptiveUI, applied to one given object.
    /// </summary>
    public void fnSetPanForAndro(GameObject gaObject)
    {
        if (ShareMethods.isIOSandAndroid())
            return;

        float scale = (float)Screen.width / Screen.height;

        if (scale >= 1.4f && scale <= 1.6f)
        {
            if (gaObject != null)
            {
                gaObject.transform.localPosition += new Vector3(100, 0, 0);
            }

        }
        else if (scale > 1.6f)
        {
            if (gaObject != null)
            {
                gaObject.transform.localPosition += new Vector3(150, 0, 0);
            }
        }
    }
    #endregion

    /// <summary>
    /// iOS中如果选中了3D的墙点、 才能进入3D
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnSetLock3D(string strMessage)
    {
        // A message containing 'True' locks 3D and ends any current wall-size selection. Every
        // other message, null and empty included, unlocks.
        if (!string.IsNullOrEmpty(strMessage) && strMessage.Contains("True"))
        {
            IsLock3D = true;
            if (DrawWallSizeInfo.current != null)
            {
                DrawWallSizeInfo.current.OnTapChooseEnd();
                if (DrawWallSizeInfo.current.currentXNT != null)
                {
                    DrawWallSizeInfo.current.setCurrentXNTNull();
                }
            }
        }
        else if (!string.IsNullOrEmpty(strMessage) && strMessage.Contains("False"))
        {
            IsLock3D = false;
        }
        else
        {
            IsLock3D = false;
        }
    }


    /// <summary>
    /// 2D 3D选中户型墙点 锁定对应的2D 3D
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnSetLock2Dand3D(string strMessage)
    {
        // strMessage must not be null here, unlike in fnSetLock3D. Messages without 'True' unlock.
        if (strMessage.Contains("True"))
        {
            IsLock2Dand3D = true;
        }
        else if (strMessage.Contains("False"))
        {
            IsLock2Dand3D = false;
        }
        else
        {
            IsLock2Dand3D = false;
        }
    }

    /// <summary>
    /// Lock flags set by fnSetLock3D and fnSetLock2Dand3D; fnReturn3Dto2D clears IsLock3D.
    /// </summary>
    public bool IsLock3D = false;
    public bool IsLock2Dand3D = false;
    public bool IsOpenRelplacView;



    /// <summary>
    /// 设置跟随鼠标拖转的中心点
    /// </summary>
    public void fnSetResetPanning()
    {
        // Re-centres the orbit camera's panning pivot; fnReturn3Dto2D calls this before going back
        // to 2D.
        GlobalObject.camera3D.GetComponent<TBOrbit>().ResetPanning();
    }

    /// <summary>
    /// 根据产品列表查询对应的产品拥有的不同类型的id
    /// </summary>
    public void GetProductInfoByProducts(string products, out Dictionary<int, Products> proTypeDic)
    {
        // Only numeric IDs found in the product cache are kept, keyed by their int value; the
        // first occurrence wins. '12,abc,12,7' yields keys 12 and 7 when both are cached.
        proTypeDic = new Dictionary<int, Products>();

        string[] proids = products.Split(',');
        foreach (string proid in proids)
        {
            int typeid = 0;
            if (int.TryParse(proid, out typeid))
            {

                if (PCDatabase.allProductsDataDic.ContainsKey(proid))
                {
                    ServiceResponseProductData temp = PCDatabase.allProductsDataDic[proid];
                    if (!proTypeDic.ContainsKey(typeid))
                    {
                        proTypeDic.Add(typeid, temp.serviceDataToLocalData());
                    }
                }
            }
        }
    }


    public void GetProductIfShowPriceByProducts(string products, out Dictionary<int, int> ifShowPriceDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // The database answers a show-price flag for each product ID in the string.
        ifShowPriceDic = database.GetIfShowPriceByProductIDs(products);
        database.CloseDB();
    }

    public void GetProductPriceOptionTitleByPriceIDs(string priceIDs, out Dictionary<int, List<string>> priceOption)
    {
        database.OpenDB(strDataLocalCurrenPath);
        priceOption = database.GetProductPriceOptionByPriceIDs(priceIDs);
        database.CloseDB();
    }

    public void GetProductStoreAddressByProducts(string products, out Dictionary<int, List<ProductJingXiaoShang>> storeAddressDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        storeAddressDic = database.GetProductStoreAddressByProductIDs(products);
        database.CloseDB();
    }
    public double GetProductPriceByPriceID(int priceID)
    {
        // Returns 0 when the price ID is not cached; otherwise the final price.
        double price = 0;
        if (PCDatabase.allProductPriceDic.ContainsKey(priceID.ToString()))
        {
            ServiceResponseProductPriceData temp = PCDatabase.allProductPriceDic[priceID.ToString()];
            price = temp.FinallyPrice;
        }
        return price;
    }

    public Dictionary<int, double> GetProductPricesByPriceIDs(string priceIDs)
    {
        // Same rule as GetProductInfoByProducts: numeric, cached IDs only, first occurrence kept.
        Dictionary<int, double> proTypeDic = new Dictionary<int, double>();

        string[] proids = priceIDs.Split(',');
        foreach (string proid in proids)
        {
            int typeid = 0;
            if (int.TryParse(proid, out typeid))
            {

                if (PCDatabase.allProductPriceDic.ContainsKey(proid))
                {
                    ServiceResponseProductPriceData temp = PCDatabase.allProductPriceDic[proid];
                    if (!proTypeDic.ContainsKey(typeid))
                    {
                        proTypeDic.Add(typeid, temp.FinallyPrice);
                    }
                }
            }
        }
        return proTypeDic;
    }

    /// <summary>
    /// 根据价格ID列表查询对应的价格
    /// </summary>
    public void fnGetProductPricesByPriceIDs(string products, out Dictionary<int, float> proTypeDic)
    {
        // Same as GetProductPricesByPriceIDs, but the double price is narrowed to float.
        proTypeDic = new Dictionary<int, float>();

        string[] proids = products.Split(',');
        foreach (string proid in proids)
        {
            int typeid = 0;
            if (int.TryParse(proid, out typeid))
            {

                if (PCDatabase.allProductPriceDic.ContainsKey(proid))
                {
                    ServiceResponseProductPriceData temp = PCDatabase.allProductPriceDic[proid];
                    if (!proTypeDic.ContainsKey(typeid))
                    {
                        float priceTemp = (float)temp.FinallyPrice;
                        proTypeDic.Add(typeid, priceTemp);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 引导新手模式=====商户端拖动产品 不添加
    /// </summary>
    public void fnFristLeftDragProDont()
    {
        CUserInterface.fnFristLeftDragProDontToiOS();
    }

    /// <summary>
    /// 引导新手模式=====xx端点击这点不添加添加
    /// </summary>
    public void fnFristCreateRoomDont()
    {
        CUserInterface.fnFristCreateRoomDontToiOS();
    }

    /// <summary>
    /// 引导新手模式=====左侧产品添加3D，添加不进去
    /// </summary>
    public void fnLeftDragPro3DDont()
    {
        CUserInterface.fnLeftDragPro3DDontToIOS();
    }


    /// <summary>
    /// 读取当前房产下有没有房间===H5 调用
    /// </summary>
    public string fnInformCurrentHaveSomeRoom()
    {
        return "1";
    }


    /// <summary>
    /// 获取所有贴图
    /// </summary>
    /// <returns></returns>
    public string fnRenderingAllArticle()
    {
        return ShareMethods.GetRenderingAllArticle();
    }

    /// <summary>
    /// 绘制波打线入口
    /// </summary>
    public void fnCreateBoDaXianMessage()
    {
        CUserInterface.fnCreateBoDaXianMessageToiOS();
    }
    /// <summary>
    /// 点击波打线出柱入口 出柱添加方案的入口
    /// </summary>
    public void fnCiZhuanViewMessage(string jsonvalue)
    {
        CUserInterface.fnCiZhuanViewMessageToiOS(jsonvalue);
    }

    /// <summary>
    /// 点击波打线优化
    /// </summary>
    public void fnBoDaXianMessage(string jsonvalue)
    {
        CUserInterface.fnBoDaXianMessageToiOS(jsonvalue);
    }

    /// <summary>
    /// 手动绘制波打线完成
    /// </summary>
    public void fnHandBoDaXianComplete(string value)
    {
        CUserInterface.fnHandBoDaXianCompleteToiOS(value);
    }

    /// <summary>
    /// u3d 退出时候取消波打线
    /// </summary>
    public void fnCancelHandBoDaXian()
    {
        CHouse3D.cHouse3D.cancelHandBoDaXian();
    }

    /// <summary>
    /// 二次开发周边数据 3D方案拖过来调用设施
    /// </summary>
    /// <returns></returns>
    public void fnCurrentAroundData(string jsonvalue)
    {
        CUserInterface.fnCurrentAroundDataToiOS(jsonvalue);
    }

    /// <summary>
    /// 二次开发收藏组合返回
    /// </summary>
    /// <returns></returns>
    public void fnCurrentGroupData(string jsonvalue)
    {
        CUserInterface.fnCurrentGroupDataToiOS(jsonvalue);
    }

    /// <summary>
    /// 户型ios不能拖动的时候更换可以拖动
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnOpenCloseSingleClickIosUIToU3d(string jsonvalue)
    {
        if (jsonvalue == "0")
        {
            // '0' sets isAddProductGroup; any other value clears it.
            ShareMethods.shareMethods.isAddProductGroup = true;
        }
        else
        {
            ShareMethods.shareMethods.isAddProductGroup = false;
        }
    }
    /// <summary>
    /// 二次开发获取收藏组合数据
    /// </summary>
    /// <param name="guid"></param>
    public FavoritesGroup fnFavoritesGroupData(string guid)
    {
        FavoritesGroup favoritesGroup = new FavoritesGroup();
        favoritesGroup.groupList = new List<HouseGroupProduct>();
        favoritesGroup.groupProList = new List<RoomProductDto>();
        List<string> groupGUID = new List<string>();
        // First takes the groups whose relation GUID equals guid, each once by GUID. Then every
        // group product belonging to one of them is converted, with isMiniVersion copied from
        // fnGetProducts. That method never returns null, so an uncached product gets an empty
        // Products' value.
        foreach (string key in PCDatabase.allGroupDataDic.Keys)
        {
            RequestGroupsData group = PCDatabase.allGroupDataDic[key];
            if (group.GroupRelaionGUID == guid && !groupGUID.Contains(group.GUID))
            {
                favoritesGroup.groupList.Add(group.serviceDataToLocalData());
                groupGUID.Add(group.GUID);
            }
        }
        foreach (string key in PCDatabase.allGroupProductDataDic.Keys)
        {
            RequestGroupsProductsData groupProduct = PCDatabase.allGroupProductDataDic[key];
            if (groupGUID.Contains(groupProduct.GroupGUID))
            {
                Products products = Instance.fnGetProducts(groupProduct.productID.ToString());
                RoomProductDto roomProduct = groupProduct.serviceDataToLocalData();
                if (products != null)
                {
                    roomProduct.isMiniVersion = products.isMiniVersion;
                }
                favoritesGroup.groupProList.Add(roomProduct);
            }
        }

        return favoritesGroup;
    }

    /// <summary>
    /// 获取方案下所有的效果图
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByHouseGUID(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        var houseImage = database.getHouseImageByHouseGUID(guid);
        database.CloseDB();
        return houseImage;
    }

    /// <summary>
    /// 获取房间下的所有渲染图
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByRoomGUID(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        var houseImage = database.getHouseImageByRoomGUID(guid);
        database.CloseDB();
        return houseImage;
    }

    /// <summary>
    /// 获取需要生成缩略图的渲染图的缩略图路径
    /// </summary>
    /// <param name="guids"></param>
    /// <returns></returns>
    public Dictionary<string, string> fnGetNoSmallImgHouseImageByGUIDs(string guids)
    {
        database.OpenDB(strDataLocalCurrenPath);
        var smallImages = database.getNoSmallImgHouseImageByGUIDs(guids);
        database.CloseDB();
        return smallImages;
    }

    /// <summary>
    /// iOS 拆解组合点击了确认按钮
    /// </summary>
    public void ConfirmSplitGroupToU3d()
    {
        GroupController.Instance.splitGroup();
    }

    public void ConfirmFurnitureAlignToU3d()
    {
        cHouse2D.SetFurnitureAlignLocation();
    }

    /// <summary>
    /// IOS 户型方案的组合下载完成
    /// </summary>
    /// <param name="guid"></param>
    public void GruopDownloadedToU3d(string guid)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GruopDownloadedToU3d guid = " + guid, false);
        // The download log line is written before the group's objects are created.
        DownloadAndCreateAssect.downloadAndCreateAssect.groupDownloadCreateGobj(guid);
    }

    /// <summary>
    /// iOS 删除loading 数据
    /// </summary>
    public void DeleteLoadingBoxToU3d()
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.DeleteLoadingBox();
    }

    /// <summary>
    /// 上下左右添加按钮显示隐藏
    /// </summary>
    /// <param name="value"></param>
    public void fnOpenOrCloseAddGroup(string value)
    {
        GroupController.Instance.openOrCloseAddGroup(value);
    }
    /// <summary>
    /// 产品对齐按钮显示隐藏
    /// </summary>
    /// <param name="value"></param>
    public void fnOpenOrCloseSetAlign(string value)
    {
        AlignController.Instance.openOrCloseSetAlign(value);
    }
    /// <summary>
    /// 设置产品对齐方式
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSetAlign(string jsonvalue)
    {
        SetAlignType alignType = JsonConvert.DeserializeObject<SetAlignType>(jsonvalue);
        // The JSON is deserialised into SetAlignType before it reaches the align controller.
        AlignController.Instance.SetAlign(alignType);
    }
    /// <summary>
    /// 产品对齐按钮点击确定
    /// </summary>
    public void fnSetAlignOK()
    {
        AlignController.Instance.confirmSetAlign();
    }
    /// <summary>
    /// 点击确定创建组合
    /// </summary>
    /// <returns></returns>
    public void fnAddGroupOK(string jsonvalue)
    {
        GroupController.Instance.confirmCreateGroup(jsonvalue);
    }

    /// <summary>
    /// 撤销重做验证创建组合是否完成
    /// </summary>
    /// <returns></returns>
    public void fnAddGroupCompeletFun(string jsonvalue)
    {
        CUserInterface.fnAddGroupComplete(jsonvalue);
    }

    /// <summary>
    /// 户型另存为下载资料赋值 结束删除旧GUID新建新的GUID
    /// </summary>
    /// <returns></returns>
    public void fnSaveAsHouseChangeAllGUID(string jsonvalue)
    {
        StartCoroutine(SaveasHouseScript.saveasHouseScript.saveasHouseByJson(jsonvalue));
    }

    /// <summary>
    /// 拆解组合
    /// </summary>
    /// <returns></returns>
    public void fnDissolvingGroup()
    {
        CHouse2D.cHouse2D.SplitGroupClick();
    }

    /// <summary>
    /// 删除loadingBOX
    /// </summary>
    public void fnDeleteLoadingBoxMessage()
    {
        CUserInterface.fnDeleteLoadingBoxMessageToIOS();
    }

    /// <summary>
    /// 拆解组合功能提示
    /// </summary>
    public void fnSplitGroupAlert()
    {
        CUserInterface.fnSplitGroupAlertToiOS();
    }

    /// <summary>
    /// 产品对齐功能提示
    /// </summary>
    public void fnFurnitureAlignAlert()
    {
        CUserInterface.fnFurnitureAlignAlertToiOS();
    }

    public void fnSetDrawWallHelpMessage(string str)
    {
        // Help messages are suppressed while the mobile guide runs.
        if (!MobileGuid.IsMobileGuid)
        {
            CUserInterface.fnSetDrawWallHelpMessageToiOS(str);
        }
    }

    /// <summary>
    /// 设置组合按钮是否显示
    /// </summary>
    public void fnSetZuHeBtnShowOrHidden(bool isShow)
    {
        CUserInterface.fnSetZuHeBtnShowOrHiddenToiOS(isShow);
    }

    /// <summary>
    /// 设置类云渲染按钮状态
    /// </summary>
    /// <param name="isRender"></param>
    /// <param name="cameraInsideTheProduct">摄像头在产品内部判断</param>
    public void fnSetCloudRenderBtnStatus(bool isRender, bool cameraInsideTheProduct)
    {
        CUserInterface.fnSetCloudRenderBtnStatusToiOS(isRender, cameraInsideTheProduct);
    }

    /// <summary>
    /// u3d 手动拖动恢复操作
    /// </summary>
    public void fnOpenUnityFingerToU3d()
    {
        ShareMethods.shareMethods.isPauseUnity = false;
    }


    #region 绘制吊顶======

    /// <summary>
    /// 绘制吊顶-微调UI_顶限线
    /// </summary>
    public void fnFineTuningDrawCeilingPartitionToU3D(string value)
    {
        DrawCeilingPartition.current.FineTuningCeiling(value);
    }

    /// <summary>
    /// H绘制吊顶-删除吊顶
    /// </summary>
    public void fnDeleteDrawCeilingPartitionToU3d()
    {
        // Deletes the ceiling object currently selected in the ceiling drawer.
        DrawCeilingPartition.current.DeleteCeilingPartition(DrawCeilingPartition.current.currentChooseCeilingObj);
    }

    /// <summary>
    /// 绘制吊顶-删除天花板
    /// </summary>
    public void fnExitCeilingPartitionDeleteToU3d()
    {
        DrawCeilingPartition.current.ExitCeilingPartitionDelete();
    }

    /// <summary>
    /// 绘制天花板
    /// </summary>
    public void fnDrawCeilingToU3d()
    {
        // true opens ceiling drawing; fnCompleteDrawCeilingPartitionToU3d closes it with false.
        DrawCeilingPartition.current.setCeilingOpenDrawState(true);
    }

    /// <summary>
    /// 绘制天花板完成
    /// </summary>
    public void fnCompleteDrawCeilingPartitionToU3d()
    {
        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
    }

    /// <summary>
    /// 开始绘制天花板，结束绘制天花板
    /// </summary>
    /// <param name="value"></param>
    public void fnBeginOrEndDrawCeilingPartitionToU3D(string value)
    {
        DrawCeilingPartition.current.BeingDrawCeilingPartition(value);
    }

    /// <summary>
    /// 退出天花板门头线
    /// </summary>
    public void fnExitCeilingDrawRequestToU3D()
    {
        DrawCeilingPartition.current.ExitCeilingDrawFeedbackInformation();
    }

    /// <summary>
    /// 吊顶双击调起吊顶订制界面
    /// </summary>
    public void fnDoubleCeilingPartition()
    {
        CUserInterface.fnDoubleCeilingPartitionToiOS();
    }

    /// <summary>
    /// 双击吊顶，进入吊顶修改页
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnDoubleCeilingPartitionModify(string jsonvalue)
    {
        CUserInterface.fnDoubleCeilingPartitionModifyToiOS(jsonvalue);
    }

    /// <summary>
    /// 天花板(吊顶)绘制完成
    /// </summary>
    public void fnDrawCeilingPartitionEnd()
    {
        CUserInterface.fnDrawCeilingPartitionEndToiOS();
    }

    /// <summary>
    /// 退出天花板编辑的反馈信息
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnExitCeilingDrawFeedbackInformation(string jsonvalue)
    {
        CUserInterface.fnExitCeilingDrawFeedbackInformationToiOS(jsonvalue);
    }

    /// <summary>
    /// 关闭吊顶绘制界面
    /// </summary>
    public void fnCloseCeilingDrawView()
    {
        CUserInterface.fnCloseCeilingDrawViewToiOS();
    }
    #endregion


    #region 傻瓜式调用函数

    public void fnCheckQuickCopyIsInRoom(string jsonvalue)
    {
        CUserInterface.fnCheckQuickCopyIsInRoomToIOS(jsonvalue);
    }

    /// <summary>
    /// 调用 loadStart 函数  第一次结束loading批量创建展厅
    /// u3d创建的 调用ios 第一次拷贝完 loading
    /// </summary>
    public void fnQuickCopyShowroomLoadComplete()
    {
        CUserInterface.fnQuickCopyShowroomLoadCompleteToIOS();
    }

    /// <summary>
    /// u3d创建的 当前这张 户型方案构建完成
    /// </summary>
    public void fnQuickCopyShowroomLoadAllComplete(string jsonvalue)
    {
        CUserInterface.fnQuickCopyShowroomLoadAllCompleteToIOS(jsonvalue);
    }

    #endregion


    /// <summary>
    /// 获取3D截图列表
    /// </summary>
    /// <param name="str"></param>
    public void fnGetPanoramasToU3d(string str)
    {
        // Builds a Panorama with one Solution for the current design, then adds the first Type 3
        // screenshot that str refers to.
        bool isBreak = false;
        Panorama room = new Panorama();
        room.CustomerID = ShareMethods.currentProgramData.D3UserID;

        Solution solutions = new Solution();

        if (ShareMethods.currentProgramData.name != null && ShareMethods.currentProgramData.name.Length > 0)
        {
            solutions.Name = ShareMethods.currentProgramData.name;
        }
        else
        {
            // An unnamed design gets the localised default name.
            solutions.Name = MultilingualController.GetLocalizationStringByKey("未命名样板间");
        }
        solutions.DecorationStyle = ShareMethods.currentProgramData.decorationStyleCode;
        if (ShareMethods.currentProgramData.Description != null && ShareMethods.currentProgramData.Description.Length > 0)
        {
            solutions.Description = ShareMethods.currentProgramData.Description;
        }
        solutions.GUID = ShareMethods.currentProgramData.gUID;

        if (ShareMethods.currentProgramData.MainImageFullName != null && ShareMethods.currentProgramData.MainImageFullName.Length > 0)
        {
            solutions.MainImageUrl = ShareMethods.currentProgramData.MainImageFullName;
        }

        room.Solutions.Add(solutions);

        foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
        {
            if (item.Type == 3)
            {
                string cloudRenderId = item.CloudRenderID.ToString() ?? "";
                // A screenshot matches when str contains its GUID, or when its CloudRenderID is at
                // least 500000 and str contains that ID as text.
                if (str.Contains(item.gUID) || (item.CloudRenderID >= 500000 && str.Contains(cloudRenderId)))
                {
                    Room r = new Room();
                    if (item.RoomGUID != null && item.RoomGUID.Length > 0)
                    {
                        // A screenshot that points at an unknown room aborts the whole request
                        // with a failure toast instead of sending data.
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(item.RoomGUID);
                        if (roomDto == null)
                        {
                            isBreak = true;
                            break;
                        }
                        if (roomDto != null)
                        {
                            // romeTypeCode goes through Convert.ToInt32, so it must be numeric
                            // text.
                            r.RoomType = Convert.ToInt32(roomDto.romeTypeCode);
                            r.GUID = item.RoomGUID;
                            if (roomDto.name != null && roomDto.name.Length > 0)
                            {
                                r.Name = roomDto.name;
                            }
                            r.RoomTypeDescription = roomDto.roomStyleID;
                        }

                    }


                    solutions.Rooms.Add(r);
                    Image image = new Image();
                    image.GUID = item.gUID;
                    // The image URL is taken from downLoadUrl if it contains 'http:', otherwise
                    // from downLoadAllUrl under the same test; failing both, it stays unset.
                    if (item.downLoadUrl.ToLower().Contains("http:"))
                    {
                        image.ImageUrl = item.downLoadUrl;
                    }
                    else
                    {
                        if (item.downLoadAllUrl.ToLower().Contains("http:"))
                        {
                            image.ImageUrl = item.downLoadAllUrl;
                        }
                    }
                    r.Images.Add(image);
                    // Only the first match is added.
                    break;
                }
            }
        }
        if (isBreak)
        {
            Instance.fnNewAlertCommonToast3DToIOS("分享全景图失败", 0);
        }
        else
        {
            // The panorama is sent only when no room lookup failed.
            CUserInterface.fnReturnPanoramas(JsonConvert.SerializeObject(room));
        }
    }


    public void fnCurrentHouseLayoutGUID(string guid)
    {
        CUserInterface.fnCurrentHouseLayoutGUIDToIOS(guid);
    }


    /// <summary>
    /// 打开功能引导
    /// </summary>
    public void fnMobileShowHelpView(ForUITypeEnum UItype)
    {
        ForUITypeDto dto = new ForUITypeDto() { ForUIType = UItype };

        CUserInterface.fnShowHelpView(JsonConvert.SerializeObject(dto));
    }

    /// <summary>
    /// iOS提示界面矫正过来
    /// </summary>
    public void fnEnterHomeEnd()
    {
        CUserInterface.fnEnterHomeEndToiOS();
    }

    public void fnCloseSetLightEnd()
    {
        CUserInterface.fnCloseSetLightEndToiOS();
    }

    public void fnClickSun(string strJSON)
    {
        CUserInterface.fnClickSunToiOS(strJSON);
    }

    public void fnClickLight(string strJSON)
    {
        CUserInterface.fnClickLightToiOS(strJSON);
    }

    public void fnSelectAutoLightPackageToU3D(string str)
    {
        int num = 0;
        if (!string.IsNullOrEmpty(str))
        {
            if (int.TryParse(str, out num))
            {
                // Only the iPad also turns HDR on. Home mode sets the design's HDRID to 8;
                // otherwise the clicked room's HDRID is set to 9. Both use brightness 2.
                if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                    {
                        ShareMethods.currentProgramData.isHDR = true;
                        ShareMethods.currentProgramData.HDRID = 8; //2D选择HDR：8 视觉高级选择： 9 鱼眼镜头 12
                        ShareMethods.currentProgramData.HDRBrightness = 2;
                    }
                    else
                    {
                        RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                        if (tempRoom != null)
                        {
                            tempRoom.isHDR = true;
                            tempRoom.HDRID = 9; //2D选择HDR：8 视觉高级选择： 9 鱼眼镜头 12
                            tempRoom.HDRBrightness = 2;
                            Debug.Log("fnSelectAutoLightPackageToU3D  room.isHDR =" + tempRoom.isHDR);
                        }
                    }
                }

                // A preset package clears the custom-light flag and re-applies the lights. Empty
                // or non-numeric input only shows a failure toast.
                CHouse3D.cHouse3D.isSelectCusLight = false;
                CHouse3D.cHouse3D.curSelectRenderLightPackage = (RenderLightPackage)num;
                CHouse3D.cHouse3D.resetAddLight();
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("灯光套餐设置失败,请重新选择灯光套餐.", 0);
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐设置失败,请重新选择灯光套餐.", 0);
        }
    }

    public void fnSelectCustomLightPackageToU3D(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            // Home mode loads the custom mode into the design; other modes load it into the
            // clicked room, with a toast when that room is missing.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                CHouse3D.cHouse3D.isSelectCusLight = true;
                ShareMethods.currentProgramData.loadCustomerLightMode(str);
            }
            else
            {
                RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (tempRoom != null)
                {
                    CHouse3D.cHouse3D.isSelectCusLight = true;
                    tempRoom.loadCustomerLightMode(str);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }

    public void fnCreateCustomLightPackageToU3D(string str)
    {
        int num = 0;
        string modelStr = "0";
        string nameStr = "";

        if (!string.IsNullOrEmpty(modelStr))
        {
            // The payload is '<package>[_<name>]'; '3_Evening' selects package 3 named Evening.
            // Without a name it becomes the localised default plus the next number, so with two
            // existing modes the suffix is ' 3'.
            modelStr = str.Split('_')[0];
            if (str.Split('_').Length == 2)
            {
                nameStr = str.Split('_')[1];
            }
        }

        if (!string.IsNullOrEmpty(modelStr))
        {

            if (int.TryParse(modelStr, out num))
            {
                RenderLightPackage model = (RenderLightPackage)num;
                // Home mode stores the custom light on the design; other modes on the clicked
                // room, which also gets HDRID 9. Both turn HDR on with brightness 2.
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {
                    ShareMethods.currentProgramData.isHDR = true;
                    ShareMethods.currentProgramData.HDRBrightness = 2;
                    CHouse3D.cHouse3D.curSelectRenderLightPackage = model;
                    CHouse3D.cHouse3D.resetAddLight();
                    if (string.IsNullOrEmpty(nameStr))
                    {
                        nameStr = MultilingualController.GetLocalizationStringByKey("我的灯光") + " " + (ShareMethods.currentProgramData.homeModeCustomerLightModeList.Count + 1).ToString();
                    }
                    ShareMethods.currentProgramData.addCustomerLightMode(model, nameStr);
                    // The cloud-light editor is opened once the new mode has been added.
                    CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
                }
                else
                {
                    RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                    if (tempRoom != null)
                    {
                        tempRoom.isHDR = true;
                        tempRoom.HDRID = 9;
                        tempRoom.HDRBrightness = 2;
                        CHouse3D.cHouse3D.curSelectRenderLightPackage = model;
                        CHouse3D.cHouse3D.resetAddLight();
                        if (string.IsNullOrEmpty(nameStr))
                        {
                            nameStr = MultilingualController.GetLocalizationStringByKey("我的灯光") + " " + (tempRoom.customerLightModeList.Count + 1).ToString();
                        }
                        tempRoom.addCustomerLightMode(model, nameStr);
                        CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
                    }
                    else
                    {
                        Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                    }
                }
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("自定义灯光创建失败,请重新尝试.", 0);
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("自定义灯光创建失败,请重新尝试.", 0);
        }
    }

    public void fnAccomplishCustomLightPackageToU3D(string str)
    {
        string nameStr = str;
        // An empty name gets the localised default, without a number.
        if (string.IsNullOrEmpty(nameStr))
        {
            nameStr = MultilingualController.GetLocalizationStringByKey("我的灯光");
        }

        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            ShareMethods.currentProgramData.updateCustomerLightMode(nameStr);
        }
        else
        {
            RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (tempRoom != null)
            {
                tempRoom.updateCustomerLightMode(nameStr);
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
            }
        }
    }

    public void fnEditCustomLightPackageToU3D(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                // Loads the mode and opens the cloud-light editor. In room mode the room is also
                // marked as having opened light settings.
                ShareMethods.currentProgramData.loadCustomerLightMode(str);
                CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
            }
            else
            {
                RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (tempRoom != null)
                {
                    tempRoom.loadCustomerLightMode(str);
                    tempRoom.isOpenedSetLight = true;
                    CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }

    public void fnCopyCustomLightPackageToU3D(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                // false is passed as the copy flag.
                ShareMethods.currentProgramData.copyCustomerLightMode(str, false);
            }
            else
            {
                RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (tempRoom != null)
                {
                    tempRoom.copyCustomerLightMode(str, false);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }

    public void fnDeleteCustomLightPackageToU3D(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                // The GUID-like string names the mode to delete; home mode removes it from the
                // design, room mode from the clicked room.
                ShareMethods.currentProgramData.deleteCustomerLightMode(str);
            }
            else
            {
                RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (tempRoom != null)
                {
                    tempRoom.deleteCustomerLightMode(str);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }

    public void fnGetCustomLightPackagesToU3D()
    {
        // Each entry is a Name/GUID/IsSelect dictionary, with IsSelect '1' only for the currently
        // selected mode. No list, or no room, gives an empty JSON array.
        List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (ShareMethods.currentProgramData.homeModeCustomerLightModeList != null)
            {
                foreach (CustomerLightModeDto model in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
                {
                    Dictionary<string, string> nameAndGUID = new Dictionary<string, string>();
                    nameAndGUID.Add("Name", model.name);
                    nameAndGUID.Add("GUID", model.GUID);
                    if (model.GUID == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                    {
                        nameAndGUID.Add("IsSelect", "1");
                    }
                    else
                    {
                        nameAndGUID.Add("IsSelect", "0");
                    }
                    list.Add(nameAndGUID);
                }
            }
        }
        else
        {
            RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (tempRoom != null)
            {
                if (tempRoom.customerLightModeList != null)
                {
                    foreach (CustomerLightModeDto model in tempRoom.customerLightModeList)
                    {
                        Dictionary<string, string> nameAndGUID = new Dictionary<string, string>();
                        nameAndGUID.Add("Name", model.name);
                        nameAndGUID.Add("GUID", model.GUID);
                        if (model.GUID == tempRoom.curSelectCustomerLightModeGUID)
                        {
                            nameAndGUID.Add("IsSelect", "1");
                        }
                        else
                        {
                            nameAndGUID.Add("IsSelect", "0");
                        }
                        list.Add(nameAndGUID);
                    }
                }
            }
        }

        CUserInterface.returnCustomLightPackages(JsonConvert.SerializeObject(list));
    }

    /// <summary>
    /// Builds the same list as fnGetCustomLightPackagesToU3D but sends it through the
    /// change-data-end callback.
    /// </summary>
    public void fnChangeDataEndReturnCustomLightPackagesToU3D()
    {
        List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (ShareMethods.currentProgramData.homeModeCustomerLightModeList != null)
            {
                foreach (CustomerLightModeDto model in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
                {
                    Dictionary<string, string> nameAndGUID = new Dictionary<string, string>();
                    nameAndGUID.Add("Name", model.name);
                    nameAndGUID.Add("GUID", model.GUID);
                    if (model.GUID == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                    {
                        nameAndGUID.Add("IsSelect", "1");
                    }
                    else
                    {
                        nameAndGUID.Add("IsSelect", "0");
                    }
                    list.Add(nameAndGUID);
                }
            }
        }
        else
        {
            RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (tempRoom != null)
            {
                if (tempRoom.customerLightModeList != null)
                {
                    foreach (CustomerLightModeDto model in tempRoom.customerLightModeList)
                    {
                        Dictionary<string, string> nameAndGUID = new Dictionary<string, string>();
                        nameAndGUID.Add("Name", model.name);
                        nameAndGUID.Add("GUID", model.GUID);
                        if (model.GUID == tempRoom.curSelectCustomerLightModeGUID)
                        {
                            nameAndGUID.Add("IsSelect", "1");
                        }
                        else
                        {
                            nameAndGUID.Add("IsSelect", "0");
                        }
                        list.Add(nameAndGUID);
                    }
                }
            }
        }

        CUserInterface.changeDataEndReturnCustomLightPackages(JsonConvert.SerializeObject(list));
    }

    public void fnOpenOrCloseAddLightToU3D(string str)
    {
        // Only 'Open' and 'Close' are acted on.
        if (str == "Open")
        {
            CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
        }
        else if (str == "Close")
        {
            CHouse3D.cHouse3D.OpenOrCloseCloudLight(false);
        }
    }

    public void fnResetAddLightToU3D()
    {
        CHouse3D.cHouse3D.resetAddLight();
    }

    public void fnQuitAddLightToU3D()
    {
        CHouse3D.cHouse3D.quitAddLight();
    }

    public void fnAddLightToU3D(string str)
    {
        // Clears any single-light selection and hides the 3D arrow before the new light is
        // created.
        CHouse3D.cHouse3D.clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);

        AddLightDto addLightDto = JsonConvert.DeserializeObject<AddLightDto>(str);

        // The light is created from the deserialised data with no parent argument.
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(addLightDto, null);
    }

    public void fnChangeLightToU3D(string str)
    {
        ChangeLightDto changeLightDto = JsonConvert.DeserializeObject<ChangeLightDto>(str);
        // Dispatch on ChangeType. Delete and Copy also hide the 3D arrow first; unknown types are
        // ignored.
        switch (changeLightDto.ChangeType)
        {
            case "Save":
                ChangeProduct.Instance.saveChangeLight(changeLightDto);
                break;
            case "Delete":
                GlobalObject.threeDJianTou.SetActive(false);
                ChangeProduct.Instance.deleteLight();
                break;
            case "Copy":
                GlobalObject.threeDJianTou.SetActive(false);
                ChangeProduct.Instance.copyLight();
                break;
            case "UseSame":
                ChangeProduct.Instance.lightUseSame(changeLightDto);
                break;
            case "ColorOrLight":
                ChangeProduct.Instance.lightColorOrLight(changeLightDto);
                break;
            case "Rotate":
                ChangeProduct.Instance.lightRotate(changeLightDto);
                break;
            case "Size":
                ChangeProduct.Instance.lightSize(changeLightDto);
                break;
            case "MarginFloor":
                ChangeProduct.Instance.lightMarginFloor(changeLightDto);
                break;
            case"Reset":
                ChangeProduct.Instance.lightReset();
                break;
            default:
                break;
        }
    }

    public void fnWeiTiaoLightToU3D(string value)
    {
        ChangeProduct.Instance.WeiTiaoOrXuanZhuanLight(value);
    }

    public void fnDisplayBianJuLineToU3D(int type)
    {
        if (ShareMethods.is3D)
        {
            // The margin lines of the current object are shown in whichever view is active.
            ChangeProduct.Instance.DisplayCur3DObjectMarginLine(type);
        }
        else
        {
            ChangeProduct.Instance.DisplayCur2DObjectMarginLine(type);
        }
    }

    public void fnCloseBianJuLineToU3D()
    {
        if (ShareMethods.is3D)
        {
            ChangeProduct.Instance.Close3DMarginLine();
        }
        else
        {
            ChangeProduct.Instance.Close2DMarginLine();
        }
    }

    public void fnChangeSunToU3D(string str)
    {
        // The sun JSON is deserialised and saved through ChangeProduct.
        SunDto sunDto = JsonConvert.DeserializeObject<SunDto>(str);
        ChangeProduct.Instance.saveChangeSun(sunDto);
    }

    public void fnfinishScaleRoom()
    {
        CUserInterface.fnfinishScaleRoomToIOS();
    }

    public void fnfinishLoad3D()
    {
        CUserInterface.fnfinishLoad3DToIOS();
    }

    public void fnMobileCreateOneRoomByTypeToU3D(string value)
    {
        // Mobile room creation marks the design as provider type 1, version 1, whereas
        // fnCreateOneRoomByTypeToU3D uses version 2. Ceiling height defaults to 2.8, or 3.4 when
        // UserCompanyRange is '办公'.
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;

        ShareMethods.currentProgramData.houseHeight = 2.8f;
        if (!String.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            ShareMethods.currentProgramData.houseHeight = 3.4f;
        }

        if (value != null)
        {
            // The payload is '<roomType>[_<help>]'. A help value of 1 enables free-draw help, any
            // other number disables it, and non-numbers leave it alone. '2_1' creates
            // CreateRoomType 2 with help on.
            string[] strs = value.Split('_');
            if (strs.Length >= 1)
            {
                if (strs.Length >= 2)
                {
                    int tempInt = 0;
                    if (int.TryParse(strs[1], out tempInt))
                    {
                        if (tempInt == 1)
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = true;
                        }
                        else
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = false;
                        }
                    }
                }

                int intType = 0;
                if (int.TryParse(strs[0], out intType))
                {
                    // Mobile uses the drawer's mobile creator; the desktop variant below calls
                    // CreateDefaultRoomByRoomType.
                    DrawRoomScript.drawRoomScript.MobileCreateDefaultRoomByRoomType((CreateRoomType)intType);
                }
            }
        }
    }

    public void fnCreateOneRoomByTypeToU3D(string value)
    {
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 2;

        ShareMethods.currentProgramData.houseHeight = 2.8f;
        if (!String.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            ShareMethods.currentProgramData.houseHeight = 3.4f;
        }

        if (value != null)
        {
            string[] strs = value.Split('_');
            if (strs.Length >= 1)
            {
                if (strs.Length >= 2)
                {
                    int tempInt = 0;
                    if (int.TryParse(strs[1], out tempInt))
                    {
                        if (tempInt == 1)
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = true;

                        }
                        else
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = false;
                        }
                    }
                }

                int intType = 0;
                if (int.TryParse(strs[0], out intType))
                {
                    DrawRoomScript.drawRoomScript.CreateDefaultRoomByRoomType((CreateRoomType)intType);
                }
            }
        }
    }

    public void fnCreateAccurateDrawRoomToU3D(string value)
    {
        if (value != null)
        {
            // '1' turns accurate-draw help on and other numbers turn it off. The design is then
            // marked provider type and version 2, and rectangle drawing is turned off.
            int tempInt = 0;
            if (int.TryParse(value, out tempInt))
            {
                if (tempInt == 1)
                {
                    AccurateDrawRoom.current.isHelp = true;
                }
                else
                {
                    AccurateDrawRoom.current.isHelp = false;
                }
            }
        }

        ShareMethods.currentProgramData.basicsProviderType = 2;
        ShareMethods.currentProgramData.ProviderType = 2;
        ShareMethods.currentProgramData.ProviderVersion = 2;
        DrawRoomScript.drawRoomScript.isDrawRectRoom = false;
    }

    public void fnCanEnterDecoToU3D()
    {
        AccurateDrawShareMathods.current.CanEnterDeco();
    }

    public void fnEnterDecoToU3D(string value)
    {
        // Entering decoration runs as a coroutine with the host's value.
        StartCoroutine(AccurateDrawShareMathods.current.EnterDecoration(value));
    }

    public void fnChangeEntranceDoorAngleToU3D(string value)
    {
        if (value != null)
        {
            // Parsed as a float, then truncated toward zero: '89.7' gives 89.
            int tempInt = (int)float.Parse(value);
            AccurateDrawRoom.current.changeEntranceDoorAngle(tempInt);
        }
    }

    public void fnChangeEntranceDoorSizeToU3D(string value)
    {
        if (value != null)
        {
            ChangeGaiaDefaultDoorData data = JsonConvert.DeserializeObject<ChangeGaiaDefaultDoorData>(value);
            // Applies only when there is no entrance door; the attachment change is confirmed with
            // true.
            if (AccurateDrawRoom.current.entranceDoor == null)
            {
                StartCoroutine(AccurateDrawRoom.current.changeDoubleFaceAttachment(data, true));
            }
        }
    }

    public void fnChangeFrom2DTo3DEnterHomeToU3D()
    {
        DrawRoomScript.drawRoomScript.Goto3DHomeClickDown();
    }

    public void fnFreeDrawBirdEyeViewToU3D()
    {
        DrawRoomScript.drawRoomScript.BirdEyeView();
    }

    public void fnChangeKaiHeDirectionToU3DDoor(string Value)
    {
        ChangeFloorMarkOrWallMarkData changeData = JsonConvert.DeserializeObject<ChangeFloorMarkOrWallMarkData>(Value);
        // Only the 门 mark opens the open-direction editor, with its mirror flags.
        if (changeData.name == "门")
        {
            AccurateDrawShareMathods.current.showEditKaiHeDirection3DView(changeData.MirrorX, changeData.MirrorZ);
        }

    }

    public void fnChangeFloorOrWallMarkSizeToU3D(string Value)
    {
        bool isSure = false;
        ChangeFloorMarkOrWallMarkData changeData = JsonConvert.DeserializeObject<ChangeFloorMarkOrWallMarkData>(Value);

        isSure = changeData.isSure;

        // Sizes arrive in display units and are divided by ShareMethods.furnitureScale, truncated
        // to int.
        int length = (int)(changeData.length / ShareMethods.furnitureScale);
        int width = (int)(changeData.width / ShareMethods.furnitureScale);
        int height = (int)(changeData.height / ShareMethods.furnitureScale);
        // These point-like marks are square, so width copies length; the 空调孔 mark instead copies
        // length into height.
        if (changeData.name == "马桶位" ||
            changeData.name == "上水位" ||
            changeData.name == "下水位" ||
            changeData.name == "燃气管")
        {
            width = length;
        }
        if (changeData.name == "空调孔")
        {
            height = length;
        }

        // The floor margin is converted with the same scale.
        int margin = (int)(changeData.margin / ShareMethods.furnitureScale);

        // Floor marks resize through updateRoomFloorMark; 柱子 is then also placed by its two margin
        // lines.
        if (changeData.name == "柱子" ||
            changeData.name == "马桶位" ||
            changeData.name == "地漏位" ||
            changeData.name == "上水位" ||
            changeData.name == "下水位" ||
            changeData.name == "燃气管")
        {
            AccurateDrawCreateGObj.current.updateRoomFloorMark(length, width, height);
            if (changeData.name == "柱子")
            {
                // One TapMarkLineData is reused for both margins, with curTapType 3 (3D floor
                // mark). The up line goes first as type 1 with bianju1, then the left line as type
                // 3 with bianju2.
                TapMarkLineData tempCurTapData = new TapMarkLineData();
                if (AccurateDrawCreateGObj.current.curfloorMark != null)
                {
                    // The 3D floor mark object is found by the name '<GUID>_3DFloorMark'.
                    GameObject tempObj = GameObject.Find(AccurateDrawCreateGObj.current.curfloorMark.GUID + "_3DFloorMark");
                    AccurateDrawCreateGObj.current.curTapObj = tempObj;
                    tempCurTapData.curTapType = 3;
                    // Each line is used only while its object still carries the expected name. Its
                    // current length is localScale.x times default3DMarkLineSize.
                    if (AccurateDrawCreateGObj.current.Marking3DLineUp.name == "Marking3DLineUp")
                    {
                        AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineUp);
                        tempCurTapData.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                        tempCurTapData.type = 1;
                    }

                    // markGUID comes from the drawer's last tapped object.
                    tempCurTapData.markGUID = DrawRoomScript.drawRoomScript.ontapGObj.name;
                    tempCurTapData.changedLength = changeData.bianju1;
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(tempCurTapData);

                    if (AccurateDrawCreateGObj.current.Marking3DLineLeft.name == "Marking3DLineLeft")
                    {
                        AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                        tempCurTapData.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                        tempCurTapData.type = 3;
                    }

                    tempCurTapData.markGUID = DrawRoomScript.drawRoomScript.ontapGObj.name;
                    tempCurTapData.changedLength = changeData.bianju2;
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(tempCurTapData);
                }
            }
        }
        else if (changeData.name == "强电箱" ||
            changeData.name == "弱电箱" ||
            changeData.name == "暖气片" ||
            changeData.name == "燃气表" ||
            changeData.name == "壁挂炉" ||
            changeData.name == "空调孔" ||
            changeData.name == "开关" ||
            changeData.name == "水表" ||
            changeData.name == "三孔" ||
            changeData.name == "五孔" ||
            changeData.name == "有线" ||
            changeData.name == "网口" ||
            changeData.name == "房梁" ||
            changeData.name == "墙柱" ||
            changeData.name == "烟道")
        {
            if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                // The engine's WallMark for the current mark is fetched so CheckNextSettingObject
                // can use its wall.
                WallMark tempWallMark = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMark(AccurateDrawCreateGObj.current.curWallMark.GUID);
                // 房梁 passes width and length swapped compared with the other wall marks.
                if (changeData.name == "房梁")
                {
                    StartCoroutine(AccurateDrawCreateGObj.current.updateWallMarkSizeAndMarginFloo(width, length, height, margin, isSure));

                    if (AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        // After resizing, the 3D mark is rebuilt and its wall highlighted. Its
                        // left margin line is set to bianju1 as curTapType 4, the wall display
                        // length is updated, and the 3D mark is rebuilt again at its new position.
                        AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);

                        // The 3D wall mark object is found by the name '<GUID>_3DWallMark'.
                        GameObject temp3DWallMark = GameObject.Find(AccurateDrawCreateGObj.current.curWallMark.GUID + "_3DWallMark");

                        AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(temp3DWallMark);

                        if (isSure)//预览 也是 获取点击的 模型对应的 墙的底部
                        {
                            StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(tempWallMark.Wall));
                        }

                        TapMarkLineData tempCurTapData = new TapMarkLineData();
                        AccurateDrawCreateGObj.current.curTapObj = temp3DWallMark;
                        tempCurTapData.curTapType = 4;
                        if (AccurateDrawCreateGObj.current.Marking3DLineLeft.name == "Marking3DLineLeft")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                            tempCurTapData.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            tempCurTapData.type = 1;
                        }
                        tempCurTapData.markGUID = AccurateDrawCreateGObj.current.curTapObj.name;
                        tempCurTapData.changedLength = changeData.bianju1;
                        AccurateDrawCreateGObj.current.modified3DWallMarkPosition(tempCurTapData);

                        // The displayed length belongs to the object named '<GUID>_wall1'.
                        ShareMethods.setWallDisplayLength(AccurateDrawCreateGObj.current.curWallMark.GUID + "_wall1", changeData.bianju1);

                        AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                    }
                }
                else
                {
                    // Other wall marks use the normal argument order; only 墙柱 and 烟道 are rebuilt
                    // in 3D here, with the next-object check when isSure.
                    StartCoroutine(AccurateDrawCreateGObj.current.updateWallMarkSizeAndMarginFloo(length, width, height, margin, isSure));
                    if (changeData.name == "墙柱" || changeData.name == "烟道")
                    {
                        if (AccurateDrawCreateGObj.current.curWallMark != null)
                        {
                            AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                            if (isSure)
                            {
                                StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(tempWallMark.Wall));
                            }
                        }
                    }
                }
            }
        }
        else if (changeData.name == "门" || changeData.name == "落地窗" || changeData.name == "垭口" || changeData.name == "平开窗" || changeData.name == "飘窗" || changeData.name == "L型飘窗")
        {
            if (AccurateDrawRoom.current.entranceDoor != null) //墙上门头线
            {
                AccurateDrawRoom.current.changeEntranceDoor(changeData);
            }
            else//改变真正的 DoubleFaceAttachment
            {
                // changeEntranceDoor takes the payload as is. This branch instead copies size,
                // angle, margin and mirror fields into a ChangeGaiaDefaultDoorData.
                ChangeGaiaDefaultDoorData data = new ChangeGaiaDefaultDoorData();
                data.length = changeData.length;
                data.width = changeData.width;
                data.length2 = changeData.length2;
                data.width2 = changeData.width2;
                data.height = changeData.height;
                data.angle = changeData.angle;
                data.margin = changeData.margin;

                data.MirrorX = changeData.MirrorX;
                data.MirrorZ = changeData.MirrorZ;
                StartCoroutine(AccurateDrawRoom.current.changeDoubleFaceAttachment(data, isSure));
            }
        }
        else if (changeData.name == "huxingqiang")
        {
            if (AccurateDrawCreateGObj.current.curGaiaWall != null)
            {
                // huxingqiang updates the selected arc wall with its length, 曲向 and 深度 fields from
                // the payload.
                AccurateDrawShareMathods.current.UpdateArcWall(AccurateDrawCreateGObj.current.curGaiaWall, changeData.length, changeData.quxiang, changeData.shendu);
            }
        }
    }

    public void fnMarkDragBeginToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragBegin(value);
    }

    public void fnMarkDragUpDateToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragUpDate(value);
    }

    public void fnMarkDragEndToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragEnd(value);
    }
    public void fnDeleteFloorOrWallMarkToU3D()
    {
        // Deletes the first non-null current item in this order: double-face attachment, floor
        // mark, wall mark, beam, arc wall. Nothing happens without a tapped object.
        if (AccurateDrawCreateGObj.current.curTapObj != null)
        {
            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
            {
                AccurateDrawCreateGObj.current.deleteDoubleFaceAttachment();
            }
            else if (AccurateDrawCreateGObj.current.curfloorMark != null)
            {
                AccurateDrawCreateGObj.current.deleteRoomFloorMark();
            }
            else if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                AccurateDrawCreateGObj.current.deleteRoomWallMark3D();
            }
            else if (AccurateDrawCreateGObj.current.curBeam != null)
            {
                AccurateDrawCreateGObj.current.deleteBeam3D();
            }
            else if (AccurateDrawCreateGObj.current.curGaiaWall != null)
            {
                AccurateDrawShareMathods.current.DeleteArcWall(AccurateDrawCreateGObj.current.curGaiaWall);
            }
        }
    }

    public void fnChangeMarginNumToU3D(string value)
    {
        // Needs a current margin-line record, a tapped object and a payload. The new MarginNum is
        // stored, then curTapType picks the mover: 1 2D floor mark, 2 2D double-face attachment, 3
        // 3D floor mark, 4 and 6 3D wall mark, 5 3D beam.
        if (AccurateDrawCreateGObj.current.curTapMarkingLineData != null && AccurateDrawCreateGObj.current.curTapObj != null && value != null)
        {
            TapMarkLineToiOSData data = JsonConvert.DeserializeObject<TapMarkLineToiOSData>(value);
            AccurateDrawCreateGObj.current.curTapMarkingLineData.changedLength = data.MarginNum;
            switch (AccurateDrawCreateGObj.current.curTapMarkingLineData.curTapType)
            {
                case 1:
                    AccurateDrawCreateGObj.current.modified2DFloorMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 2:
                    AccurateDrawCreateGObj.current.modified2DDoubleFaceAttachmentPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 3:
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 4:
                    AccurateDrawCreateGObj.current.modified3DWallMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 5:
                    AccurateDrawCreateGObj.current.modified3DBeamPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 6:
                    AccurateDrawCreateGObj.current.modified3DWallMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                default:
                    break;
            }
        }
    }

    public void fnChangeFloorMarkOrWallMarkSize(string strJSON)
    {
        CUserInterface.fnChangeFloorMarkOrWallMarkSizetoIOS(strJSON);
    }

    // iPad 整体撤销重做的状态

    public void fnUndoOrRedoDisplayStatus(string strJson)
    {
        CUserInterface.fnUndoOrRedoDisplayStatustoIOS(strJson);
    }

    // iPad  整体撤销重做 3dUI的按钮状态

    public void fn3DUndoOrRedoDisplayStatus(string strJson)
    {
        CUserInterface.fn3DUndoOrRedoDisplayStatustoIOS(strJson);
    }

    public void fnShowEnterDecoAlert()
    {
        CUserInterface.fnShowEnterDecoAlertToIOS();
    }

    public void fnTapMarginLine(string strJSON)
    {
        CUserInterface.fnTapMarginLinetoIOS(strJSON);
    }

    public void fnHelpType(string strJSON)
    {
        // '3' also turns accurate-draw help off before the host is told.
        if (strJSON == "3")
        {
            AccurateDrawRoom.current.isHelp = false;
        }
        CUserInterface.fnHelpTypetoIOS(strJSON);
    }

    public void fnFreeDrawHelpType(string strJSON)
    {
        // '3' turns free-draw help off in the same way.
        if (strJSON == "3")
        {
            AccurateDrawRoom.current.isFreeDrawHelp = false;
        }
        CUserInterface.fnFreeDrawHelpType(strJSON);
    }

    public void fnReturnJingZhunDrawSecondDoorPoint()
    {
        CUserInterface.fnReturnJingZhunDrawSecondDoorPointToiOS();
    }

    /// <summary>
    /// 精准绘制推荐刷新门 取消推荐第二段线段过去 退出绘制
    /// </summary>
    public void fnReturnJingZhunDrawSecondDoor()
    {
        CUserInterface.fnReturnJingZhunDrawSecondDoorToiOS();
    }

    /// <summary>
    /// 精准绘制不加柱子或者旗杆 退出绘制
    /// </summary>
    /// <param name="dontAdd"></param>
    public void fnDragMarkDontAdd(bool dontAdd)
    {
        CUserInterface.fnDragMarkDontAddToiOS(dontAdd);
        // Accepting the drop resumes Unity input.
        if (!dontAdd)
        {
            ShareMethods.shareMethods.isPauseUnity = false;
        }
    }

    public void fnDeleteProductFromCClientToU3D()
    {
        if (ShareMethods.is3D)
        {
            // In 3D only objects tagged Furniture are handled, and FurnitureInfo3D is searched in
            // children. myType 0 is a product, with a separate command for defaultZaoXinQiang;
            // types 1 to 3 go through the door-and-window path. Each command is a serialised
            // ChangeType with only methodType set.
            if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag("Furniture"))
            {
                ChangeType changeJson = new ChangeType();

                FurnitureInfo3D f3d = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D>();
                if (f3d.myType == 0)
                {
                    if (f3d.myProSort == ProduceSortList.defaultZaoXinQiang)
                    {
                        changeJson.methodType = "delete_3DZaoxingQiang";
                        string modifyStr = JsonConvert.SerializeObject(changeJson);
                        CHouse3D.cHouse3D.Modification3DHouseParams(modifyStr);
                    }
                    else
                    {
                        changeJson.methodType = "delete_3DProduct";
                        string modifyStr = JsonConvert.SerializeObject(changeJson);
                        CHouse3D.cHouse3D.Modification3DHouseParams(modifyStr);
                    }

                }
                else if (f3d.myType == 1 || f3d.myType == 2 || f3d.myType == 3)
                {
                    changeJson.methodType = "delete_3DDoorAndWindow";
                    string modifyStr = JsonConvert.SerializeObject(changeJson);
                    GameObject obj = CHouse3D.cHouse3D.currentChooseProduct;
                    if (obj == null)
                        return;
                    CHouse3D.cHouse3D.Modification3DHouseWinDoor(modifyStr, obj.name, false);
                }
            }
        }
        else
        {
            // In 2D, FurnitureInfo3D is read from the selected object itself, and both kinds go
            // through the 2D parameter parser.
            if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
            {
                ChangeType changeType = new ChangeType();
                FurnitureInfo3D myType = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
                if (myType.myType == 0)
                {

                    changeType.methodType = "delete_2DProduct";
                    string productType = JsonConvert.SerializeObject(changeType);
                    Draw2D.Modification2DHouseParams(productType);
                }
                else if (myType.myType == 1 || myType.myType == 2 || myType.myType == 3)
                {
                    changeType.methodType = "delete_2DDoorAndWindow";
                    string doorType = JsonConvert.SerializeObject(changeType);
                    Draw2D.Modification2DHouseParams(doorType);
                }
            }
        }
    }

    public void fnMirrorProductFromCClientToU3D(string cValue)
    {
        // Non-numeric values are ignored; the original text is passed as MirrorValue.
        int intValue = 0;
        if (int.TryParse(cValue, out intValue))
        {
            if (ShareMethods.is3D)
            {
                if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag("Furniture"))
                {
                    ChangeType changeJson = new ChangeType();

                    FurnitureInfo3D f3d = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D>();
                    if (f3d.myType == 0)
                    {
                        changeJson.methodType = "mirror_3DProduct";
                        changeJson.paramsAry = new Params();
                        changeJson.paramsAry.MirrorValue = cValue;
                        string modifyStr = JsonConvert.SerializeObject(changeJson);
                        CHouse3D.cHouse3D.Modification3DHouseParams(modifyStr);
                    }
                    else if (f3d.myType == 1 || f3d.myType == 2 || f3d.myType == 3)
                    {
                        changeJson.methodType = "mirror_3DDoorAndWindow";
                        changeJson.paramsAry = new Params();
                        changeJson.paramsAry.MirrorValue = cValue;
                        string modifyStr = JsonConvert.SerializeObject(changeJson);
                        GameObject obj = CHouse3D.cHouse3D.currentChooseProduct;
                        if (obj == null)
                            return;
                        CHouse3D.cHouse3D.Modification3DHouseWinDoor(modifyStr, obj.name, false);
                    }
                }
            }
            else
            {
                if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
                {
                    ChangeType changeType = new ChangeType();
                    FurnitureInfo3D myType = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
                    if (myType.myType == 0)
                    {

                        changeType.methodType = "mirror_2DProduct";
                        changeType.paramsAry = new Params();
                        changeType.paramsAry.MirrorValue = cValue;
                        string productType = JsonConvert.SerializeObject(changeType);
                        Draw2D.Modification2DHouseParams(productType);
                    }
                    else if (myType.myType == 1 || myType.myType == 2 || myType.myType == 3)
                    {
                        changeType.methodType = "mirror_2DDoorAndWindow";
                        changeType.paramsAry = new Params();
                        changeType.paramsAry.MirrorValue = cValue;
                        string doorType = JsonConvert.SerializeObject(changeType);
                        Draw2D.Modification2DHouseParams(doorType);
                    }
                }
            }
        }
    }

    public void fnRotationProductFromCClientToU3D(string cValue)
    {
        // Any parseable angle is sent as a rotation command. Unlike delete and mirror, no
        // selection or type check is made here.
        double douValue = 0;
        if (double.TryParse(cValue, out douValue))
        {
            if (ShareMethods.is3D)
            {
                ChangeType changeJson = new ChangeType();
                changeJson.methodType = "rotation_3DProduct";
                changeJson.paramsAry = new Params();
                changeJson.paramsAry.angle = douValue;
                string modifyStr = JsonConvert.SerializeObject(changeJson);
                CHouse3D.cHouse3D.Modification3DHouseParams(modifyStr);
            }
            else
            {
                ChangeType changeType = new ChangeType();
                changeType.methodType = "rotation_2DProduct";
                changeType.paramsAry = new Params();
                changeType.paramsAry.angle = douValue;
                string productType = JsonConvert.SerializeObject(changeType);
                Draw2D.Modification2DHouseParams(productType);
            }
        }
    }

    public void fnreutrnDownLoadNum2D(int num)
    {
        // Sent as '<total 2D products>_<num>'.
        CUserInterface.fnreturnDownloadNum2DToiOS(ShareMethods.my2DProductAmount.ToString() + "_" + num.ToString());
    }

    public void fnreutrnDownLoadNum3D(int num)
    {
        // Sent as '<total 3D products>_<num>'.
        CUserInterface.fnreturnDownloadNum3DToiOS(ShareMethods.my3DProductAmount.ToString() + "_" + num.ToString());
    }

    public void fncancelReturn2DEmpty3DResourceToU3D()
    {
        // Cancelling runs as a coroutine on this component.
        StartCoroutine(ShareMethods.shareMethods.cancelReturn2DEmpty3DResource());
    }

    public void fnreturnCancleSingleRoom(string num)
    {
        CUserInterface.fnreturnCancleSingleRoomToiOS(num);
    }

    /// <summary>
    /// 傻瓜取消速搭
    /// </summary>
    public void fnCancelSuDaToU3D()
    {
        FastLoadShowRoom.current.CancelSuDa();
    }

    /// <summary>
    /// 返回取消complete
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnCanceEmptyReturn2DSuccess(string strJSON)
    {
        CUserInterface.fnCanceEmptyReturn2DSuccesstoIOS(strJSON);
    }

    /// <summary>
    /// 傻瓜式完成取消方法
    /// </summary>
    public void fnQuickCopyCancleComplete()
    {
        CUserInterface.fnQuickCopyCancleCompleteToIos();
    }

    /// <summary>
    /// 测试
    /// </summary>
    public void fnNoopsychePutToU3D(string num)
    {
        string[] strs = num.Split(new char[] { '_' });

        List<string> IDs = new List<string>();

        foreach (string str in strs)
        {
            IDs.Add(str);
        }
    }

    public void fnAIRoomDragUpdateIOSTOU3D(string jsonvalue)
    {
        AIRoomManager.current.DragAIRoomUpdate(jsonvalue);
    }

    public void fnAIRoomDragEndIOSTOU3D(string AIRoomID)
    {
        AIRoomManager.current.DragAIRoomEnd(AIRoomID);
    }

    public void fnIsApplyNoopsuchePut(string num)
    {
        CUserInterface.fnIsApplyNoopsuchePut3DtoIOS(num);
    }

    public void fnShowNoopsuchePutUnAddProductID(string json)
    {
        CUserInterface._returnUnuserdProducts3DTOIOS(json);
    }

    public void fnReturnIszhinengbaifangToU3D()
    {
    }

    #region 智能拜访

    public List<Products> fnGetProductsByProductIDs(List<string> productIDs)
    {
        // Like fnGetProductsByIDs, but returns a list in input order with repeats kept, and does
        // not fill the floor-texture fields.
        List<Products> results = new List<Products>();
        foreach (string strID in productIDs)
        {
            if (!string.IsNullOrEmpty(strID) && PCDatabase.allProductsDataDic.ContainsKey(strID))
            {
                Products products = PCDatabase.allProductsDataDic[strID].serviceDataToLocalData();

                if (products.ModelList == null)
                    products.ModelList = new List<ProductModels>();
                products.ModelList.Clear();
                
                if (PCDatabase.proAndModelRelationalDic.ContainsKey(strID))
                {
                    foreach (string modelGUID in PCDatabase.proAndModelRelationalDic[strID])
                    {
                        if (PCDatabase.allProductModelsDataDic.ContainsKey(modelGUID))
                        {
                            ServiceResponseProductModelData modelData = PCDatabase.allProductModelsDataDic[modelGUID];
                            products.ModelList.Add(modelData.serverDataToLocalData(strID));
                        }
                    }
                }

                results.Add(products);
            }
        }
        return results;
    }

    public void fnPaiZhaoTo3D()
    {
    }

    #endregion 智能拜访

    public void fnRenturnHardOutfitDataTo3D()
    {
    }

    #region 重新设计
    public void fnCloseDoorWinHoleEditViewTo3D()
    {
        AccurateDrawShareMathods.current.closeEditDoorWinHole3DView();
    }

    public void fnCurChangeDoorWinHoleSizeTypeTo3D(string json)
    {
        AccurateDrawShareMathods.current.setCurChangeDoorWinHoleSizeLine(json);
    }

    #endregion 重新设计

    /// <summary>
    /// 导出CAD入口
    /// </summary>
    public void fnExportCadGetHouseDataTO3D()
    {
        AccurateDrawShareMathods.current.ReturnfnExportCadGetHouseData();
    }

    /// <summary>
    /// 修改房间属性
    /// </summary>
    /// <param name="json"></param>
    public void fnModifyRoomPropertiesTO3D(string json)
    {
        AccurateDrawCreateGObj.current.ModifyRoomProperties(json);
    }

    public void fnSendPopViewRectTO3D(string json)
    {
        AccurateDrawCreateGObj.current.SetWallPosScreencenter(json);
    }

    public void returnExportCadHouseData(string json)
    {
        CUserInterface._returnExportCadHouseData3DToIOS(json);
    }

    public void curIsSettingRoomAllWalls(string json)
    {
        CUserInterface._curIsSettingRoomAllWalls3DToIOS(json);
    }

    public void fnDeleteQiangBiaoAlertView(string jso)
    {
        CUserInterface._ShowDeleteZhuangXiuDingWeiAlertView3DToIOS(jso);
    }

    public void fnreturnJingZhunClickRoomByValueto(string jso)
    {
        CUserInterface.fnreturnJingZhunClickRoomByValuetoIOS(jso);
    }

    #region iOS 精准绘制 帮助跳过帮助
    public void fnSkipHelpToU3d()
    {
        AccurateDrawRoom.current.isHelp = false;
        AccurateDrawRoom.current.isFreeDrawHelp = false;
    }

    public void fnLongpressDeleteWall3DtoIOS()
    {
        CUserInterface.fnLongpressDeleteWalltoIOS();
    }

    public void fnLongpressDeleteRoom3DtoIOS()
    {
        CUserInterface.fnLongpressDeleteRoomtoIOS();
    }

    public void fnJingZhunRuHuMenToast3DtoIOS(PromptData PromptData)
    {
        if (PromptData != null)
        {
            // Null prompts are dropped; others are sent to the host as JSON.
            CUserInterface.fnJingZhunRuHuMenToastToIOS(JsonConvert.SerializeObject(PromptData));
        }
    }

    public void fnJingZhunQiangBiaoDiBiaoToast3DToIOS(PromptData PromptData)
    {
        if (PromptData != null)
        {
            CUserInterface.fnJingZhunQiangBiaoDiBiaoToastToIOS(JsonConvert.SerializeObject(PromptData));
        }
    }

    public void fnNewAlertCommonToast3DToIOS(string Message, int Status = 0)
    {
        // The message is a localisation key. The status, 0 or 1, and arrowDirection 'none' go to
        // the host toast.
        PromptData PromptData = new PromptData();
        PromptData.message = MultilingualController.getMultilingualByKey(Message);
        PromptData.status = Status;
        PromptData.arrowDirection = "none";
        if (PromptData != null)
        {
            CUserInterface.fnNewAlertCommonToasttoIOS(JsonConvert.SerializeObject(PromptData));
        }
    }
    public void fnShowPopAlertToMobile(string Title,string Message, string confirm, string cancel, PopAlertType Type)
    {
        // Title, message and button texts are sent as given, without localisation.
        PopAlertData PromptData = new PopAlertData();
        PromptData.titleText = Title;
        PromptData.message = Message;       
        PromptData.confirmText = confirm;
        PromptData.cancelText = cancel;
        PromptData.alertType=Type;

        if (PromptData != null)
        {
            CUserInterface.fnShowPopAlert(JsonConvert.SerializeObject(PromptData));
        }
    }
    #endregion iOS 精准绘制 帮助跳过帮助

    /// <summary>
    /// 获取AIRoom数据
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public MyDBAIRoomData fnGetAIRoomData(string guid)
    {
        MyDBAIRoomData data = new MyDBAIRoomData();
        // Unknown GUIDs return an empty MyDBAIRoomData.
        if (PCDatabase.allAIRoomsDataDic.ContainsKey(guid))
        {
            data = PCDatabase.allAIRoomsDataDic[guid].serviceDataToLocalData();
        }
        return data;
    }

    #region AiRoom
    public void AiRoomHaveDataIsContinue3DTOIOS(string num)
    {
        CUserInterface._returniOSAiRoomHaveDataIsContinue3DTOIOS(num);
    }

    public void fnreturnAiRoomComplete()
    {
        CUserInterface.fnreturnAiRoomCompleteToiOS();
    }

    public void fnreturnAiRoomCurLoadingNum(string str)
    {
        CUserInterface.fnreturnAiRoomCurLoadingNumToiOS(str);
    }

    public void fnAiRoomIsContinueIOSTOU3D(string num)
    {
        AIRoomManager.current.AiRoomIsContinue(num);
    }

    public void returnRoomStyleAndTypeID3DTOIOS(string json)
    {
        CUserInterface._returnRoomStyleAndTypeID3DTOIOS(json);
    }

    public void fnGetShareAIRoomDataIOSTOU3D()
    {
    }
    #endregion AiRoom
    #region 单独拿出来的测量距离

    public void fnCreateBiaoChi3D()
    {
        // Measuring mode turns on, the ruler object shows, and the distance lines refresh.
        ShareMethods.shareMethods.isMeasuringDistance = true;
        DrawRoomScript.drawRoomScript.biaoChi.SetActive(true);
        ShareMethods.shareMethods.distanceLineController.openCeJuRefresh();
    }

    public void fnCancelDisplayBiaoChiTOU3D()
    {
        ShareMethods.shareMethods.isMeasuringDistance = false;
        // Leaving measuring mode hides the ruler and forgets the current measuring name.
        DrawRoomScript.drawRoomScript.biaoChi.SetActive(false);

        DrawLineTo2D.current.measuringDistanceName = null;
    }

    public void fnDeleteMeasureDistanceU3D(string json)
    {
        // With more than one line, all of them are deleted. Otherwise the selected one is deleted,
        // together with its wall when wallGUID is set. The measuring name is cleared afterwards.
        DistanceLineData data = JsonConvert.DeserializeObject<DistanceLineData>(json);

        if (data.LineData.Count > 1)
        {
            ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(data.LineData);
        }
        else
        {
            if (!string.IsNullOrEmpty(data.wallGUID))
            {
                ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(data.SelectGUID, true, data.wallGUID);
            }
            else
            {
                ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(data.SelectGUID);
            }
        }

        DrawLineTo2D.current.measuringDistanceName = null;
    }
    #endregion
    public void fnGetPrintDataTOU3D()
    {
        // The loading indicator shows before the print-data coroutine starts;
        // fnreturnPrintDataTo3DToIOS hides it when the data comes back.
        CUserInterface.fnSetLoading("1");
        StartCoroutine(CHouse3D.cHouse3D.returnPrintData());
    }

    public void fnreturnPrintDataTo3DToIOS(string json)
    {
        CUserInterface.fnSetLoading("0");
        CUserInterface.fnreturnPrintDataToiOSToIOS(json);
    }

    /// <summary>
    /// 从IOS端传过来HDRid和HDR亮度
    /// </summary>
    /// <param name="jsonStr"></param>
    public void fnSetHDRIDAndBrightnessToU3D(string jsonStr)
    {
        int id = 0;
        double brightness = 0;
        // The payload is '<hdrID>_<brightness>', for example '8_2.5'. Anything without exactly two
        // parts changes nothing, and unparsable parts become 0. Home mode updates the design;
        // other modes update the clicked room if it exists.
        if (jsonStr.Split('_').Length == 2)
        {
            int.TryParse(jsonStr.Split('_')[0], out id);
            double.TryParse(jsonStr.Split('_')[1], out brightness);
        }

        #region 设置HDR

        RoomDto curTapRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (jsonStr.Split('_').Length == 2)
            {
                ShareMethods.currentProgramData.isHDR = true;

                ShareMethods.currentProgramData.HDRID = id;
                ShareMethods.currentProgramData.HDRBrightness = brightness;
            }
        }
        else
        {
            if (curTapRoom != null)
            {
                if (jsonStr.Split('_').Length == 2)
                {
                    curTapRoom.isHDR = true;

                    curTapRoom.HDRID = id;
                    curTapRoom.HDRBrightness = brightness;
                }
            }
        }
        #endregion 设置HDR
    }

    /// <summary>
    /// 设置当前主场景界面信息
    /// </summary>
    /// <param name="jsonStr"></param>
    public void fnUpdateRenderCameraMainImageToU3D(string jsonStr)
    {
        RenderCameraController.renderCameraController.updateRenderCameraMainImage(jsonStr);
    }

    /// <summary>
    /// 获取当前U3D渲染机位
    /// </summary>
    /// <param name="type"></param>
    public void fnGetRenderCameraListToU3D(string type)
    {
        // '0' sends the room's cameras, '1' the room's panorama cameras and '2' the home-mode
        // cameras; other types send nothing.
        if (type == "0")
        {
            RoomDto curTapRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (curTapRoom != null)
            {
                CUserInterface.fnReturnRenderCameraListToIOS(JsonConvert.SerializeObject(curTapRoom.cameraList));
            }
        }
        else if (type == "1")
        {
            RoomDto curTapRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (curTapRoom != null)
            {
                CUserInterface.fnReturnRenderCameraListToIOS(JsonConvert.SerializeObject(curTapRoom.panoCameraList));
            }
        }
        else if (type == "2")
        {
            CUserInterface.fnReturnRenderCameraListToIOS(JsonConvert.SerializeObject(ShareMethods.currentProgramData.homeModeCameraList));
        }
    }

    /// <summary>
    /// 保存当前U3D渲染机位
    /// </summary>
    /// <param name="type"></param>
    public void fnSaveRenderCameraToU3D(string type, bool isOpenCorrection)
    {
        // '0' adds a normal camera and '1' a panorama camera to the clicked room; '2' adds a
        // home-mode camera with no room.
        if (type == "0")
        {
            RoomDto curTapRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            RenderCameraController.renderCameraController.addRenderCamera(curTapRoom, false, isOpenCorrection);
        }
        else if (type == "1")
        {
            RoomDto curTapRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            RenderCameraController.renderCameraController.addRenderCamera(curTapRoom, true, isOpenCorrection);
        }
        else if (type == "2")
        {
            RenderCameraController.renderCameraController.addRenderCamera(null, false, isOpenCorrection);
        }
    }

    /// <summary>
    /// 删除当前U3D渲染机位
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnDeleteRenderCameraToU3D(string jsonstr)
    {
        RoomDto curTapRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        string guid = "";
        bool isJUJIAO = false;
        // The payload is '<guid>[_<flag>]', and flag '1' sets isJUJIAO. The clicked room is passed
        // even when it is null.
        string[] strs = jsonstr.Split('_');
        if (strs.Length >= 2)
        {
            guid = strs[0];
            if (strs[1] == "1")
            {
                isJUJIAO = true;
            }
        }
        else if (strs.Length == 1)
        {
            guid = strs[0];
        }

        RenderCameraController.renderCameraController.deleteRenderCamera(curTapRoom, guid, isJUJIAO);
    }

    /// <summary>
    /// 加载当前U3D渲染机位
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnLoadRenderCameraToU3D(string jsonstr)
    {
        RoomDto curTapRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        string guid = "";
        bool isJUJIAO = false;
        // Same '<guid>[_<flag>]' parsing as the delete handler, used to load the camera.
        string[] strs = jsonstr.Split('_');
        if (strs.Length >= 2)
        {
            guid = strs[0];
            if (strs[1] == "1")
            {
                isJUJIAO = true;
            }
        }
        else if (strs.Length == 1)
        {
            guid = strs[0];
        }

        RenderCameraController.renderCameraController.loadRenderCamera(curTapRoom, guid, isJUJIAO);
    }

    /// <summary>
    /// 家装模式设置墙体高度1.9m,2.8m,3.4m
    /// </summary>
    /// <param name="HeightMode"></param>
    public void fnHomeModeWallHeightset(string HeightMode)
    {
        // The height-mode string goes to the 3D house unchanged.
        CHouse3D.cHouse3D.HomeModeWallHeight(HeightMode);
    }
    public void fnSetfacsimilein3D(string state)
    {
        CHouse3D.cHouse3D.Setfacsimile3D(state);

    }

    #region 灌灰泥相关

    /// <summary>
    /// 点击灌灰泥商品触发
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventGuiZaoNiShangPin3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiShangPin3DtoIOS(strJSON);
    }

    /// <summary>
    /// 点击灌灰泥材质触发
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventGuiZaoNiCaiZhi3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiCaiZhi3DToiOS(strJSON);
    }

    /// <summary>
    /// 返回灌灰泥大小
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnReturnGuiZaoNiWH(string strJSON)
    {
        CUserInterface.fnReturnGuiZaoNiWH3DtoIOS(strJSON);
    }

    /// <summary>
    /// 点击编辑用户自定义造型
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnEditSculptureClick(string strJSON)
    {
        CUserInterface.fnEditSculptureClickToiOS(strJSON);
    }

    public void fnGuiZaoNiTuAnFullEnd(string strJSON)
    {
        CUserInterface.fnGuiZaoNiTuAnFullEndToiOS(strJSON);
    }

    /// <summary>
    /// 点击修改灌灰泥涂料或涂料色块(wu)
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventGuiZaoNiSuCai3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiSuCai3DtoIOS(strJSON);
    }

    /// <summary>
    /// 获取灌灰泥大小参数（长、宽）
    /// </summary>
    /// <returns></returns>
    public TextureChangeColorData fnGetTextureChangeColorData(string guid)
    {
        TextureChangeColorData texChangeData = new TextureChangeColorData();

        database.OpenDB(strDataLocalCurrenPath);
        texChangeData = database.fnGetTextureChangeColorDataByGUID(guid);
        database.CloseDB();
        return texChangeData;
    }

    /// <summary>
    /// 获取灌灰泥素材是否支持整体铺满
    /// </summary>
    public int fnGetGuiZaoNiSuCaiDisplayType(string proID)
    {
        int displayType;
        database.OpenDB(strDataLocalCurrenPath);
        displayType = database.fnGetGuiZaoNiSuCaiDisplayTypeByProID(proID);
        database.CloseDB();
        return displayType;
    }

    /// <summary>
    /// 获取定制商品尺寸
    /// </summary>
    /// <param name="textureID"></param>
    /// <returns></returns>
    public string fnGetD3ProductPriceOptionDetailByTextureID(string textureID)
    {
        string PDID;

        database.OpenDB(strDataLocalCurrenPath);
        PDID = database.fnGetD3ProductPriceOptionDetailByTextureID(textureID);
        database.CloseDB();

        return PDID;
    }

    /// <summary>
    /// 灌灰泥整体铺满
    /// </summary>
    public void fnSetGuiZaoNiFullToU3D()
    {
        ChangeProduct.Instance.BespreadGuiZaoNi();
    }

    /// <summary>
    /// 删除灌灰泥商品
    /// </summary>
    public void fnDeleteGuiZaoNiToU3D()
    {
        // Inside the sculpture and ceiling edit view, the 灌灰泥 item is removed by that editor.
        // Otherwise the selected 3D product is deleted with both flags true.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            EditSculptureFurredCeiling.Instance.deleteGuiZaoNi();
        }
        else
        {
            ChangeProduct.Instance.DeleteFurniture(CHouse3D.cHouse3D.currentChooseProduct, true, true);
        }
    }
    #endregion 灌灰泥相关


    /// <summary>
    /// 改变灌灰泥造型材质或涂料颜色
    /// </summary>
    /// <param name="strMessage"></param>
    public void _ChangeGuiZaoNiColorToU3D(string strMessage)
    {
        ChangeProduct.Instance.setGuiZaoNiColorSuCai(strMessage);
    }

    /// <summary>
    /// 删除自定义造型
    /// </summary>
    public void fnDeleteGuiZaoNiCaiZhiToU3D()
    {
        EditSculptureFurredCeiling.Instance.deleteGuiZaoNi();
    }

    /// <summary>
    /// 旋转自定义造型
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnRotationGuiZaoNiTuAnToU3D(string strMessage)
    {
        // double.Parse throws on non-numeric text.
        double value = double.Parse(strMessage);
        ChangeProduct.Instance.RotateGuiZaoNi(value);
    }

    /// <summary>
    /// 编辑用户自定义造型
    /// </summary>
    public void fnEditSculptureToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickSculpture();
    }

    /// <summary>
    /// 编辑灌灰泥造型
    /// </summary>
    public void fnEditFurredCeilingToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickFurredCeiling();
    }

    /// <summary>
    /// 编辑灌灰泥商品
    /// </summary>
    public void fnEditGuiZaoNiShangPinToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickGuiZaoNiShangPin();
    }
    /// <summary>
    /// MiniModel
    /// </summary>
    public void fnEditMiniModelMaterailToU3D()
    {
        // The material list is prepared first and then shown in a device-specific panel.
        List<MiniModelMaterialData> lists = ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);

        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPad:

                // The iPad opens its material panel and hands the list to the node panel.
                ChangeMatPadPanel panel = HouseUIManger.Instance.MiniMatPanel;
                ChangeMatNodePadPanel panelNode = HouseUIManger.Instance.MiniMatNodePanel;
                panel.Open();

                panelNode.MiniMaterialData = lists;

                break;

            case MyDeviceType.Windows:
            case MyDeviceType.WebGL:

                // Windows and WebGL need VIP status or the YeZhu identity. Otherwise the VIP and
                // no-permission panels open and the method returns before
                // editCurClickMiniModelMaterial.
                if (!ZFTools.IsVip && ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
                {
                    VipRequestPanel.Instance.Open();
                    NoPermissionPanel.Instance.OpenOnlyForm();
                    return;
                }
                UIBaseManger.CloseOpenPane();
                UIBaseManger.GetWindow<ChangeMatNodePanel>().MiniMaterialData = lists;

                UIBaseManger.GetWindow<ChangeMatPanel>().Open("");

                break;
            case MyDeviceType.iPhone:
            case MyDeviceType.Android:
                // Phones show the loading indicator before opening the mini panel with the list.
                CUserInterface.fnSetLoading("1");
                MobileMiniPanel.Instance.Open(lists);
                break;

            default:
                break;
        }

        // Runs for every device that did not return early above.
        EditSculptureFurredCeiling.Instance.editCurClickMiniModelMaterial();
    }

    public string GetWallLengthAndRoomHegiht(string type)
    {

        // Defaults when no wall is found: length 0 and height 2.8.
        float length = 0;
        float height = 2.8f;
        RoomWallDto wallDto = null;

        string goName = "";
        string curTapObjName = "";
        // The tapped object's name comes from the 3D selection in 3D, and from the 2D draw-line
        // product otherwise.
        if (ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            curTapObjName = CHouse3D.cHouse3D.currentChooseProduct.name;
        }
        else
        {
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                curTapObjName = DrawLineTo2D.current.currentDrawLine2DProductObj.name;
            }
        }



        // Type '1' looks the name up as a door, a window and a hole. Later matches overwrite
        // earlier ones, so goName ends as '1', '2' or '3' for the last kind found. Other types use
        // the product's wall.
        if (!string.IsNullOrEmpty(type) && type.Equals("1"))
        {
            RoomWallDoorDto doorDto = ShareMethods.searchDoorFromData(curTapObjName);
            RoomWallWindowDto windowDto = ShareMethods.searchWindowFromData(curTapObjName);
            RoomWallHoleDto holeDto = ShareMethods.searchHoleFromData(curTapObjName);
            if (doorDto != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(doorDto.wallGUID);
                goName = "1";
            }
            if (windowDto != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(windowDto.wallGUID);
                goName = "2";
            }

            if (holeDto != null)
            {
                wallDto = ShareMethods.GetWallDataByGUID(holeDto.wallGUID);
                goName = "3";
            }

        }
        else
        {
            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(curTapObjName);
            if (proDto != null)
                wallDto = ShareMethods.GetWallDataByGUID(proDto.wallGUID);
        }

        if (wallDto != null)
        {

            RoomDto roomDto = null;
            // Room height comes from the room on mesh side A, falling back to side B.
            if (!string.IsNullOrEmpty(wallDto.WallmeshARoomGuid))
            {
                roomDto = ShareMethods.GetRoomDtoDataByGUID(wallDto.WallmeshARoomGuid);
            }
            else
            {
                if (!string.IsNullOrEmpty(wallDto.WallmeshBRoomGuid))
                {
                    roomDto = ShareMethods.GetRoomDtoDataByGUID(wallDto.WallmeshBRoomGuid);
                }
            }
            height = ShareMethods.returnRoomHeight(roomDto);
            length = wallDto.WallLength();
        }

        // Returned as '<length*10>_<height*1000>_<goName>'; a door on a wall of length 360 in a
        // 2.8 room gives 3600 and 2800. With no wall found, the length part is 0 and the height
        // part 2800.
        return (length * 10) + "_" + (height * 1000) + "_" + goName;
    }

    /// <summary>
    /// 编辑保存
    /// </summary>
    public void fnSaveEditToU3D()
    {
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
    }

    /// <summary>
    /// 编辑关闭
    /// </summary>
    public void fnCloseEditToU3D()
    {
        EditSculptureFurredCeiling.Instance.closeCurClickEdit();
    }
    public void fnTextureEditEndToU3D(string strMessage)
    {
        EditSculptureFurredCeiling.Instance.textureEditEnd(strMessage);
    }

    /// <summary>
    /// 传译自设计造型旋转时 保存数据并 关闭
    /// </summary>
    public void fnTextureEditCloseToU3D()
    {
        EditSculptureFurredCeiling.Instance.textureEditClose();
    }

    /// <summary>
    /// 二次开发 修改造型或灌浆泥商品
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnEditChoiceProduct(string strMessage)
    {
        EditSculptureFurredCeiling.Instance.editChoiceProduct(strMessage);
    }

    public void fnGuiZaoNiTuAnFullToU3D()
    {
        EditSculptureFurredCeiling.Instance.guiZaoNiTuAnFull();
    }

    /// <summary>
    /// 灌灰泥更换尺寸
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnClickToModifyTheProductSizeToU3D(string strMessage)
    {
        ChangeType changeType = new ChangeType();
        changeType = JsonConvert.DeserializeObject<ChangeType>(strMessage);
        // Only paramsAry of the deserialised command is used for the size change.
        ChangeProduct.Instance.ClickToModifyTheProductSize(changeType.paramsAry);
    }

    /// <summary>
    /// 获取规格列表的PDID
    /// </summary>
    /// <param name="proIDs"></param>
    public List<ProductPriceOptionDetails> fnGetD3ProductPriceOptionDetailByProductIDs(string proIDs)
    {
        List<ProductPriceOptionDetails> priceOptionDetails;
        database.OpenDB(strDataLocalCurrenPath);
        // The database returns the price option details for all product IDs in one call.
        priceOptionDetails = database.fnGetD3ProductPriceOptionDetailByProductIDs(proIDs);
        database.CloseDB();
        return priceOptionDetails;
    }

    public List<ProductPriceDto> fnGetProductPriceAndDetails(string proIDs)
    {
        // For each requested product ID, every cached price is scanned. Details are then attached
        // by PriceID and their non-empty titles joined with '_', so titles Red and L give 'Red_L'.
        List<ProductPriceDto> productPrices = new List<ProductPriceDto>();

        string[] strs = proIDs.Split(',');
        foreach (string str in strs)
        {
            foreach (string key in PCDatabase.allProductPriceDic.Keys)
            {
                ServiceResponseProductPriceData price = PCDatabase.allProductPriceDic[key];
                if (price.ProductID.ToString() == str)
                {
                    productPrices.Add(price.serviceDataToLocalData());
                }
            }
        }

        foreach (ProductPriceDto price in productPrices)
        {
            foreach (string key in PCDatabase.allProductPriceDetailsDic.Keys)
            {
                ServiceResponseProductPriceDetailData priceDetail = PCDatabase.allProductPriceDetailsDic[key];
                if (priceDetail.PriceID == price.ID)
                {
                    price.details.Add(priceDetail.serviceDataToLocalData());
                }
            }
        }

        foreach (ProductPriceDto price in productPrices)
        {
            if (price != null && price.details != null && price.details.Count > 0)
            {
                List<string> priceTitles = new List<string>();
                foreach (ProductPriceDetailDto priceDetail in price.details)
                {
                    if (priceDetail != null && !string.IsNullOrEmpty(priceDetail.title))
                    {
                        priceTitles.Add(priceDetail.title);
                    }
                }
                price.detailsTitleStr = string.Join("_", priceTitles.ToArray());
            }

        }

        return productPrices;
    }

    /// <summary>
    /// 让iOS将相关productID和价格发送过来
    /// </summary>
    public void fnGetproductTitleListIosTu3D()
    {
        // The price data is gathered by ShareMethods and sent from there.
        ShareMethods.shareMethods.getproductPriceID();
    }



    /// <summary>
    /// 开关批量修改图片上的转换结果
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnReturnBatchChangeReturnTextures(string strMessage)
    {
        CUserInterface.fnBatchChangeReturnTexturesTOios(strMessage);
    }

    /// <summary>
    /// 设置批量修改贴图按钮的显示隐藏
    /// </summary>
    public void fnSetBatchChangeTexturesBtnStatus(string strMessage)
    {
        CUserInterface.fnSetBatchChangeTexturesBtnStatusToiOS(strMessage);
    }

    /// <summary>
    /// 设置iOS渲染列表按钮显示隐藏
    /// </summary>
    public void fnSetRenderListButtonStatusToiOS(string strMessage)
    {
        CUserInterface.fn_SetRenderListButtonStatusToiOS(strMessage);
    }

    /// <summary>
    /// 批量替换贴图用 iOS点击了批量替换按钮
    /// </summary>
    /// <param name="name"></param>
    public void fnBatchChangeTextureTo3D(string name)
    {
        ShareMethods.shareMethods.BatchChangeTexture(name);
    }

    /// <summary>
    /// iOS点击获取图片说明列表
    /// </summary>
    public void fnCancelMatchWithU3D()
    {
    }

    /// <summary>
    /// 获取物料清单接口
    /// </summary>
    public void fnReturnHouselayoutGetDetailedListToU3D()
    {
        // Building the detailed list runs as a coroutine.
        StartCoroutine(ShareMethods.shareMethods.ReturnHouselayoutGetDetailed());
    }

    /// <summary>
    /// 获取本地门店数据
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnGetShopsDataFromU3D(string strJSON)
    {
        ShareMethods.shareMethods.AddLogStrMessage("fnGetShopsDataFromU3D", false);
        CUserInterface.fnGetShopsDataFromU3DtoIOS(strJSON);
    }
    #region 日志相关

    /// <summary>
    /// 日志写入sql数据库
    /// </summary>
    /// <param name="logInfoList"></param>
    public void fnWriteLogInfo(List<LogInfoObject> logInfoList)
    {
        // The database is touched only when there is at least one log entry.
        if (logInfoList.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.fnWriteLogInfoToSql(logInfoList);
            database.CloseDB();
        }
    }

    /// <summary>
    /// 给getViewWidthHeigheTo3D发送测量数据回去
    /// </summary>
    /// <param name="json"></param>
    public void fnSendMeasureMentData(string json)
    {
        CUserInterface.fnMeasureMentData(json);
    }

    /// <summary>
    /// 给getViewWidthHeigheTo3D发送 测量一点距离回去
    /// </summary>
    /// <param name="json"></param>
    public void fnSendMeasureDistance(string json)
    {
        CUserInterface.fnMeasureDistance(json);
    }

    /// <summary>
    /// 给IOS发送U3D打开的界面
    /// </summary>
    /// <param name="json"></param>
    public void fnCallMobileUMEvent(string json)
    {
        CUserInterface.fnCallMobileUMEventToIOS(json);
    }

    /// <summary>
    /// 给IOS发送需要弹窗的数据
    /// </summary>
    /// <param name="json"></param>
    public void fnShowUpArrowAlert(string json)
    {
        CUserInterface.fnShowUpArrowAlertToIOS(json);
    }

    /// <summary>
    /// 从IOS给U3D测量数据
    /// </summary>
    /// <param name="json"></param>
    public void fnGetMeasureMentData(string json)
    {
        // The measurement JSON is applied by the 2D line drawer.
        DrawLineTo2D.current.SetProductMeasureMent(json);
    }

    /// <summary>
    /// 从IOS给U3D测量数据(3D截图时使用)
    /// </summary>
    /// <param name="json"></param>
    public void fnGetMeasureMentToWallData(string json)
    {
        DrawLineTo2D.current.fnSetFurniturAndWallDistance(json);
    }
    #endregion
    #region 区域划分
    public HouseSolutionArea fnGetHouseSolution(string solutionGuid)
    {
        // Reads the area layout stored for the solution GUID.
        database.OpenDB(strDataLocalCurrenPath);
        HouseSolutionArea location = database.fnReadLocationBySolutionGUID(solutionGuid);

        database.CloseDB();

        return location;
    }

    public void fnChangeHouseSolutionArea(string strJson)
    {
        if (!string.IsNullOrEmpty(strJson))
        {
            // Replaces the design's area object; null or empty input leaves it unchanged.
            HouseSolutionArea location = JsonConvert.DeserializeObject<HouseSolutionArea>(strJson);

            ShareMethods.currentProgramData.houseSolutionArea = location;
        }

    }
    #endregion 区域划分
    /// <summary>
    /// 插入材料分类
    /// </summary>
    /// <param name="categorys"></param>
    public void insertMaterialCategoriesData(List<MaterialCategoriesData> categorys, int parentID = 0)
    {
        // Categories are written only when there are some, under the given parent ID (0 by
        // default).
        if (categorys != null && categorys.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.insertMaterialCategoriesData(categorys, parentID);
            database.CloseDB();
        }
    }

    /// <summary>
    /// 获取材料分类表
    /// </summary>
    /// <param name="categroyID"></param>
    /// <returns></returns>
    public List<MaterialCategoriesData> getMaterialCategoriesData(int categroyID = 0)
    {
        bool isProduct = false;
        // Reads the ChangeMatPanel window's flag to choose product or material categories, so that
        // window must be available.
        isProduct = UIBaseManger.GetWindow<ChangeMatPanel>().LoadProductOrMaterails;
        List<MaterialCategoriesData> resultSet = new List<MaterialCategoriesData>();

        database.OpenDB(strDataLocalCurrenPath);
        resultSet = database.getMaterialCategoriesData(categroyID, isProduct);
        database.CloseDB();

        return resultSet;
    }

    /// <summary>
    /// 插入材料库数据
    /// </summary>
    /// <param name="materialLibraryData"></param>
    /// <param name="categoryID"></param>
    /// <param name="type"></param>
    public void insertMaterialLibraryData(List<MaterialLibraryData> materialLibraryData, int categoryID, int type, bool isClear)
    {
        if (materialLibraryData != null && materialLibraryData.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            // isClear is passed to the database, which decides whether existing rows for the
            // category are cleared first.
            database.insertMaterialLibraryData(materialLibraryData, categoryID, type, isClear);
            database.CloseDB();
        }
    }

    /// <summary>
    /// 更新材料库的图片地址
    /// </summary>
    /// <param name="matID"></param>
    /// <param name="downloadURL"></param>
    public void UpdateMaterialLibraryData(int matID, string downloadURL)
    {
        database.OpenDB(strDataLocalCurrenPath);
        database.UpdateMaterialLibraryData(matID, downloadURL);
        database.CloseDB();
    }

    /// <summary>
    /// 获取材料库数据
    /// </summary>
    /// <param name="categoryID"></param>
    /// <param name="pageNum"></param>
    /// <param name="pageSize"></param>
    /// <returns></returns>
    public List<MaterialLibraryData> getMaterialLibraryData(int categoryID, int pageNum, int pageSize, int type, string searchchar)
    {
        List<MaterialLibraryData> resultSet = new List<MaterialLibraryData>();
        database.OpenDB(strDataLocalCurrenPath);
        // Results are paged by pageNum and pageSize within the category and type.
        resultSet = database.getMaterialLibraryData(categoryID, type, pageNum, pageSize);
        database.CloseDB();
        return resultSet;
    }
    #region 获取客户ID和公司ID
    /// <summary>
    /// 获取客户ID和公司ID
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="companyID"></param>
    public void getCustomerIDAndCompanyID(out int customerID, out int companyID)
    {
        // Both IDs start at 0 and are then filled by the database helper.
        customerID = 0;
        companyID = 0;

        database.OpenDB(strDataLocalCurrenPath);
        database.getCustomerIDAndCompanyIDFromDB(out customerID, out companyID);
        database.CloseDB();
    }
    #endregion

    #region 兼容的房间类型获取
    /// <summary>
    /// 兼容的房间类型获取
    /// </summary>
    /// <param name="roomTypeID"></param>
    /// <returns></returns>
    public string getRoomTypeNameByRoomTypeID(int roomTypeID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // Maps a room type ID to its name through the local database.
        string name = database.getDBRoomTypeNameByRoomTypeID(roomTypeID);
        database.CloseDB();
        return name;
    }
    #endregion

    public void fnCADExportMakeData(string json)
    {
        CreateCADdata.createCADdata.Create(json);
    }

    #region 最新拖拽箭头功能（针对一张图）
    /// <summary>
    /// 给U3D发动产品的数据
    /// </summary>
    /// <param name="json"></param>
    public void fnSetUpArrowProductPositionToU3D(string json)
    {
        // The product position JSON goes to the 3D drag-arrow component.
        ShareMethods.shareMethods.my3DDragArrow.setUpArrowProductPositionToU3D(json);
    }

    /// <summary>
    /// 开启批量新增，给我框选的size和ID
    /// </summary>
    /// <param name="json"></param>
    public void fnGetChairArrayRangeFun(string json)
    {
        ChairArrayController.Instance.GetChairArray(json);
    }

    /// <summary>
    /// 返回产品的大小给iOS
    /// </summary>
    /// <param name="json"></param>
    public void fnGetChairArrayRangeBackFun(string json)
    {
        CUserInterface.fnGetChairArrayRangeBack(json);
    }

    /// <summary>
    /// 设置批量规划的数量和间隔
    /// </summary>
    /// <param name="json"></param>
    public void fnSetChairArrayFun(string json)
    {
        ChairArrayController.Instance.SetChairArray(json);
    }

    /// <summary>
    /// 确定批量规划
    /// </summary>
    /// <param name="json"></param>
    public void fnSureChairArrayFun(string json)
    {
        // Confirming the chair array runs as a coroutine.
        StartCoroutine(ChairArrayController.Instance.SureChairArray(json));
    }

    /// <summary>
    /// 取消批量规划
    /// </summary>
    public void fnCancelChairArrayFun()
    {
        ChairArrayController.Instance.CancelChairArray();
    }
    #endregion

    /// <summary>
    /// 替换产品到 指定区域
    /// </summary>
    public void fnReplaceProductToU3D(string json)
    {
        Products produceData = fnGetProducts(json);
        // fnGetProducts returns an empty Products for unknown IDs, so a missing ID or a CategoryID
        // of 0 means the product is not cached, and a toast is shown instead.
        if (!string.IsNullOrEmpty(produceData.ID) && produceData.CategoryID != 0)
        {
            // Replaces the product with no extra data and the flag false.
            DragEndCreateLoadingBox.ReplaceProductByProductDto(produceData, null, false);
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("选择的产品数据有问题,请刷新列表后再次尝试", 0);
        }
    }

    /// <summary>
    /// 替换当前区域所有相同相同的产品
    /// </summary>
    public void fnReplaceAllIdenticalProductToU3D(string json)
    {
        ReplaceProductScript.Instance.replaceAllIdenticalProduct(json);
    }

    /// <summary>
    /// 打开替换界面
    /// </summary>
    /// <param name="json"></param>
    public void fnOpenReplaceProductViewToU3D(string json)
    {
        ReplaceProductScript.Instance.openReplaceProduct(json);
    }

    /// <summary>
    /// 保存并关闭替换界面
    /// </summary>
    public void fnSaveAndCloseReplaceProductToU3D()
    {
        // true saves before closing; fnDontSaveAndCloseReplaceProductToU3D passes false.
        ReplaceProductScript.Instance.closeReplaceProduct(true);
    }

    /// <summary>
    /// 不保存并关闭替换界面
    /// </summary>
    public void fnDontSaveAndCloseReplaceProductToU3D()
    {
        ReplaceProductScript.Instance.closeReplaceProduct(false);
    }

    /// <summary>
    /// 替换界面 一键原装
    /// </summary>
    public void fnRecoverAllProductToU3D()
    {
        // Restores every replaced product to its original.
        ReplaceProductScript.Instance.recoverAllProduct();
    }
}
