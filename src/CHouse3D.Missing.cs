using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Members of CHouse3D that the other scripts use and that no other piece declares: the shared
/// instance, the 3D object lists, the selection and render state, and the small steps built on
/// them. Steps whose work the sources do not show keep the least body their callers need.
/// </summary>
public partial class CHouse3D : MonoBehaviour
{
    /// <summary>The scene's CHouse3D; set when it wakes, like the other singletons.</summary>
    public static CHouse3D cHouse3D;

    /// <summary>The 3D walls (named by wall GUID), floors ("&lt;room&gt;_3DFloor") and ceilings ("&lt;room&gt;_3DCeil").</summary>
    public static List<GameObject> all3DWallParent = new List<GameObject>();
    public static List<GameObject> all3DFloorParent = new List<GameObject>();
    public static List<GameObject> all3DCeilingParent = new List<GameObject>();

    /// <summary>The furniture info of every 3D product made.</summary>
    public static List<FurnitureInfo3D> FurnitureInfoList = new List<FurnitureInfo3D>();

    /// <summary>Wall display step of the home mode (0: walls as drawn).</summary>
    public static int homeModeWallStatus = 0;
    public static bool isShowHideWallSwitch = false;

    public GameObject currentChooseProduct;
    public GameObject curTiJiaoXianAndDingXian;
    public GameObject curTapOneSelectLight;
    public LightDto curTapOnSelectLightDto;
    public RenderLightPackage curSelectRenderLightPackage;
    public bool cloudRenderStatus;
    public bool curIsLongPress;
    public bool isBeginDrawBoDaXian;
    public bool isSelectCusLight;
    public bool isSetCloudLight;
    public bool isSetQuanJingCamera;

    /// <summary>Times and place of the last tap, to drop a second tap that comes too soon.</summary>
    public float t1;
    public float t2;
    public Vector2 LastTapgesture;

    /// <summary>The panorama view object (scene wiring).</summary>
    public GameObject quanJingObj;
    /// <summary>The 3D camera (scene wiring).</summary>
    public Camera _3DCamera;

    /// <summary>Doors, windows and openings, and lights, already written into the current render request.</summary>
    public List<string> addedRenderDoorWinHole = new List<string>();
    public List<string> addedLightGUID = new List<string>();

    /// <summary>Zero texture ID of the render request's floor.</summary>
    public long longZeroNum = 0;

    private void Awake()
    {
        // The static reference is set by the most recent instance, as the other scripts do.
        cHouse3D = this;
    }

    /// <summary>
    /// Size, angle and offset of a texture placement: TexSize "length_width" (one number for
    /// both), TexAngle, TexOffset "x_y"; missing parts are 0.
    /// </summary>
    public void GetTexDtoData(MyTextureDto tex, out double length, out double width, out double angle, out double x, out double y)
    {
        length = 0;
        width = 0;
        angle = 0;
        x = 0;
        y = 0;
        if (tex == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(tex.TexSize))
        {
            string[] s = tex.TexSize.Split('_');
            length = ParseNumber(s[0]);
            width = s.Length > 1 ? ParseNumber(s[1]) : length;
        }
        angle = Convert.ToDouble(tex.TexAngle);
        if (!string.IsNullOrEmpty(tex.TexOffset))
        {
            string[] o = tex.TexOffset.Split('_');
            x = ParseNumber(o[0]);
            y = o.Length > 1 ? ParseNumber(o[1]) : 0;
        }
    }

    private static double ParseNumber(string s)
    {
        double v;
        return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0;
    }

    /// <summary>Whether the "apply to the same" button shows: another live product has the same product ID.</summary>
    public void ShowMatSameAs(RoomProductDto product)
    {
        if (product == null || ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.RoomProductDtoList == null)
        {
            return;
        }
        product.ShowMatSameAs = ShareMethods.currentProgramData.RoomProductDtoList.Any(p =>
            p != null && p != product && p.DeleteStatus != 1 && p.productID == product.productID);
    }

    /// <summary>Forgets the light selected by a tap.</summary>
    public void clearTapOneSelectLight()
    {
        curTapOneSelectLight = null;
        curTapOnSelectLightDto = null;
    }

    /// <summary>Forgets the lights added to the current render request.</summary>
    public void resetAddLight()
    {
        if (addedLightGUID != null)
        {
            addedLightGUID.Clear();
        }
    }

    // ----------------------------------------------------------------------------------------
    // Steps whose work the sources do not show: least bodies
    // ----------------------------------------------------------------------------------------

    public void Back2D(bool isClear3D, bool isSendToHost) { }
    public void CreateBoDaXianDto(Vector3 tapPoint, bool isHand) { }
    public void SetCurrentBoDaXianLength(float length) { }
    /// <summary>
    /// Builds the light objects of the plan's lights (of the room, or of the whole home): each
    /// LightDto without its object under the lights parent (named by its GUID) is made
    /// (CreateLightByLightDto); objects of lights no longer in the list are removed.
    /// </summary>
    public void SetLightGObj(RoomDto room, bool isHome = false)
    {
        if (GlobalObject.lightsParent == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        List<LightDto> lights = isHome || room == null ? ShareMethods.currentProgramData.addLightList : room.addLightList;
        if (lights == null)
        {
            lights = new List<LightDto>();
        }
        HashSet<string> guids = new HashSet<string>(lights.Where(l => l != null).Select(l => l.GUID));
        Transform parent = GlobalObject.lightsParent.transform;
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (child.CompareTag("MyLightTag") && !guids.Contains(child.name))
            {
                child.transform.parent = null;
                Destroy(child);
            }
        }
        foreach (LightDto light in lights.ToList())
        {
            if (light != null && parent.Find(light.GUID) == null)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, light);
            }
        }
    }
    public void TwoClickGuiZaoNiShangPin(RoomProductDto product) { }
    public void TwoClickGuiZaoNiSuCai(RoomProductDto product) { }
    public void myTapTwoAction_Door(FurnitureInfo3D furnitureInfo, GameObject hitGObj) { }
    public void myTapTwoAction_Win(FurnitureInfo3D furnitureInfo, GameObject hitGObj) { }
    public void myTapTwoAction_Hole(FurnitureInfo3D furnitureInfo, GameObject hitGObj) { }
    /// <summary>
    /// A tap in the light-setting mode: a light under the pointer (a collider tagged MyLightTag,
    /// whose parent is the light object) is selected and its settings go to the host
    /// (myCopyLightAction → fnClickLight → RenderImageLightSettingPanel); the sun's marker
    /// ("taiyang") sends the room's sun instead (fnClickSun → ClickSunPanel). A tap on nothing
    /// clears the selection.
    /// </summary>
    public void onTapLight()
    {
        if (PanelManger.IsClickOnUGUI || GlobalObject.camera3D == null)
        {
            return;
        }
        Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
        foreach (RaycastHit hit in Physics.RaycastAll(ray, 10000))
        {
            if (hit.collider == null || !hit.collider.CompareTag("MyLightTag") || hit.collider.transform.parent == null)
            {
                continue;
            }
            if (hit.collider.name == "taiyang")
            {
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (room == null || room.sunDto == null)
                {
                    return;
                }
                ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
                if (room.sunDto.waiJing == 0)
                {
                    room.sunDto.waiJing = DrawRoomScript.drawRoomScript.UserCompanyRange == "办公" ? 5 : 1;
                }
                CSencesController.Instance.fnClickSun(Newtonsoft.Json.JsonConvert.SerializeObject(room.sunDto));
                return;
            }
            myCopyLightAction(hit.collider.transform.parent.gameObject);
            return;
        }
        clearTapOneSelectLight();
        if (ShareMethods.shareMethods.my3DDragArrow != null)
        {
            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false, null, null, null, null);
        }
    }
    public void SetCloudRenderResultCameraData(CloudRenderResult cloudRender, Camera camera) { }
    public void SetCloudRenderResultPointData(CloudRenderResult cloudRender, RoomDto room) { }
    public void SetCloudRenderResultPointData_Accurate(CloudRenderResult cloudRender, RoomDto room) { }
    public void SetCloudRenderResultWallData(CloudRenderResult cloudRender, RoomDto room) { }
    public void SetCloudRenderResultFloorMarkAndWallMarkData(CloudRenderResult cloudRender, RoomDto room) { }
    public void SetCloudRenderResultSubTex(CloudRenderResult cloudRender, RoomDto room) { }
    public void SetCloudRenderResultLight(CloudRenderResult cloudRender, RoomDto room) { }
    public void SetCloudRenderResultLiangOrZhuMianData(CloudRenderResult cloudRender, RoomProductDto product, GameObject productGObj, GameObject faceGObj, CloudRenderProType productType, long textureID) { }
    public void SetCloudRenderResultYaoXianOnColumn(CloudRenderResult cloudRender, RoomProductDto product) { }
    public void addCloudrenderResultFillWallBorder(CloudRenderResult cloudRender, RoomWallDto wall) { }

    // ----------------------------------------------------------------------------------------
    // Members reached through CHouse3D.cHouse3D
    // ----------------------------------------------------------------------------------------

    /// <summary>Called back when a product model asked for by ChangeProduct is downloaded; unset until a caller sets it.</summary>
    public Action<ProductModels, FurnitureData, object> DownLoadModelCallBackTo;

    /// <summary>The 3D wall with this GUID, or null.</summary>
    public GameObject getWallByGUID(string wallGUID)
    {
        return ShareMethods.GetWall3DGObjByWallGUID(wallGUID);
    }

    /// <summary>Gives a 3D wall face (or moulding) the default wall material, or the one given.</summary>
    public void setWallDefMat(GameObject wallObj, Material mat = null)
    {
        if (wallObj == null)
        {
            return;
        }
        Renderer r = wallObj.GetComponent<Renderer>();
        Material use = mat != null ? mat : GlobalObject.defWallColorMat;
        if (r != null && use != null)
        {
            r.material = use;
        }
    }

    /// <summary>Whether a cloud render is under way ("1") or not.</summary>
    public void SetCurCloudRenderStatus(string state)
    {
        cloudRenderStatus = state == "1" || string.Equals(state, "true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Starts or ends hand-drawing a skirting band in 3D.</summary>
    public void setBoDaXianOpenDrawState(bool isOpen)
    {
        isBeginDrawBoDaXian = isOpen;
    }

    public void cancelHandBoDaXian()
    {
        isBeginDrawBoDaXian = false;
    }

    /// <summary>Leaves the add-light mode of the render view.</summary>
    public void quitAddLight()
    {
        isSetCloudLight = false;
        clearTapOneSelectLight();
    }

    public IEnumerator DownLoadTexture(GameObject product3D, ProductModelTextures textures, Products product) { yield break; }

    public IEnumerator DownLoadTexture(GameObject product3D, Products product)
    {
        if (CHouse3D_DragObject.current != null)
        {
            yield return CHouse3D_DragObject.current.DownLoadTexture(product3D, product);
        }
    }

    // Steps whose work the sources do not show: least bodies.
    public void AutoSetCurCloudPanorama() { }
    public void SetCurCloudPanorama(string state) { }
    public void SetCurCloudPerspective(string cValue) { }
    public void checkCloudPanorama(string info) { }
    public void ChangeTiJiaoXianAndDingXianHeight(int height, bool isRecord) { }
    public IEnumerator ClearCurrentProgramData(bool isClearAll, string strMessage) { yield break; }
    public void CreateTiJiaoXianAndDingXianByData(RoomWallDto wall, GameObject wall3D) { }
    public void CreateWinAndDoorWallMesh(RoomWallDto wall) { }
    /// <summary>
    /// Wall display height of the 3D view (TopOpratePanel full/half/none buttons, RenderImagePanel):
    /// "full" 0, "half" 1, "none" 2 in homeModeWallStatus (read back by RenderImagePanel.BirdSetWall
    /// and by the crown-moulding steps), then the walls are refreshed. Other words change nothing.
    /// </summary>
    public void HomeModeWallHeight(string heightMode)
    {
        switch (heightMode)
        {
            case "full":
                homeModeWallStatus = 0;
                break;
            case "half":
                homeModeWallStatus = 1;
                break;
            case "none":
                homeModeWallStatus = 2;
                break;
            default:
                return;
        }
        RefulshWall(true);
    }
    /// <summary>
    /// The 3D click panels' commands (CUI.fnModifyProduce3D, ChangeType JSON): a waist line's
    /// ("modifyYaoXian", "deleteYaoXian", HouseClickYaoXian3DPanel) go to ChangeProduct's waist-line
    /// steps on the chosen line; the others to ChangeProduct's 3D entry, which acts on the chosen
    /// product (currentChooseProduct).
    /// </summary>
    public void Modification3DHouseParams(string strMessage)
    {
        if (ChangeProduct.Instance == null)
        {
            return;
        }
        ChangeType command = Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(strMessage);
        if (command != null && command.methodType == "modifyYaoXian")
        {
            ChangeProduct.Instance.ModifyYaoXian(command.paramsAry, currentChooseProduct, true);
        }
        else if (command != null && command.methodType == "deleteYaoXian")
        {
            ChangeProduct.Instance.ModifyDeleteYaoXian(command.paramsAry, currentChooseProduct, true);
        }
        else
        {
            ChangeProduct.Instance.fnUserModifyProduce3D(strMessage);
        }
    }
    public void Modification3DHouseWinDoor(string strMessage, string objName, bool isRecord) { }
    public void ModificationCustomImageTransitionData(string jsonvalue) { }
    /// <summary>
    /// Opens or leaves the light-setting mode: opening builds the lights of the home (home mode)
    /// or of the clicked room and shows them, so a tap picks one (onTapLight); leaving hides them
    /// and forgets the selection.
    /// </summary>
    public void OpenOrCloseCloudLight(bool isOpen)
    {
        isSetCloudLight = isOpen;
        if (isOpen)
        {
            bool isHome = DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode;
            SetLightGObj(isHome ? null : ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID), isHome);
        }
        else
        {
            clearTapOneSelectLight();
        }
        if (GlobalObject.lightsParent != null)
        {
            GlobalObject.lightsParent.SetActive(isOpen);
        }
    }
    public void RefulshWall(bool isAll) { }
    public string RequestBuyProductsData() { return null; }
    public string RequestPrintInventoryData() { return null; }
    public void Setfacsimile3D(string state) { }
    public void ShowHideInterWall(string state) { }
    public void refreshTextureByCurTextureQuality() { }
    /// <summary>
    /// Renders the 3D camera into a picture of width x height (after the frame has been drawn)
    /// and writes it as PNG under the design's local picture folder (FangAnBrowse); returns
    /// the file path.
    /// </summary>
    private string CapturePictureToFile(string name, int width, int height)
    {
        Camera cam = _3DCamera != null ? _3DCamera : Camera.main;
        width = Mathf.Max(1, width);
        height = Mathf.Max(1, height);
        RenderTexture rt = RenderTexture.GetTemporary(width, height, 24);
        RenderTexture oldTarget = cam != null ? cam.targetTexture : null;
        RenderTexture oldActive = RenderTexture.active;
        if (cam != null)
        {
            cam.targetTexture = rt;
            cam.Render();
        }
        RenderTexture.active = rt;
        Texture2D picture = new Texture2D(width, height, TextureFormat.RGB24, false);
        picture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        picture.Apply();
        RenderTexture.active = oldActive;
        if (cam != null)
        {
            cam.targetTexture = oldTarget;
        }
        RenderTexture.ReleaseTemporary(rt);
        string houseID = ShareMethods.currentProgramData != null ? ShareMethods.currentProgramData.id.ToString() : null;
        string path = ShareMethods.ReturnChoosePath(name + ".png", houseID).Replace("/Furnitures/", "/FangAnBrowse/").Replace("file://", "");
        byte[] bytes = picture.EncodeToPNG();
        ShareMethods.CreateAssetsFile(path, bytes, bytes.Length);
        Destroy(picture);
        return path;
    }

    /// <summary>
    /// The last step of a render request (CreateCloudRenderResult / CreateHomeModeCloudrenderResult):
    /// after the frame, the current 3D view is taken as the cover ("loading") picture of the task,
    /// at the proportion of the chosen render size, its path goes into the request, and the request
    /// goes to the host as JSON (fnCreateCloudRenderResultEnd → RenderImageAndVideoController.CommitRender).
    /// </summary>
    public IEnumerator CutImage_LoadingRender(CloudRenderResult cloudRender, bool isHomeMode = false)
    {
        yield return new WaitForEndOfFrame();
        int w = cloudRender.pixelWidth > 0 ? cloudRender.pixelWidth : Screen.width;
        int h = cloudRender.pixelHeight > 0 ? cloudRender.pixelHeight : Screen.height;
        // the cover is a preview: its long side is kept to 512 pixels
        float scale = Mathf.Min(1f, 512f / Mathf.Max(w, h));
        string name = string.IsNullOrEmpty(cloudRender.GUID) ? Guid.NewGuid().ToString() : cloudRender.GUID;
        cloudRender.LoadingImagePath = CapturePictureToFile(name + "_loading", Mathf.RoundToInt(w * scale), Mathf.RoundToInt(h * scale));
        if (isHomeMode)
        {
            cloudRender.isHomeMode = 1;
        }
        if (string.IsNullOrEmpty(cloudRender.RoomGUID) && !isHomeMode)
        {
            cloudRender.RoomGUID = ShareMethods.currentClickRoomGUID;
        }
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(cloudRender);
        CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(json);
    }

    /// <summary>
    /// Screenshot (效果图截图): after the frame, the 3D view is written as a picture and a
    /// thumbnail in the design's local picture folder and added to the design's picture list as
    /// type 0 (a screenshot; uploaded with the next save), linked to the clicked room (none in
    /// home mode); then the host is told that the picture is taken.
    /// </summary>
    public IEnumerator CutImage(bool isHomeMode)
    {
        yield return new WaitForEndOfFrame();
        if (ShareMethods.currentProgramData == null)
        {
            yield break;
        }
        string guid = Guid.NewGuid().ToString();
        int w = Screen.width, h = Screen.height;
        string big = CapturePictureToFile(guid, w, h);
        string small = CapturePictureToFile(guid + "_s", Mathf.Max(1, w / 5), Mathf.Max(1, h / 5));
        AddScreenshotRelationship shot = new AddScreenshotRelationship();
        shot.gUID = guid;
        shot.Type = 0;
        shot.CloudRenderProgress = 100;
        shot.downLoadUrl = big;
        shot.SmallImageUrl = small;
        shot.RoomGUID = (isHomeMode || DrawRoomScript.drawRoomScript == null || DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            ? null : ShareMethods.currentClickRoomGUID;
        CSencesController.Instance.fnAddEffectPictureLibrary(Newtonsoft.Json.JsonConvert.SerializeObject(shot));
        CSencesController.Instance.fnCaptureEffectPictureEnd();
    }
    /// <summary>
    /// The quotation list of the design (报价清单), for fnGetPrintData: after the frame, every live
    /// product of the plan, one line per product and room with its count, named and priced from
    /// the product data the design loaded (default price), with the design's GUID and main picture;
    /// handed to the host as JSON (fnreturnPrintDataTo3DToIOS → QuotationOrderPanel.Open).
    /// </summary>
    public IEnumerator returnPrintData()
    {
        yield return new WaitForEndOfFrame();
        returnPrintData data = new returnPrintData();
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (plan != null)
        {
            data.GUID = plan.gUID;
            data.soulutionGUID = plan.gUID;
            data.ImageUrl = plan.MainImageFullName;
            RoomDto firstRoom = plan.RoomList.FirstOrDefault(r => r != null && r.DeleteStatus == 0);
            data.DefaultRoomGuid = firstRoom != null ? firstRoom.gUID : null;
            Dictionary<string, PrintDataproductlist> lines = new Dictionary<string, PrintDataproductlist>();
            foreach (RoomProductDto product in plan.RoomProductDtoList)
            {
                if (product == null || product.DeleteStatus != 0 || string.IsNullOrEmpty(product.productID))
                {
                    continue;
                }
                string key = product.productID + "|" + product.RoomDtoGuid;
                PrintDataproductlist line;
                if (lines.TryGetValue(key, out line))
                {
                    line.count += 1;
                    continue;
                }
                RoomDto room = plan.RoomList.FirstOrDefault(r => r != null && r.gUID == product.RoomDtoGuid);
                ServiceResponseProductData info;
                PCDatabase.allProductsDataDic.TryGetValue(product.productID, out info);
                line = new PrintDataproductlist
                {
                    ID = product.productID,
                    count = 1,
                    RoomGUID = product.RoomDtoGuid,
                    RoomName = room != null ? room.name : null,
                    SolutionGuid = plan.gUID,
                    GuiGe = product.realSize,
                    Name = info != null ? info.Name : null,
                    imageurl = info != null ? (string.IsNullOrEmpty(info.SmallImageURL) ? info.ImageURL : info.SmallImageURL) : null,
                    price = info != null ? info.DefaultFinallyPrice : 0,
                    PriceID = info != null ? info.DefaultPriceID.ToString() : null,
                    CompanyID = info != null ? info.ProductCompanyID : 0,
                    MaterialDescription = info != null ? info.Meterial : null,
                    unit = info != null ? info.Unit : null,
                };
                lines.Add(key, line);
            }
            data.ProductList = lines.Values.ToList();
        }
        CSencesController.Instance.fnreturnPrintDataTo3DToIOS(Newtonsoft.Json.JsonConvert.SerializeObject(data));
    }
}
