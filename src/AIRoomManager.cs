/*
 * Places a stored AI-generated room plan onto a room of the current house by drag and drop, then
 * reports which of the plan's products were placed. DragAIRoomUpdate highlights the room under the
 * pointer, and DragAIRoomEnd checks the drop and starts CreateAIRoom. CreateAIRoom snapshots the
 * house as JSON, fetches the plan from a cached file or its URL, runs a builder and then loads the
 * room in 2D or 3D; the 3D path ends by also loading 2D. Update polls until the tracked product
 * downloads are done and then calls returnUnuserdProductsJson. CancelAI stops this work, restores
 * the snapshot and rebuilds the room through RestoreRoomClearFrontProduct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using Sense;

/// <summary>
/// AI房间管理器类
/// 功能：管理AI生成的装修方案的加载、房间内容创建和状态管理
/// 包含：AI房间的加载过程、撤销操作、产品替换管理等
/// </summary>
public class AIRoomManager : MonoBehaviour {
    // 当前AI房间管理器实例（单例模式）
    public static AIRoomManager current;
    
    // 是否开始加载AI房间的状态标志
    [HideInInspector] public bool beginLoadAIRoom;
    // 总共需要加载的产品数量
    [HideInInspector] public int allLoadNum;
    // 当前已加载的产品数量
    [HideInInspector] public int curLoadNum;
    
    // 待添加的房间数据（目标房间）
    public RoomDto addRoomDto;
    // AI生成的房间装修方案数据
    private HouseLayoutSolutionDto AIHouseDto;
    
    // 备份的原始房间数据（用于撤销操作）
    public string oldHouseJson;
    
    // 数据库中的AI房间信息
    private MyDBAIRoomData dbAIRoomData;
    // 未创建的产品ID列表
    private List<string> NocreateProductIDs = new List<string>();
    // 已创建的产品ID列表
    private List<string> createProductIDs = new List<string>();
    // 房间内所有产品的列表
    private List<Products> allProducts;

    // AI房间加载状态标志（用于处理房间更替时的状态管理）
    [HideInInspector] public bool isAIroomCreate = true;

    // 3D房间加载协程
    private Coroutine load3DRoomCoroutine;

    #region 拖拽房间事件
    /// <summary>
    /// Floor hit by the most recent DragAIRoomUpdate. DragAIRoomEnd treats null as a drop outside
    /// any room, and both methods clear it once its highlight has been reset.
    /// </summary>
    private GameObject dragHitFloor;  // 拖拽过程中碰撞到的地板物体
    
    /// <summary>
    /// AI房间拖拽更新方法
    /// 功能：管理拖拽状态下的视觉反馈，包括房间墙体和地板的颜色变化
    /// </summary>
    /// <param name="jsonvalue">拖拽位置的JSON数据（包含x和y坐标）</param>
    // AI房间拖拽
    public void DragAIRoomUpdate(string jsonvalue) {
        // 先清除之前选中房间的高亮状态
        if (dragHitFloor != null) {
            // The previous call's highlight is undone first. In 3D the floor itself was tinted,
            // while in 2D the walls of the room in currentClickRoomGUID were recoloured, so each
            // mode resets its own kind of object.
            if (ShareMethods.is3D) {
                CHouse3D_Drag.setObjectColorWithChild(dragHitFloor, Color.white);
            } else {
                // In 2D the highlighted walls are found through currentClickRoomGUID rather than
                // through dragHitFloor, because the update below stores the room's GUID there when
                // it highlights that room.
                RoomDto roomdto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (roomdto != null) {
                    // 恢复所有墙面的默认颜色
                    foreach (string wallguid in roomdto.WallGUIDList) {
                        RoomWallDto walldto = ShareMethods.GetWallDataByGUID(wallguid);
                        if (walldto != null) {
                            GameObject wallGobj = ShareMethods.GetWallGObj(walldto);
                            // ProviderVersion 2 walls are UITexture widgets. Other versions use a
                            // renderer material plus two child sprites named Border1 and Border2,
                            // whose colour is reset separately.
                            if (wallGobj != null) {
                                // 根据Provider版本设置不同的颜色重置方式
                                if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                                    wallGobj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                } else {
                                    wallGobj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                    // 重置边框颜色为黑色
                                    GameObject wallBorder1 = wallGobj.transform.Find("Border1").gameObject;
                                    GameObject wallBorder2 = wallGobj.transform.Find("Border2").gameObject;
                                    wallBorder1.GetComponent<UISprite>().color = Color.black;
                                    wallBorder2.GetComponent<UISprite>().color = Color.black;
                                }
                            }
                        }
                    }
                }
            }
            // Cleared here so that a drag over empty space leaves it null and DragAIRoomEnd
            // rejects the drop.
            dragHitFloor = null;
        }

        // 解析拖拽位置并进行坐标转换
        string[] vs = jsonvalue.Split('_');
        // The position arrives as "x_y" text split on '_', so the string must hold both parts. For
        // example, "120.5_300" gives (120.5, 300).
        Vector2 vector = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(vs[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(vs[1]));
        
        // iOS平台需要特殊坐标转换
        if (ShareMethods.CheckPlatformIsiOS()) {
            // On iOS the native coordinates are converted to Unity screen space before the ray is
            // cast.
            vector = ShareMethods.IosPositionToU3D(vector);
        }

        // 2D模式下的拖拽处理
        if (!ShareMethods.is3D) {
            // 发射射线检测拖拽位置下方的平面
            foreach (RaycastHit hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(new Vector3(vector.x, vector.y, 0), GlobalObject.camera2D), 100)) {
                // Every hit within 100 units is checked. The first Floor-tagged one is stored in
                // dragHitFloor before its room lookup, so a Floor hit with no room data still
                // counts as the drop target unless a later hit resolves to a room.
                if (hit.collider.CompareTag("Floor")) {  // 判断是否是房间地板标签
                    dragHitFloor = hit.collider.gameObject;
                    // 根据GUID查找对应的房间数据
                    RoomDto roomdto = ShareMethods.GetRoomDtoDataByGUID(hit.collider.name);
                    if (roomdto != null) {
                        // 如果拖拽位置在不同房间上，恢复原房间的颜色
                        if (ShareMethods.currentClickRoomGUID != null && roomdto.gUID != ShareMethods.currentClickRoomGUID) {
                            // Moving onto a different room resets the walls of the room named in
                            // currentClickRoomGUID. This also covers walls that were highlighted
                            // while dragHitFloor was null, which the reset at the top skips, so
                            // only one room shows the selection colour.
                            RoomDto oldroomdto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                            if (oldroomdto != null) {
                                foreach (string wallguid in oldroomdto.WallGUIDList) {
                                    RoomWallDto walldto = ShareMethods.GetWallDataByGUID(wallguid);
                                    if (walldto != null) {
                                        GameObject wallGobj = ShareMethods.GetWallGObj(walldto);
                                        if (wallGobj != null) {
                                            if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                                                wallGobj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                            } else {
                                                wallGobj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                                GameObject wallBorder1 = wallGobj.transform.Find("Border1").gameObject;
                                                GameObject wallBorder2 = wallGobj.transform.Find("Border2").gameObject;
                                                wallBorder1.GetComponent<UISprite>().color = Color.black;
                                                wallBorder2.GetComponent<UISprite>().color = Color.black;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // 更新当前选中的房间
                        ShareMethods.currentClickRoomGUID = roomdto.gUID;
                        // currentClickRoomGUID and currentChooseRoom are what DragAIRoomEnd and
                        // CreateAIRoom later read as the drop target and its floor object.
                        GameObject currentRoomFloor = ShareMethods.GetFloorGObj(roomdto.gUID);
                        DrawRoomScript.drawRoomScript.currentChooseRoom = currentRoomFloor;
                        
                        // 设置新选中房间的墙面高亮颜色
                        foreach (string wallguid in roomdto.WallGUIDList) {
                            RoomWallDto walldto = ShareMethods.GetWallDataByGUID(wallguid);
                            if (walldto != null) {
                                GameObject wallGobj = ShareMethods.GetWallGObj(walldto);
                                if (wallGobj != null) {
                                    // The selection colours mirror the reset above: a fill on the
                                    // UITexture for ProviderVersion 2, otherwise the material
                                    // colour plus the two border sprites.
                                    if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                                        wallGobj.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallSelectedColor;
                                    } else {
                                        wallGobj.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallSelectedColor;
                                        GameObject wallBorder1 = wallGobj.transform.Find("Border1").gameObject;
                                        GameObject wallBorder2 = wallGobj.transform.Find("Border2").gameObject;
                                        wallBorder1.GetComponent<UISprite>().color = ShareMethods.shareMethods.WallSelectedpandingColor;
                                        wallBorder2.GetComponent<UISprite>().color = ShareMethods.shareMethods.WallSelectedpandingColor;
                                    }
                                }
                            }
                        }
                        // The scan stops at the first Floor hit that resolves to a room, and later
                        // hits are ignored.
                        break;
                    }
                } 
            }
        } else {    // 3D模式下的拖拽处理
            // In 3D the ray comes from the 3D camera and only the floor object is tinted.
            // currentClickRoomGUID is not changed here, so a 3D drop targets whatever room that
            // field already names.
            RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay((Vector3)vector, GlobalObject.camera3D), 100);
            if (hits.Length > 0) {
                // 遍历射线碰撞结果，查找地板对象
                foreach (RaycastHit hit in hits) {
                    GameObject hitObj = hit.transform.gameObject;
                    // The tag is compared lowercased here, unlike the exact CompareTag("Floor")
                    // test in 2D.
                    if (hitObj.tag.ToLower() == "floor") {  // 判断是否是房间地板标签
                        dragHitFloor = hitObj;
                        // 设置拖拽碰撞到的地板的高亮颜色
                        CHouse3D_Drag.setObjectColorWithChild(hitObj, CHouse3D_Drag.overColor);
                        break;
                    }
                }
            }
        }
        return;
    }

    /// <summary>
    /// AI房间拖拽结束方法
    /// 功能：处理拖拽结束后的房间更新和AI房间替换操作
    /// 包括：恢复房间颜色、检查AI房间数据、验证房间状态、创建AI房间内容
    /// </summary>
    /// <param name="AIRoomGUID">AI房间的唯一标识符</param>
    // AI房间拖拽结束
    public void DragAIRoomEnd(string AIRoomGUID) {
        // State is reset for each drop. Both ID lists are emptied here; createProductIDs is handed
        // to the builder in CreateAIRoom and NocreateProductIDs is appended to when reporting, so
        // the report covers only this drop.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;  // 标记2D操作记录需要保存
        NocreateProductIDs.Clear();  // 清空未创建产品ID列表
        createProductIDs.Clear();  // 清空已创建产品ID列表

        // No floor under the pointer at release means the drop is refused with code "2" and the
        // loading indicator is hidden.
        if (dragHitFloor == null) {  // 没有碰撞到任何地板
            CSencesController.Instance.fnIsApplyNoopsuchePut("2");  // 显示错误提示
            CUserInterface.fnSetLoading("0");  // 关闭加载状态
            return;
        }

            // 清除拖拽碰撞时的颜色高亮
            if (ShareMethods.is3D) {
                // Only the 3D path tinted the floor. In 2D the selected room's walls stay
                // highlighted as the drop target.
                CHouse3D_Drag.setObjectColorWithChild(dragHitFloor, Color.white);
            }
        dragHitFloor = null;

        CUserInterface.fnSetLoading("1");  // 显示加载状态

        // 获取AI房间数据和目标房间数据
        ShareMethods.shareMethods.AddLogStrMessage("DragAIRoomEnd = " + AIRoomGUID, false);
        // The target room comes from currentClickRoomGUID, not from dragHitFloor, which has just
        // been cleared.
        addRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        
        dbAIRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);

        // 验证AI房间有效性
        if (dbAIRoomData != null && (dbAIRoomData.AIHouseJsonURL == null || dbAIRoomData.AIHouseJsonURL.Length < 5)) {
            // This test runs before the null test below. A record that is found but whose
            // AIHouseJsonURL is null or shorter than five characters gets code "3", while a
            // missing record falls through to the toast.
            CSencesController.Instance.fnIsApplyNoopsuchePut("3");
            CUserInterface.fnSetLoading("0");
            return;
        }

        if (addRoomDto == null || dbAIRoomData == null) {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("人工智能样板间未找到，请重新尝试");
            CUserInterface.fnSetLoading("0");
            return;
        }

        // 检查目标房间是否有门窗（为保持房间完整性）
        bool isHave = checkAddRoomHaveDoorWinCanCreateAIRoom();
        // The room must pass the door-and-window test before anything is replaced; a failure
        // reports code "0".
        if (!isHave) {
            CSencesController.Instance.fnIsApplyNoopsuchePut("0");
            CUserInterface.fnSetLoading("0");
            return;
        }
        
        // 判断目标房间是否有产品，并与AI房间类型进行匹配
        bool isProduct = checkAddRoomHaveProduct();
        // Here "same" means the record's RoomType string equals romeTypeCode. A room with products
        // and the same type asks with "1", an empty room of a different type asks with "2", and a
        // room with products and a different type asks with "3". Only an empty room of the same
        // type builds at once. Each asking branch hides loading and waits for AiRoomIsContinue.
        if (isProduct) {
            if (dbAIRoomData.RoomType.ToString() == addRoomDto.romeTypeCode) {
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("1");
                CUserInterface.fnSetLoading("0");
                return;
            }
        }

        if (!isProduct) { //无产品
            if (dbAIRoomData.RoomType.ToString() != addRoomDto.romeTypeCode) { // 与上次相同的房间不弹框，与上次不同的房间弹框
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("2");
                CUserInterface.fnSetLoading("0");
                return;
            }
        }
        if (isProduct) {//有产品
            if (dbAIRoomData.RoomType.ToString() != addRoomDto.romeTypeCode) { // 已有的房间不弹框，与上次不同的房间弹框
                CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("3");
                CUserInterface.fnSetLoading("0");
                return;
            }
        }

        // 开始创建AI房间内容
        createAIRoomCoroutine = StartCoroutine(CreateAIRoom());
    }
    
    /// <summary>
    /// AI房间更换确认方法
    /// 功能：处理用户对AI房间更换的确认响应
    /// </summary>
    /// <param name="num">用户选择（"1"表示确认继续创建AI房间，其他值表示取消）</param>
   // AiRoom是否继续接口
    public void AiRoomIsContinue(string num) {
        // Only "1" resumes. It starts CreateAIRoom with the addRoomDto and dbAIRoomData that
        // DragAIRoomEnd stored, so those fields must not change between the prompt and the answer.
        if (num == "1") {  // 用户确认继续
            CUserInterface.fnSetLoading("1");
            createAIRoomCoroutine = StartCoroutine(CreateAIRoom());
            return;
        }
        CUserInterface.fnSetLoading("0");
    }
    /// <summary>
    /// 检查目标房间是否有门窗（用于AI房间创建前的验证）
    /// </summary>
    /// <returns>true表示房间有门窗，可以创建AI房间；false表示房间无门窗，无法创建AI房间</returns>
    private bool checkAddRoomHaveDoorWinCanCreateAIRoom() {
        // The room qualifies when its non-deleted walls together carry at least one live door and
        // at least one live window or hole. If there is no window or hole, a non-default door
        // whose product has CategoryID 10000 stands in for it.
        bool IsHave = false;
        bool IsToDoor = false;
        bool IsToWin = false;
        List<string> doorproguids = new List<string>();
        // 遍历所有墙面检查门窗
        foreach (string wallguid in addRoomDto.WallGUIDList) {
            RoomWallDto walldto = ShareMethods.GetWallDataByGUID(wallguid);
            // Walls with DeleteStatus 1 are skipped, and so are null results from
            // GetWallDataByGUID.
            if (walldto != null && walldto.DeleteStatus != 1) {
                // Every wall with live doors contributes door product IDs for the category check.
                if (walldto.WallDoorList != null && walldto.WallDoorList.Count > 0) {
                    foreach (RoomWallDoorDto doordto in walldto.WallDoorList) {
                        if (doordto != null && doordto.DeleteStatus != 1) {
                            IsToDoor = true;
                            // Default doors are never looked up by product; only their presence
                            // counts.
                            if (!doordto.isGaiaDefault) {
                                doorproguids.Add(doordto.doorProductID);
                            }
                        }
                    }
                } 
                if (walldto.WallWindowList != null && walldto.WallWindowList.Count > 0) {
                    foreach (RoomWallWindowDto windto in walldto.WallWindowList) {
                        if (windto != null && windto.DeleteStatus != 1) {
                            IsToWin = true;
                            break;
                        }
                    }
                }

                // Holes are searched only while no live window has been found yet.
                if (!IsToWin) {
                    if (walldto.WallHoleList != null && walldto.WallHoleList.Count > 0) {
                        foreach (RoomWallHoleDto dongdto in walldto.WallHoleList) {
                            if (dongdto != null && dongdto.DeleteStatus != 1) {
                                IsToWin = true;
                                break;
                            }
                        }
                    }
                }

                // Once both kinds are found the loop ends early. doorproguids may then be
                // incomplete, which has no effect because it is read only when no window or hole
                // was seen.
                if (IsToDoor && IsToWin) {
                    break;
                }
            }
        }

        // For example, a room whose only opening is a non-default door d1 has IsToDoor true and
        // IsToWin false. If d1's product has CategoryID 10000, IsToWin becomes true and the method
        // returns true.
        if (!IsToWin && doorproguids.Count > 0) {
            List<Products> prods = CSencesController.Instance.fnGetProductsByProductIDs(doorproguids);
            foreach (Products p in prods) {
                if (p != null && p.CategoryID == 10000) {
                    IsToWin = true;
                    break;
                }
            }
        } 


        if (IsToDoor && IsToWin) {
            IsHave = true;
        }

        return IsHave;
    }
    
    /// <summary>
    /// 检查目标房间是否有产品（包括普通产品和AI房间产品）
    /// </summary>
    /// <returns>true表示房间有产品，false表示房间无产品</returns>
    private bool checkAddRoomHaveProduct() {
        // Any live product (DeleteStatus 0) whose RoomDtoGuid contains the target room's gUID as a
        // substring makes the room count as furnished. The first match ends the scan.
        bool isProduct = false;
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (proDto != null && addRoomDto != null && proDto.DeleteStatus == 0) {
                if (!string.IsNullOrEmpty(proDto.RoomDtoGuid) && proDto.RoomDtoGuid.Contains(addRoomDto.gUID)) {
                    isProduct = true;
                    break;
                }
            }
        }
        return isProduct;
    }
    
#endregion
    
    private void Awake() {
        // Other scripts reach this component through current. Each Awake overwrites the field, so
        // the instance that woke last is the one used.
        current = this;
    }
    private void Start() {
    }

    /// <summary>
    /// The placing of an AI room ends once its products (DownloadManage.TotalProduct) no longer
    /// wait for their downloads and its 3D build is over: the report of the products used and not
    /// loaded goes out (returnUnuserdProductsJson, which in 3D also records the undo step).
    /// </summary>
    private void Update() {
        // Nothing is reported until a build has set beginLoadAIRoom and any 3D load has cleared
        // its handle. The 3D path sets the flag early, so the coroutine check stops the report
        // from firing in the middle of a build.
        if (!beginLoadAIRoom || load3DRoomCoroutine != null || dbAIRoomData == null || addRoomDto == null) {
            return;
        }
        // Any tracked GUID still in waitingLoadDic postpones the report to a later frame. For
        // example, with TotalProduct {p1, p2} and p2 still waiting, this returns now and checks
        // again next frame.
        foreach (string guid in DownloadManage.downloadManage.TotalProduct) {
            if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(guid)) {
                return;
            }
        }
        // The flag is cleared before reporting so that the report goes out once per build.
        beginLoadAIRoom = false;
        returnUnuserdProductsJson();
    }
    private void SetAIHouseDataByAIHouseJsonURL() {
    }
    
    /// <summary>
    /// AI房间创建主协程方法
    /// 功能：从AI房间方案数据创建新的房间结构，包含产品、样式和结构元素
    /// 流程：加载房间方案JSON → 配置房间属性 → 构建房间结构 → 加载产品资源
    /// </summary>
    Coroutine createAIRoomCoroutine;
    /// <summary>
    /// Runs as createAIRoomCoroutine so that CancelAI can stop it. The house is serialised into
    /// oldHouseJson before any field changes, so CancelAI and the 3D undo record can return to the
    /// state before the drop. After that the coroutine fetches the plan, retags the target room,
    /// collects products, clears the room, builds and creates objects.
    /// </summary>
    private IEnumerator CreateAIRoom() {
        // 保存原始房间数据（用于撤销操作）
        oldHouseJson = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        
        CUserInterface.fnSetLoading("1");  // 显示加载状态
        
        // 获取AI房间方案的资源路径
        string localURL = ShareMethods.ReturnAIRoomHouseJsonChoosePath(dbAIRoomData.AIHouseJsonURL);
        ShareMethods.shareMethods.AddLogStrMessage("CreateAIRoom localURL = " + localURL, false);
        
        // 选择本地或在线资源
        string downloadURL = null;
        FileInfo file = new FileInfo(localURL.Replace("file://", ""));
        bool isCreatLoacl = false;
        isAIroomCreate = true;
        // A cached plan file is read locally. Otherwise the remote AIHouseJsonURL is fetched, and
        // isCreatLoacl marks that the bytes must be written to the local path.
        if (file.Exists) {
            downloadURL = localURL;
        } else {
            isCreatLoacl = true;
            downloadURL = dbAIRoomData.AIHouseJsonURL;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateAIRoom downloadURL = " + downloadURL, false);
        
        // 下载AI房间方案JSON文件
        WWW _www = new WWW(downloadURL);
        // The coroutine resumes when the request ends, whether it succeeded or not.
        yield return _www;
        
        // Any error or unfinished request leads to the download-failure toast and
        // fnreturnAiRoomComplete, with the house data left unchanged.
        if (string.IsNullOrEmpty(_www.error) && _www.isDone) {
            // 如果需要，保存到本地
            if (isCreatLoacl) {
                // The downloaded bytes are cached at the stripped local path, so the next drop of
                // this plan reads the file instead of fetching it.
                ShareMethods.CreateAssetsFile(localURL.Replace("file://", ""), _www.bytes, _www.bytes.Length);
            }
            string aiHouseJson = _www.text;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom aiHouseJson = " + aiHouseJson, false);
            
            // 解析AI方案数据
            AIHouseDto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(aiHouseJson);
            CUserInterface.fnSetLoading("1");
            ShareMethods.shareMethods.AddLogStrMessage("CreateAIRoom 11", false);
            
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 22", false);
            
            // 更新目标房间属性
            addRoomDto.romeTypeCode = dbAIRoomData.RoomType.ToString();  // 设置房间类型
            // The target room takes the plan's room type (set just above) and its style. The type
            // is what DragAIRoomEnd compares with romeTypeCode on the next drop.
            addRoomDto.roomStyleID = dbAIRoomData.StyleID;  // 设置风格ID
            string roomtypename = null;
            // Returnroomproperties yields the display name of the type through its out parameter;
            // that name becomes the room's name and label text.
            ShareMethods.shareMethods.Returnroomproperties(dbAIRoomData.RoomType, out roomtypename);  // 获取房间类型名称
            addRoomDto.name = roomtypename;  // 设置房间名称
            
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 33", false);
            
            // 更新房间界面显示
            if (DrawRoomScript.drawRoomScript.currentChooseRoom != null && DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel") != null) {
                GameObject roomnameobj = DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel").gameObject;
                if (roomnameobj.GetComponent<UILabel>() != null) {
                    roomnameobj.GetComponent<UILabel>().text = roomtypename;  // 更新房间名称标签
                    // The combined name-and-area label is updated separately. If AreaLabel or
                    // NameAndAreaLabel is missing, the exception is swallowed and only NameLabel
                    // changes.
                    try {
                        // 更新房间名称和面积标签
                        UILabel arealabel = DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("AreaLabel").GetComponent<UILabel>();
                        DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameAndAreaLabel").GetComponent<UILabel>().text = roomtypename + " \r\n" + arealabel.text;
                    } catch (Exception) {
                    }
                }
            }
            
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 44", false);
            
            // 刷新显示房间面积
            if (DrawRoomScript.drawRoomScript.IsAreaShow) {
                DrawRoomScript.drawRoomScript.ShowAreaRulers();
            }
            
            // 建立房间ID映射关系
            addRoomDto.AIRoomID = dbAIRoomData.GUID;
            
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 55", false);
            
            // 获取所有产品数据
            GetAllProductDtos(); 
            
            // 清除当前房间的所有产品（准备替换为AI方案产品）
            FastLoadShowRoom.current.ClearChooseRoomAllProduct(addRoomDto);
            
            // The room's products have just been cleared, and the 0.1 s pause lets that clearing
            // settle before the builder adds the plan's products.
            yield return new WaitForSeconds(0.1f);  // 短暂等待确保清除操作完成
            
            // 获取适用的AI房间构建器（根据房间类型）
            AIRoomBuilderBase b = AiRoomBuliderFactory.getBuilder(AIHouseDto, dbAIRoomData.GUID, addRoomDto, allProducts, createProductIDs);
            // A null builder leads to the toast and fnreturnAiRoomComplete. By then the target
            // room has already been retagged and its products cleared.
            if (b != null) {
                // allLoadNum is the plan's product count and curLoadNum is advanced by
                // setDownloadedProNum.
                allLoadNum = allProducts.Count;  // 设置总加载数量
                curLoadNum = 0;  // 重置当前加载数量
                
                // 构建房间结构
                try {
                    // A builder exception is only logged, and createRoomGobj still runs on
                    // whatever the builder produced.
                    b.Builder();
                } catch (Exception ex) {
                    ShareMethods.shareMethods.AddLogStrMessage("My3DDragSetDoorWinDisplayStatus catch error = " + ex.Message, false);
                }

                // 创建房间GameObject
                try {
                    // Starts the 2D or 3D load. In 3D, StartCoroutine returns at the coroutine's
                    // first yield, and Update reports only after the coroutine finishes.
                    createRoomGobj(addRoomDto);
                } catch (Exception ex) {
                    ShareMethods.shareMethods.AddLogStrMessage("createRoomGobj addRoomDto error = " + ex.Message, false);
                }
            } else {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该类型的智能房间稍后开放,敬请期待!");
                CSencesController.Instance.fnreturnAiRoomComplete();
            }
        } else {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("智能房间下载失败,请检查您的网络.");
            CSencesController.Instance.fnreturnAiRoomComplete();
        }
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct end", false);
    }
    
    /// <summary>
    /// 设置已下载的产品数量（用于进度跟踪）
    /// </summary>
    /// <param name="proID">产品ID</param>
    public void setDownloadedProNum(string proID) {
        foreach (Products proDto in allProducts) {
            // Each entry in allProducts that matches proID raises curLoadNum, but never past
            // allLoadNum - 1. With allLoadNum 5, increments happen only while curLoadNum is 3 or
            // less, so it stops at 4.
            if (proDto != null && proDto.ID == proID && curLoadNum <= (allLoadNum - 2)) {
                curLoadNum++;
            }
        }
    }
    
    /// <summary>
    /// 获取AI房间方案中所有产品的数据
    /// </summary>
    private void GetAllProductDtos() {
        // 解析产品ID字符串
        List<string> proids = new List<string>(dbAIRoomData.ProductIDs.Split(','));
        // 遍历AI方案中的房间，收集所有产品ID
        foreach (RoomDto room in AIHouseDto.RoomList) {
            // The record's ProductIDs are merged, without duplicates, with the Products list of
            // the plan room whose gUID equals the record's GUID. For example, "a,b" plus "b,c"
            // gives [a, b, c]. Only the first such room that has a Products value is used.
            if (room != null && room.DeleteStatus != 1 && room.gUID == dbAIRoomData.GUID) {
                if (room.Products != null) {
                    string[] roomproids = room.Products.Split(',');
                    foreach (string proid in roomproids) {
                        if (!proids.Contains(proid)) {
                            proids.Add(proid);
                        }
                    }
                    break;
                }
            }
        }
        // 获取所有产品数据
        allProducts = CSencesController.Instance.fnGetProductsByProductIDs(proids);
    }
    
    /// <summary>
    /// 返回未创建的产品JSON数据
    /// </summary>
   // 返回未添加的产品JSON
    public void returnUnuserdProductsJson() {
        // In 3D the undo entry pairs the built room with oldHouseJson, so undoing returns to the
        // snapshot taken in CreateAIRoom.
        if (ShareMethods.is3D) {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddSuDa, this.addRoomDto, this.oldHouseJson);
        }

        // 分析未创建的产品ID并返回JSON数据
        GetNoCreateProductIDs();
        // The report carries the house GUID, the plan record GUID, the target room's new type and
        // style, the plan's image paths and both ID lists. For example, ProductIDs "a,b,c" with
        // createProductIDs [a, c] gives Load [a, c] and NoLoad [b].
        string returnstr = JsonConvert.SerializeObject(new returnUnuserdProducts { HouseGUID = ShareMethods.currentProgramData.gUID, AIRoomID = dbAIRoomData.GUID, NoLoad = NocreateProductIDs, Load = createProductIDs, RoomType = this.addRoomDto.romeTypeCode, StyleID = this.addRoomDto.roomStyleID, downLoadUrl = dbAIRoomData.ImageFilePath, SmallImageUrl = dbAIRoomData.SmallImageFilePath });
        CSencesController.Instance.fnShowNoopsuchePutUnAddProductID(returnstr);
    }
    
    /// <summary>
    /// 获取未创建的产品ID（通过比较AI方案中的产品和实际加载的产品）
    /// </summary>
    private void GetNoCreateProductIDs() {
        // Only the record's ProductIDs are compared, not the IDs merged in GetAllProductDtos.
        // Entries are appended, so the list relies on DragAIRoomEnd's Clear to start empty.
        string[] proids = dbAIRoomData.ProductIDs.Split(',');
        foreach (string proid in proids) {
            if (!createProductIDs.Contains(proid)) {
                NocreateProductIDs.Add(proid);
            }
        }
    }
        
    /// <summary>
    /// 根据房间数据创建房间游戏对象
    /// </summary>
    /// <param name="room">房间数据对象</param>
    private void createRoomGobj(RoomDto room) {
        // A null room does nothing; otherwise the mode decides. The 3D path keeps its handle in
        // load3DRoomCoroutine so that Update and CancelAI can see the load is running.
        if (room != null) {
            //创建房间和产品
            ShareMethods.shareMethods.AddLogStrMessage("createRoomGobj ShareMethods.is3D =" + ShareMethods.is3D.ToString() + " room = " + room.gUID, false);
            if (ShareMethods.is3D) {
                //创建3d
                load3DRoomCoroutine = StartCoroutine(Load3DRoom(room));
            } else {
                //创建2d
                Load2DRoom(room);
            }
        }
    }
    
    /// <summary>
    /// 2D模式下的房间加载方法
    /// 功能：在2D模式下加载房间的地板、墙面和产品
    /// </summary>
    /// <param name="room">要加载的房间数据</param>
    private void Load2DRoom(RoomDto room) {
        // Makes two passes over the house's products. The first builds
        // DownloadManage.TotalProduct, the GUIDs that Update waits on, and the second starts the
        // button-image and 2D downloads.
        ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom start", false);

        // 设置2D地板纹理
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());

        // 预加载所有产品的UI按钮图扇
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
            // A product is in scope when all of these hold: it is live; its RoomDtoGuid is empty
            // or a substring of the room's gUID; its productID resolves in allProducts; its
            // category is not 3D-only; and its gUID was not already added.
            List<string> guids = new List<string>();
            // 筛选当前房间的产品
            foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (proDto != null && proDto.DeleteStatus != 1) {
                    if (string.IsNullOrEmpty(proDto.RoomDtoGuid) || room.gUID.Contains(proDto.RoomDtoGuid)) {
                        Products _p = null;
                        foreach (Products ap in this.allProducts) {
                            if (ap.ID == proDto.productID) {
                                _p = ap;
                                break;
                            }
                        }
                        // 只处理2D产品，跳过3D专用产品
                        if (_p != null && (!ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.categoryID)) && (!string.IsNullOrEmpty(proDto.productID)) && (!string.IsNullOrEmpty(proDto.gUID)) && (!guids.Contains(proDto.gUID))) {
                            guids.Add(proDto.gUID);
                        }
                    }
                }
            }
            // The list is replaced rather than extended, so in 3D this overwrites the list that
            // Load3DRoom set.
            DownloadManage.downloadManage.TotalProduct = guids;

            // 处理产品下载和创建
            foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (proDto != null && proDto.DeleteStatus != 1) {
                    if (string.IsNullOrEmpty(proDto.RoomDtoGuid) || room.gUID.Contains(proDto.RoomDtoGuid)) {
                        Products cD3Dto = null;
                        foreach (Products ap in this.allProducts) {
                            if (ap.ID == proDto.productID) {
                                cD3Dto = ap;
                                break;
                            }
                        }
                        // Products not found in allProducts are skipped entirely. 3D-only
                        // categories still get their button image but no 2D loading box.
                        if (cD3Dto != null) {
                            ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom cD3Dto = " + cD3Dto.ID, false);
                            // 预加载产品UI按钮图扇
                            DownloadManage.downloadManage.downloadButtonImageUrl(cD3Dto.ButtonImageUrl, cD3Dto);
                            // 下载或创建产品的2D显示
                            if (!ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.categoryID)) {
                                ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom _product.categoryID = " + proDto.categoryID.ToString(), false);
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(proDto, cD3Dto);
                            }
                        }
                    }
                }
            }
            // Reached only when the house has at least one product; otherwise beginLoadAIRoom is
            // left as it was.
            beginLoadAIRoom = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom end", false);
    }
    
    /// <summary>
    /// 3D模式下的房间加载方法（协程）
    /// 功能：在3D模式下加载房间的所有元素（产品、墙面、天花板、地板等）
    /// 包括：产品类加载、墙面装饰、天花顶等3D元素的创建和渲染
    /// </summary>
    /// <param name="currentRoom">要加载的房间数据</param>
    public IEnumerator Load3DRoom(RoomDto currentRoom) {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled) {
            yield return null;
        }

        // Collects TotalProduct like the 2D path, but only from live products whose RoomDtoGuid
        // contains this room's gUID and that have no 3D object yet.
        CUserInterface.fnSetLoading("1");

        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom start", false);

        // 处理产品3D模型的下载和创建
        List<string> guids = new List<string>();
        // 筛选当前房间且3D模型尚未存在的产品
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (proDto != null && proDto.DeleteStatus != 1 && proDto.RoomDtoGuid != null && proDto.RoomDtoGuid.Contains(currentRoom.gUID) && ShareMethods.GetProduct3DGObj(proDto.gUID) == null && (!ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.categoryID)) && !string.IsNullOrEmpty(proDto.productID) && !guids.Contains(proDto.productID)) {
                guids.Add(proDto.gUID);
            }
        }
        // This 3D list is replaced again by Load2DRoom at the end of this coroutine, before Update
        // can report.
        DownloadManage.downloadManage.TotalProduct = guids;

        // 处理产品3D模型的下载
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (proDto != null && proDto.DeleteStatus != 1 && proDto.RoomDtoGuid != null && proDto.RoomDtoGuid.Contains(currentRoom.gUID)) {
                // 如果3D模型已存在，处理组合关系
                if (ShareMethods.GetProduct3DGObj(proDto.gUID) != null) {
                    GameObject productobj = ShareMethods.GetProduct3DGObj(proDto.gUID);
                    HouseGroupProduct g1d = null;    // 一级组合
                    HouseGroupProduct g2d = null;    // 二级组合
                    GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out g1d, out g2d);
                    
                    // 调整3D模型位置和组合关系
                    if (g1d != null) {
                        if (GroupController.Instance.getGroupNodeObjIn3D(g1d.GUID) == null) {
                            GroupController.Instance.addGroupParentNodeIn3D(g1d);
                        }
                        if (productobj != null) {
                            GameObject GroupNodeObj = GroupController.Instance.getGroupNodeObjIn3D(g1d.GUID);
                            productobj.transform.parent = GroupNodeObj.transform;
                            // coordinate holds "x_z" in stored units. For example, "1500_2000"
                            // with marginFloor 800 gives the local position (1500, 800, 2000),
                            // each value divided by ShareMethods.exceptNum.
                            string[] scs = proDto.coordinate.Split('_');
                            productobj.transform.localPosition = new Vector3(float.Parse(scs[0]) / ShareMethods.exceptNum, (float)proDto.marginFloor / ShareMethods.exceptNum, float.Parse(scs[1]) / ShareMethods.exceptNum);
                        }
                    }
                } else {    // 3D模型不存在，需要下载
                    Products p = null;
                    foreach (Products ap in allProducts) {
                        if (ap != null && ap.ID == proDto.productID) {
                            p = ap;
                            break;
                        }
                    }
                    // 处理产品的模型和材质信息
                    if (p != null && p.ModelList != null && p.ModelList.Count > 0) {
                        // 检查并更新模型ID
                        if (p.ModelList[0].ID != proDto.ModelID) {
                            // If the catalog's first model differs from the placed one, that model
                            // is fetched and given only the placed makeup texture. Otherwise only
                            // a differing, non-zero makeup replaces the texture list.
                            ProductModels pModels = CSencesController.Instance.fnGetProductModels(proDto.ModelID);
                            if (pModels != null) {
                                pModels.ModelMakeUPList = new List<ProductModelTextures>();
                                pModels.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(proDto.MakeupID));
                                p.ModelList[0] = pModels;
                            }
                        } else {
                            // 检查并更新材质ID
                            if (p.ModelList[0].ModelMakeUPList != null && p.ModelList[0].ModelMakeUPList.Count > 0) {
                                if (p.ModelList[0].ModelMakeUPList[0].ID != proDto.MakeupID) {
                                    // A MakeupID of "0" keeps the model's current textures.
                                    if (int.Parse(proDto.MakeupID) != 0) {
                                        p.ModelList[0].ModelMakeUPList.Clear();
                                        p.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(proDto.MakeupID));
                                    }
                                }
                            }
                        }
                    }
                    // 创建产品的3D显示
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(proDto, p);
                }
            }
        }
        // Set after the downloads are queued but while this coroutine still runs; Update keeps
        // waiting because load3DRoomCoroutine is still set.
        beginLoadAIRoom = true;

        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom product end", false);

        // 创建墙面、天花顶、地板的3D模型
        List<RoomWallDto> walllist = new List<RoomWallDto>();
        // Only walls with DeleteStatus 0 are textured. Both yields run to completion before any
        // openings are created.
        foreach (string wallGuid in currentRoom.WallGUIDList) {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGuid);
            if (wall != null && wall.DeleteStatus == 0) {
                walllist.Add(wall);
            }
        }

        // 设置墙面、天花顶和地板的3D模型
        yield return DrawRoomScript.drawRoomScript.SetAllWallTexture(walllist);
        yield return DrawRoomScript.drawRoomScript.SetAllCeilAndFloorTexture();

        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom wall end", false);

        // 处理门窗、洞口和装饰元素
        List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
        // For each wall, live doors, windows and holes get loading boxes for their products, then
        // that wall's custom images are created, then its edge lines.
        if (cAllWalls != null) {
            for (int i = 0; i < cAllWalls.Count; i++) {
                if (cAllWalls[i] != null) {
                    // 创建门的3D模型
                    if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0) {
                        for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++) {
                            RoomWallDoorDto doordto = cAllWalls[i].WallDoorList[j];
                            if (doordto != null && doordto.DeleteStatus != 1) {
                                Products aProducts = CSencesController.Instance.fnGetProducts(doordto.doorProductID);
                                if (aProducts != null) {
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(doordto, null, aProducts);
                                }
                            }
                        }
                    }
                    // 创建窗户的3D模型
                    if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0) {
                        for (int k = 0; k < cAllWalls[i].WallWindowList.Count; k++) {
                            RoomWallWindowDto windowdto = cAllWalls[i].WallWindowList[k];
                            if (windowdto != null && windowdto.DeleteStatus != 1) {
                                Products aProducts = CSencesController.Instance.fnGetProducts(windowdto.doorProductID);
                                if (aProducts != null) {
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, windowdto, aProducts);
                                }
                            }
                        }
                    }

                    // 创建洞口的3D模型
                    if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0) {
                        for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++) {
                            RoomWallHoleDto Holedto = cAllWalls[i].WallHoleList[j];
                            if (Holedto != null && Holedto.DeleteStatus != 1) {
                                Products aProducts = CSencesController.Instance.fnGetProducts(Holedto.doorProductID);
                                if (aProducts != null) {
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(Holedto, aProducts);
                                }
                            }
                        }
                    }

                    // 恢复墙面装饰（自定义图片）
                    foreach (HouseUsedCustomImage cImage in ShareMethods.currentProgramData.HouseUsedCustomImage) {
                        if (cImage != null && cImage.State != 1 && cImage.WallGUID == cAllWalls[i].gUID && cImage.gUID != null && cImage.gUID.Length > 5) {
                            // Each image is created in turn, and the next one starts only after
                            // this one's coroutine ends.
                            yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(cImage, true, false);
                        }
                    }
                    
                    // 处理墙面边缘线
                    GameObject aSetgobj = ShareMethods.GetWall3DGObj(cAllWalls[i]);
                    if (aSetgobj != null) {
                        CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(cAllWalls[i], aSetgobj);
                    }
                    // RefulshYaoXian is called for every wall, even one that has no 3D object.
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom door win end", false);


        // 恢复挂在当前房间上的墙面装饰
        foreach (HouseUsedCustomImage cImage in ShareMethods.currentProgramData.HouseUsedCustomImage) {
            // Images whose WallGUID contains the room's own gUID, rather than matching one wall
            // exactly, are restored in this second pass.
            if (cImage != null && cImage.State != 1 && cImage.WallGUID.Contains(currentRoom.gUID)) {
                yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(cImage, true, false);
            }
        }


        //显示这个房间的波达线
        DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian(currentRoom);
        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom end", false);

        //生成新场景的同时在2D中生成新方案的房型及产品
        load3DRoomCoroutine = null;
        // The handle was cleared just before this call, after the coroutine had already yielded,
        // so the clear comes after the assignment made when StartCoroutine returned. Load2DRoom
        // then sets the final TotalProduct that Update waits on.
        Load2DRoom(currentRoom);
    }
    
    /// <summary>
    /// 取消AI房间加载的协程
    /// 功能：中断AI房间加载过程，清理临时资源，恢复原始房间状态
    /// 流程：停止加载 → 清理资源 → 恢复原始数据 → 重新创建房间内容
    /// </summary>
    public IEnumerator CancelAI() {
        // The flags and queues are emptied and both coroutines stopped before anything is
        // destroyed, so no running load creates objects after the cleanup.
        beginLoadAIRoom = false;  // 停止AI房间加载状态
        DownloadManage.downloadManage.TotalProduct.Clear();  // 清空产品下载列表

        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Clear();  // 清空等待加载队列

        // 停止AI房间相关的协程
        if (createAIRoomCoroutine != null) {
            StopCoroutine(createAIRoomCoroutine);
        }
        createAIRoomCoroutine = null;
        if (load3DRoomCoroutine != null) {
            StopCoroutine(load3DRoomCoroutine);
        }
        load3DRoomCoroutine = null;

        // 清理3D加载盒子对象
        foreach (string downloaduri in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys) {
            // Loading placeholders from both modes are destroyed, then their dictionaries are
            // emptied.
            GameObject _o = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[downloaduri];
            if (_o != null) {
                DestroyImmediate(_o);
            }
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();

        // 清理2D加载盒子对象
        foreach (string downloaduri in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys) {
            GameObject _o = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[downloaduri];
            if (_o != null) {
                DestroyImmediate(_o);
            }
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();

        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch 111", false);

        // isAIroomCreate stays false until CreateAIRoom sets it true on the next build.
        isAIroomCreate = false;
        DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
        ShareMethods.shareMethods.cancelURL();

        yield return new WaitForSeconds(0.1f);  // 短暂等待确保清理完成

        // Clears products from the room as the AI build left it, before the snapshot replaces the
        // house data.
        FastLoadShowRoom.current.ClearChooseRoomAllProduct(this.addRoomDto);  // 清除AI房间产品

        // 返回AI房间生成完成状态
        CSencesController.Instance.fnreturnAiRoomComplete();

        // 恢复原始房间数据
        try {
            // The house data returns to the snapshot taken at the start of CreateAIRoom. If
            // deserialising throws, the exception is ignored and the current data remains.
            ShareMethods.currentProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(oldHouseJson);
        } catch (Exception) {
        }
        // Deserialising creates new objects, so the target room is looked up again by GUID instead
        // of keeping the old reference.
        addRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch 222", false);

        // 重新创建房间内容
        yield return new WaitForSeconds(0.1f);
        // RestoreRoomClearFrontProduct returns at once if this lookup found no room.
        RestoreRoomClearFrontProduct(addRoomDto);

        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch end", false);
    }

    /// <summary>
    /// 恢复房间并清除之前的产品（AI房间取消后的房间恢复方案）
    /// 功能：清除当前产品并重新创建房间内容，用于AI房间取消或出错时的房间状态恢复
    /// </summary>
    /// <param name="room">要恢复的房间数据</param>
    public void RestoreRoomClearFrontProduct(RoomDto room) {
        if (room == null) { return; }   // 检查房间数据是否有效

        CUserInterface.fnSetLoading("1");

        // 重新设置房间地板纹理
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
        
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
            // A product is skipped when its RoomDtoGuid is not a substring of room.gUID, unless
            // either of those two strings is empty.
            foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (proDto != null) {
                    // 匹配当前房间或没有指定房间的产品
                    if (string.IsNullOrEmpty(room.gUID) || string.IsNullOrEmpty(proDto.RoomDtoGuid) || room.gUID.Contains(proDto.RoomDtoGuid)) {
                        if (proDto.DeleteStatus != 1) {
                            // 清理特殊图层引用
                            if (proDto.wallGUID != null && proDto.wallGUID.Length > 5) {  // 顶面墙地板图层
                                // Products layered on a floor or ceiling lose that reference: a
                                // wallGUID longer than five characters that contains "Floor" or
                                // "Ceil" is reset to empty.
                                if (proDto.wallGUID.Contains("Floor") || proDto.wallGUID.Contains("Ceil")) {
                                    proDto.wallGUID = "";
                                }
                            }
                            ShareMethods.GetProductGObj(proDto.gUID);   // 获取产品游戏对象
                            Products proDtoP = CSencesController.Instance.fnGetProducts(proDto.productID);    // 获取产品数据
                            if (proDtoP != null && !string.IsNullOrEmpty(proDtoP.ButtonImageUrl)) {
                                DownloadManage.downloadManage.downloadButtonImageUrl(proDtoP.ButtonImageUrl, proDtoP);  // 下载产品UI按钮图扇
                            }
                            if (!ShareMethods.shareMethods.isOnlyCreateIn3D(proDto.categoryID)) {
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(proDto, proDtoP);   // 2D产品下载和创建
                            }

                            // A product tied to a room is reattached to that room in 2D by GUID.
                            if (proDto.RoomDtoGuid != null && proDto.RoomDtoGuid != "") {
                                RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(proDto.RoomDtoGuid);
                                if (tempRoom != null) {
                                    CHouse2D.cHouse2D.SetProductInRoomByGUID(proDto.gUID, tempRoom.gUID);
                                }
                            }
                        }
                    }
                }
            }

            if (!ShareMethods.is3D) {
                DrawRoomScript.drawRoomScript.load2DOrGo3DScene = true;
            }
        }

        // 清理临时遮挡物
        GameObject tempRoomOccluder = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        // A RoomOcclusionCulling child under houseAnchor, if present, is destroyed before the 3D
        // rebuild.
        if (tempRoomOccluder != null) {
            GameObject.Destroy(tempRoomOccluder);
        }

        // 恢复房间3D显示
        if (ShareMethods.is3D) {
            // Houses with ProviderVersion 1 rebuild through Go3DByAsynchronous. Others look up
            // their GaiaRoom and use AccurateDrawGo3DByAsynchronous.
            if (ShareMethods.currentProgramData.ProviderVersion == 1) {
                StartCoroutine(DrawRoomScript.drawRoomScript.Go3DByAsynchronous(true, room));
            } else {
                GaiaDrawingEnginee.GaiaRoom gaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(room.gUID);
                StartCoroutine(DrawRoomScript.drawRoomScript.AccurateDrawGo3DByAsynchronous(gaiaRoom, true, true));
            }
        }
        // load2DOrGo3DScene is set true here regardless of the mode or the product count.
        DrawRoomScript.drawRoomScript.load2DOrGo3DScene = true;
    }
}
