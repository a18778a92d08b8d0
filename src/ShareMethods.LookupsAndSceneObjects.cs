using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Members of ShareMethods that the other scripts call and that no other piece declares: the
/// shared instance, the device type, the lookups of walls, points, rooms, products, doors and
/// windows in the current house data, the lookups of their scene objects, and the small file,
/// polygon and light helpers built on them.
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>The scene's ShareMethods; set when it wakes, like the other singletons.</summary>
    public static ShareMethods shareMethods;

    /// <summary>Device the program runs on, worked out once from the player platform.</summary>
    public static MyDeviceType curDeviceType = GetCurDeviceType();

    /// <summary>The light object last tapped in 3D (null when none).</summary>
    public static GameObject curClickLight;

    /// <summary>Whether the solution library is open (set from the host's project data).</summary>
    public static bool isOpenSolutionLibrary = false;

    private static readonly MathD polygonMath = new MathD();

    private static int overlapProductIndex = -1;

    private void Awake()
    {
        // The static reference is set by the most recent instance, as the other scripts do.
        shareMethods = this;
    }

    // ----------------------------------------------------------------------------------------
    // Platform
    // ----------------------------------------------------------------------------------------

    /// <summary>
    /// Device type from the player platform: desktop players by system, iOS split by model into
    /// iPad and iPhone, Android split by the screen's diagonal into tablet and phone.
    /// </summary>
    private static MyDeviceType GetCurDeviceType()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return MyDeviceType.MacOS;
            case RuntimePlatform.IPhonePlayer:
                return SystemInfo.deviceModel != null && SystemInfo.deviceModel.StartsWith("iPad") ? MyDeviceType.iPad : MyDeviceType.iPhone;
            case RuntimePlatform.Android:
                if (Screen.dpi > 0)
                {
                    float inches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
                    if (inches < 7f)
                    {
                        return MyDeviceType.AndroidPhone;
                    }
                }
                return MyDeviceType.Android;
            case RuntimePlatform.WebGLPlayer:
                return MyDeviceType.WebGL;
            default:
                return MyDeviceType.Windows;
        }
    }

    public static bool CheckPlatformIsiOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool CheckPlatformIsPC()
    {
        return curDeviceType == MyDeviceType.Windows || curDeviceType == MyDeviceType.Win7 || curDeviceType == MyDeviceType.MacOS || curDeviceType == MyDeviceType.WebGL;
    }

    public static bool isIOSandAndroid()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// A position from the iOS host (points on the 1024 × 768 reference screen, origin top left)
    /// in Unity screen pixels (origin bottom left).
    /// </summary>
    public static Vector2 IosPositionToU3D(Vector2 pos)
    {
        float x = pos.x * Screen.width / iOSDefScreenWidth;
        float y = Screen.height - pos.y * Screen.height / iOSDefScreenHeight;
        return new Vector2(x, y);
    }

    /// <summary>Same conversion, for a drop point handed to the 3D view.</summary>
    public static Vector2 to3DPoint(Vector2 pos)
    {
        return IosPositionToU3D(pos);
    }

    public static string GetCurTime(string format = null)
    {
        return DateTime.Now.ToString(string.IsNullOrEmpty(format) ? "yyyy-MM-dd HH:mm:ss:fff" : format);
    }

    // ----------------------------------------------------------------------------------------
    // Files
    // ----------------------------------------------------------------------------------------

    /// <summary>Writes the first length bytes to path, creating its folder.</summary>
    public static void CreateAssetsFile(string path, byte[] info, int length)
    {
        if (string.IsNullOrEmpty(path) || info == null)
        {
            return;
        }
        path = path.Replace("file://", "");
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            fs.Write(info, 0, Math.Min(length, info.Length));
        }
    }

    /// <summary>Writes text to path: mode 0 replaces the file, any other mode appends a line.</summary>
    public static void CreateU3dLogFile(string path, string info, int mode)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        path = path.Replace("file://", "");
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        if (mode == 0)
        {
            File.WriteAllText(path, info ?? "", Encoding.UTF8);
        }
        else
        {
            File.AppendAllText(path, (info ?? "") + Environment.NewLine, Encoding.UTF8);
        }
    }

    private static string LocalFileName(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return "";
        }
        string name = url;
        int q = name.IndexOf('?');
        if (q >= 0)
        {
            name = name.Substring(0, q);
        }
        int slash = Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\'));
        return slash >= 0 ? name.Substring(slash + 1) : name;
    }

    private static string LocalFolder(params string[] parts)
    {
        string dir = Application.persistentDataPath;
        foreach (string p in parts)
        {
            if (!string.IsNullOrEmpty(p))
            {
                dir = Path.Combine(dir, p);
            }
        }
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        return dir;
    }

    /// <summary>
    /// Local path for a downloaded file: under the persistent data folder, in a folder per house
    /// layout (or "Common" without one), named after the URL's file name.
    /// </summary>
    public static string ReturnChoosePath(string url, string houseLayoutID = null)
    {
        return Path.Combine(LocalFolder("HouseLayout", string.IsNullOrEmpty(houseLayoutID) ? "Common" : houseLayoutID), LocalFileName(url));
    }

    /// <summary>Local path for panorama files of a house layout.</summary>
    public static string ReturnPanoramaChoosePath(string url, string houseLayoutID)
    {
        return Path.Combine(LocalFolder("Panorama", string.IsNullOrEmpty(houseLayoutID) ? "0" : houseLayoutID), LocalFileName(url));
    }

    /// <summary>Local path for an AI room's house JSON.</summary>
    public static string ReturnAIRoomHouseJsonChoosePath(string url)
    {
        return Path.Combine(LocalFolder("AIRoom"), LocalFileName(url));
    }

    /// <summary>Local path for a material's file.</summary>
    public static string materialsPath(string materialID, string fileName)
    {
        return Path.Combine(LocalFolder("Materials", materialID), LocalFileName(fileName));
    }

    /// <summary>A texture already downloaded for url (kept in textureAssetDic), or null.</summary>
    public static Texture searchDownLoadTexture(string url)
    {
        if (shareMethods != null && url != null && shareMethods.textureAssetDic.ContainsKey(url))
        {
            return shareMethods.textureAssetDic[url];
        }
        return null;
    }

    // ----------------------------------------------------------------------------------------
    // Data lookups in the current house
    // ----------------------------------------------------------------------------------------

    /// <summary>The live (not deleted) wall with this GUID, or null.</summary>
    public static RoomWallDto GetWallDataByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.WallList == null)
        {
            return null;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1 && w.gUID == guid)
            {
                return w;
            }
        }
        return null;
    }

    /// <summary>The wall with this GUID, deleted or not, or null.</summary>
    public static RoomWallDto GetWallDataByGUIDContainDelete(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.WallList == null)
        {
            return null;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null && w.gUID == guid)
            {
                return w;
            }
        }
        return null;
    }

    /// <summary>The point with this GUID (its callers check whether it is deleted), or null.</summary>
    public static RoomPointDto GetPointDataByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.PointList == null)
        {
            return null;
        }
        foreach (RoomPointDto p in currentProgramData.PointList)
        {
            if (p != null && p.gUID == guid)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>The live room with this GUID, or null.</summary>
    public static RoomDto GetRoomDtoDataByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.RoomList == null)
        {
            return null;
        }
        foreach (RoomDto r in currentProgramData.RoomList)
        {
            if (r != null && r.DeleteStatus != 1 && r.gUID == guid)
            {
                return r;
            }
        }
        return null;
    }

    /// <summary>
    /// The product with this GUID, deleted or not (undo restores deleted ones through it; its
    /// callers check the delete state), or null.
    /// </summary>
    public static RoomProductDto GetProductDataByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.RoomProductDtoList == null)
        {
            return null;
        }
        foreach (RoomProductDto p in currentProgramData.RoomProductDtoList)
        {
            // callers pass a GUID or the name of a product's 3D object ("<GUID>_3D")
            if (p != null && (p.gUID == guid || p.gUID + "_3D" == guid))
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>The room a product stands in: its own room, else the room whose list names it.</summary>
    public static RoomDto GetRoomDtoDataByProduct(string productGUID)
    {
        RoomProductDto pro = GetProductDataByGUID(productGUID);
        if (pro != null && !string.IsNullOrEmpty(pro.RoomDtoGuid))
        {
            RoomDto room = GetRoomDtoDataByGUID(pro.RoomDtoGuid);
            if (room != null)
            {
                return room;
            }
        }
        if (currentProgramData != null && currentProgramData.RoomList != null)
        {
            foreach (RoomDto r in currentProgramData.RoomList)
            {
                if (r != null && r.DeleteStatus != 1 && r.RoomProductDtoGUIDList != null && r.RoomProductDtoGUIDList.Contains(productGUID))
                {
                    return r;
                }
            }
        }
        return null;
    }

    /// <summary>The live door with this GUID on any live wall, or null.</summary>
    public static RoomWallDoorDto GetDoorDataByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.WallList == null)
        {
            return null;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w == null || w.DeleteStatus == 1 || w.WallDoorList == null)
            {
                continue;
            }
            foreach (RoomWallDoorDto d in w.WallDoorList)
            {
                if (d != null && d.DeleteStatus != 1 && d.gUID == guid)
                {
                    return d;
                }
            }
        }
        return null;
    }

    /// <summary>The live window with this GUID on any live wall, or null.</summary>
    public static RoomWallWindowDto GetWindowDataByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.WallList == null)
        {
            return null;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w == null || w.DeleteStatus == 1 || w.WallWindowList == null)
            {
                continue;
            }
            foreach (RoomWallWindowDto d in w.WallWindowList)
            {
                if (d != null && d.DeleteStatus != 1 && d.gUID == guid)
                {
                    return d;
                }
            }
        }
        return null;
    }

    /// <summary>The live opening with this GUID on any live wall, or null.</summary>
    public static RoomWallHoleDto GetHoleDataByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.WallList == null)
        {
            return null;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w == null || w.DeleteStatus == 1 || w.WallHoleList == null)
            {
                continue;
            }
            foreach (RoomWallHoleDto d in w.WallHoleList)
            {
                if (d != null && d.DeleteStatus != 1 && d.gUID == guid)
                {
                    return d;
                }
            }
        }
        return null;
    }

    public static RoomWallDoorDto searchDoorFromData(string guid)
    {
        return GetDoorDataByGUID(guid);
    }

    public static RoomWallWindowDto searchWindowFromData(string guid)
    {
        return GetWindowDataByGUID(guid);
    }

    public static RoomWallHoleDto searchHoleFromData(string guid)
    {
        return GetHoleDataByGUID(guid);
    }

    /// <summary>
    /// The house's custom image with this GUID; with onlyNotDeleted a deleted one (State 1) is
    /// not returned, without it a deleted one is (so that undo can restore it).
    /// </summary>
    public static HouseUsedCustomImage GetUserCustomImageDataByGUID(string guid, bool onlyNotDeleted)
    {
        if (string.IsNullOrEmpty(guid) || currentProgramData == null || currentProgramData.HouseUsedCustomImage == null)
        {
            return null;
        }
        foreach (HouseUsedCustomImage img in currentProgramData.HouseUsedCustomImage)
        {
            if (img != null && img.gUID == guid && (!onlyNotDeleted || img.State != 1))
            {
                return img;
            }
        }
        return null;
    }

    /// <summary>The light of a room with this GUID, or null.</summary>
    public static LightDto getLightByName(RoomDto room, string lightGUID)
    {
        if (room == null || room.addLightList == null)
        {
            return null;
        }
        foreach (LightDto l in room.addLightList)
        {
            if (l != null && l.GUID == lightGUID)
            {
                return l;
            }
        }
        return null;
    }

    /// <summary>The sun settings of a room, or null when the room is unknown.</summary>
    public static SunDto getSunDtoByRoom(string roomGUID)
    {
        RoomDto room = GetRoomDtoDataByGUID(roomGUID);
        return room != null ? room.sunDto : null;
    }

    /// <summary>Every live wall moulding (YaoXian) of the house that belongs to a group.</summary>
    public static List<YaoXianDto> getGroupYaoXianDto(string groupGUID)
    {
        List<YaoXianDto> list = new List<YaoXianDto>();
        if (string.IsNullOrEmpty(groupGUID) || currentProgramData == null || currentProgramData.WallList == null)
        {
            return list;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w == null || w.DeleteStatus == 1 || w.YaoXianList == null)
            {
                continue;
            }
            foreach (YaoXianDto y in w.YaoXianList)
            {
                if (y != null && y.DeleteStatus != 1 && y.MyGroupGUID == groupGUID)
                {
                    list.Add(y);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// The length shown for a wall (or marker): the one the user set, else the wall's drawn
    /// length times the plan Scale (drawing units to real units), rounded; 0 for an unknown wall.
    /// </summary>
    public static int getWallDisplayLengt(string name)
    {
        if (currentProgramData != null && currentProgramData.displayWallLengthDic != null && name != null && currentProgramData.displayWallLengthDic.ContainsKey(name))
        {
            return currentProgramData.displayWallLengthDic[name];
        }
        RoomPointDto b;
        RoomPointDto e;
        GetWallBeginAndEndPoint(GetWallDataByGUID(name), out b, out e);
        if (b == null || e == null || currentProgramData == null)
        {
            return 0;
        }
        return Mathf.RoundToInt(Vector2.Distance(b.MyV2(), e.MyV2()) * (float)currentProgramData.Scale);
    }

    /// <summary>Keeps the length shown for a wall or marker.</summary>
    public static void setWallDisplayLength(string name, int length)
    {
        if (currentProgramData == null || name == null)
        {
            return;
        }
        if (currentProgramData.displayWallLengthDic == null)
        {
            currentProgramData.displayWallLengthDic = new Dictionary<string, int>();
        }
        currentProgramData.displayWallLengthDic[name] = length;
    }

    public static bool CurrentHouseIsHaveWall()
    {
        if (currentProgramData == null || currentProgramData.WallList == null)
        {
            return false;
        }
        return currentProgramData.WallList.Any(w => w != null && w.DeleteStatus != 1);
    }

    /// <summary>Whether the plan was changed (the 2D change flag, or steps in the 2D history).</summary>
    public static bool IsHaveModifyRecord()
    {
        if (CHouse2D_UndoAndRedo.isRecordHave2D)
        {
            return true;
        }
        return CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo != null && CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.curUndoAndRedoNum > 0;
    }

    /// <summary>The live products of the house, as JSON, for the render article list.</summary>
    public static string GetRenderingAllArticle()
    {
        List<RoomProductDto> list = new List<RoomProductDto>();
        if (currentProgramData != null && currentProgramData.RoomProductDtoList != null)
        {
            list.AddRange(currentProgramData.RoomProductDtoList.Where(p => p != null && p.DeleteStatus != 1));
        }
        return JsonConvert.SerializeObject(list);
    }

    // ----------------------------------------------------------------------------------------
    // Wall and point geometry
    // ----------------------------------------------------------------------------------------

    /// <summary>The begin and end points of a wall (null for a missing one).</summary>
    public static void GetWallBeginAndEndPoint(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        beginPoint = null;
        endPoint = null;
        if (wall == null)
        {
            return;
        }
        beginPoint = GetPointDataByGUID(wall.BeginPointGUID);
        endPoint = GetPointDataByGUID(wall.EndPointGUID);
    }

    /// <summary>The other end of the live wall that ends at endPoint (null when there is none).</summary>
    public static void GetWallBeginPointByEndPoint(RoomPointDto endPoint, out RoomPointDto beginPoint)
    {
        beginPoint = null;
        if (endPoint == null || currentProgramData == null || currentProgramData.WallList == null)
        {
            return;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1 && w.EndPointGUID == endPoint.gUID)
            {
                beginPoint = GetPointDataByGUID(w.BeginPointGUID);
                return;
            }
        }
    }

    /// <summary>The live wall joining the two points, in either direction (null when none).</summary>
    public static void GetWallBeginAndEndPointByWall(out RoomWallDto wall, RoomPointDto beginPoint, RoomPointDto endPoint)
    {
        wall = null;
        if (beginPoint == null || endPoint == null || currentProgramData == null || currentProgramData.WallList == null)
        {
            return;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1 &&
                ((w.BeginPointGUID == beginPoint.gUID && w.EndPointGUID == endPoint.gUID) ||
                 (w.BeginPointGUID == endPoint.gUID && w.EndPointGUID == beginPoint.gUID)))
            {
                wall = w;
                return;
            }
        }
    }

    /// <summary>Every live wall that starts or ends at the point.</summary>
    public static List<RoomWallDto> GetPointAllRelationWalls(RoomPointDto point)
    {
        List<RoomWallDto> list = new List<RoomWallDto>();
        if (point == null || currentProgramData == null || currentProgramData.WallList == null)
        {
            return list;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1 && (w.BeginPointGUID == point.gUID || w.EndPointGUID == point.gUID))
            {
                list.Add(w);
            }
        }
        return list;
    }

    /// <summary>The points at the far end of every live wall at the dragged point.</summary>
    public static void GetDragPointObtainOtherPoint(RoomPointDto point, out List<RoomPointDto> otherPoints)
    {
        otherPoints = new List<RoomPointDto>();
        if (point == null)
        {
            return;
        }
        foreach (string guid in point.GetAllRelationPointGUIDs())
        {
            RoomPointDto p = GetPointDataByGUID(guid);
            if (p != null && !otherPoints.Contains(p))
            {
                otherPoints.Add(p);
            }
        }
    }

    /// <summary>
    /// Angle of a wall in degrees, from its begin point to its end point (the wall is looked up
    /// by GUID when none is given); 0 for an unknown wall.
    /// </summary>
    public static float GetWallAngle(RoomWallDto wall, string wallGUID = null)
    {
        if (wall == null)
        {
            wall = GetWallDataByGUID(wallGUID);
        }
        RoomPointDto b;
        RoomPointDto e;
        GetWallBeginAndEndPoint(wall, out b, out e);
        if (b == null || e == null)
        {
            return 0;
        }
        return polygonMath.anglefromLine(b.MyV2(), e.MyV2());
    }

    /// <summary>
    /// The point on a wall at a distance from its begin point (NaN coordinates when the wall is
    /// unknown or has no length).
    /// </summary>
    public static Vector2 GetDisStartPointLocation(string wallGUID, double distance)
    {
        RoomPointDto b;
        RoomPointDto e;
        GetWallBeginAndEndPoint(GetWallDataByGUID(wallGUID), out b, out e);
        if (b == null || e == null)
        {
            return new Vector2(float.NaN, float.NaN);
        }
        Vector2 bv = b.MyV2();
        Vector2 ev = e.MyV2();
        float len = Vector2.Distance(bv, ev);
        if (len <= 0)
        {
            return new Vector2(float.NaN, float.NaN);
        }
        return bv + (ev - bv) / len * (float)distance;
    }

    /// <summary>
    /// The outline of the room that a list of walls closes, in the order the walls join, starting
    /// at the first wall's begin point.
    /// </summary>
    private static List<Vector2> GetPolygonByWalls(List<string> wallGUIDs, Dictionary<string, RoomPointDto> pointDic, Dictionary<string, RoomWallDto> wallDic)
    {
        List<Vector2> polygon = new List<Vector2>();
        if (wallGUIDs == null || wallGUIDs.Count == 0)
        {
            return polygon;
        }
        List<RoomWallDto> walls = new List<RoomWallDto>();
        foreach (string g in wallGUIDs)
        {
            RoomWallDto w = null;
            if (wallDic != null && g != null && wallDic.ContainsKey(g))
            {
                w = wallDic[g];
            }
            else
            {
                w = GetWallDataByGUID(g);
            }
            if (w != null && w.DeleteStatus != 1)
            {
                walls.Add(w);
            }
        }
        Func<string, RoomPointDto> point = guid =>
        {
            if (pointDic != null && guid != null && pointDic.ContainsKey(guid))
            {
                return pointDic[guid];
            }
            return GetPointDataByGUID(guid);
        };
        if (walls.Count == 0)
        {
            return polygon;
        }
        string start = walls[0].BeginPointGUID;
        string cur = walls[0].EndPointGUID;
        RoomPointDto sp = point(start);
        if (sp != null)
        {
            polygon.Add(sp.MyV2());
        }
        walls.RemoveAt(0);
        while (cur != start && walls.Count > 0)
        {
            RoomPointDto cp = point(cur);
            if (cp != null)
            {
                polygon.Add(cp.MyV2());
            }
            int next = walls.FindIndex(w => w.BeginPointGUID == cur || w.EndPointGUID == cur);
            if (next < 0)
            {
                break;
            }
            RoomWallDto nw = walls[next];
            cur = nw.BeginPointGUID == cur ? nw.EndPointGUID : nw.BeginPointGUID;
            walls.RemoveAt(next);
        }
        return polygon;
    }

    /// <summary>The outline of a room, from its walls.</summary>
    private static List<Vector2> GetRoomPolygon(RoomDto room)
    {
        if (room == null)
        {
            return new List<Vector2>();
        }
        return GetPolygonByWalls(room.WallGUIDList, null, null);
    }

    /// <summary>Whether the point lies outside the room that the walls close.</summary>
    public static bool TriangleInPolygonOuter(List<string> wallGUIDs, Vector2 point)
    {
        return polygonMath.TriangleInPolygonOuterOther(GetPolygonByWalls(wallGUIDs, null, null), point);
    }

    /// <summary>Whether the point lies outside the room that the walls close.</summary>
    public static bool TriangleInPolygonOuterOther(List<string> wallGUIDs, Vector2 point)
    {
        return polygonMath.TriangleInPolygonOuterOther(GetPolygonByWalls(wallGUIDs, null, null), point);
    }

    /// <summary>Same test, with the walls taken from a prepared wall dictionary.</summary>
    public static bool TriangleInPolygonOuterOther_dilitech(List<string> wallGUIDs, Vector2 point, Dictionary<string, RoomWallDto> allWallDic)
    {
        return polygonMath.TriangleInPolygonOuterOther(GetPolygonByWalls(wallGUIDs, null, allWallDic), point);
    }

    /// <summary>Whether the point lies outside the polygon given by its corners.</summary>
    public static bool isInPolygonOuterByVecs(List<Vector2> polygon, Vector2 point)
    {
        return polygonMath.TriangleInPolygonOuterOther(polygon, point);
    }

    /// <summary>The GUID of the live room the point lies in, or null when it lies in none.</summary>
    public static string GetLoactionInRoomInside(Vector2 point)
    {
        if (currentProgramData == null || currentProgramData.RoomList == null)
        {
            return null;
        }
        foreach (RoomDto r in currentProgramData.RoomList)
        {
            if (r != null && r.DeleteStatus != 1 && !TriangleInPolygonOuter(r.WallGUIDList, point))
            {
                return r.gUID;
            }
        }
        return null;
    }

    /// <summary>
    /// Whether a ray from the point along +X (GuidelinesRay_X) or +Y (GuidelinesRay_Y) meets one
    /// of the room's walls.
    /// </summary>
    public static bool GuidelinesRay_X(List<string> wallGUIDs, Vector2 point, Dictionary<string, RoomPointDto> allPointDic, Dictionary<string, RoomWallDto> allWallDic)
    {
        return GuidelinesRay(wallGUIDs, point, Vector2.right, allPointDic, allWallDic);
    }

    public static bool GuidelinesRay_Y(List<string> wallGUIDs, Vector2 point, Dictionary<string, RoomPointDto> allPointDic, Dictionary<string, RoomWallDto> allWallDic)
    {
        return GuidelinesRay(wallGUIDs, point, Vector2.up, allPointDic, allWallDic);
    }

    private static bool GuidelinesRay(List<string> wallGUIDs, Vector2 point, Vector2 dir, Dictionary<string, RoomPointDto> pointDic, Dictionary<string, RoomWallDto> wallDic)
    {
        List<Vector2> polygon = GetPolygonByWalls(wallGUIDs, pointDic, wallDic);
        float far = 1000000f;
        for (int i = 0; i < polygon.Count; i++)
        {
            Vector2 a = polygon[i];
            Vector2 b = polygon[(i + 1) % polygon.Count];
            if (polygonMath.CheckLineIntersection(point, point + dir * far, a, b))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Centre of a room's bounding box; maxRange is half the box's larger side.</summary>
    public static Vector2 GetRoomCenter(RoomDto room, out float maxRange)
    {
        Vector2 min;
        Vector2 max;
        GetRoomBounds(room, out min, out max);
        maxRange = Mathf.Max(max.x - min.x, max.y - min.y) / 2f;
        return (min + max) / 2f;
    }

    /// <summary>Lower left corner of a room's bounding box; maxY is its top.</summary>
    public static Vector2 GetRoomLeftDown(RoomDto room, out float maxY)
    {
        Vector2 min;
        Vector2 max;
        GetRoomBounds(room, out min, out max);
        maxY = max.y;
        return min;
    }

    /// <summary>Upper right corner of a room's bounding box; maxY is its top.</summary>
    public static Vector2 GetRoomRightUp(RoomDto room, out float maxY)
    {
        Vector2 min;
        Vector2 max;
        GetRoomBounds(room, out min, out max);
        maxY = max.y;
        return max;
    }

    private static void GetRoomBounds(RoomDto room, out Vector2 min, out Vector2 max)
    {
        List<Vector2> polygon = GetRoomPolygon(room);
        if (polygon.Count == 0 && room != null && room.PointGUIDList != null)
        {
            foreach (string g in room.PointGUIDList)
            {
                RoomPointDto p = GetPointDataByGUID(g);
                if (p != null)
                {
                    polygon.Add(p.MyV2());
                }
            }
        }
        if (polygon.Count == 0)
        {
            min = Vector2.zero;
            max = Vector2.zero;
            return;
        }
        min = new Vector2(polygon.Min(v => v.x), polygon.Min(v => v.y));
        max = new Vector2(polygon.Max(v => v.x), polygon.Max(v => v.y));
    }

    /// <summary>
    /// Area centroid of a mesh's outline, taken in world space on X/Z (onXZ) or X/Y and returned
    /// in the plan's units (world times exceptNum), as GetRoomCenter's.
    /// </summary>
    public static Vector2 GetPolyFocus(MeshFilter meshFilter, bool onXZ)
    {
        if (meshFilter == null || meshFilter.sharedMesh == null)
        {
            return Vector2.zero;
        }
        Mesh mesh = meshFilter.sharedMesh;
        Vector3[] verts = mesh.vertices;
        int[] tris = mesh.triangles;
        double area = 0;
        double cx = 0;
        double cy = 0;
        for (int i = 0; i + 2 < tris.Length; i += 3)
        {
            Vector3 a = meshFilter.transform.TransformPoint(verts[tris[i]]);
            Vector3 b = meshFilter.transform.TransformPoint(verts[tris[i + 1]]);
            Vector3 c = meshFilter.transform.TransformPoint(verts[tris[i + 2]]);
            Vector2 a2 = onXZ ? new Vector2(a.x, a.z) : new Vector2(a.x, a.y);
            Vector2 b2 = onXZ ? new Vector2(b.x, b.z) : new Vector2(b.x, b.y);
            Vector2 c2 = onXZ ? new Vector2(c.x, c.z) : new Vector2(c.x, c.y);
            double t = Math.Abs((b2.x - a2.x) * (double)(c2.y - a2.y) - (c2.x - a2.x) * (double)(b2.y - a2.y)) / 2.0;
            area += t;
            cx += t * (a2.x + b2.x + c2.x) / 3.0;
            cy += t * (a2.y + b2.y + c2.y) / 3.0;
        }
        if (area <= 0)
        {
            return Vector2.zero;
        }
        return new Vector2((float)(cx / area), (float)(cy / area)) * exceptNum;
    }

    /// <summary>
    /// The corner points of a room's outline, walked along its walls, with the wall that leaves
    /// from the first point.
    /// </summary>
    public static List<Vector2> CompositionRoomOrderPointList(RoomWallDto firstWall, RoomDto room)
    {
        if (room == null)
        {
            return new List<Vector2>();
        }
        List<string> walls = new List<string>(room.WallGUIDList);
        if (firstWall != null && walls.Remove(firstWall.gUID))
        {
            walls.Insert(0, firstWall.gUID);
        }
        return GetPolygonByWalls(walls, null, null);
    }

    /// <summary>
    /// The rooms on the two faces of a wall: its A face (left of begin→end) and its B face, as
    /// the wall records them, else the room whose outline holds a point just off each face.
    /// </summary>
    public static void Get2DWallMeshInRoom(RoomWallDto wall, out RoomDto roomA, out RoomDto roomB, float offset = 0)
    {
        roomA = null;
        roomB = null;
        if (wall == null)
        {
            return;
        }
        roomA = GetRoomDtoDataByGUID(wall.WallmeshARoomGuid);
        roomB = GetRoomDtoDataByGUID(wall.WallmeshBRoomGuid);
        if (roomA != null && roomB != null)
        {
            return;
        }
        RoomPointDto b;
        RoomPointDto e;
        GetWallBeginAndEndPoint(wall, out b, out e);
        if (b == null || e == null || currentProgramData.RoomList == null)
        {
            return;
        }
        Vector2 bv = b.MyV2();
        Vector2 ev = e.MyV2();
        Vector2 dir = (ev - bv).normalized;
        Vector2 left = new Vector2(-dir.y, dir.x);
        float d = (float)wall.thickness / 2f + Mathf.Max(offset, 1f);
        Vector2 mid = (bv + ev) / 2f;
        foreach (RoomDto r in currentProgramData.RoomList)
        {
            if (r == null || r.DeleteStatus == 1 || r.WallGUIDList == null || !r.WallGUIDList.Contains(wall.gUID))
            {
                continue;
            }
            if (roomA == null && !TriangleInPolygonOuter(r.WallGUIDList, mid + left * d))
            {
                roomA = r;
            }
            else if (roomB == null && !TriangleInPolygonOuter(r.WallGUIDList, mid - left * d))
            {
                roomB = r;
            }
        }
    }

    /// <summary>The room that a wall face mesh (WallMesh_A or WallMesh_B) of a 3D wall looks into.</summary>
    public static RoomDto GetWallMeshInRoom(RoomWallDto wall, GameObject wallMesh)
    {
        if (wall == null || wallMesh == null)
        {
            return null;
        }
        RoomDto roomA;
        RoomDto roomB;
        Get2DWallMeshInRoom(wall, out roomA, out roomB, 0);
        return wallMesh.name.Contains("WallMesh_B") ? roomB : roomA;
    }

    // ----------------------------------------------------------------------------------------
    // Scene objects
    // ----------------------------------------------------------------------------------------

    /// <summary>The direct child of parent with this name, or null.</summary>
    public static GameObject GetSubGameObjectBySubName(GameObject parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        Transform t = parent.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name == name)
            {
                return c.gameObject;
            }
        }
        return null;
    }

    /// <summary>Every direct child of parent with this name.</summary>
    public static GameObject[] GetSubGameObjectsBySubName(GameObject parent, string name)
    {
        List<GameObject> list = new List<GameObject>();
        if (parent != null)
        {
            Transform t = parent.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.name == name)
                {
                    list.Add(c.gameObject);
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>The first descendant of parent (at any depth) with this name, or null.</summary>
    public static GameObject GetSubGameObjectOnAllChildrenBySubName(GameObject parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        Transform t = parent.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name == name)
            {
                return c.gameObject;
            }
            GameObject found = GetSubGameObjectOnAllChildrenBySubName(c.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>An object named name under one of the roots (at any depth), else anywhere in the scene.</summary>
    private static GameObject FindNamed(string name, params GameObject[] roots)
    {
        GameObject found = FindUnder(name, roots);
        return found != null || string.IsNullOrEmpty(name) ? found : GameObject.Find(name);
    }

    /// <summary>An object named name under one of the roots (at any depth) only.</summary>
    private static GameObject FindUnder(string name, params GameObject[] roots)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (GameObject root in roots)
        {
            if (root == null)
            {
                continue;
            }
            if (root.name == name)
            {
                return root;
            }
            GameObject found = GetSubGameObjectOnAllChildrenBySubName(root, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>The root of the 3D house (the CHouse3D object), or null.</summary>
    private static GameObject House3DRoot()
    {
        return CHouse3D.cHouse3D != null ? CHouse3D.cHouse3D.gameObject : null;
    }

    private static GameObject FindInList(IEnumerable<GameObject> list, string name)
    {
        if (list == null)
        {
            return null;
        }
        foreach (GameObject g in list)
        {
            if (g != null && g.name == name)
            {
                return g;
            }
        }
        return null;
    }

    private static GameObject HouseParent2D()
    {
        return DrawRoomScript.drawRoomScript != null ? DrawRoomScript.drawRoomScript.houseParent : null;
    }

    /// <summary>The 2D line of a wall (named by the wall's GUID under the lines parent).</summary>
    public static GameObject GetWallGObj(RoomWallDto wall)
    {
        if (wall == null)
        {
            return null;
        }
        return FindUnder(wall.gUID, GlobalObject.lines);
    }

    /// <summary>The 3D wall (named by the wall's GUID), from the 3D wall list or under the 3D house.</summary>
    public static GameObject GetWall3DGObj(RoomWallDto wall)
    {
        if (wall == null)
        {
            return null;
        }
        return GetWall3DGObjByWallGUID(wall.gUID);
    }

    public static GameObject GetWall3DGObjByWallGUID(string wallGUID)
    {
        GameObject g = FindInList(CHouse3D.all3DWallParent, wallGUID);
        if (g != null)
        {
            return g;
        }
        return FindUnder(wallGUID, House3DRoot());
    }

    /// <summary>The 3D wall with this GUID, or its 2D line when there is no 3D wall.</summary>
    public static GameObject getWallObjectByGUID(string wallGUID)
    {
        GameObject g = GetWall3DGObjByWallGUID(wallGUID);
        if (g == null)
        {
            g = FindUnder(wallGUID, GlobalObject.lines);
        }
        return g;
    }

    /// <summary>The 2D object of a point (named by the point's GUID under the points parent).</summary>
    public static GameObject GetPointGObj(RoomPointDto point)
    {
        if (point == null)
        {
            return null;
        }
        return FindNamed(point.gUID, GlobalObject.points);
    }

    public static GameObject GetPointGObj(AthenaPoint point)
    {
        if (point == null)
        {
            return null;
        }
        return FindNamed(point.GUID, GlobalObject.points);
    }

    /// <summary>The 2D floor of a room (named by the room's GUID).</summary>
    public static GameObject GetFloorGObj(string roomGUID)
    {
        return FindNamed(roomGUID, GlobalObject.flools, HouseParent2D());
    }

    /// <summary>The 3D floor of a room ("&lt;room GUID&gt;_3DFloor").</summary>
    public static void GetRoom3DFloorByRoomGUID(string roomGUID, out GameObject floor3D)
    {
        floor3D = FindInList(CHouse3D.all3DFloorParent, roomGUID + "_3DFloor");
        if (floor3D == null)
        {
            floor3D = FindNamed(roomGUID + "_3DFloor", House3DRoot());
        }
    }

    /// <summary>The 3D ceiling of a room ("&lt;room GUID&gt;_3DCeil").</summary>
    public static void GetRoom3DCeilByRoomGUID(string roomGUID, out GameObject ceil3D)
    {
        ceil3D = FindInList(CHouse3D.all3DCeilingParent, roomGUID + "_3DCeil");
        if (ceil3D == null)
        {
            ceil3D = FindNamed(roomGUID + "_3DCeil", House3DRoot());
        }
    }

    public static void GetRoom3DCeilAnd3DFloorByRoomGUID(string roomGUID, out GameObject ceil3D, out GameObject floor3D)
    {
        GetRoom3DCeilByRoomGUID(roomGUID, out ceil3D);
        GetRoom3DFloorByRoomGUID(roomGUID, out floor3D);
    }

    /// <summary>
    /// The 2D object of a product (named by its GUID), under parent when one is given; the name of
    /// its 3D object ("&lt;GUID&gt;_3D") finds it too, as GetProductDataByGUID takes it.
    /// </summary>
    public static GameObject GetProductGObj(string productGUID, GameObject parent = null)
    {
        if (productGUID != null && productGUID.EndsWith("_3D"))
        {
            productGUID = productGUID.Substring(0, productGUID.Length - 3);
        }
        if (parent != null)
        {
            return FindNamed(productGUID, parent);
        }
        return FindNamed(productGUID, HouseParent2D(), GlobalObject.lines);
    }

    /// <summary>The 3D object of a product ("&lt;GUID&gt;_3D" under the furniture panel).</summary>
    public static GameObject GetProduct3DGObj(string productGUID)
    {
        if (string.IsNullOrEmpty(productGUID))
        {
            return null;
        }
        return FindNamed(productGUID + "_3D", GlobalObject.furniturePanel, House3DRoot());
    }

    /// <summary>The 2D box of a door, window or opening (named by its GUID, on its wall).</summary>
    public static GameObject GetWinAndDoor2DGObj(string guid)
    {
        return FindNamed(guid, GlobalObject.lines, HouseParent2D());
    }

    /// <summary>The 3D object of a door, window or opening ("&lt;GUID&gt;_3D"), under parent when given.</summary>
    public static GameObject GetWinAndDoor3DGObj(string guid, GameObject parent)
    {
        if (string.IsNullOrEmpty(guid))
        {
            return null;
        }
        if (parent != null)
        {
            return FindNamed(guid + "_3D", parent);
        }
        return FindNamed(guid + "_3D", House3DRoot(), GlobalObject.furniturePanel);
    }

    /// <summary>
    /// The skirting (TiJiaoXian) and top line (DingXian) objects of a wall's A and B faces
    /// ("&lt;wall&gt;_a_tijiaoxian", …). The corner pieces are not found by name here and stay null.
    /// </summary>
    public static void GetWallTiJiaoXianAndDingXian(string wallGUID, string side, out GameObject aTiJiao, out GameObject aDing, out GameObject bTiJiao, out GameObject bDing, out GameObject cornerTiJiao, out GameObject cornerDing)
    {
        aTiJiao = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallGUID + "_a_tijiaoxian");
        bTiJiao = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallGUID + "_b_tijiaoxian");
        aDing = GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallGUID + "_a_dingxian");
        bDing = GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallGUID + "_b_dingxian");
        cornerTiJiao = null;
        cornerDing = null;
    }

    /// <summary>The four corners of a 2D object's box collider, in world space.</summary>
    public static Vector3[] get2DGObjBoxColliderFourCorners(GameObject target)
    {
        Vector3[] corners = new Vector3[4];
        if (target == null)
        {
            return corners;
        }
        BoxCollider box = target.GetComponent<BoxCollider>();
        Vector3 c = box != null ? box.center : Vector3.zero;
        Vector3 s = box != null ? box.size : Vector3.one;
        corners[0] = target.transform.TransformPoint(c + new Vector3(-s.x, -s.y, 0) / 2f);
        corners[1] = target.transform.TransformPoint(c + new Vector3(-s.x, s.y, 0) / 2f);
        corners[2] = target.transform.TransformPoint(c + new Vector3(s.x, -s.y, 0) / 2f);
        corners[3] = target.transform.TransformPoint(c + new Vector3(s.x, s.y, 0) / 2f);
        return corners;
    }

    /// <summary>Shows or hides the 2D corner points (tagged "Point").</summary>
    public static void showOrHidden2DRoomPoint(bool isShow)
    {
        if (GlobalObject.points == null)
        {
            return;
        }
        Transform t = GlobalObject.points.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject p = t.GetChild(i).gameObject;
            if (p.CompareTag("Point"))
            {
                p.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// Products overlapping at a 2D tap: the first tap takes the topmost product under the point,
    /// each further tap on the same stack the next one down. Doors, windows and openings are
    /// products of the plan too (the plan's drag picks them through this).
    /// </summary>
    public static GameObject OverlapProductSuperstratum(Vector2 screenPos)
    {
        if (GlobalObject.camera2D == null)
        {
            return null;
        }
        RaycastHit[] hits = Physics.RaycastAll(DiliScreenPointToRay(screenPos, GlobalObject.camera2D), Mathf.Infinity);
        SortHits(ref hits);
        List<GameObject> stack = new List<GameObject>();
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider != null && (hit.collider.CompareTag("Furniture") || hit.collider.CompareTag("Door") || hit.collider.CompareTag("Window") || hit.collider.CompareTag("Hole"))
                && !stack.Contains(hit.collider.gameObject))
            {
                stack.Add(hit.collider.gameObject);
            }
        }
        if (stack.Count == 0)
        {
            return null;
        }
        bool same = stack.Count == overlapProductList.Count && stack.All(g => overlapProductList.Contains(g));
        if (!same)
        {
            overlapProductList.Clear();
            overlapProductList.AddRange(stack);
            overlapProductIndex = 0;
        }
        else
        {
            overlapProductIndex = (overlapProductIndex + 1) % overlapProductList.Count;
        }
        return overlapProductList[overlapProductIndex];
    }

    public static void CancelOverlapProductSuperstratum()
    {
        overlapProductList.Clear();
        overlapProductIndex = -1;
    }

    /// <summary>
    /// A product model's colliders: a mini version (one mesh) gets a mesh collider per mesh, a
    /// full version keeps its own colliders and gets a box collider when it has none.
    /// </summary>
    public static void ModificationObjCollider(GameObject obj, bool isMiniVersion)
    {
        if (obj == null)
        {
            return;
        }
        if (isMiniVersion)
        {
            foreach (MeshFilter mf in obj.GetComponentsInChildren<MeshFilter>(true))
            {
                if (mf.GetComponent<Collider>() == null)
                {
                    mf.gameObject.AddComponent<MeshCollider>().sharedMesh = mf.sharedMesh;
                }
            }
        }
        else if (obj.GetComponentInChildren<Collider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }
    }

    // ----------------------------------------------------------------------------------------
    // Default lights
    // ----------------------------------------------------------------------------------------

    /// <summary>A new spot light (SheDeng) record at a height above the floor.</summary>
    public static LightDto createDefaultSheDeng(float marginFloor)
    {
        LightDto dto = new LightDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.marginFloor = marginFloor;
        return dto;
    }

    /// <summary>A new window light record (type 204) turned about Z by angleZ.</summary>
    public static LightDto createDefaultWindowLight(double angleZ)
    {
        LightDto dto = new LightDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.lightType = "204";
        dto.angleZ = angleZ;
        return dto;
    }

    /// <summary>A new spot light for a modelling wall (plywood or paint) at a height, with a brightness.</summary>
    public static LightDto createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(float marginFloor, int brightness)
    {
        LightDto dto = createDefaultSheDeng(marginFloor);
        dto.brightness = brightness;
        return dto;
    }

    // ----------------------------------------------------------------------------------------
    // Doors and windows, floors and walls in the scene
    // ----------------------------------------------------------------------------------------

    /// <summary>
    /// Before a wall is rebuilt: takes the 3D objects of its doors, windows and openings off the
    /// wall (keeping their world place) so they outlive the rebuild.
    /// </summary>
    public static List<GameObject> BeginRefreshDoorAndWinTo3D(string wallGUID)
    {
        List<GameObject> list = new List<GameObject>();
        RoomWallDto wall = GetWallDataByGUID(wallGUID);
        if (wall == null)
        {
            return list;
        }
        List<string> guids = new List<string>();
        if (wall.WallDoorList != null)
        {
            guids.AddRange(wall.WallDoorList.Where(d => d != null && d.DeleteStatus != 1).Select(d => d.gUID));
        }
        if (wall.WallWindowList != null)
        {
            guids.AddRange(wall.WallWindowList.Where(d => d != null && d.DeleteStatus != 1).Select(d => d.gUID));
        }
        if (wall.WallHoleList != null)
        {
            guids.AddRange(wall.WallHoleList.Where(d => d != null && d.DeleteStatus != 1).Select(d => d.gUID));
        }
        foreach (string guid in guids)
        {
            GameObject g = GetWinAndDoor3DGObj(guid, null);
            if (g != null)
            {
                if (House3DRoot() != null)
                {
                    g.transform.SetParent(House3DRoot().transform, true);
                }
                list.Add(g);
            }
        }
        return list;
    }

    /// <summary>After the rebuild: hangs the objects taken off by BeginRefreshDoorAndWinTo3D on the new 3D wall.</summary>
    public static void EndRefreshDoorAndWinTo3D(string wallGUID, List<GameObject> doorAndWinGObjs)
    {
        GameObject wall3D = GetWall3DGObjByWallGUID(wallGUID);
        if (wall3D == null || doorAndWinGObjs == null)
        {
            return;
        }
        foreach (GameObject g in doorAndWinGObjs)
        {
            if (g != null)
            {
                g.transform.SetParent(wall3D.transform, true);
            }
        }
    }

    /// <summary>
    /// Puts the 2D boxes of a wall's doors, windows and openings (all of them, or only the one
    /// given) at their distance from the wall's begin point.
    /// </summary>
    public static void RefreshDoorAndWinLocationTo2D(RoomWallDto wall, RoomWallDoorDto door, RoomWallWindowDto window, RoomWallHoleDto hole)
    {
        if (wall == null || wall.DeleteStatus == 1)
        {
            return;
        }
        List<KeyValuePair<string, double>> items = new List<KeyValuePair<string, double>>();
        bool all = door == null && window == null && hole == null;
        if (door != null)
        {
            items.Add(new KeyValuePair<string, double>(door.gUID, door.distanceFromStart));
        }
        if (window != null)
        {
            items.Add(new KeyValuePair<string, double>(window.gUID, window.distanceFromStart));
        }
        if (hole != null)
        {
            items.Add(new KeyValuePair<string, double>(hole.gUID, hole.distanceFromStart));
        }
        if (all)
        {
            if (wall.WallDoorList != null)
            {
                items.AddRange(wall.WallDoorList.Where(d => d != null && d.DeleteStatus != 1).Select(d => new KeyValuePair<string, double>(d.gUID, d.distanceFromStart)));
            }
            if (wall.WallWindowList != null)
            {
                items.AddRange(wall.WallWindowList.Where(d => d != null && d.DeleteStatus != 1).Select(d => new KeyValuePair<string, double>(d.gUID, d.distanceFromStart)));
            }
            if (wall.WallHoleList != null)
            {
                items.AddRange(wall.WallHoleList.Where(d => d != null && d.DeleteStatus != 1).Select(d => new KeyValuePair<string, double>(d.gUID, d.distanceFromStart)));
            }
        }
        foreach (KeyValuePair<string, double> item in items)
        {
            GameObject box = GetWinAndDoor2DGObj(item.Key);
            Vector2 p = GetDisStartPointLocation(wall.gUID, item.Value);
            if (box == null || float.IsNaN(p.x) || float.IsNaN(p.y) || GlobalObject.lines == null)
            {
                continue;
            }
            Vector3 world = GlobalObject.lines.transform.TransformPoint(new Vector3(p.x, p.y, 0));
            box.transform.position = new Vector3(world.x, world.y, box.transform.position.z);
        }
    }

    /// <summary>Mesh UVs in the plane of the floor, one texture tile per width × height.</summary>
    private static void SetPlaneUV(GameObject gObj, float width, float height, bool onXZ)
    {
        if (gObj == null || width == 0 || height == 0)
        {
            return;
        }
        MeshFilter mf = gObj.GetComponent<MeshFilter>();
        if (mf == null || mf.mesh == null)
        {
            return;
        }
        Mesh mesh = mf.mesh;
        Vector3[] verts = mesh.vertices;
        Vector2[] uv = new Vector2[verts.Length];
        for (int i = 0; i < verts.Length; i++)
        {
            uv[i] = new Vector2(verts[i].x / width, (onXZ ? verts[i].z : verts[i].y) / height);
        }
        mesh.uv = uv;
    }

    /// <summary>The 2D floor's UVs, tiled by the floor texture's width and height.</summary>
    public static void Refresh2DFloorMesh(GameObject floor2D, float width, float height)
    {
        SetPlaneUV(floor2D, width, height, false);
    }

    /// <summary>The 3D floor's UVs, tiled by the floor texture's width and height (flipV mirrors V).</summary>
    public static void Refresh3DFloorMesh(GameObject floor3D, float width, float height, bool flipV = false)
    {
        SetPlaneUV(floor3D, width, flipV ? -height : height, true);
    }

    /// <summary>Rebuilds a 2D floor's mesh from its outline points.</summary>
    public static void RefreshFloor(GameObject floor2D, List<Vector2> outline)
    {
        if (floor2D == null || outline == null || outline.Count < 3)
        {
            return;
        }
        MeshFilter mf = floor2D.GetComponent<MeshFilter>();
        if (mf == null)
        {
            mf = floor2D.AddComponent<MeshFilter>();
        }
        Vector2[] pts = outline.ToArray();
        Mesh mesh = new Mesh();
        mesh.vertices = pts.Select(v => new Vector3(v.x, v.y, 0)).ToArray();
        // the triangles run as the outline does; the plan's camera looks along +z, so they face it
        // (-z) when clockwise (y up): an anticlockwise outline's are turned
        int[] tris = polygonMath.TriangulatePolygon(pts);
        if (!polygonMath.JudgeClockwise(outline))
        {
            tris = tris.Reverse().ToArray();
        }
        mesh.triangles = tris;
        mesh.uv = pts;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mf.mesh = mesh;
    }

    /// <summary>
    /// Changes the texture placement of a floor from "mode_value": 0 a step of the offset
    /// ("0_x_y" from where the texture stands: the tile panel's arrows, or the saved offset on a
    /// floor whose material was just readied), 1 the tile size ("1_length_width", mm), 2 the
    /// angle. The floor's texture data keeps the result: the room's FloorTex for a floor named
    /// by its room (2D, the tapped part of the 3D one, or its mesh "<room>_3DFloor"), a border
    /// zone's FloorTex. The placement rules of the floor shader are not in these sources; on a
    /// mesh lying in x-z (the 3D floor: the tapped part's parent) the size and the angle are its
    /// UVs (SetFloorTileUV), elsewhere the change is kept on the material's transform.
    /// </summary>
    public static void SetNewFloorUVMeshChange(GameObject floor, string modeAndValue)
    {
        if (floor == null || string.IsNullOrEmpty(modeAndValue))
        {
            return;
        }
        GameObject mesh = floor.GetComponent<Renderer>() == null && floor.transform.parent != null ? floor.transform.parent.gameObject : floor;
        Renderer r = mesh.GetComponent<Renderer>();
        FurnitureInfo3D zone = floor.GetComponent<FurnitureInfo3D>();
        RoomDto room = GetRoomDtoDataByGUID(floor.name.Replace("_3DFloor", ""));
        MyTextureDto tex = zone != null && zone.boDaXianDto != null ? zone.boDaXianDto.FloorTex : room != null ? room.FloorTex : null;
        string[] parts = modeAndValue.Split('_');
        float a = parts.Length > 1 ? polygonMath.StringToFloat(parts[1]) : 0;
        float b = parts.Length > 2 ? polygonMath.StringToFloat(parts[2]) : 0;
        if (parts[0] == "0")
        {
            Vector2 offset = new Vector2(a, b);
            if (r != null && r.material != null)
            {
                offset += r.material.mainTextureOffset;
                r.material.mainTextureOffset = offset;
            }
            if (tex != null)
            {
                tex.TexOffset = offset.x + "_" + offset.y;
            }
            return;
        }
        if (tex != null && parts[0] == "1" && a > 0)
        {
            tex.TexSize = a + "_" + (b > 0 ? b : a);
        }
        else if (tex != null && parts[0] == "2")
        {
            tex.TexAngle = Mathf.RoundToInt(a);
        }
        MeshFilter mf = mesh.GetComponent<MeshFilter>();
        Vector3[] verts = mf != null ? mf.mesh.vertices : new Vector3[0];
        if (tex != null && !string.IsNullOrEmpty(tex.TexSize) && verts.Length > 0 && verts.All(v => v.y == verts[0].y))
        {
            SetFloorTileUV(mf.mesh, tex);
            return;
        }
        ApplyTextureChange(mesh, modeAndValue);
    }

    /// <summary>
    /// The 3D floor's UVs for its tile: each vertex (x-z, plan units over exceptNum), turned by
    /// the tile's angle, over the tile's length and width (TexSize, mm).
    /// </summary>
    private static void SetFloorTileUV(Mesh mesh, MyTextureDto tex)
    {
        string[] size = tex.TexSize.Split('_');
        float length = polygonMath.StringToFloat(size[0]) / exceptNum;
        float width = polygonMath.StringToFloat(size[1]) / exceptNum;
        float rad = tex.TexAngle * Mathf.Deg2Rad;
        Vector3[] verts = mesh.vertices;
        Vector2[] uv = new Vector2[verts.Length];
        for (int i = 0; i < verts.Length; i++)
        {
            uv[i] = new Vector2((verts[i].x * Mathf.Cos(rad) + verts[i].z * Mathf.Sin(rad)) / length,
                (verts[i].z * Mathf.Cos(rad) - verts[i].x * Mathf.Sin(rad)) / width);
        }
        mesh.uv = uv;
    }

    public static void SetFloorUVMeshChange(GameObject floor, string modeAndValue)
    {
        SetNewFloorUVMeshChange(floor, modeAndValue);
    }

    public static void SetYaoxianUVMeshChange(GameObject yaoXian, string modeAndValue)
    {
        ApplyTextureChange(yaoXian, modeAndValue);
    }

    public static void SetUVMeshChange_Size(GameObject gObj, string modeAndValue, bool isWall)
    {
        ApplyTextureChange(gObj, modeAndValue);
    }

    private static void ApplyTextureChange(GameObject gObj, string modeAndValue)
    {
        if (gObj == null || string.IsNullOrEmpty(modeAndValue))
        {
            return;
        }
        Renderer r = gObj.GetComponent<Renderer>();
        if (r == null || r.material == null)
        {
            return;
        }
        string[] parts = modeAndValue.Split('_');
        float a = parts.Length > 1 ? polygonMath.StringToFloat(parts[1]) : 0;
        float b = parts.Length > 2 ? polygonMath.StringToFloat(parts[2]) : 0;
        switch (parts[0])
        {
            case "0":
                r.material.mainTextureOffset = new Vector2(a, b);
                break;
            case "1":
                if (a != 0)
                {
                    r.material.mainTextureScale = new Vector2(1f / a, b != 0 ? 1f / b : 1f / a);
                }
                break;
        }
    }

    /// <summary>
    /// Puts a downloaded wall texture on a wall face mesh. How the sources stretch it by fangDa
    /// (the lowest moulding height) is not in them; the texture alone is set.
    /// </summary>
    public static void Refresh3DWallMesh(GameObject wallMesh, Texture2D tex, float fangDa, bool isRefreshUV, Products proDto)
    {
        if (wallMesh == null || tex == null)
        {
            return;
        }
        Renderer r = wallMesh.GetComponent<Renderer>();
        if (r != null && r.material != null)
        {
            r.material.mainTexture = tex;
        }
    }

    /// <summary>Shows or hides the 2D floors, as the drawing mode asks (drawing walls shows them).</summary>
    public static void SetFloor(bool isShow, OpenType openType)
    {
        if (GlobalObject.flools == null)
        {
            return;
        }
        Transform t = GlobalObject.flools.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Puts the 3D camera target on the centre of the house (or of the given points), at floor
    /// height, before the 3D view opens.
    /// </summary>
    public static void Goto3DSetHouseCenterPoint(List<RoomPointDto> points = null)
    {
        if (points == null && currentProgramData != null)
        {
            points = currentProgramData.PointList;
        }
        if (points == null || GlobalObject.camera3DTarget == null)
        {
            return;
        }
        List<RoomPointDto> live = points.Where(p => p != null && p.DeleteStatus != 1).ToList();
        if (live.Count == 0)
        {
            return;
        }
        float cx = (float)(live.Min(p => p.x) + live.Max(p => p.x)) / 2f;
        float cy = (float)(live.Min(p => p.y) + live.Max(p => p.y)) / 2f;
        GlobalObject.camera3DTarget.transform.localPosition = new Vector3(cx / exceptNum, zeroY, cy / exceptNum);
    }

    /// <summary>Enables the group (ZuHe) and align buttons while the design holds two products or more.</summary>
    public static void CheckZuHeBtnShowOrHidden()
    {
        // The combine and align buttons (enabled together) need at least two products in the plan.
        bool show = currentProgramData != null && currentProgramData.RoomProductDtoList != null
            && currentProgramData.RoomProductDtoList.Count(p => p != null && p.DeleteStatus != 1) >= 2;
        if (CSencesController.Instance != null)
        {
            CSencesController.Instance.fnSetZuHeBtnShowOrHidden(show);
        }
    }

    /// <summary>Drops the downloads still waiting (the wall and floor decorations queued by URL).</summary>
    public void cancelURL()
    {
        willDownloadedShiPin.Clear();
        willDownloadedWallShiPin.Clear();
    }

    // ----------------------------------------------------------------------------------------
    // Instance members reached through ShareMethods.shareMethods
    // ----------------------------------------------------------------------------------------

    /// <summary>Materials, textures and the 3D drag arrow wired in the scene.</summary>
    public Material BoLiMat;
    public Material buXiuGangMat;
    public Material furnitureDefMat;
    public Material lvZhiMat;
    public Material lvZhiMat_PC;
    public Material loading_ENMat;
    public Texture sunOpenImage;
    public Texture sunCloseImage;
    public My3DDragArrow my3DDragArrow;
    public GameObject my3DDragArrowParentGobj;
    public GameObject my3DDragArrowRotationCircle;
    public DistanceLineController distanceLineController;

    /// <summary>Colours of a selected 2D wall and of its border (the class's own greens).</summary>
    public Color WallSelectedColor = new Color(110 / 255f, 180 / 255f, 95 / 255f, 1f);
    public Color WallSelectedpandingColor = new Color(89 / 255f, 163 / 255f, 72 / 255f, 1f);

    /// <summary>Frame-rate step-down counters (reset when the plan editor is enabled or left).</summary>
    public int downto45;
    public int downto30;

    public bool isAddProductGroup;
    public bool isMeasuringDistance;
    public bool isPauseUnity;
    public bool isDebugModel;
    public bool beginBatchChangeTexture;

    /// <summary>Whether diagnosis logging is on, and the folder its file goes in (SetDiagnosis).</summary>
    public bool isOpenDiagnosis;
    public string diagnosisFolderName = "";

    /// <summary>Most operation log lines kept in memory.</summary>
    private const int maxLogLines = 500;

    /// <summary>The operation log file (kept under the persistent data folder).</summary>
    public string getWriteLogFilePath()
    {
        return Path.Combine(Path.Combine(Application.persistentDataPath, "Log"), "OperateLog.txt");
    }

    /// <summary>The diagnosis log file, in the folder SetDiagnosis named.</summary>
    private string getDiagnosisLogFilePath()
    {
        return Path.Combine(Path.Combine(Path.Combine(Application.persistentDataPath, "Diagnosis"), string.IsNullOrEmpty(diagnosisFolderName) ? "Default" : diagnosisFolderName), "Diagnosis.txt");
    }

    private static void AppendLine(string path, string line)
    {
        try
        {
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.AppendAllText(path, line + Environment.NewLine, Encoding.UTF8);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>Adds a time-stamped line to the operation log (and to its file unless isWrite is false).</summary>
    public void AddLogStrMessage(string message, bool isWrite = true)
    {
        string line = GetCurTime() + " " + message;
        logStrList.Add(line);
        if (logStrList.Count > maxLogLines)
        {
            logStrList.RemoveAt(0);
        }
        if (isWrite)
        {
            AppendLine(getWriteLogFilePath(), line);
        }
    }

    /// <summary>Adds a line to the diagnosis log while diagnosis is on.</summary>
    public void AddDiagnosisLogStrMessage(string message, bool isWrite = true)
    {
        if (!isOpenDiagnosis)
        {
            return;
        }
        string line = GetCurTime() + " " + message;
        if (isWrite)
        {
            AppendLine(getDiagnosisLogFilePath(), line);
        }
    }

    /// <summary>Switches diagnosis logging on or off, into a named folder.</summary>
    public void SetDiagnosis(bool isOpen, string folderName)
    {
        isOpenDiagnosis = isOpen;
        diagnosisFolderName = folderName ?? "";
    }

    /// <summary>Deletes the operation log file and the lines kept in memory.</summary>
    public void DeleteLogFile()
    {
        logStrList.Clear();
        string path = getWriteLogFilePath();
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>Writes the current house as JSON to the temporary file that a restart recovers from.</summary>
    public void writeCurHouseLayoutData()
    {
        if (currentProgramData == null)
        {
            return;
        }
        string path = PCController.pcController != null && !string.IsNullOrEmpty(PCController.pcController.pcTemporaryPath)
            ? PCController.pcController.pcTemporaryPath
            : ZFTools.GetTemporaryTxtPath();
        CreateU3dLogFile(path, JsonConvert.SerializeObject(currentProgramData), 0);
    }

    public IEnumerator writeCurHouseLayoutDataJsonStr()
    {
        writeCurHouseLayoutData();
        yield return null;
    }

    /// <summary>Turns the 3D camera's orbit control on or off.</summary>
    public void set3DCameraTBOrbitEnabled(bool isEnabled)
    {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
        {
            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = isEnabled;
        }
    }

    public void clear3DDragArrow()
    {
        if (my3DDragArrow != null)
        {
            my3DDragArrow.openOrCloseDragArrow(false, null, null, null, null);
        }
    }

    /// <summary>Whether a product is a pattern floor (PinHua) product.</summary>
    public bool CheckRoomProductIsPinHua(RoomProductDto product)
    {
        if (product == null || string.IsNullOrEmpty(product.productID) || CSencesController.Instance == null)
        {
            return false;
        }
        Products p = CSencesController.Instance.fnGetProducts(product.productID);
        return p != null && p.proSort == ProduceSortList.defaultPinHua;
    }

    /// <summary>Whether a product is one of the chairs placed around a table (and that group's radian).</summary>
    public bool isAroundProductByData(RoomProductDto product, out double angle)
    {
        angle = 0;
        if (product == null || currentProgramData == null || currentProgramData.proAroundList == null)
        {
            return false;
        }
        foreach (HouseProAround around in currentProgramData.proAroundList)
        {
            if (around != null && around.DeleteStatus != 1 && around.SubProGUIDs != null && around.SubProGUIDs.Contains(product.gUID))
            {
                angle = around.AroundRadian;
                return true;
            }
        }
        return false;
    }

    /// <summary>Whether a product is a table that chairs can be placed around (its category is listed).</summary>
    public bool isproAroundProdut(RoomProductDto product)
    {
        if (product == null || DrawRoomScript.drawRoomScript == null || DrawRoomScript.drawRoomScript.aroundTableCategorys == null)
        {
            return false;
        }
        return DrawRoomScript.drawRoomScript.aroundTableCategorys.Contains(product.categoryID.ToString());
    }

    /// <summary>The room that holds a skirting band (BoDaXian), or "" when none does.</summary>
    public string getBoDaXianInRoomByBoDaXianGUID(string boDaXianGUID)
    {
        if (currentProgramData == null || currentProgramData.RoomList == null)
        {
            return "";
        }
        foreach (RoomDto room in currentProgramData.RoomList)
        {
            if (room != null && room.DeleteStatus != 1 && room.BoDaXianList != null && room.BoDaXianList.Any(b => b != null && b.GUID == boDaXianGUID))
            {
                return room.gUID;
            }
        }
        return "";
    }

    /// <summary>The live corner points of a room.</summary>
    public List<RoomPointDto> getCurrentRoomAllPointData(RoomDto room)
    {
        List<RoomPointDto> list = new List<RoomPointDto>();
        if (room == null || room.PointGUIDList == null)
        {
            return list;
        }
        foreach (string guid in room.PointGUIDList)
        {
            RoomPointDto p = GetPointDataByGUID(guid);
            if (p != null && p.DeleteStatus != 1)
            {
                list.Add(p);
            }
        }
        return list;
    }

    /// <summary>The live walls of a room.</summary>
    public List<RoomWallDto> getCurrentRoomAllWallData(RoomDto room)
    {
        List<RoomWallDto> list = new List<RoomWallDto>();
        if (room == null || room.WallGUIDList == null)
        {
            return list;
        }
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto w = GetWallDataByGUID(guid);
            if (w != null)
            {
                list.Add(w);
            }
        }
        return list;
    }

    /// <summary>The wall of the room that ends where this one begins.</summary>
    public RoomWallDto GetLastWall(RoomDto room, RoomWallDto wall)
    {
        if (wall == null)
        {
            return null;
        }
        return getCurrentRoomAllWallData(room).FirstOrDefault(w => w != wall && (w.EndPointGUID == wall.BeginPointGUID || w.BeginPointGUID == wall.BeginPointGUID));
    }

    /// <summary>The wall of the room that begins where this one ends.</summary>
    public RoomWallDto GetNextWall(RoomDto room, RoomWallDto wall)
    {
        if (wall == null)
        {
            return null;
        }
        return getCurrentRoomAllWallData(room).FirstOrDefault(w => w != wall && (w.BeginPointGUID == wall.EndPointGUID || w.EndPointGUID == wall.EndPointGUID));
    }

    /// <summary>The product IDs of the live products standing in a room.</summary>
    public List<string> getRemoveProductIDsByRoom(RoomDto room)
    {
        List<string> ids = new List<string>();
        if (room == null || currentProgramData == null || currentProgramData.RoomProductDtoList == null)
        {
            return ids;
        }
        foreach (RoomProductDto p in currentProgramData.RoomProductDtoList)
        {
            if (p != null && p.DeleteStatus != 1 && p.RoomDtoGuid == room.gUID && !string.IsNullOrEmpty(p.productID) && !ids.Contains(p.productID))
            {
                ids.Add(p.productID);
            }
        }
        return ids;
    }

    /// <summary>The wall moulding (YaoXian) with this GUID, or null.</summary>
    public YaoXianDto getYaoXianDtoByGUID(string guid)
    {
        if (currentProgramData == null || currentProgramData.WallList == null)
        {
            return null;
        }
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w == null || w.YaoXianList == null)
            {
                continue;
            }
            foreach (YaoXianDto y in w.YaoXianList)
            {
                if (y != null && y.GUID == guid)
                {
                    return y;
                }
            }
        }
        return null;
    }

    /// <summary>Removes the lights set up for a product (by its GUID) from every room.</summary>
    public void deleteDefaultLightByProGUID(string productGUID)
    {
        if (currentProgramData == null || currentProgramData.RoomList == null)
        {
            return;
        }
        foreach (RoomDto room in currentProgramData.RoomList)
        {
            if (room != null && room.addLightList != null)
            {
                room.addLightList.RemoveAll(l => l != null && l.productGUID == productGUID);
            }
        }
    }

    /// <summary>Counts a product ID as used in 3D.</summary>
    public void addProToUsed(string productID)
    {
        if (!string.IsNullOrEmpty(productID) && !_3DUsedPro.ContainsKey(productID))
        {
            _3DUsedPro.Add(productID, new UsedProDto());
        }
    }

    /// <summary>Drops a product ID from the used ones once no live product of it is left.</summary>
    public void removeProToUsed(string productID)
    {
        if (string.IsNullOrEmpty(productID))
        {
            return;
        }
        bool stillUsed = currentProgramData != null && currentProgramData.RoomProductDtoList != null &&
                         currentProgramData.RoomProductDtoList.Any(p => p != null && p.DeleteStatus != 1 && p.productID == productID);
        if (!stillUsed)
        {
            _3DUsedPro.Remove(productID);
        }
    }

    /// <summary>Drops product IDs that nothing uses any more from the used ones.</summary>
    public void clearDontUsedProByIDs(List<string> productIDs)
    {
        if (productIDs == null)
        {
            return;
        }
        foreach (string id in productIDs)
        {
            removeProToUsed(id);
        }
    }

    /// <summary>Room type name for a room type code (RoomStyleAndType's list); "" when unknown.</summary>
    public void Returnroomproperties(int roomTypeCode, out string name)
    {
        name = "";
        if (RoomStyleAndType.Instance == null || RoomStyleAndType.Instance.RoomTypeList == null)
        {
            return;
        }
        RoomStyleAndTypeData type = RoomStyleAndType.Instance.RoomTypeList.FirstOrDefault(t => t != null && t.Code == roomTypeCode);
        if (type != null)
        {
            name = type.Name;
        }
    }

    /// <summary>Room type code for a room type name (as shown, or its key); 0 when unknown.</summary>
    public void ReturnRoomTypeID(string name, out int typeId)
    {
        typeId = 0;
        if (RoomStyleAndType.Instance == null || RoomStyleAndType.Instance.RoomTypeList == null || name == null)
        {
            return;
        }
        RoomStyleAndTypeData type = RoomStyleAndType.Instance.RoomTypeList.FirstOrDefault(t => t != null &&
            (t.Name == name || MultilingualController.GetLocalizationStringByKey(t.Name) == name));
        if (type != null)
        {
            typeId = type.Code;
        }
    }

    /// <summary>
    /// Texture changes of the open design to send with a render request: its products' replaced
    /// textures (roomProSubTexs, saved as the rooms' UploadTextureColorsReplacementResults), each
    /// with the product it is on (TargetGUID), that product's room, its texture (MakeupID) and its
    /// pattern picture; deleted ones are left out.
    /// </summary>
    public object GetCurTextureChangeColorsData()
    {
        List<TextureChangeColorData> changes = new List<TextureChangeColorData>();
        if (currentProgramData == null || currentProgramData.roomProSubTexs == null)
        {
            return changes;
        }
        foreach (RoomProductSubTexture subTexture in currentProgramData.roomProSubTexs)
        {
            if (subTexture == null || subTexture.DeleteStatus == 1)
            {
                continue;
            }
            RoomProductDto product = GetProductDataByGUID(subTexture.roomProductGUID);
            int textureID = 0;
            int.TryParse(subTexture.MakeupID, out textureID);
            changes.Add(new TextureChangeColorData
            {
                guid = subTexture.gUID,
                SolutionGUID = currentProgramData.gUID,
                RoomGUID = product == null ? null : product.RoomDtoGuid,
                TextureID = textureID,
                TextureChangedUrl = subTexture.GuiZaoNiTuAnImageURL,
                TargetGUID = subTexture.roomProductGUID,
            });
        }
        return changes;
    }

    // Steps whose work the sources do not show: least bodies.
    public void BatchChangeTexture(string name) { }
    public void SetBatchChangeTexturesBtnStatus() { }
    public IEnumerator ReturnHouselayoutGetDetailed() { yield break; }
    /// <summary>
    /// A wall whose doors, windows or openings changed: the plaster products on it (categories
    /// 22260 and 22270, as setGuiZaoNiLayerByWallGUID takes them) get their meshes remade round
    /// the wall's holes.
    /// </summary>
    public void CreateDoorWinEndChangeGuiZaoNi(RoomWallDto wall)
    {
        if (wall == null || currentProgramData == null)
        {
            return;
        }
        foreach (RoomProductDto pro in currentProgramData.RoomProductDtoList.Where(p => p != null && p.DeleteStatus != 1 && p.wallGUID == wall.gUID
            && (p.categoryID == 22270 || p.categoryID == 22260)).ToList())
        {
            GameObject obj = GetProduct3DGObj(pro.gUID);
            if (obj != null)
            {
                createGuiZaoNiShangPinMesh(wall, pro, obj);
            }
        }
    }
    /// <summary>
    /// A wall product (curtain, wall decoration) kept on its wall: its place along the wall's line
    /// is held between the wall's ends (half its length in from each, real size in mm), at the
    /// distance from the line it had; its object and its record's coordinate follow.
    /// </summary>
    public void check3DQiangShiPoint(GameObject product3D, RoomProductDto product)
    {
        if (product3D == null || product == null)
        {
            return;
        }
        RoomWallDto wall = GetWallDataByGUID(product.wallGUID);
        RoomPointDto begin;
        RoomPointDto end;
        GetWallBeginAndEndPoint(wall, out begin, out end);
        if (wall == null || begin == null || end == null)
        {
            return;
        }
        Vector2 a = begin.MyV2();
        Vector2 b = end.MyV2();
        float length = Vector2.Distance(a, b);
        if (length <= 0f)
        {
            return;
        }
        Vector2 dir = (b - a) / length;
        Vector2 normal = new Vector2(-dir.y, dir.x);
        Vector3 local = product3D.transform.localPosition;
        Vector2 p = new Vector2(local.x * exceptNum, local.z * exceptNum);
        string[] size = string.IsNullOrEmpty(product.realSize) ? new string[0] : product.realSize.Split('_');
        float half = size.Length > 0 ? Mathf.Min(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]) / furnitureScale / 2f, length / 2f) : 0f;
        float along = Mathf.Clamp(Vector2.Dot(p - a, dir), half, length - half);
        Vector2 placed = a + dir * along + normal * Vector2.Dot(p - a, normal);
        product3D.transform.localPosition = new Vector3(placed.x / exceptNum, local.y, placed.y / exceptNum);
        product.coordinate = placed.x.ToString() + "_" + placed.y.ToString();
    }
    public void clearAllminiDontUsedTex(Products product, GameObject product3D, bool isClear) { }
    public void closeRenderImgOrPanoramaDisplay3D() { }
    public void displayRenderImgOrPanoramaClearAll3D() { }
    /// <summary>
    /// The look of a plaster product (GuiZaoNi) on its wall: its object faces out of the wall side
    /// of its room (forward along the side's normal, x along the wall, y up); its part 0 is as
    /// wide and high as the product's real size (width_depth_height in mm, as a scale in metres,
    /// which the texture tiling reads) and turned by GuiZaoNiAngel in the wall's plane; the part's
    /// "Furniture01" mesh is what of that rectangle lies on the side's face (between the wall's
    /// ends, from the floor to the room's height) and, unturned, off the wall's doors, windows
    /// and openings (a turned one is only held to the face). The object's collider spans the mesh,
    /// so that a tap finds the product; the part's "Furniture_XNT" (DrawRoomScript.CreateModelXNT,
    /// over the mesh) finds it once a tap has turned that collider off. Where the object stands
    /// (coordinate, marginFloor and its layer on the wall) is set by setGuiZaoNiLayerByWallGUID.
    /// </summary>
    public void createGuiZaoNiShangPinMesh(RoomWallDto wall, RoomProductDto product, GameObject product3D)
    {
        RoomPointDto begin;
        RoomPointDto end;
        GetWallBeginAndEndPoint(wall, out begin, out end);
        if (product3D == null || product == null || begin == null || end == null || string.IsNullOrEmpty(product.coordinate) || string.IsNullOrEmpty(product.realSize))
        {
            return;
        }
        Vector2 a = begin.MyV2() / exceptNum;
        Vector2 b = end.MyV2() / exceptNum;
        float length = Vector2.Distance(a, b);
        if (length <= 0f)
        {
            return;
        }
        Vector2 dir = (b - a) / length;
        // the face of the product's room, and its normal (from the wall's line out to the face); the
        // face reaches the room's height (whatever height the walls are shown at)
        string side = wall.WallmeshBRoomGuid == product.RoomDtoGuid && wall.WallmeshARoomGuid != product.RoomDtoGuid ? "WallMesh_B" : "WallMesh_A";
        GameObject face = GetSubGameObjectBySubName(GetWall3DGObj(wall), side);
        Vector2 normal = new Vector2(-dir.y, dir.x);
        float faceHeight = returnRoomHeight(GetRoomDtoDataByGUID(product.RoomDtoGuid));
        if (face != null && face.GetComponent<MeshFilter>() != null && face.GetComponent<MeshFilter>().mesh.vertices.Length >= 4)
        {
            Vector3[] fv = face.GetComponent<MeshFilter>().mesh.vertices;
            Vector2 off = new Vector2(fv[0].x, fv[0].z) - a;
            off -= dir * Vector2.Dot(off, dir);
            if (off.magnitude > 0f)
            {
                normal = off.normalized;
            }
        }
        product3D.transform.localEulerAngles = new Vector3(0f, Mathf.Atan2(normal.x, normal.y) * Mathf.Rad2Deg, 0f);
        Vector2 right = new Vector2(normal.y, -normal.x);

        // the face and its holes in the object's frame (x along right, y up from its centre)
        string[] c = product.coordinate.Split('_');
        Vector2 o = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(c[0]), c.Length > 1 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(c[1]) : 0f) / exceptNum;
        float oy = (float)product.marginFloor / exceptNum;
        float xa = Vector2.Dot(a - o, right);
        float along = Vector2.Dot(dir, right);
        Func<float, float> toX = s => xa + s * along;
        Rect faceRect = GuiZaoNiRect(Mathf.Min(toX(0f), toX(length)), -oy, Mathf.Max(toX(0f), toX(length)), faceHeight - oy);
        List<Rect> holes = CHouse3D.WallHoles(wall, length)
            .Select(h => GuiZaoNiRect(Mathf.Min(toX(h.xMin), toX(h.xMax)), h.yMin - oy, Mathf.Max(toX(h.xMin), toX(h.xMax)), h.yMax - oy)).ToList();

        string[] size = product.realSize.Split('_');
        float w = Mathf.Max(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]) / 1000f, 0.001f);
        float h = Mathf.Max((size.Length > 2 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]) : 0f) / 1000f, 0.001f);
        float angle = (float)product.GuiZaoNiAngel;

        if (product3D.transform.childCount == 0)
        {
            new GameObject("GuiZaoNi").transform.SetParent(product3D.transform, false);
        }
        Transform part = product3D.transform.GetChild(0);
        part.localPosition = Vector3.zero;
        part.localEulerAngles = new Vector3(0f, 0f, angle);
        part.localScale = new Vector3(w, h, 1f);
        GameObject furniture01 = GetSubGameObjectBySubName(part.gameObject, "Furniture01");
        if (furniture01 == null)
        {
            furniture01 = new GameObject("Furniture01", typeof(MeshFilter), typeof(MeshRenderer));
            furniture01.transform.SetParent(part, false);
        }

        // the covered pieces as polygons in the object's frame
        List<List<Vector2>> pieces = new List<List<Vector2>>();
        if (Mathf.Abs(angle % 360f) < 0.01f)
        {
            Rect r = GuiZaoNiRect(Mathf.Max(-w / 2f, faceRect.xMin), Mathf.Max(-h / 2f, faceRect.yMin), Mathf.Min(w / 2f, faceRect.xMax), Mathf.Min(h / 2f, faceRect.yMax));
            List<float> cuts = new List<float> { r.xMin, r.xMax };
            foreach (Rect hole in holes)
            {
                cuts.Add(hole.xMin);
                cuts.Add(hole.xMax);
            }
            cuts = cuts.Where(x => x >= r.xMin && x <= r.xMax).Distinct().OrderBy(x => x).ToList();
            for (int i = 0; r.width > 0f && r.height > 0f && i + 1 < cuts.Count; i++)
            {
                float mid = (cuts[i] + cuts[i + 1]) / 2f;
                float y = r.yMin;
                foreach (Rect hole in holes.Where(x => x.xMin <= mid && x.xMax >= mid).OrderBy(x => x.yMin))
                {
                    if (Mathf.Min(hole.yMin, r.yMax) > y)
                    {
                        pieces.Add(new List<Vector2> { new Vector2(cuts[i], y), new Vector2(cuts[i + 1], y), new Vector2(cuts[i + 1], Mathf.Min(hole.yMin, r.yMax)), new Vector2(cuts[i], Mathf.Min(hole.yMin, r.yMax)) });
                    }
                    y = Mathf.Max(y, Mathf.Min(hole.yMax, r.yMax));
                }
                if (r.yMax > y)
                {
                    pieces.Add(new List<Vector2> { new Vector2(cuts[i], y), new Vector2(cuts[i + 1], y), new Vector2(cuts[i + 1], r.yMax), new Vector2(cuts[i], r.yMax) });
                }
            }
        }
        else
        {
            Quaternion turn = Quaternion.Euler(0f, 0f, angle);
            List<Vector2> poly = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
                .Select(p => (Vector2)(turn * new Vector3(p.x * w, p.y * h, 0f))).ToList();
            // held to the face: clipped by each of its four edges in turn
            poly = ClipGuiZaoNi(poly, p => p.x - faceRect.xMin);
            poly = ClipGuiZaoNi(poly, p => faceRect.xMax - p.x);
            poly = ClipGuiZaoNi(poly, p => p.y - faceRect.yMin);
            poly = ClipGuiZaoNi(poly, p => faceRect.yMax - p.y);
            if (poly.Count >= 3)
            {
                pieces.Add(poly);
            }
        }

        // into the part's own frame (unturned, a unit square), the texture over the whole square
        Quaternion back = Quaternion.Euler(0f, 0f, -angle);
        List<Vector3> verts = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> tris = new List<int>();
        foreach (List<Vector2> piece in pieces)
        {
            int first = verts.Count;
            foreach (Vector2 p in piece)
            {
                Vector3 q = back * new Vector3(p.x, p.y, 0f);
                verts.Add(new Vector3(q.x / w, q.y / h, 0f));
                uvs.Add(new Vector2(q.x / w + 0.5f, q.y / h + 0.5f));
            }
            // the pieces run anticlockwise in the object's frame: clockwise seen from the room (its forward)
            for (int i = 1; i + 1 < piece.Count; i++)
            {
                tris.AddRange(new[] { first, first + i, first + i + 1 });
            }
        }
        Mesh mesh = new Mesh();
        mesh.name = "Furniture01";
        mesh.vertices = verts.ToArray();
        mesh.triangles = tris.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        furniture01.GetComponent<MeshFilter>().mesh = mesh;
        // the part it is picked by, as a loaded model's (Furniture_XNT), over its mesh: a tap turns the object's box off (CHouse3D.OnTap)
        GameObject xnt = GetSubGameObjectBySubName(part.gameObject, "Furniture_XNT");
        if (xnt == null)
        {
            DrawRoomScript.CreateModelXNT(part, product3D.GetComponent<FurnitureInfo3D>(), Vector3.one);
            xnt = GetSubGameObjectBySubName(part.gameObject, "Furniture_XNT");
        }
        xnt.GetComponent<MeshFilter>().mesh = mesh;
        xnt.GetComponent<MeshCollider>().sharedMesh = mesh;
        Vector3 lo = verts.Count > 0 ? new Vector3(verts.Min(v => v.x), verts.Min(v => v.y), 0f) : Vector3.zero;
        Vector3 hi = verts.Count > 0 ? new Vector3(verts.Max(v => v.x), verts.Max(v => v.y), 0f) : Vector3.zero;
        xnt.GetComponent<BoxCollider>().center = (lo + hi) / 2f;
        xnt.GetComponent<BoxCollider>().size = hi - lo;

        BoxCollider box = product3D.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = product3D.AddComponent<BoxCollider>();
        }
        List<Vector2> all = pieces.SelectMany(p => p).ToList();
        if (all.Count > 0)
        {
            Vector2 min = new Vector2(all.Min(p => p.x), all.Min(p => p.y));
            Vector2 max = new Vector2(all.Max(p => p.x), all.Max(p => p.y));
            box.center = new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, 0f);
            box.size = new Vector3(max.x - min.x, max.y - min.y, 0.01f);
        }
        else
        {
            box.size = Vector3.zero;
        }
    }

    /// <summary>The rectangle from (x0, y0) to (x1, y1); empty (not positive in size) when x1 or y1 is not beyond.</summary>
    static Rect GuiZaoNiRect(float x0, float y0, float x1, float y1)
    {
        return new Rect(x0, y0, x1 - x0, y1 - y0);
    }

    /// <summary>The part of a convex polygon where inside(p) is not below 0 (one step of Sutherland-Hodgman).</summary>
    static List<Vector2> ClipGuiZaoNi(List<Vector2> poly, Func<Vector2, float> inside)
    {
        List<Vector2> kept = new List<Vector2>();
        for (int i = 0; i < poly.Count; i++)
        {
            Vector2 p = poly[i];
            Vector2 q = poly[(i + 1) % poly.Count];
            float dp = inside(p);
            float dq = inside(q);
            if (dp >= 0f)
            {
                kept.Add(p);
            }
            if ((dp >= 0f) != (dq >= 0f))
            {
                kept.Add(p + (q - p) * (dp / (dp - dq)));
            }
        }
        return kept;
    }
    public void getNy3DAllProducts(GaiaDrawingEnginee.GaiaRoom room) { }
    public void getproductPriceID() { }
    /// <summary>
    /// A group moved (its coordinate set from its node, FurnitureFineTuning): its products follow
    /// by the move from where their footprint stood (records and objects), and a table with chairs
    /// round it (proAroundList) keeps its new place as the around record's MainProX/MainProY.
    /// </summary>
    public void setHouseAroundMainPro(HouseGroupProduct group)
    {
        if (group == null || GroupController.Instance == null || string.IsNullOrEmpty(group.coordinate))
        {
            return;
        }
        List<string> guids = GroupController.Instance.GetGroupAllSubProduct(group);
        Vector2 maxPoint;
        Vector2 minPoint;
        Vector2 centre;
        GroupController.Instance.getMinAndMaxPointInGroup(group, guids, out maxPoint, out minPoint, out centre);
        string[] c = group.coordinate.Split('_');
        Vector2 move = new Vector2(float.Parse(c[0]), float.Parse(c[1])) - centre;
        foreach (string guid in guids)
        {
            RoomProductDto pro = GetProductDataByGUID(guid);
            if (pro == null || pro.DeleteStatus == 1 || string.IsNullOrEmpty(pro.coordinate))
            {
                continue;
            }
            string[] p = pro.coordinate.Split('_');
            Vector2 at = new Vector2(float.Parse(p[0]), float.Parse(p[1])) + move;
            pro.coordinate = at.x + "_" + at.y;
            GameObject obj2D = GetProductGObj(guid);
            if (obj2D != null)
            {
                obj2D.transform.localPosition = new Vector3(at.x, at.y, obj2D.transform.localPosition.z);
            }
            GameObject obj3D = GetProduct3DGObj(guid);
            if (obj3D != null)
            {
                obj3D.transform.localPosition = new Vector3(at.x / exceptNum, obj3D.transform.localPosition.y, at.y / exceptNum);
            }
            if (currentProgramData.proAroundList != null)
            {
                foreach (HouseProAround around in currentProgramData.proAroundList)
                {
                    if (around != null && around.DeleteStatus != 1 && !string.IsNullOrEmpty(around.SubProGUIDs) && around.SubProGUIDs.Split(',')[0] == guid)
                    {
                        around.MainProX = (int)at.x;
                        around.MainProY = (int)at.y;
                    }
                }
            }
        }
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
    }
    /// <summary>
    /// Whether a tapped product may be deleted (1) or not (0): the beams and columns of the plan
    /// (the precise drawing's structure, which is not replaced either) may not; every other sort may.
    /// </summary>
    public int getTapProCanDelete(ProduceSortList proSort)
    {
        return proSort == ProduceSortList.defaultLiang || proSort == ProduceSortList.defaultZhuZi ? 0 : 1;
    }

    /// <summary>
    /// Whether products of a category exist only in 3D, with no 2D object: the storage cabinets
    /// (储物柜), whose categories the category configuration lists under that mark.
    /// </summary>
    public bool isOnlyCreateIn3D(int categoryID)
    {
        string categories;
        if (!PCDatabase.allCategoryPropertiesDic.TryGetValue("储物柜", out categories) || string.IsNullOrEmpty(categories))
        {
            return false;
        }
        return categories.Split(',').Any(c => c.Trim() == categoryID.ToString());
    }
}
