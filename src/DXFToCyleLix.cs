using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Athena;
using GaiaHome;
using Mogoson.CameraExtension;
using Newtonsoft.Json;

public class DXFToCyleLix : MonoBehaviour
{
    public static DXFToCyleLix dxfToCyleLix;

    string doorID = "141934";
    string tuiLaMenID = "140771";
    string winID = "141161";

    void Awake()
    {
        dxfToCyleLix = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    //转换CAD父节点位置信息
    public Vector2 fixCadParentLocalPosition(GoView goView)
    {
        Vector2 offset = new Vector2(0, 0);
        if (goView != null)
        {
            float minX = goView.MinX;
            float maxX = goView.MaxX;
            float minY = goView.MinY;
            float maxY = goView.MaxY;
            offset = new Vector2(-maxX, -minY);
        }
        //造成移动
        DrawRoomScript.drawRoomScript.CADParentGObj.transform.localPosition = new Vector3((float)offset.x / 10, (float)offset.y / 10, 0);
        return offset;
    }

    public IEnumerator createCyleLixData()
    {
        yield return new WaitForEndOfFrame();

        Dictionary<string, MyLineRenderData> allLineRenderer = new Dictionary<string, MyLineRenderData>();
        Dictionary<string, GameObject> allDoorWin = new Dictionary<string, GameObject>();

        GoView goView = DrawRoomScript.drawRoomScript.CADParentGObj.GetComponent<GoView>();
        Vector2 offset = fixCadParentLocalPosition(goView);

        bool gotWall = false;
        int gotWallCount = 0;
        for (int i = 0; i < DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.childCount; i++)
        {
            GameObject go = DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.GetChild(i).gameObject;
            if (go.name.ToLower().EndsWith("wall") || go.name.ToLower().EndsWith("墙"))
            {
                LineRenderer[] lineRendererList = go.GetComponentsInChildren<LineRenderer>();
                for (int j = 0; j < lineRendererList.Length; j++)
                {
                    LineRenderer lineRenderer = lineRendererList[j];

                    if (lineRenderer.positionCount == 2)
                    {
                        Vector3 start = lineRenderer.GetPosition(0);
                        Vector3 end = lineRenderer.GetPosition(1);
                        if (Vector3.Distance(start, end) >= 400)
                        {
                            string newGUIDStr = System.Guid.NewGuid().ToString();
                            MyLineRenderData data = new MyLineRenderData();
                            data.guid = newGUIDStr;
                            data.linerender = lineRenderer;
                            data.p1 = start + lineRenderer.transform.parent.localPosition;
                            data.p2 = end + lineRenderer.transform.parent.localPosition;
                            if (lineRenderer.transform.parent.parent.name != "CADParent" && lineRenderer.transform.parent.parent.name != "HouseAnchor")
                            {
                                data.p1 = start + lineRenderer.transform.parent.localPosition + lineRenderer.transform.parent.parent.localPosition;
                                data.p2 = end + lineRenderer.transform.parent.localPosition + lineRenderer.transform.parent.parent.localPosition;
                            }
                            data.p1 += offset;
                            data.p2 += offset;
                            //与已有线重合的不要（比较移动后的位置）
                            bool add = true;
                            foreach (string guid in allLineRenderer.Keys)
                            {
                                MyLineRenderData box = allLineRenderer[guid];
                                bool canAdd = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(box.p1, box.p2, data.p1);
                                bool canAdde = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(box.p1, box.p2, data.p2);
                                if (canAdd && canAdde)
                                {
                                    add = false;
                                    break;
                                }
                            }
                            if (add)
                            {
                                allLineRenderer.Add(newGUIDStr, data);
                            }
                        }
                    }
                }
            }
            else if (go.name.ToLower().EndsWith("window"))
            {
                for (int j = 0; j < go.transform.childCount; j++)
                {
                    GameObject spliceLineRenderer = go.transform.GetChild(j).gameObject;
                    if (spliceLineRenderer.name.ToLower().StartsWith("insert_"))
                    {
                        string newGUIDStr = System.Guid.NewGuid().ToString();
                        allDoorWin.Add(newGUIDStr, spliceLineRenderer);
                    }
                }
            }
            //是不需要显示的
            if (go.name.ToLower().EndsWith("text") || go.name.ToLower().EndsWith("window") || go.name.ToLower().EndsWith("wall") || go.name.ToLower().EndsWith("墙"))
            {
                if (go.name.ToLower().EndsWith("wall") || go.name.ToLower().EndsWith("墙"))
                {
                    gotWallCount++;
                    gotWall = true;
                }
                else
                {
                    continue;
                }
            }
            else
            {
                go.SetActive(false);
            }
        }
        if (gotWallCount < 20)
        {
            gotWall = false;
        }
        if (!gotWall)
        {
            for (int i = 0; i < DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.childCount; i++)
            {
                GameObject go = DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.GetChild(i).gameObject;
                go.SetActive(true);
            }
            if (goView != null)
            {
                float minx = goView.MinX;
                float maxx = goView.MaxX;
                float miny = goView.MinY;
                float maxy = goView.MaxY;

                float width = Mathf.Abs(maxx / 10 - minx / 10);
                float height = Mathf.Abs(maxy / 10 - miny / 10);
                float scale = 1;
                if (width > 0 && height > 0)
                {
                    if (width > height)
                    {
                        float removeWidth = 0;
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {
#if !UNITY_IOS && !UNITY_ANDROID
                            removeWidth = Screen.width * .5f;
#else
                            removeWidth = Screen.width * .5f;
#endif
                        }
                        else
                        {
                            removeWidth = Screen.width * .5f;
                        }
                        scale = (Screen.width - removeWidth) / width;
                    }
                    else
                    {
                        float removeHeight = 0;
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {
#if !UNITY_IOS && !UNITY_ANDROID
                            removeHeight = Screen.height * .5f;
#else
                            removeHeight = Screen.height * .5f;
#endif
                        }
                        else
                        {
                            removeHeight = Screen.height * .5f;
                        }
                        scale = (Screen.height - removeHeight) / height;
                    }

                    if (scale < PlatformDefaultValue.minScaleSize)
                    {
                        scale = PlatformDefaultValue.minScaleSize;
                    }

                    Vector3 localPosition = new Vector3(-((float)(maxx) / 100 - (float)(minx) / 100) / 2, ((float)(maxy) / 100 - (float)(miny) / 100) / 2, GlobalObject.houseAnchor.transform.localPosition.z);
                    GlobalObject.houseAnchor.transform.localPosition = localPosition;
                    GlobalObject.houseAnchor.transform.localScale = new Vector3(scale, scale, scale);
                    DrawRoomScript.drawRoomScript.curScaleSize = scale;
                }
                else
                {
                    GlobalObject.houseAnchor.transform.localPosition = new Vector3(0, 0, GlobalObject.houseAnchor.transform.localPosition.z);
                    GlobalObject.houseAnchor.transform.localScale = new Vector3(scale, scale, scale);
                    DrawRoomScript.drawRoomScript.curScaleSize = scale;
                }
            }
        }

        List<string> hadGets = new List<string>();
        Vector2 intersection = Vector2.zero;
        foreach (string guid in allLineRenderer.Keys)
        {
            if (!hadGets.Contains(guid))
            {
                MyLineRenderData box = allLineRenderer[guid];
                Vector3 start = box.p1 / 10;
                Vector3 end = box.p2 / 10;
                foreach (string otherGUID in allLineRenderer.Keys)
                {
                    if (hadGets.Contains(otherGUID) || guid == otherGUID)
                    {
                        continue;
                    }
                    MyLineRenderData otherBox = allLineRenderer[otherGUID];
                    Vector3 otherStart = otherBox.p1 / 10;
                    Vector3 otherEnd = otherBox.p2 / 10;
                    bool isVertical = false;
                    DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(start, end, Vector2.MoveTowards(otherStart, otherEnd, Vector2.Distance(otherStart, otherEnd) / 2), out isVertical);
                    bool isOtherVertical = false;
                    DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(otherStart, otherEnd, Vector2.MoveTowards(start, end, Vector2.Distance(start, end) / 2), out isOtherVertical);
                    if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(start, end, otherStart, otherEnd, out intersection) == 0 && isVertical && isOtherVertical)
                    {
                        if (checkTwoLine(start, end, otherStart, otherEnd))
                        {
                            hadGets.Add(guid);
                            hadGets.Add(otherGUID);
                            break;
                        }
                        if (checkTwoLine(otherStart, otherEnd, start, end))
                        {
                            hadGets.Add(guid);
                            hadGets.Add(otherGUID);
                            break;
                        }
                    }
                }
            }
        }

        List<CreateDoorWinDto> tempDoorWin = new List<CreateDoorWinDto>();
        foreach (string guid in allDoorWin.Keys)
        {
            GameObject go = allDoorWin[guid];
            //内边框位置
            float minx = 0;
            float miny = 0;
            float maxx = 0;
            float maxy = 0;
            //门窗类型
            CAD_DoorWinHoleType type = CAD_DoorWinHoleType.win;
            Vector2 localPoint = go.transform.localPosition / 10;
            for (int k = 0; k < go.transform.childCount; k++)
            {
                GameObject spliceLineRenderer = go.transform.GetChild(k).gameObject;
                if (spliceLineRenderer.name.ToLower().StartsWith("goarc"))
                {
                    type = CAD_DoorWinHoleType.door;
                    break;
                }
            }
            bool isFirst = true;
            for (int k = 0; k < go.transform.childCount; k++)
            {
                GameObject spliceLineRenderer = go.transform.GetChild(k).gameObject;
                LineRenderer lineRenderer = spliceLineRenderer.GetComponent<LineRenderer>();
                if (lineRenderer == null)
                {
                    lineRenderer = spliceLineRenderer.GetComponentInChildren<LineRenderer>();
                }
                if (lineRenderer != null && lineRenderer.positionCount != 0)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                        Vector3 startV3 = lineRenderer.GetPosition(0) / 10;
                        minx = startV3.x;
                        miny = startV3.y;
                        maxx = startV3.x;
                        maxy = startV3.y;
                    }

                    for (int j = 0; j < lineRenderer.positionCount; j++)
                    {
                        Vector3 item = lineRenderer.GetPosition(j) / 10;
                        if (minx > item.x)
                        {
                            minx = item.x;
                        }
                        if (miny > item.y)
                        {
                            miny = item.y;
                        }
                        if (maxx < item.x)
                        {
                            maxx = item.x;
                        }
                        if (maxy < item.y)
                        {
                            maxy = item.y;
                        }
                    }
                }
            }
            maxx = localPoint.x + maxx;
            minx = localPoint.x + minx;
            maxy = localPoint.y + maxy;
            miny = localPoint.y + miny;
            float angel = go.transform.localRotation.eulerAngles.z;
            Vector2 point1 = new Vector2(minx, miny);
            Vector2 point2 = new Vector2(maxx, maxy);
            point1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(localPoint, point1, angel);
            point2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(localPoint, point2, angel);
            Vector2 createWallStartPoint = Vector2.zero;
            Vector2 createWallEndPoint = Vector2.zero;
            bool isDoor = false;
            if (type == CAD_DoorWinHoleType.door)
            {
                isDoor = true;
            }
            //获取墙线厚度
            float thickness = ShareMethods.lineWidth;
            if (Vector2.Distance(point1, localPoint) > Vector2.Distance(point2, localPoint))
            {
                createDoorWinWall(point2, new Vector2(point2.x, point1.y), new Vector2(point1.x, point2.y), localPoint, isDoor, out thickness, out createWallStartPoint, out createWallEndPoint);
            }
            else
            {
                createDoorWinWall(point1, new Vector2(point1.x, point2.y), new Vector2(point2.x, point1.y), localPoint, isDoor, out thickness, out createWallStartPoint, out createWallEndPoint);
            }
            if (thickness < ShareMethods.lineWidth)
            {
                thickness = ShareMethods.lineWidth;
            }
            createWallStartPoint += offset / 10;
            createWallEndPoint += offset / 10;
            RoomPointDto beginPoint = new RoomPointDto();
            beginPoint.gUID = System.Guid.NewGuid().ToString();
            beginPoint.x = createWallStartPoint.x;
            beginPoint.y = createWallStartPoint.y;
            ShareMethods.currentProgramData.PointList.Add(beginPoint);
            RoomPointDto endPoint = new RoomPointDto();
            endPoint.gUID = System.Guid.NewGuid().ToString();
            endPoint.x = createWallEndPoint.x;
            endPoint.y = createWallEndPoint.y;
            ShareMethods.currentProgramData.PointList.Add(endPoint);

            RoomWallDto createWall = new RoomWallDto { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = beginPoint.gUID, EndPointGUID = endPoint.gUID, DeleteStatus = 0 , thickness = thickness };
            ShareMethods.currentProgramData.WallList.Add(createWall);
            if (type != CAD_DoorWinHoleType.door)
            {
                //通过线段长度判断是推拉门还是窗
                float distanceItem = Vector2.Distance(createWallStartPoint, createWallEndPoint);
                int gotCount = 0;
                for (int k = 0; k < go.transform.childCount; k++)
                {
                    GameObject spliceLineRenderer = go.transform.GetChild(k).gameObject;
                    LineRenderer lineRenderer = spliceLineRenderer.GetComponent<LineRenderer>();
                    if (lineRenderer == null)
                    {
                        lineRenderer = spliceLineRenderer.GetComponentInChildren<LineRenderer>();
                    }
                    if (lineRenderer != null && lineRenderer.positionCount != 0)
                    {
                        if (lineRenderer.positionCount == 2)
                        {
                            Vector3 start = lineRenderer.GetPosition(0) / 10;
                            Vector3 end = lineRenderer.GetPosition(1) / 10;
                            float distance = Vector2.Distance(start, end);
                            if (distanceItem >= distance)
                            {
                                if (distanceItem - distance < 5)
                                {
                                    gotCount++;
                                }
                            }
                        }
                    }
                }
                if (gotCount >= 2)
                {
                    type = CAD_DoorWinHoleType.win;
                }
                else
                {
                    type = CAD_DoorWinHoleType.TuiLaMen;
                }
            }

            CreateDoorWinDto doorWinDto = new CreateDoorWinDto();
            doorWinDto.guid = System.Guid.NewGuid().ToString();
            doorWinDto.doorWinGObj = go;
            doorWinDto.type = type;
            doorWinDto.point = Vector2.MoveTowards(createWallStartPoint, createWallEndPoint, Vector2.Distance(createWallStartPoint, createWallEndPoint) / 2);
            doorWinDto.length = Vector2.Distance(createWallStartPoint, createWallEndPoint);
            tempDoorWin.Add(doorWinDto);
        }

        yield return new WaitForEndOfFrame();

        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        DORBERIX.DrawRoom.PointToPoint(5);
        DORBERIX.DrawRect.WallToWall();
        DORBERIX.DrawRect.ClearOnePoint();


        yield return new WaitForEndOfFrame();

        mergeTwoWallInLinePoint();
        mergeOnePoint();
        mergeOnePointVerticleLine();

        DORBERIX.DrawRoom.PointToPoint(8);

        yield return new WaitForEndOfFrame();

        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(false);
        deleteOverlapWall();
        deleteLineMiddlePoint();
        connectAdjacentPoint();
        //清除被删除的数据
        for (int i = ShareMethods.currentProgramData.WallList.Count - 1; i >= 0; i--)
        {
            RoomWallDto wall = ShareMethods.currentProgramData.WallList[i];
            if (wall == null || wall.DeleteStatus == 1)
            {
                ShareMethods.currentProgramData.WallList.RemoveAt(i);
            }
        }
        for (int i = ShareMethods.currentProgramData.PointList.Count - 1; i >= 0; i--)
        {
            RoomPointDto point = ShareMethods.currentProgramData.PointList[i];
            if (point == null || point.DeleteStatus == 1)
            {
                ShareMethods.currentProgramData.PointList.RemoveAt(i);
            }
        }
        yield return new WaitForEndOfFrame();
        
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        Create2DRoomGObjScript.create2DAllPointAndWall();
        ShareMethods.Goto3DSetHouseCenterPoint();

        
        yield return new WaitForEndOfFrame();

        List<string> findIDs = new List<string>();
        findIDs.Add(doorID);
        findIDs.Add(tuiLaMenID);
        findIDs.Add(winID);
        Dictionary<string, Products> ret = CSencesController.Instance.fnGetProductsByIDs(findIDs);
        if (ret.ContainsKey(doorID) && !string.IsNullOrEmpty(ret[doorID].ID))
        {
            findIDs.Remove(doorID);
        }
        if (ret.ContainsKey(tuiLaMenID) && !string.IsNullOrEmpty(ret[tuiLaMenID].ID))
        {
            findIDs.Remove(tuiLaMenID);
        }
        if (ret.ContainsKey(winID) && !string.IsNullOrEmpty(ret[winID].ID))
        {
            findIDs.Remove(winID);
        }
        if (findIDs.Count > 0)
        {
            UnityToService.unityToService.GetProductDetailsService(findIDs, ZFTools.GetCustomerID(),
                (str, userInfoStr) =>
                {
                    GetProductDetailsResponseData item = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);

                    if (item != null && item.IsOperationSuccess && item.Result != null && item.Result.Products != null && item.Result.Products.Count > 0)
                    {
                        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(item.Result.Products, false);
                        createDoorWinData(tempDoorWin);
                    }

                }, (str, userInfoStr) =>
                {
                }, "");
        }
        else
        {
            createDoorWinData(tempDoorWin);
        }
        yield return new WaitForEndOfFrame();
        UIBaseManger.GetWindow<RightBottomPanel>().SetButton();
        CUserInterface.fnSetLoading("0");

    }
    private void createDoorWinData(List<CreateDoorWinDto> tempDoorWin)
    {
        if (tempDoorWin.Count == 0)
        {
            return;
        }

        Dictionary<string, RoomPointDto> dicPoints = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                if (!dicPoints.ContainsKey(item.gUID))
                {
                    dicPoints.Add(item.gUID, item);
                }
            }
        }
        Dictionary<string, Vector2[]> dicWallPoints = new Dictionary<string, Vector2[]>();
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1)
            {
                if (dicPoints.ContainsKey(wall.BeginPointGUID) && dicPoints.ContainsKey(wall.EndPointGUID))
                {
                    RoomPointDto start = dicPoints[wall.BeginPointGUID];
                    RoomPointDto end = dicPoints[wall.EndPointGUID];
                    Vector2[] v2s = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(start.MyV2(), end.MyV2(), (float)wall.thickness);
                    //2、3点互换，四个角依次围成墙的外框
                    dicWallPoints.Add(wall.gUID, new Vector2[] { v2s[0], v2s[1], v2s[3], v2s[2] });
                }
            }
        }
        Products doorFindProduct = null;
        Products tuiLaMenFindProduct = null;
        Products winFindProduct = null;
        //获取门窗信息
        List<string> gotIDs = new List<string>();
        gotIDs.Add(doorID);
        gotIDs.Add(tuiLaMenID);
        gotIDs.Add(winID);
        Dictionary<string, Products> ret = CSencesController.Instance.fnGetProductsByIDs(gotIDs);
        if (ret.ContainsKey(doorID) && !string.IsNullOrEmpty(ret[doorID].ID))
        {
            doorFindProduct = ret[doorID];
        }
        if (ret.ContainsKey(tuiLaMenID) && !string.IsNullOrEmpty(ret[tuiLaMenID].ID))
        {
            tuiLaMenFindProduct = ret[tuiLaMenID];
        }
        if (ret.ContainsKey(winID) && !string.IsNullOrEmpty(ret[winID].ID))
        {
            winFindProduct = ret[winID];
        }

        foreach (CreateDoorWinDto data in tempDoorWin)
        {
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall != null && wall.DeleteStatus != 1)
                {
                    if (dicWallPoints.ContainsKey(wall.gUID))
                    {
                        if (dicPoints.ContainsKey(wall.BeginPointGUID) && dicPoints.ContainsKey(wall.EndPointGUID))
                        {

                            RoomPointDto start = dicPoints[wall.BeginPointGUID];
                            RoomPointDto end = dicPoints[wall.EndPointGUID];
                            Vector2[] v2s = dicWallPoints[wall.gUID];
                            float length = Vector2.Distance(start.MyV2(), end.MyV2());
                            if (length < 10)
                            {
                                continue;
                            }
                            if (ShareMethods.isInPolygonOuterByVecs(v2s.ToList(), data.point))
                            {
                                continue;
                            }
                            else
                            {
                                if (data.type == CAD_DoorWinHoleType.door && doorFindProduct != null && !string.IsNullOrEmpty(doorFindProduct.ID))
                                {
                                    if (wall.WallDoorList == null)
                                    {
                                        wall.WallDoorList = new List<RoomWallDoorDto>();
                                    }
                                    RoomWallDoorDto doorItem = new RoomWallDoorDto();
                                    doorItem.isMiniVersion = doorFindProduct.isMiniVersion;
                                    doorItem.RenderCanPassLight = doorFindProduct.RenderCanPassLight;
                                    doorItem.gUID = data.guid;
                                    doorItem.wallGUID = wall.gUID;
                                    doorItem.name = doorFindProduct.Name;
                                    doorItem.doorProductID = doorFindProduct.ID;
                                    doorItem.FlipStatus = "00";
                                    doorItem.isGaiaDefault = false;
                                    double realSize1 = length > data.length ? data.length * (double)ShareMethods.furnitureScale : length * (double)ShareMethods.furnitureScale;
                                    double realSize2 = 100;
                                    double realSize3 = 2300;
                                    double originalSize1 = 850;
                                    double originalSize2 = 100;
                                    double originalSize3 = 2300;
                                    if (doorFindProduct.ModelList != null && doorFindProduct.ModelList.Count > 0)
                                    {
                                        realSize2 = doorFindProduct.ModelList[0].ProductWeight;
                                        realSize3 = doorFindProduct.ModelList[0].ProductHeight;
                                        originalSize1 = doorFindProduct.ModelList[0].Length;
                                        originalSize2 = doorFindProduct.ModelList[0].Weight;
                                        originalSize3 = doorFindProduct.ModelList[0].Height;
                                    }
                                    doorItem.realSize = realSize1 + "_" + realSize2 + "_" + realSize3;
                                    doorItem.originalSize = originalSize1 + "_" + originalSize2 + "_" + originalSize3;
                                    doorItem.marginFloor = ShareMethods.zeroY;
                                    doorItem.distanceFromStart = Vector2.Distance(start.MyV2(), data.point);
                                    wall.WallDoorList.Add(doorItem);
                                    for (int k = 0; k < data.doorWinGObj.transform.childCount; k++)
                                    {
                                        GameObject spliceLineRenderer = data.doorWinGObj.transform.GetChild(k).gameObject;
                                        if (spliceLineRenderer.name.ToLower().StartsWith("goarc"))
                                        {
                                            Vector2 localPoint = data.doorWinGObj.transform.localPosition / 10;
                                            LineRenderer doorlineRenderer = spliceLineRenderer.GetComponent<LineRenderer>();
                                            if (doorlineRenderer == null)
                                            {
                                                doorlineRenderer = spliceLineRenderer.GetComponentInChildren<LineRenderer>();
                                            }
                                            Vector2 doorStart = new Vector2(doorlineRenderer.GetPosition(0).x, doorlineRenderer.GetPosition(0).y) / 10 + localPoint;
                                            Vector2 doorEnd = new Vector2(doorlineRenderer.GetPosition(doorlineRenderer.positionCount - 1).x, doorlineRenderer.GetPosition(doorlineRenderer.positionCount - 1).y) / 10 + localPoint;
                                            var hahah = data.doorWinGObj.transform.localRotation;
                                            float angel = hahah.eulerAngles.z;
                                            doorStart = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(localPoint, doorStart, angel);
                                            doorEnd = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(localPoint, doorEnd, angel);
                                            Vector2 jsp = Vector2.MoveTowards(start.MyV2(), data.point, (float)doorItem.distanceFromStart + (float)realSize1 / 10 / 2);
                                            Vector2 otherXueBi = Vector2.MoveTowards(doorStart, doorEnd, Vector2.Distance(doorStart, doorEnd) / 2);
                                            otherXueBi = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(jsp, otherXueBi, 180 - DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start.MyV2(), end.MyV2()));
                                            Vector2 otherZhenqiu = otherXueBi - jsp;
                                            Vector2 v1 = otherZhenqiu.normalized;
                                            string cha11 = "0";
                                            string cha22 = "0";
                                            if (v1.x < 0)
                                            {
                                                cha11 = "1";
                                            }
                                            if (v1.y < 0)
                                            {
                                                cha22 = "1";
                                            }
                                            doorItem.FlipStatus = cha11 + cha22;
                                            break;
                                        }
                                    }
                                    break;
                                }
                                else if (data.type == CAD_DoorWinHoleType.TuiLaMen && tuiLaMenFindProduct != null && !string.IsNullOrEmpty(tuiLaMenFindProduct.ID))
                                {
                                    if (wall.WallDoorList == null)
                                    {
                                        wall.WallDoorList = new List<RoomWallDoorDto>();
                                    }
                                    RoomWallDoorDto doorItem = new RoomWallDoorDto();
                                    doorItem.isMiniVersion = tuiLaMenFindProduct.isMiniVersion;
                                    doorItem.RenderCanPassLight = tuiLaMenFindProduct.RenderCanPassLight;
                                    doorItem.gUID = data.guid;
                                    doorItem.wallGUID = wall.gUID;
                                    doorItem.name = tuiLaMenFindProduct.Name;
                                    doorItem.doorProductID = tuiLaMenFindProduct.ID;
                                    doorItem.FlipStatus = "00";
                                    doorItem.isGaiaDefault = false;
                                    double realSize1 = length > data.length ? data.length * (double)ShareMethods.furnitureScale : length * (double)ShareMethods.furnitureScale;
                                    double realSize2 = 100;
                                    double realSize3 = 2300;
                                    double originalSize1 = 850;
                                    double originalSize2 = 100;
                                    double originalSize3 = 2300;
                                    if (tuiLaMenFindProduct.ModelList != null && tuiLaMenFindProduct.ModelList.Count > 0)
                                    {
                                        realSize2 = tuiLaMenFindProduct.ModelList[0].ProductWeight;
                                        realSize3 = tuiLaMenFindProduct.ModelList[0].ProductHeight;
                                        originalSize1 = tuiLaMenFindProduct.ModelList[0].Length;
                                        originalSize2 = tuiLaMenFindProduct.ModelList[0].Weight;
                                        originalSize3 = tuiLaMenFindProduct.ModelList[0].Height;
                                    }
                                    doorItem.realSize = realSize1 + "_" + realSize2 + "_" + realSize3;
                                    doorItem.originalSize = originalSize1 + "_" + originalSize2 + "_" + originalSize3;
                                    doorItem.marginFloor = ShareMethods.zeroY;
                                    doorItem.distanceFromStart = Vector2.Distance(start.MyV2(), data.point);
                                    wall.WallDoorList.Add(doorItem);
                                    break;
                                }
                                else if (data.type == CAD_DoorWinHoleType.win && winFindProduct != null && !string.IsNullOrEmpty(winFindProduct.ID))
                                {
                                    if (wall.WallWindowList == null)
                                    {
                                        wall.WallWindowList = new List<RoomWallWindowDto>();
                                    }
                                    RoomWallWindowDto window = new RoomWallWindowDto();
                                    window.isMiniVersion = winFindProduct.isMiniVersion;
                                    window.RenderCanPassLight = winFindProduct.RenderCanPassLight;
                                    window.gUID = data.guid;
                                    window.wallGUID = wall.gUID;
                                    window.name = winFindProduct.Name;
                                    window.doorProductID = winFindProduct.ID;
                                    window.FlipStatus = "00";
                                    double realSize1 = length > data.length ? data.length * (double)ShareMethods.furnitureScale : length * (double)ShareMethods.furnitureScale;
                                    double realSize2 = 100;
                                    double realSize3 = 800;
                                    double originalSize1 = 850;
                                    double originalSize2 = 100;
                                    double originalSize3 = 800;
                                    if (winFindProduct.ModelList != null && winFindProduct.ModelList.Count > 0)
                                    {
                                        realSize2 = winFindProduct.ModelList[0].ProductWeight;
                                        realSize3 = winFindProduct.ModelList[0].ProductHeight;
                                        originalSize1 = winFindProduct.ModelList[0].Length;
                                        originalSize2 = winFindProduct.ModelList[0].Weight;
                                        originalSize3 = winFindProduct.ModelList[0].Height;
                                    }
                                    window.realSize = realSize1 + "_" + realSize2 + "_" + realSize3;
                                    window.originalSize = originalSize1 + "_" + originalSize2 + "_" + originalSize3;
                                    if (winFindProduct.proSort == ProduceSortList.defaultChuangID || winFindProduct.proSort == ProduceSortList.defultYangTai)
                                    {
                                        if (realSize3 + 600 > 2800)
                                        {
                                            //2800是室内高
                                            window.marginFloor = (2800 - realSize3 - 10) / 10;
                                            if (window.marginFloor < 0)
                                            {
                                                window.marginFloor = 0;
                                            }
                                        }
                                        else
                                        {
                                            window.marginFloor = 60;
                                        }
                                    }
                                    else
                                    {
                                        window.marginFloor = ShareMethods.zeroY;
                                    }

                                    window.distanceFromStart = Vector2.Distance(start.MyV2(), data.point);

                                    wall.WallWindowList.Add(window);

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        List<string> createDoorWinCoById = new List<string>();
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto wall = ShareMethods.currentProgramData.WallList[i];
            if (!wall.IsNullOrDeleted() && !string.IsNullOrEmpty(wall.BeginPointGUID) && !string.IsNullOrEmpty(wall.EndPointGUID) && dicPoints.ContainsKey(wall.BeginPointGUID) && dicPoints.ContainsKey(wall.EndPointGUID))
            {
                RoomPointDto startPoint = dicPoints[wall.BeginPointGUID];
                RoomPointDto endPoint = dicPoints[wall.EndPointGUID];
                Vector2 start = new Vector2((float)startPoint.x, (float)startPoint.y);
                Vector2 end = new Vector2((float)endPoint.x, (float)endPoint.y);
                if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
                {
                    for (int j = 0; j < wall.WallDoorList.Count; j++)
                    {
                        if (wall.WallDoorList[j].DeleteStatus != 1)
                        {
                            if (!createDoorWinCoById.Contains(wall.WallDoorList[j].gUID))
                            {
                                createDoorWinCoById.Add(wall.WallDoorList[j].gUID);
                                Vector2 localPoint = Vector2.MoveTowards(start, end, (float)wall.WallDoorList[j].distanceFromStart);
                                Vector3 doorWinPosition = new Vector3(localPoint.x, localPoint.y, ShareMethods.default2DZNum);
                                Vector3 doorWinLocalPosition = new Vector3(localPoint.x, localPoint.y, ShareMethods.default2DZNum);
                                if (doorFindProduct != null && wall.WallDoorList[j].doorProductID == doorFindProduct.ID)
                                {
                                    DownloadManage.downloadManage.downloadButtonImageUrl(doorFindProduct.ButtonImageUrl, doorFindProduct);
                                    DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObj(wall, doorFindProduct, wall.WallDoorList[j].gUID, 0, wall.WallDoorList[j].FlipStatus, wall.WallDoorList[j].realSize.Split('_'), doorWinPosition, doorWinLocalPosition, dicPoints);
                                }
                                else if (tuiLaMenFindProduct != null && wall.WallDoorList[j].doorProductID == tuiLaMenFindProduct.ID)
                                {
                                    DownloadManage.downloadManage.downloadButtonImageUrl(tuiLaMenFindProduct.ButtonImageUrl, tuiLaMenFindProduct);
                                    DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObj(wall, tuiLaMenFindProduct, wall.WallDoorList[j].gUID, 0, wall.WallDoorList[j].FlipStatus, wall.WallDoorList[j].realSize.Split('_'), doorWinPosition, doorWinLocalPosition, dicPoints);
                                }
                            }
                        }
                    }
                }
                if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                {
                    for (int j = 0; j < wall.WallWindowList.Count; j++)
                    {
                        if (wall.WallWindowList[j].DeleteStatus != 1)
                        {
                            if (!createDoorWinCoById.Contains(wall.WallWindowList[j].gUID))
                            {
                                Vector2 localPoint = Vector2.MoveTowards(start, end, (float)wall.WallWindowList[j].distanceFromStart);
                                Vector3 doorWinPosition = new Vector3(localPoint.x, localPoint.y, ShareMethods.default2DZNum);
                                Vector3 doorWinLocalPosition = new Vector3(localPoint.x, localPoint.y, ShareMethods.default2DZNum);
                                createDoorWinCoById.Add(wall.WallWindowList[j].gUID);

                                if (winFindProduct != null && wall.WallWindowList[j].doorProductID == winFindProduct.ID)
                                {
                                    DownloadManage.downloadManage.downloadButtonImageUrl(winFindProduct.ButtonImageUrl, winFindProduct);
                                    DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObj(wall, winFindProduct, wall.WallWindowList[j].gUID, 1, wall.WallWindowList[j].FlipStatus, wall.WallWindowList[j].realSize.Split('_'), doorWinPosition, doorWinLocalPosition, dicPoints);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    private void createDoorWinWall(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 localPoint, bool isDoor, out float thickness, out Vector2 startV2, out Vector2 endV2)
    {
        thickness = ShareMethods.lineWidth;
        bool isVertical = false;
        Vector2 verticalPoint1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(p1, p2, localPoint, out isVertical);
        bool isVertical2 = false;
        Vector2 verticalPoint2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(p1, p3, localPoint, out isVertical2);
        if (isVertical && Vector2.Distance(localPoint, verticalPoint2) > Vector2.Distance(localPoint, verticalPoint1))
        {  //垂直点1
            Vector2[] v2s = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(p1, p2, Vector2.Distance(localPoint, verticalPoint1));
            Vector2 d1 = v2s[0];
            Vector2 d2 = v2s[1];
            if (Vector2.Distance(localPoint, d1) > Vector2.Distance(localPoint, d2))
            {
                startV2 = d2;
                endV2 = Vector2.MoveTowards(localPoint, d2, -Vector2.Distance(localPoint, d2));
            }
            else
            {
                startV2 = d1;
                endV2 = Vector2.MoveTowards(localPoint, d1, -Vector2.Distance(localPoint, d1));
            }
            if (!isDoor)
            {
                thickness = Vector2.Distance(localPoint, verticalPoint1);
            }
        }
        else
        {
            //垂直点2
            Vector2[] v2s = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(p1, p3, Vector2.Distance(localPoint, verticalPoint2));
            Vector2 d1 = v2s[0];
            Vector2 d2 = v2s[1];
            if (Vector2.Distance(localPoint, d1) > Vector2.Distance(localPoint, d2))
            {
                startV2 = d2;
                endV2 = Vector2.MoveTowards(localPoint, d2, -Vector2.Distance(localPoint, d2));
            }
            else
            {
                startV2 = d1;
                endV2 = Vector2.MoveTowards(localPoint, d1, -Vector2.Distance(localPoint, d1));
            }
            if (!isDoor)
            {
                thickness = Vector2.Distance(localPoint, verticalPoint2);
            }
        }
    }
    private void deleteOverlapWall()
    {
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto box = ShareMethods.currentProgramData.WallList[i];
            if (box != null && box.DeleteStatus != 1 && i + 1 < ShareMethods.currentProgramData.WallList.Count)
            {
                for (int j = i + 1; j < ShareMethods.currentProgramData.WallList.Count; j++)
                {
                    RoomWallDto otherBox = ShareMethods.currentProgramData.WallList[j];
                    if (box != null && box.DeleteStatus != 1)
                    {
                        if (box.BeginPointGUID == otherBox.BeginPointGUID && box.EndPointGUID == otherBox.EndPointGUID)
                        {
                            otherBox.DeleteStatus = 1;
                            break;
                        }
                        else if (box.EndPointGUID == otherBox.BeginPointGUID && box.BeginPointGUID == otherBox.EndPointGUID)
                        {
                            otherBox.DeleteStatus = 1;
                            break;
                        }
                    }

                }
            }
        }
    }
    private void deleteLineMiddlePoint()
    {
        Dictionary<string, RoomWallDto> dic = new Dictionary<string, RoomWallDto>();
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1)
            {
                if (!dic.ContainsKey(wall.gUID))
                {
                    dic.Add(wall.gUID, wall);
                }
            }
        }
        Dictionary<string, RoomPointDto> pointDic = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto roomPoint in ShareMethods.currentProgramData.PointList)
        {
            if (roomPoint != null && roomPoint.DeleteStatus != 1)
            {
                if (!pointDic.ContainsKey(roomPoint.gUID))
                {
                    pointDic.Add(roomPoint.gUID, roomPoint);
                }
            }
        }
        foreach (RoomPointDto roomPoint in ShareMethods.currentProgramData.PointList)
        {
            if (roomPoint != null && roomPoint.DeleteStatus != 1)
            {
                List<string> guids = roomPoint.GetAllRelationWallGUIDs();
                if (guids.Count == 2 && dic.ContainsKey(guids[0]) && dic.ContainsKey(guids[1]))
                {
                    RoomWallDto wall1 = dic[guids[0]];
                    RoomWallDto wall2 = dic[guids[1]];
                    if (pointDic.ContainsKey(wall1.BeginPointGUID) && pointDic.ContainsKey(wall1.EndPointGUID) && pointDic.ContainsKey(wall2.BeginPointGUID) && pointDic.ContainsKey(wall2.EndPointGUID))
                    {
                        //我是中间点
                        RoomPointDto middlePoint = roomPoint;
                        RoomPointDto pointForWall1 = null;
                        RoomPointDto pointForWall2 = null;
                        //我现在找到开始结束点
                        if (wall1.BeginPointGUID == roomPoint.gUID)
                        {
                            pointForWall1 = pointDic[wall1.EndPointGUID];
                        }
                        else
                        {
                            pointForWall1 = pointDic[wall1.BeginPointGUID];
                        }
                        if (wall2.BeginPointGUID == roomPoint.gUID)
                        {
                            pointForWall2 = pointDic[wall2.EndPointGUID];
                        }
                        else
                        {
                            pointForWall2 = pointDic[wall2.BeginPointGUID];
                        }
                        //查看三个点的角度
                        float angel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(middlePoint.MyV2(), pointForWall1.MyV2(), pointForWall2.MyV2());
                        if (angel % 180 <= 0.5f || 180 - angel % 180 <= 0.5f)
                        {
                            middlePoint.DeleteStatus = 1;
                            wall2.DeleteStatus = 1;
                            if (wall1.BeginPointGUID == roomPoint.gUID)
                            {
                                wall1.BeginPointGUID = pointForWall2.gUID;
                            }
                            else
                            {
                                wall1.EndPointGUID = pointForWall2.gUID;
                            }
                        }
                    }
                }
            }
        }
    }
    private void mergeTwoWallInLinePoint()
    {
        Dictionary<string, AthenaPoint> allpoints = new Dictionary<string, AthenaPoint>();
        foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (point != null && !point.IsDeleted)
            {
                if (!allpoints.ContainsKey(point.GUID))
                {
                    point.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                    point.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                    allpoints.Add(point.GUID, point);
                }
            }
        }
        List<string> guids = new List<string>();
        for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; i++)
        {
            AthenaWall wall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
            if (wall != null && !wall.IsDeleted && i + 1 < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count)
            {
                if (allpoints.ContainsKey(wall.StartingPoint) && allpoints.ContainsKey(wall.EndingPoint))
                {
                    AthenaPoint startPoint = allpoints[wall.StartingPoint];
                    AthenaPoint endPoint = allpoints[wall.EndingPoint];
                    bool isMergeStart = false;
                    bool isMergeEnd = false;
                    if (startPoint.startPointWall.Count + startPoint.endPointWall.Count == 1 && !guids.Contains(startPoint.GUID))
                    {
                        isMergeStart = true;
                    }
                    if (endPoint.startPointWall.Count + endPoint.endPointWall.Count == 1 && !guids.Contains(endPoint.GUID))
                    {
                        isMergeEnd = true;
                    }

                    if (isMergeStart || isMergeEnd)
                    {
                        for (int j = i + 1; j < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; j++)
                        {
                            if (!isMergeStart && !isMergeEnd)
                            {
                                break;
                            }
                            AthenaWall otherWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[j];
                            if (otherWall != null && !otherWall.IsDeleted && wall != otherWall && allpoints.ContainsKey(otherWall.StartingPoint) && allpoints.ContainsKey(otherWall.EndingPoint))
                            {
                                AthenaPoint otherStartPoint = allpoints[otherWall.StartingPoint];
                                AthenaPoint otherEndPoint = allpoints[otherWall.EndingPoint];
                                //判断共线
                                float angel1 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(endPoint.toVector2(), startPoint.toVector2(), otherStartPoint.toVector2());
                                float angel2 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(endPoint.toVector2(), startPoint.toVector2(), otherEndPoint.toVector2());
                                if (angel1 % 180 <= 0.5f || 180 - angel1 % 180 <= 0.5f)
                                {
                                    if (angel2 % 180 <= 0.5f || 180 - angel2 % 180 <= 0.5f)
                                    {
                                        if (isMergeStart)
                                        {
                                            if (Vector2.Distance(startPoint.toVector2(), otherStartPoint.toVector2()) <= 40 &&
                                            Vector2.Distance(startPoint.toVector2(), otherStartPoint.toVector2()) < Vector2.Distance(startPoint.toVector2(), otherEndPoint.toVector2()))
                                            {
                                                if (otherStartPoint.startPointWall.Count + otherStartPoint.endPointWall.Count == 1)
                                                {
                                                    Vector2 newPosition = Vector2.MoveTowards(startPoint.toVector2(), endPoint.toVector2(), -Vector2.Distance(otherStartPoint.toVector2(), startPoint.toVector2()) / 2);
                                                    if (!guids.Contains(startPoint.GUID))
                                                    {
                                                        guids.Add(startPoint.GUID);
                                                        if (guids.Contains(otherStartPoint.GUID))
                                                        {
                                                            startPoint.SetPointByXY(otherStartPoint.toVector2().x, otherStartPoint.toVector2().y);
                                                        }
                                                        else
                                                        {
                                                            startPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                        }
                                                    }
                                                    if (!guids.Contains(otherStartPoint.GUID))
                                                    {
                                                        guids.Add(otherStartPoint.GUID);
                                                        otherStartPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!guids.Contains(startPoint.GUID))
                                                    {
                                                        guids.Add(startPoint.GUID);
                                                        startPoint.SetPointByXY(otherStartPoint.toVector2().x, otherStartPoint.toVector2().y);
                                                    }
                                                }
                                                isMergeStart = false;
                                            }
                                            else if (Vector2.Distance(startPoint.toVector2(), otherEndPoint.toVector2()) <= 40 && Vector2.Distance(startPoint.toVector2(), otherEndPoint.toVector2()) < Vector2.Distance(startPoint.toVector2(), otherStartPoint.toVector2()))
                                            {
                                                if (otherEndPoint.startPointWall.Count + otherEndPoint.endPointWall.Count == 1)
                                                {
                                                    Vector2 newPosition = Vector2.MoveTowards(startPoint.toVector2(), endPoint.toVector2(), -Vector2.Distance(otherEndPoint.toVector2(), startPoint.toVector2()) / 2);
                                                    if (!guids.Contains(startPoint.GUID))
                                                    {
                                                        guids.Add(startPoint.GUID);
                                                        if (guids.Contains(otherEndPoint.GUID))
                                                        {
                                                            startPoint.SetPointByXY(otherEndPoint.toVector2().x, otherEndPoint.toVector2().y);
                                                        }
                                                        else
                                                        {
                                                            startPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                        }
                                                    }
                                                    if (!guids.Contains(otherEndPoint.GUID))
                                                    {
                                                        guids.Add(otherEndPoint.GUID);
                                                        otherEndPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!guids.Contains(startPoint.GUID))
                                                    {
                                                        guids.Add(startPoint.GUID);
                                                        startPoint.SetPointByXY(otherEndPoint.toVector2().x, otherEndPoint.toVector2().y);
                                                    }
                                                }
                                                isMergeStart = false;
                                            }
                                        }
                                        else if (isMergeEnd)
                                        {
                                            if (Vector2.Distance(endPoint.toVector2(), otherStartPoint.toVector2()) <= 40 &&
                                            Vector2.Distance(endPoint.toVector2(), otherStartPoint.toVector2()) < Vector2.Distance(endPoint.toVector2(), otherEndPoint.toVector2()))
                                            {
                                                if (otherStartPoint.startPointWall.Count + otherStartPoint.endPointWall.Count == 1)
                                                {
                                                    Vector2 newPosition = Vector2.MoveTowards(endPoint.toVector2(), startPoint.toVector2(), -Vector2.Distance(otherStartPoint.toVector2(), endPoint.toVector2()) / 2);
                                                    if (!guids.Contains(endPoint.GUID))
                                                    {
                                                        guids.Add(endPoint.GUID);
                                                        if (guids.Contains(otherStartPoint.GUID))
                                                        {
                                                            endPoint.SetPointByXY(otherStartPoint.toVector2().x, otherStartPoint.toVector2().y);
                                                        }
                                                        else
                                                        {
                                                            endPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                        }
                                                    }
                                                    if (!guids.Contains(otherStartPoint.GUID))
                                                    {
                                                        guids.Add(otherStartPoint.GUID);
                                                        otherStartPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!guids.Contains(endPoint.GUID))
                                                    {
                                                        guids.Add(endPoint.GUID);
                                                        endPoint.SetPointByXY(otherStartPoint.toVector2().x, otherStartPoint.toVector2().y);
                                                    }
                                                }
                                                isMergeEnd = false;
                                            }
                                            else if (Vector2.Distance(endPoint.toVector2(), otherEndPoint.toVector2()) <= 40 && Vector2.Distance(endPoint.toVector2(), otherEndPoint.toVector2()) < Vector2.Distance(endPoint.toVector2(), otherStartPoint.toVector2()))
                                            {
                                                if (otherEndPoint.startPointWall.Count + otherEndPoint.endPointWall.Count == 1)
                                                {
                                                    Vector2 newPosition = Vector2.MoveTowards(endPoint.toVector2(), startPoint.toVector2(), -Vector2.Distance(otherEndPoint.toVector2(), endPoint.toVector2()) / 2);
                                                    if (!guids.Contains(endPoint.GUID))
                                                    {
                                                        guids.Add(endPoint.GUID);
                                                        if (guids.Contains(otherEndPoint.GUID))
                                                        {
                                                            endPoint.SetPointByXY(otherEndPoint.toVector2().x, otherEndPoint.toVector2().y);
                                                        }
                                                        else
                                                        {
                                                            endPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                        }
                                                    }
                                                    if (!guids.Contains(otherEndPoint.GUID))
                                                    {
                                                        guids.Add(otherEndPoint.GUID);
                                                        otherEndPoint.SetPointByXY(newPosition.x, newPosition.y);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!guids.Contains(endPoint.GUID))
                                                    {
                                                        guids.Add(endPoint.GUID);
                                                        endPoint.SetPointByXY(otherEndPoint.toVector2().x, otherEndPoint.toVector2().y);
                                                    }
                                                }
                                                isMergeEnd = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        DORBERIX.DrawRoom.PointToPoint(5);
        DORBERIX.DrawRect.ClearOnePoint();
    }

    private void connectAdjacentPoint()
    {
        Dictionary<string, RoomPointDto> pointDic = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto roomPoint in ShareMethods.currentProgramData.PointList)
        {
            if (roomPoint != null && roomPoint.DeleteStatus != 1)
            {
                if (!pointDic.ContainsKey(roomPoint.gUID))
                {
                    pointDic.Add(roomPoint.gUID, roomPoint);
                }
            }
        }
        for (int i = ShareMethods.currentProgramData.WallList.Count - 1; i >= 0; i--)
        {
            RoomWallDto box = ShareMethods.currentProgramData.WallList[i];
            if (box != null && box.DeleteStatus != 1 && i - 1 > 0)
            {
                if (pointDic.ContainsKey(box.BeginPointGUID) && pointDic.ContainsKey(box.EndPointGUID))
                {
                    RoomPointDto startPoint = pointDic[box.BeginPointGUID];
                    RoomPointDto endPoint = pointDic[box.EndPointGUID];
                    bool canJoinStart = false;
                    bool canJoinEnd = false;
                    if (startPoint.GetAllRelationWallGUIDs().Count == 1)
                    {
                        canJoinStart = true;
                    }
                    if (endPoint.GetAllRelationWallGUIDs().Count == 1)
                    {
                        canJoinEnd = true;
                    }
                    if (canJoinStart || canJoinEnd)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            RoomWallDto otherBox = ShareMethods.currentProgramData.WallList[j];
                            if (otherBox != null && otherBox.DeleteStatus != 1 && pointDic.ContainsKey(otherBox.BeginPointGUID) && pointDic.ContainsKey(otherBox.EndPointGUID))
                            {
                                RoomPointDto otherStartPoint = pointDic[otherBox.BeginPointGUID];
                                RoomPointDto otherEndPoint = pointDic[otherBox.EndPointGUID];
                                if (canJoinStart)
                                {
                                    if (Vector2.Distance(startPoint.MyV2(), otherStartPoint.MyV2()) <= 40)
                                    {
                                        RoomWallDto createWall = new RoomWallDto { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = startPoint.gUID, EndPointGUID = otherStartPoint.gUID, DeleteStatus = 0 , thickness = box.thickness };
                                        ShareMethods.currentProgramData.WallList.Add(createWall);
                                        canJoinStart = false;
                                    }
                                    else if (Vector2.Distance(startPoint.MyV2(), otherEndPoint.MyV2()) <= 40)
                                    {
                                        RoomWallDto createWall = new RoomWallDto { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = startPoint.gUID, EndPointGUID = otherEndPoint.gUID, DeleteStatus = 0 , thickness = box.thickness };
                                        ShareMethods.currentProgramData.WallList.Add(createWall);
                                        canJoinStart = false;
                                    }
                                }
                                if (canJoinEnd)
                                {
                                    if (Vector2.Distance(endPoint.MyV2(), otherStartPoint.MyV2()) <= 40)
                                    {
                                        RoomWallDto createWall = new RoomWallDto { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = endPoint.gUID, EndPointGUID = otherStartPoint.gUID, DeleteStatus = 0 , thickness = box.thickness };
                                        ShareMethods.currentProgramData.WallList.Add(createWall);
                                        canJoinEnd = false;
                                    }
                                    else if (Vector2.Distance(endPoint.MyV2(), otherEndPoint.MyV2()) <= 40)
                                    {
                                        RoomWallDto createWall = new RoomWallDto { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = endPoint.gUID, EndPointGUID = otherEndPoint.gUID, DeleteStatus = 0 , thickness = box.thickness };
                                        ShareMethods.currentProgramData.WallList.Add(createWall);
                                        canJoinEnd = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    private void mergeOnePointVerticleLine()
    {
        Dictionary<string, AthenaPoint> allpoints = new Dictionary<string, AthenaPoint>();
        foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (point != null && !point.IsDeleted)
            {
                if (!allpoints.ContainsKey(point.GUID))
                {
                    point.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                    point.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                    allpoints.Add(point.GUID, point);
                }
            }
        }
        foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (point != null && !point.IsDeleted)
            {
                if (point.startPointWall.Count + point.endPointWall.Count == 1)
                {
                    foreach (AthenaWall wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                    {
                        if (wall != null && !wall.IsDeleted && wall.StartingPoint != point.GUID && wall.EndingPoint != point.GUID)
                        {
                            if (allpoints.ContainsKey(wall.StartingPoint) && allpoints.ContainsKey(wall.EndingPoint))
                            {
                                AthenaPoint startPoint = allpoints[wall.StartingPoint];
                                AthenaPoint endPoint = allpoints[wall.EndingPoint];
                                //获取新垂足的位置
                                bool isIntersection = false;
                                Vector2 verPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(startPoint.toVector2(), endPoint.toVector2(), point.toVector2(), out isIntersection);
                                if (isIntersection && Vector2.Distance(verPoint, point.toVector2()) <= 40)
                                {
                                    //用原来的点
                                    if (Vector2.Distance(verPoint, startPoint.toVector2()) < 5)
                                    {
                                        AthenaWall wall1 = AthenaWall.CreateWall(point, startPoint, null, null);
                                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall1);
                                        break;
                                    }
                                    else if (Vector2.Distance(verPoint, endPoint.toVector2()) < 5)
                                    {
                                        AthenaWall wall2 = AthenaWall.CreateWall(point, endPoint, null, null);
                                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall2);
                                        break;
                                    }
                                    else
                                    {
                                        point.SetPointByXY(verPoint.x, verPoint.y);
                                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall);
                                        AthenaWall wall1 = AthenaWall.CreateWall(startPoint, point, null, null);
                                        AthenaWall wall2 = AthenaWall.CreateWall(point, endPoint, null, null);
                                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall1);
                                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall2);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void mergeOnePoint()
    {
        Dictionary<string, AthenaPoint> allpoints = new Dictionary<string, AthenaPoint>();
        foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (point != null && !point.IsDeleted)
            {
                if (!allpoints.ContainsKey(point.GUID))
                {
                    point.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                    point.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                    allpoints.Add(point.GUID, point);
                }
            }
        }
        List<string> guids = new List<string>();
        for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; i++)
        {
            AthenaWall wall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
            if (wall != null && !wall.IsDeleted)
            {
                if (allpoints.ContainsKey(wall.StartingPoint) && allpoints.ContainsKey(wall.EndingPoint))
                {
                    AthenaPoint startPoint = allpoints[wall.StartingPoint];
                    AthenaPoint endPoint = allpoints[wall.EndingPoint];

                    bool isMergeStart = false;
                    bool isMergeEnd = false;
                    if (startPoint.startPointWall.Count + startPoint.endPointWall.Count == 1)
                    {
                        isMergeStart = true;
                    }
                    if (endPoint.startPointWall.Count + endPoint.endPointWall.Count == 1)
                    {
                        isMergeEnd = true;
                    }
                    foreach (AthenaPoint point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
                    {
                        if (!isMergeStart && !isMergeEnd)
                        {
                            break;
                        }
                        if (point != null && !point.IsDeleted && point != startPoint && point != endPoint)
                        {
                            //判断共线
                            if (isMergeStart && Vector2.Distance(startPoint.toVector2(), point.toVector2()) <= 40)
                            {
                                float angel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(endPoint.toVector2(), startPoint.toVector2(), point.toVector2());
                                if (angel % 180 <= 0.5f || 180 - angel % 180 <= 0.5f)
                                {
                                    if (!guids.Contains(startPoint.GUID))
                                    {
                                        guids.Add(startPoint.GUID);
                                        startPoint.SetPointByXY(point.toVector2().x, point.toVector2().y);
                                    }
                                    isMergeStart = false;
                                }
                            }
                            else if (isMergeEnd && Vector2.Distance(endPoint.toVector2(), point.toVector2()) <= 40)
                            {
                                float angel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(startPoint.toVector2(), endPoint.toVector2(), point.toVector2());
                                if (angel % 180 <= 0.5f || 180 - angel % 180 <= 0.5f)
                                {
                                    if (!guids.Contains(endPoint.GUID))
                                    {
                                        endPoint.SetPointByXY(point.toVector2().x, point.toVector2().y);
                                    }
                                    isMergeEnd = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        DORBERIX.DrawRoom.PointToPoint(5);
        DORBERIX.DrawRect.ClearOnePoint();
    }
    private bool checkTwoLine(Vector2 line1Start, Vector2 line1End, Vector2 line2Start, Vector2 line2End)
    {
        bool wallCreated = false;
        bool isVertical = false;
        Vector2 xb22 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(line2Start, line2End, line1Start, out isVertical) - line1Start;
        bool isVertical2 = false;
        Vector2 xb11 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(line2Start, line2End, line1End, out isVertical2) - line1End;
        float xbLength1 = Vector2.Distance(line1Start, xb22 + line1Start);
        float xbLength2 = Vector2.Distance(line1End, xb11 + line1End);

        if ((isVertical || isVertical2) && xbLength1 >= 5 && xbLength1 <= 40 && xbLength2 >= 5 && xbLength2 <= 40)
        {
            float xbLength = xbLength2 > xbLength1 ? xbLength2 : xbLength1;
            //延伸线1
            Vector2 point1 = Vector2.zero;
            if (Vector2.Distance(xb22 + line1Start, line2Start) > Vector2.Distance(xb22 + line1Start, line2End))
            {
                if (Vector2.Distance(line1Start, line2End) > xbLength * 1.5f)
                {
                    point1 = Vector2.MoveTowards(line1Start, xb22 + line1Start, Vector2.Distance(line1Start, xb22 + line1Start) / 2);
                    //垂点距离线1点2太远，可能存在套一层的问题
                    //垂足到另外一边的点 / 垂足到另外一点的距离 大于 1.5就直接计算是否穿插：延长目标线长度为线段长度的1.5倍
                }
                else
                {
                    point1 = Vector2.MoveTowards(line1Start, line2End, Vector2.Distance(line1Start, line2End) / 2);
                }
            }
            else
            {
                if (Vector2.Distance(line1Start, line2Start) > xbLength * 1.5f)
                {
                    point1 = Vector2.MoveTowards(line1Start, xb22 + line1Start, Vector2.Distance(line1Start, xb22 + line1Start) / 2);
                }
                else
                {
                    point1 = Vector2.MoveTowards(line1Start, line2Start, Vector2.Distance(line1Start, line2Start) / 2);
                }
            }

            Vector2 point2 = Vector2.zero;
            if (Vector2.Distance(xb11 + line1End, line2Start) > Vector2.Distance(xb11 + line1End, line2End))
            {
                if (Vector2.Distance(line1End, line2End) > xbLength * 1.5f)
                {
                    point2 = Vector2.MoveTowards(line1End, xb11 + line1End, Vector2.Distance(line1End, xb11 + line1End) / 2);
                }
                else
                {
                    point2 = Vector2.MoveTowards(line1End, line2End, Vector2.Distance(line1End, line2End) / 2);
                }
            }
            else
            {
                if (Vector2.Distance(line1End, line2Start) > xbLength * 1.5f)
                {
                    point2 = Vector2.MoveTowards(line1End, xb11 + line1End, Vector2.Distance(line1End, xb11 + line1End) / 2);
                }
                else
                {
                    point2 = Vector2.MoveTowards(line1End, line2Start, Vector2.Distance(line1End, line2Start) / 2);
                }
            }
            if (Vector2.Distance(point1, point2) >= 40)
            {
                wallCreated = true;
                RoomPointDto point1Dto = new RoomPointDto();
                point1Dto.gUID = System.Guid.NewGuid().ToString();
                point1Dto.x = point1.x;
                point1Dto.y = point1.y;
                ShareMethods.currentProgramData.PointList.Add(point1Dto);
                RoomPointDto point2Dto = new RoomPointDto();
                point2Dto.gUID = System.Guid.NewGuid().ToString();
                point2Dto.x = point2.x;
                point2Dto.y = point2.y;
                ShareMethods.currentProgramData.PointList.Add(point2Dto);
                float thickness = xbLength1;
                if (xbLength1 > xbLength2)
                {
                    thickness = xbLength2;
                }
                RoomWallDto createWall = new RoomWallDto { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = point1Dto.gUID, EndPointGUID = point2Dto.gUID, DeleteStatus = 0, thickness = thickness / 2};
                ShareMethods.currentProgramData.WallList.Add(createWall);
            }
        }
        return wallCreated;
    }
}
