/*
 * Builds lights and dragged favourite groups in the scene. CreateLightByLightDto handles two kinds
 * of light. A new light comes from a screen position; a saved LightDto is rebuilt as it was.
 * Either way the light is recorded in the program-wide or room light list, a prefab is chosen by
 * light type, and stored coordinates are converted through ShareMethods.exceptNum. Placing a group
 * takes two steps. CreateDragZuHe first drops a placeholder box, either 2D or 2D plus a 3D twin,
 * and registers it in waitingLoadDic, _2DLoadingBoxDic, _3DLoadingBoxDic and loadingBoxs. Later,
 * groupDownloadCreateGobj or groupDownloadCreateQuickObj finds the boxes waiting on that group,
 * builds the group at each box's position and clears the boxes. ChangeGroupDownloadProIDs counts
 * down the product IDs that a group still waits for.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    [HideInInspector]
    public string currentChooseBox = "";
    
    /// <summary>
    /// Awake assigns a new, empty GameObject here, so it is never null after Awake has run.
    /// </summary>
    public GameObject _tempGobj;
    
    private Products tempProDto = null;
    
    [HideInInspector]
    public bool isCreat3DZuHe = false;
    
    public string hitWallMeshName = "";
    
    [HideInInspector]
    public bool isNewAndProgram = false;

    /// <summary>
    /// Maps each placeholder box name (a fresh GUID string) to the GUID of the group it stands in
    /// for. Several boxes may wait on the same group, so values can repeat while keys stay unique.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, string> waitingLoadDic = new Dictionary<string, string>();

    /// <summary>
    /// Maps a box name to its 2D placeholder. The key is the same one used in waitingLoadDic.
    /// </summary>
    public Dictionary<string, GameObject> _2DLoadingBoxDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Maps a placeholder to its 3D twin. The key is the 2D box's name, not the "_3D" name of the
    /// twin, so one key reaches both boxes.
    /// </summary>
    public Dictionary<string, GameObject> _3DLoadingBoxDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Maps a group GUID to the product IDs it is still waiting for. ChangeGroupDownloadProIDs
    /// shrinks each list and removes the group once its list is empty.
    /// </summary>
    private Dictionary<string, List<string>> groupDownloadProIDs = new Dictionary<string, List<string>>();

    /// <summary>
    /// Maps a group GUID to the marker "zuhe" while at least one placeholder for that group exists.
    /// There is one entry per group, however many boxes are placed.
    /// </summary>
    public Dictionary<string, string> loadingBoxs = new Dictionary<string, string>();

    private void Awake()
    {
        // Awake runs before any Start, so other components can reach this instance through
        // downloadAndCreateAssect from Start onward.
        downloadAndCreateAssect = this;
        this._tempGobj = new GameObject();
    }

    /// <summary>
    /// Creates a light in one of three ways. With a type "204" addLightDto, it derives a window
    /// light from the door, window or hole under the given screen point. With any other addLightDto
    /// and a null createLightDto, it records a new light. With a null addLightDto, it instantiates
    /// the given createLightDto unchanged. If both DTOs are given, or neither, nothing is created.
    /// isCopy hands the new object to CHouse3D afterwards.
    /// </summary>
    public void CreateLightByLightDto(AddLightDto addLightDto, LightDto createLightDto, bool isCopy = false)
    {
        // The current room is looked up even in HomeMode. It is only used when the app is in
        // RoomMode.
        RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        // The list that receives new lights depends on the mode: the program-wide addLightList in
        // HomeMode, or the clicked room's list in RoomMode. Each list is created on demand so the
        // Add calls below cannot hit a null list.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (ShareMethods.currentProgramData.addLightList == null)
            {
                ShareMethods.currentProgramData.addLightList = new List<LightDto>();
            }
        }
        else if (curRoomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.RoomMode)
        {
            if (curRoomDto == null)
            {
                return;
            }
            if (curRoomDto.addLightList == null)
            {
                curRoomDto.addLightList = new List<LightDto>();
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 1", false);
        // Type "204" is never instantiated directly. It only produces a derived window light,
        // which is then created through the recursive call further down.
        if (addLightDto != null && addLightDto.LightType == "204")
        {
            // The position arrives as "x_y" in screen terms. With fewer than two parts it stays at
            // (0,0), and a non-numeric part makes float.Parse throw.
            string[] posParts = addLightDto.pos.Split('_', StringSplitOptions.None);
            Vector2 screenPos = Vector2.zero;
            if (posParts.Length >= 2)
            {
                screenPos.x = float.Parse(posParts[0]);
                screenPos.y = float.Parse(posParts[1]);
            }
            if (ShareMethods.CheckPlatformIsiOS())
            {
                // On iOS the incoming point goes through ShareMethods.to3DPoint before a ray is
                // cast from it.
                screenPos = ShareMethods.to3DPoint(screenPos);
            }
            RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(screenPos, GlobalObject.camera3D), 100f);
            bool hitOpening = false;
            GameObject windowOrDoorHoleGobj = null;
            if (hits.Length != 0)
            {
                foreach (RaycastHit hit in hits)
                {
                    // Only Furniture-tagged hits whose FurnitureInfo3D has a myType greater than
                    // zero count as openings. The first such hit in the RaycastAll result wins.
                    if (hit.collider.CompareTag("Furniture"))
                    {
                        FurnitureInfo3D hitInfo = hit.transform.gameObject.GetComponent<FurnitureInfo3D>();
                        if (hitInfo != null && hitInfo.myType > 0)
                        {
                            hitOpening = true;
                            windowOrDoorHoleGobj = hit.transform.gameObject;
                            break;
                        }
                    }
                }
            }
            // Without an opening under the point, a toast is shown and no light is recorded.
            if (!hitOpening)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 2", false);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请添加到门窗上.", 0);
                return;
            }
            if (hitOpening && windowOrDoorHoleGobj != null && windowOrDoorHoleGobj.transform.parent != null && windowOrDoorHoleGobj.transform.parent.parent != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 3", false);
                // The hit object is expected to sit two levels below the opening root, whose
                // transform supplies the light's position and angle.
                GameObject openingRoot = windowOrDoorHoleGobj.transform.parent.parent.gameObject;
                GameObject openingParent = null;
                if (openingRoot != null && openingRoot.transform.parent != null)
                {
                    openingParent = openingRoot.transform.parent.gameObject;
                    // The root is detached from its parent while its values are read, so
                    // localPosition and localRotation equal world values. It is reattached after
                    // the light has been built.
                    openingRoot.transform.parent = null;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 4", false);
                if (openingRoot != null)
                {
                    FurnitureInfo3D openingInfo = windowOrDoorHoleGobj.transform.gameObject.GetComponent<FurnitureInfo3D>();
                    string[] sizeParts = null;
                    string openingGUID = null;
                    // myType 1, 2 and 3 select the door, window and hole DTO respectively. For any
                    // other type, or a null DTO, sizeParts stays null, no light is made, and no
                    // toast is shown.
                    if (openingInfo != null && openingInfo.myType == 1 && openingInfo.GetMyDoorDto(false) != null)
                    {
                        sizeParts = openingInfo.GetMyDoorDto(false).realSize.Split(new char[]
                        {
                            '_'
                        });
                        openingGUID = openingInfo.GetMyDoorDto(false).gUID;
                    }
                    else if (openingInfo != null && openingInfo.myType == 2 && openingInfo.GetMyWinDto(false) != null)
                    {
                        sizeParts = openingInfo.GetMyWinDto(false).realSize.Split(new char[]
                        {
                            '_'
                        });
                        openingGUID = openingInfo.GetMyWinDto(false).gUID;
                    }
                    else if (openingInfo != null && openingInfo.myType == 3 && openingInfo.GetMyHoleDto(false) != null)
                    {
                        sizeParts = openingInfo.GetMyHoleDto(false).realSize.Split(new char[]
                        {
                            '_'
                        });
                        openingGUID = openingInfo.GetMyHoleDto(false).gUID;
                    }
                    if (sizeParts != null)
                    {
                        float openingWidth = 1000f;
                        float openingHeight = 1000f;
                        // A realSize with exactly three parts gives the width from the first part
                        // and the height from the third. Any other shape keeps the 1000 by 1000
                        // default.
                        if (sizeParts.Length == 3)
                        {
                            openingWidth = float.Parse(sizeParts[0]);
                            openingHeight = float.Parse(sizeParts[2]);
                        }
                        LightDto windowLight = ShareMethods.createDefaultWindowLight(90.0);
                        windowLight.productGUID = openingGUID;
                        // The light faces the opposite way to the opening. For example, an opening
                        // rotated 90 degrees gives an angle of 270.
                        windowLight.angle = openingRoot.transform.localRotation.eulerAngles.y + 180.0;
                        windowLight.size = openingWidth.ToString() + "_" + openingHeight.ToString();
                        windowLight.coordinate = (openingRoot.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (openingRoot.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                        // The light is centred vertically on the opening. The root's height is
                        // converted with exceptNum and Scale, and half the opening height is
                        // added. An opening 2000 high therefore puts the light 1000 above the
                        // converted base height.
                        windowLight.marginFloor = (double)(openingRoot.transform.localPosition.y * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale + openingHeight / 2f);
                        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                        {
                            ShareMethods.currentProgramData.addLightList.Add(windowLight);
                        }
                        else if (curRoomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.RoomMode)
                        {
                            curRoomDto.addLightList.Add(windowLight);
                        }
                        // The light is stored in the list and saved before the recursive call.
                        // That call takes the createLightDto path, which neither adds the light
                        // again nor saves it.
                        windowLight.saveDefJsonStr();
                        this.CreateLightByLightDto(null, windowLight, false);
                    }
                    if (openingParent != null)
                    {
                        openingRoot.transform.parent = openingParent.transform;
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 5", false);
            bool isAddLight = false;
            LightDto lightDto = null;
            if (addLightDto != null && createLightDto == null)
            {
                // A new light gets a fresh GUID, and the GUID later becomes its GameObject name.
                // Its list entry is added here, before a position is known, and the entry is
                // filled in below.
                isAddLight = true;
                lightDto = new LightDto();
                lightDto.GUID = Guid.NewGuid().ToString();
                lightDto.lightType = addLightDto.LightType;
                lightDto.brightness = addLightDto.brightness;
                lightDto.color = addLightDto.color;
                lightDto.intensityType = addLightDto.intensityType;
                lightDto.angle = 0.0;
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {
                    ShareMethods.currentProgramData.addLightList.Add(lightDto);
                }
                else if (curRoomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.RoomMode)
                {
                    curRoomDto.addLightList.Add(lightDto);
                }
            }
            else if (addLightDto == null && createLightDto != null)
            {
                lightDto = createLightDto;
            }
            if (lightDto == null)
            {
                return;
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 6", false);
            GameObject lightGobj = null;
            // The ceiling height in the same units as marginFloor. The 2xx cases below subtract
            // fixed offsets from it.
            float ceilingHeight = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 6 aaa lightDto.lightType = " + lightDto.lightType, false);
            // The prefab is chosen by type. Defaults for marginFloor, size and angleX are applied
            // only to newly added lights, so a saved light keeps its stored values. Types 101 to
            // 107 map to sheDeng1 to sheDeng7. Types 111 to 118 and any unknown type fall back to
            // sheDeng1 at 2600 and "500_500".
            switch (lightDto.lightType)
            {
                case "101":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "102":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng2);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "103":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng3);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "104":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng4);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "105":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng5);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "106":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng6);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "107":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng7);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "111":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "112":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "113":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "114":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "115":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "116":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "117":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "118":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;
                case "201":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.mianGuang);
                    if (isAddLight)
                    {
                        // A panel light set 10 below the ceiling. For example, a ceiling of 2800
                        // gives a marginFloor of 2790.
                        lightDto.marginFloor = (double)(ceilingHeight - 10f);
                        lightDto.size = "1000_1000";
                    }
                    break;
                case "202":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.mianGuang);
                    if (isAddLight)
                    {
                        // The same panel prefab, turned 90 degrees about X and hung 510 below the
                        // ceiling.
                        lightDto.marginFloor = (double)(ceilingHeight - 500f - 10f);
                        lightDto.size = "1000_1000";
                        lightDto.angleX = 90.0;
                    }
                    break;
                case "203":
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.qiuGuang);
                    if (isAddLight)
                    {
                        // A sphere light hung 1010 below the ceiling.
                        lightDto.marginFloor = (double)(ceilingHeight - 1010f);
                        lightDto.size = "1000_1000";
                    }
                    break;
                default:
                    lightGobj = UnityEngine.Object.Instantiate<GameObject>(GlobalObject.sheDeng1);
                    if (isAddLight)
                    {
                        lightDto.marginFloor = 2600.0;
                        lightDto.size = "500_500";
                    }
                    break;   
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 6 bbbb", false);
            // The name is the light's GUID. This keeps the scene object and its LightDto linked by
            // one string.
            lightGobj.name = lightDto.GUID;
            lightGobj.transform.localScale = new Vector3(1f, 1f, 1f);
            lightGobj.tag = "MyLightTag";
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 7", false);
            if (isAddLight)
            {
                // The same screen-position parsing and iOS conversion as the "204" path. This time
                // the ray looks for a LightRange, Celling or Wall surface to place the light on.
                string[] lightPosParts = addLightDto.pos.Split('_', StringSplitOptions.None);
                Vector2 lightScreenPos = Vector2.zero;
                if (lightPosParts.Length >= 2)
                {
                    lightScreenPos.x = float.Parse(lightPosParts[0]);
                    lightScreenPos.y = float.Parse(lightPosParts[1]);
                }
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    lightScreenPos = ShareMethods.to3DPoint(lightScreenPos);
                }
                RaycastHit[] lightHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(lightScreenPos, GlobalObject.camera3D), 100f);
                bool placed = false;
                if (lightHits.Length != 0)
                {
                    foreach (RaycastHit lightHit in lightHits)
                    {
                        if (lightHit.collider.CompareTag("LightRange") || lightHit.collider.CompareTag("Celling") || lightHit.collider.CompareTag("Wall"))
                        {
                            placed = true;
                            // The object has no parent yet, so zeroing the local y puts the hit
                            // point at ground level. The x and z values are then stored as
                            // coordinate after scaling by exceptNum.
                            lightGobj.transform.position = lightHit.point;
                            lightGobj.transform.localPosition = new Vector3(lightGobj.transform.localPosition.x, 0f, lightGobj.transform.localPosition.z);
                            lightDto.coordinate = (lightGobj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (lightGobj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                            break;
                        }
                    }
                }
                // If the ray missed every allowed surface, the light falls back to the current
                // position of GlobalObject.lightRange.
                if (!placed)
                {
                    lightDto.coordinate = (GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 8", false);
            // Area-type lights (201 to 203) scale their first child from size, taken as
            // thousandths. For example, "1500_500" gives a scale of 1.5 on x and 0.5 on z. A size
            // with fewer than two parts keeps scale 1.
            if (lightDto.lightType == "201" || lightDto.lightType == "202" || lightDto.lightType == "203")
            {
                string[] lightSizeParts = lightDto.size.Split('_', StringSplitOptions.None);
                float scaleX = 1f;
                float scaleZ = 1f;
                if (lightSizeParts.Length >= 2)
                {
                    scaleX = float.Parse(lightSizeParts[0]) / 1000f;
                    scaleZ = float.Parse(lightSizeParts[1]) / 1000f;
                }
                if (lightGobj.transform.GetChild(0) != null)
                {
                    lightGobj.transform.GetChild(0).localScale = new Vector3(scaleX, 1f, scaleZ);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 8 aa", false);
            // A saved light with no coordinate also falls back to the lightRange position. From
            // here on, every path has a coordinate to parse.
            if (string.IsNullOrEmpty(lightDto.coordinate))
            {
                lightDto.coordinate = (GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum).ToString();
            }
            string[] coordParts = lightDto.coordinate.Split('_', StringSplitOptions.None);   
            // The inverse of the ceiling conversion above: marginFloor is divided by exceptNum and
            // furnitureScale. For example, a marginFloor of ceilingHeight minus 10 lands just
            // under houseHeight in scene units.
            float lightHeight   = (float) lightDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            if (coordParts.Length >= 2)
            {
                lightGobj.transform.localPosition = new Vector3(float.Parse(coordParts[0]) / ShareMethods.exceptNum, lightHeight, float.Parse(coordParts[1]) / ShareMethods.exceptNum);
            }
            else
            {
                // A coordinate that does not split into two parts is replaced with the lightRange
                // position, and the light is placed there.
                lightDto.coordinate = (GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                lightGobj.transform.localPosition = new Vector3(GlobalObject.lightRange.transform.localPosition.x, lightHeight, GlobalObject.lightRange.transform.localPosition.z);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 8 bb", false);
            // Assigning the parent keeps the world position just set. Coordinates therefore act as
            // world-space values, and the local position under lightsParent is adjusted to match.
            lightGobj.transform.parent = GlobalObject.lightsParent.transform;
            // The rotation goes on the first child, not the root. The root's transform stays a
            // pure position that can be read back into coordinate.
            lightGobj.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)lightDto.angleX, (float)lightDto.angle, (float)lightDto.angleZ));
            if (isAddLight)
            {
                // Only new lights are saved here, once all defaults and the coordinate are final.
                // A rebuilt light was saved by whoever created its DTO.
                lightDto.saveDefJsonStr();
            }
            if (isCopy)
            {
                CHouse3D.cHouse3D.myCopyLightAction(lightGobj);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 9", false);
    }

    /// <summary>
    /// Marks one product as downloaded for every group waiting on it. Example: group G waiting on
    /// [a, b]. A call with a leaves [b]. A call with b then removes G and reports G as fully
    /// downloaded. List.Remove drops only one occurrence per call, so a duplicated ID needs one
    /// call per copy.
    /// </summary>
    public void ChangeGroupDownloadProIDs(string proID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateLightByLightDto start id=" + proID, false);
        // The loop works on a copy because removing keys from groupDownloadProIDs while
        // enumerating its own Keys would throw. The lists inside are shared with the copy, so
        // Remove below changes the real lists too.
        Dictionary<string, List<string>> snapshot = new Dictionary<string, List<string>>(this.groupDownloadProIDs);
        foreach (string groupGUID in snapshot.Keys)
        {
            List<string> proIDs = snapshot[groupGUID];
            if (proIDs.Contains(proID))
            {
                proIDs.Remove(proID);
                // The group is removed first and re-added only if IDs remain. A group whose list
                // empties is therefore gone before its completion is reported.
                this.groupDownloadProIDs.Remove(groupGUID);
                if (proIDs.Count == 0)
                {
                    CSencesController.Instance.fnGroupDownloadedUpdateByGroupGUID(groupGUID);
                }
                else if (!this.groupDownloadProIDs.ContainsKey(groupGUID))
                {
                    this.groupDownloadProIDs.Add(groupGUID, proIDs);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateLightByLightDto end", false);
    }

    /// <summary>
    /// Handles a group dropped at a point. A drop onto no object is reported as refused, and
    /// nothing is created. Otherwise the drop is accepted, and a placeholder box is made in 3D or
    /// 2D to await the group's download.
    /// </summary>
    public void CreateDragZuHe(string zuheGUID, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDragZuHe zuheGUID = " + zuheGUID + " curHitObj = " + curHitObj, false);
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        if (is3D)
        {
            this.CreateZuHeLoadingBoxIn3D(zuheGUID, curHitPoint);
            return;
        }
        this.CreateZuHeLoadingBoxIn2D(zuheGUID, curHitPoint);
    }

    private void CreateZuHeLoadingBoxIn2D(string zuheGUID, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D zuheGUID = " + zuheGUID, false);
        GameObject box = null;
        // The 2D placeholder is added under houseParent from the ga2DBox prefab. Its first child
        // is moved to the 2D layer so that it draws with the 2D view.
        box = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        Model3DLayer.set2DGObjLayer(box.transform.GetChild(0).gameObject);
        // The world hit point is applied first. Then only the local z is forced to default2DZNum,
        // so every placeholder sits on the same 2D depth.
        box.transform.position = curHitPoint;
        box.transform.localPosition = new Vector3(box.transform.localPosition.x, box.transform.localPosition.y, ShareMethods.default2DZNum);
        box.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        box.transform.localScale = new Vector3(100f, 5f, 100f);
        // Each box gets a fresh GUID as its name. That name is the key into _2DLoadingBoxDic and
        // waitingLoadDic, which is how the download handlers find this box again.
        box.name = Guid.NewGuid().ToString();
        if (!this._2DLoadingBoxDic.ContainsKey(box.name))
        {
            this._2DLoadingBoxDic.Add(box.name, box);
        }
        if (!this.waitingLoadDic.ContainsKey(box.name))
        {
            this.waitingLoadDic.Add(box.name, zuheGUID);
        }
        box.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        // loadingBoxs is keyed by group, not by box. A second drop of the same group before its
        // download finishes adds a box but no new entry.
        if (!this.loadingBoxs.ContainsKey(zuheGUID))
        {
            this.loadingBoxs.Add(zuheGUID, "zuhe");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D end", false);
    }

    private void CreateZuHeLoadingBoxIn3D(string zuheGUID, Vector3 curHitPoint)
    {
        this.isCreat3DZuHe = true;
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D zuheGUID = " + zuheGUID, false);
        GameObject box2D = null;
        GameObject box3D = null;
        box2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        Model3DLayer.set2DGObjLayer(box2D.transform.GetChild(0).gameObject);
        // 3D x and z map to the 2D box's local x and y after scaling by exceptNum. The z stays at
        // the common 2D depth.
        box2D.transform.localPosition = new Vector3(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum, ShareMethods.default2DZNum);
        box2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        box2D.transform.localScale = new Vector3(100f, 5f, 100f);
        box2D.name = Guid.NewGuid().ToString();
        // The 3D twin is a clone of the 2D box, placed at the hit point with the 2D box's rotation
        // and no parent. It is then reset to unit scale.
        box3D = UnityEngine.Object.Instantiate<GameObject>(box2D, curHitPoint, box2D.transform.rotation);
        box3D.transform.localScale = new Vector3(1f, 1f, 1f);
        Vector3 localEulerAngles = box2D.transform.localEulerAngles;
        // The twin is turned by the negative angle that GetWallAngle returns for the 2D box's
        // parent name. Its local x angle is then forced back to -90, so only the turn about y is
        // kept.
        box3D.transform.Rotate(localEulerAngles.x, -ShareMethods.GetWallAngle(null, box2D.transform.parent.name), localEulerAngles.z);
        box3D.transform.localEulerAngles = new Vector3(-90f, box3D.transform.localEulerAngles.y, box3D.transform.localEulerAngles.z);
        box3D.name = box2D.name + "_3D";
        // Both boxes are stored under the 2D box's name. One waitingLoadDic key is then enough to
        // find, position and destroy the pair.
        if (!this._2DLoadingBoxDic.ContainsKey(box2D.name))
        {
            this._2DLoadingBoxDic.Add(box2D.name, box2D);
        }
        if (!this._3DLoadingBoxDic.ContainsKey(box2D.name))
        {
            this._3DLoadingBoxDic.Add(box2D.name, box3D);
        }
        if (!this.waitingLoadDic.ContainsKey(box2D.name))
        {
            this.waitingLoadDic.Add(box2D.name, zuheGUID);
        }
        // The colliders are added after cloning, so each box gets its own collider.
        box2D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        box3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        if (!this.loadingBoxs.ContainsKey(zuheGUID))
        {
            this.loadingBoxs.Add(zuheGUID, "zuhe");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D end", false);
    }

    /// <summary>
    /// Runs once a group's data is available through fnFavoritesGroupData. It turns every
    /// placeholder waiting on zuheGUID into a real group, or clears the placeholders when the group
    /// has no content.
    /// </summary>
    public void groupDownloadCreateGobj(string zuheGUID)
    {
        FavoritesGroup favoritesGroup = CSencesController.Instance.fnFavoritesGroupData(zuheGUID);
        ShareMethods.shareMethods.AddLogStrMessage("groupDownloadCreateGobj begin zuheGUID = " + zuheGUID, false);
        // A missing group, or one with no items in either list, creates nothing. Only the first
        // box waiting on it is removed and destroyed, and the group's loadingBoxs entry is
        // dropped.
        if (favoritesGroup == null || (favoritesGroup.groupList.Count == 0 && favoritesGroup.groupProList.Count == 0))
        {
            ShareMethods.shareMethods.AddLogStrMessage("_favoritesGroupData.groupList = 0 _favoritesGroupData.groupProList = 0", false);
            if (this.waitingLoadDic.ContainsValue(zuheGUID))
            {
                foreach (string waitingKey in this.waitingLoadDic.Keys)
                {
                    if (this.waitingLoadDic[waitingKey] == zuheGUID)
                    {
                        this.waitingLoadDic.Remove(waitingKey);
                        this._2DLoadingBoxDic.Destroy(waitingKey);
                        this._3DLoadingBoxDic.Destroy(waitingKey);
                        // Breaking right after Remove stops the foreach before it moves on over
                        // the Keys it has just changed.
                        break;
                    }
                }
            }
            if (this.loadingBoxs.ContainsKey(zuheGUID))
            {
                this.loadingBoxs.Remove(zuheGUID);
            }
            return;
        }
        // The loop enumerates a copy, so entries can be removed from waitingLoadDic while several
        // boxes of the same group are handled in one pass.
        Dictionary<string, string> waitingSnapshot = new Dictionary<string, string>(this.waitingLoadDic);
        foreach (string boxKey in waitingSnapshot.Keys)
        {
            if (waitingSnapshot[boxKey] == zuheGUID)
            {
                this.waitingLoadDic.Remove(boxKey);
                GameObject box2D = null;
                GameObject box3D = null;
                if (this._2DLoadingBoxDic.ContainsKey(boxKey))
                {
                    box2D = this._2DLoadingBoxDic[boxKey];
                    // AfterDownload is called on the box dictionaries with the key before the
                    // group is built. The box objects are read out first, so their positions are
                    // still available below.
                    this._2DLoadingBoxDic.AfterDownload(boxKey);
                }
                if (this._3DLoadingBoxDic.ContainsKey(boxKey))
                {
                    box3D = this._3DLoadingBoxDic[boxKey];
                    this._3DLoadingBoxDic.AfterDownload(boxKey);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateGobj key = " + boxKey, false);
                // The group's position is taken from the 2D box's local x and y when that box
                // exists. Only a lone 3D box is converted from its local x and z by exceptNum. A
                // 3D drop has both boxes, so it uses the 2D one.
                Vector2 groupPos = Vector2.zero;
                if (box2D != null)
                {
                    groupPos = new Vector2(box2D.transform.localPosition.x, box2D.transform.localPosition.y);
                }
                else if (box3D != null)
                {
                    groupPos = new Vector2(box3D.transform.localPosition.x * ShareMethods.exceptNum, box3D.transform.localPosition.z * ShareMethods.exceptNum);
                }
                // The 3D flag follows whether a 3D twin was made for this box, so a group dropped
                // in 3D is built as a 3D group.
                if (box3D != null)
                {
                    this.CreateFavoritesGroup(favoritesGroup, groupPos, true, zuheGUID);
                }
                else
                {
                    this.CreateFavoritesGroup(favoritesGroup, groupPos, false, zuheGUID);
                }
                this._2DLoadingBoxDic.Destroy(boxKey);
                this._3DLoadingBoxDic.Destroy(boxKey);
                // Every matching box builds its own copy of the group. The loadingBoxs entry is
                // removed with the first one, and later Remove calls simply find nothing.
                this.loadingBoxs.Remove(zuheGUID);
            }
        }
    }

    /// <summary>
    /// Handles the same finish as groupDownloadCreateGobj, but the group data arrives as JSON
    /// instead of being looked up. Boxes are matched by the GUID of the group's level 1 item rather
    /// than by a separately passed GUID. There is no path for empty data: without a level 1 item,
    /// nothing is built or cleared.
    /// </summary>
    public void groupDownloadCreateQuickObj(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj start json =" + jsonvalue, false);
        FavoritesGroup data = JsonConvert.DeserializeObject<FavoritesGroup>(jsonvalue);

        HouseGroupProduct houseGroupProduct = null;
        // The first item with Level 1 is treated as the group root; its GUID is the key the boxes
        // were registered under. Without one no box is this group's.
        foreach (HouseGroupProduct groupProduct in data.groupList)
        {
            if (groupProduct.Level == 1)
            {
                houseGroupProduct = groupProduct;
                break;
            }
        }
        // As above, the loop walks a copy so that waitingLoadDic can be changed inside it.
        Dictionary<string, string> waitingSnapshot = new Dictionary<string, string>(this.waitingLoadDic);
        foreach (string boxKey in waitingSnapshot.Keys)
        {
            if (houseGroupProduct != null && waitingSnapshot[boxKey] == houseGroupProduct.GUID)
            {
                this.waitingLoadDic.Remove(boxKey);
                GameObject box2D = null;
                GameObject box3D = null;
                if (this._2DLoadingBoxDic.ContainsKey(boxKey))
                {
                    box2D = this._2DLoadingBoxDic[boxKey];
                    // Here AfterDownloaded is called on each box object itself, not on the
                    // dictionary with a key as in groupDownloadCreateGobj.
                    box2D.AfterDownloaded();
                }
                if (this._3DLoadingBoxDic.ContainsKey(boxKey))
                {
                    box3D = this._3DLoadingBoxDic[boxKey];
                    box3D.AfterDownloaded();
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj key = " + boxKey, false);
                // The position and the 3D flag are chosen exactly as in groupDownloadCreateGobj:
                // 2D local x and y first, otherwise the 3D local x and z scaled by exceptNum.
                Vector2 groupPos = Vector2.zero;
                if (box2D != null)
                {
                    groupPos = new Vector2(box2D.transform.localPosition.x, box2D.transform.localPosition.y);
                }
                else if (box3D != null)
                {
                    groupPos = new Vector2(box3D.transform.localPosition.x * ShareMethods.exceptNum, box3D.transform.localPosition.z * ShareMethods.exceptNum);
                }
                if (box3D != null)
                {
                    this.CreateFavoritesGroup(data, groupPos, true, houseGroupProduct.GUID);
                }
                else
                {
                    this.CreateFavoritesGroup(data, groupPos, false, houseGroupProduct.GUID);
                }
                this._2DLoadingBoxDic.Destroy(boxKey);
                this._3DLoadingBoxDic.Destroy(boxKey);
                // The loadingBoxs entry is keyed by the root GUID, which matches the zuheGUID that
                // CreateDragZuHe registered for this group.
                this.loadingBoxs.Remove(houseGroupProduct.GUID);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj end", false);
    }
}
