using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// CAD (DWG/PDF) exports of the design: the exports still being made on the service
/// (CadExportingIDs, registered again when a design is read), asked after until their pictures
/// are made, and the one CADExportPanel waits for (CadExportingID).
/// </summary>
public class CreateCADdata : MonoBehaviour
{
    public static CreateCADdata createCADdata;

    /// <summary>The export whose files CADExportPanel is waiting for (0: none).</summary>
    [HideInInspector]
    public int CadExportingID;

    /// <summary>Exports still being made on the service.</summary>
    [HideInInspector]
    public List<int> CadExportingIDs = new List<int>();

    float _elapsed;
    bool _asking;

    void Awake()
    {
        createCADdata = this;
    }

    /// <summary>
    /// While exports are being made, the service is asked every 5 seconds for their pictures
    /// (GetHouseLayoutSolutionCADImage, one question at a time).
    /// </summary>
    void Update()
    {
        if (CadExportingIDs.Count == 0 || _asking)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed > 5f)
        {
            _elapsed = 0;
            _asking = true;
            PCController.pcController.personGetCADImage(new List<int>(CadExportingIDs), CADImageBack);
        }
    }

    /// <summary>
    /// A finished export (status 3) gets its pictures on the design's CAD picture, which is done
    /// (progress 100), and leaves the exports being made; the library, when open, shows the
    /// picture (setCurRenderProgress by the picture's GUID). A failed one (-1) leaves them too.
    /// </summary>
    void CADImageBack(bool state, GetCADImageResponseData data)
    {
        _asking = false;
        if (!state || data == null || !data.IsOperationSuccess || data.Result == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        foreach (GetCADImageResponseResult result in data.Result)
        {
            if (result == null || (result.status != 3 && result.status != -1))
            {
                continue;
            }
            CadExportingIDs.Remove(result.ID);
            if (CadExportingID == result.ID)
            {
                CadExportingID = CadExportingIDs.Count > 0 ? CadExportingIDs[0] : 0;
            }
            if (result.status != 3)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CAD export failed: " + result.ID, false);
                continue;
            }
            foreach (D3ProductScreenshotRelationshipDto picture in ShareMethods.currentProgramData.solutionTextures)
            {
                if (picture != null && picture.Type == (int)PictureType.Dwg && picture.id == result.ID.ToString())
                {
                    picture.SmallImageUrl = result.ExportSmallImageUrl;
                    picture.downLoadAllUrl = result.ExportImageUrl;
                    picture.CloudRenderProgress = 100;
                    PictureLibraryPanel library = UIBaseManger.GetWindow<PictureLibraryPanel>();
                    if (library != null && library.gameObject.activeSelf)
                    {
                        library.setCurRenderProgress(picture.gUID, result.status, new SetRenderProgressData { RenderProgress = 100, ImageURL = result.ExportImageUrl, SmallImageURL = result.ExportSmallImageUrl });
                    }
                    break;
                }
            }
        }
    }

    /// <summary>The awaited export is finished: it leaves the list and the next pending one (if any) is awaited.</summary>
    public void CadExportingEnd()
    {
        CadExportingIDs.Remove(CadExportingID);
        CadExportingID = CadExportingIDs.Count > 0 ? CadExportingIDs[0] : 0;
    }

    /// <summary>
    /// CAD 导出提交 (CADCommitAndDownloadPanel.CommitCAD: the wall-transparency and furniture-size
    /// layer choices): the service makes the drawing from the design's drawing data (CAD_ExporttData
    /// built by CadData with those choices, sent by ExportHouseLayoutSolutionToDWGWithID with the CAD
    /// e-mail address); its export ID is kept as a CAD picture (type 6,
    /// id = export ID, in progress until its files are asked for) in the design's pictures and among
    /// the exports being made, and the panel is answered with the ID ("0" when refused).
    /// </summary>
    public void Create(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateCADdata.Create " + json, false);
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (plan == null)
        {
            CommitedBack("0");
            return;
        }
        CAD_RequestData request = string.IsNullOrEmpty(json) ? new CAD_RequestData() : JsonConvert.DeserializeObject<CAD_RequestData>(json);
        string email = !string.IsNullOrEmpty(request.Email) ? request.Email : ZFTools.getCADEmailAddress();
        string planJson = JsonConvert.SerializeObject(CadData(plan, request));
        PCController.pcController.persoonExportCAD(plan.gUID, plan.ClientGUID, email, request.Format, planJson, (bool state, ExportCADResponseData data) =>
        {
            if (!state || data == null || !data.IsOperationSuccess || data.Result == 0)
            {
                CommitedBack("0");
                return;
            }
            int exportID = data.Result;
            AddScreenshotRelationship picture = new AddScreenshotRelationship();
            picture.gUID = Guid.NewGuid().ToString();
            picture.Type = (int)PictureType.Dwg;
            picture.CloudRenderProgress = 0;
            CSencesController.Instance.fnAddEffectPictureLibrary(JsonConvert.SerializeObject(picture));
            foreach (D3ProductScreenshotRelationshipDto texture in ShareMethods.currentProgramData.solutionTextures)
            {
                if (texture != null && texture.gUID == picture.gUID)
                {
                    texture.id = exportID.ToString();
                    break;
                }
            }
            if (!CadExportingIDs.Contains(exportID))
            {
                CadExportingIDs.Add(exportID);
            }
            if (CadExportingID == 0)
            {
                CadExportingID = exportID;
            }
            CommitedBack(exportID.ToString());
        });
    }

    /// <summary>
    /// The drawing data of the plan (mm, plan x and y), scale 0 (as drawn): its corner and size,
    /// the walls' centre lines, their dimension lines under "Wall" and, with the furniture-size
    /// layer, each product's length and width lines under its GUID; the walls' doors, windows and
    /// holes as openings, the products with their two axis lines, and the rooms' names at their
    /// centres with area (m²) and perimeter; deleted ones are left out.
    /// </summary>
    static CAD_ExporttData CadData(HouseLayoutSolutionDto plan, CAD_RequestData request)
    {
        CAD_ExporttData cad = new CAD_ExporttData
        {
            Scale = 0,
            WallAllethicMap = request.WallAllethicMap,
            FurnitureDimensionMap = request.FurnitureDimensionMap,
            WallLineList = new List<CAD_LineData>(),
            CommentsLineList = new Dictionary<string, List<CAD_LineData>>(),
            CommentsLineInRoomList = new List<CAD_LineData>(),
            CommentsLineInRoomHandle = new List<CAD_LineData>(),
            DoorWinHoleList = new List<CAD_DoorWinHole>(),
            ProductsList = new List<CAD_Product>(),
            RoominfoList = new List<CAD_RoomInfo>(),
        };
        Dictionary<string, RoomPointDto> points = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto p in plan.PointList)
        {
            if (p != null && p.DeleteStatus != (int)UnityUsedStatusEnum.Deleted && p.gUID != null)
            {
                points[p.gUID] = p;
            }
        }
        if (points.Count > 0)
        {
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (RoomPointDto p in points.Values)
            {
                minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
            }
            cad.infoPointX = minX;
            cad.infoPointY = minY;
            cad.houseMaxLength = maxX - minX;
            cad.houseMaxWidth = maxY - minY;
        }
        MathD math = DrawRoomScript.drawRoomScript.shareMathD;
        List<CAD_LineData> wallDimensions = new List<CAD_LineData>();
        foreach (RoomWallDto w in plan.WallList)
        {
            RoomPointDto a, b;
            if (w == null || w.DeleteStatus == (int)UnityUsedStatusEnum.Deleted || !points.TryGetValue(w.BeginPointGUID ?? "", out a) || !points.TryGetValue(w.EndPointGUID ?? "", out b))
            {
                continue;
            }
            cad.WallLineList.Add(Line(a.x, a.y, b.x, b.y));
            wallDimensions.Add(Line(a.x, a.y, b.x, b.y));
            foreach (RoomWallDoorDto door in w.WallDoorList)
            {
                if (door != null && door.DeleteStatus != (int)UnityUsedStatusEnum.Deleted)
                    cad.DoorWinHoleList.Add(Opening(CAD_DoorWinHoleType.door, door.realSize, door.distanceFromStart, door.marginFloor, a, b));
            }
            foreach (RoomWallWindowDto win in w.WallWindowList)
            {
                if (win != null && win.DeleteStatus != (int)UnityUsedStatusEnum.Deleted)
                    cad.DoorWinHoleList.Add(Opening(CAD_DoorWinHoleType.win, win.realSize, win.distanceFromStart, win.marginFloor, a, b));
            }
            foreach (RoomWallHoleDto hole in w.WallHoleList)
            {
                if (hole != null && hole.DeleteStatus != (int)UnityUsedStatusEnum.Deleted)
                    cad.DoorWinHoleList.Add(Opening(CAD_DoorWinHoleType.door, hole.realSize, hole.distanceFromStart, hole.marginFloor, a, b));
            }
        }
        cad.CommentsLineList.Add("Wall", wallDimensions);
        foreach (RoomProductDto pro in plan.RoomProductDtoList)
        {
            if (pro == null || pro.DeleteStatus == (int)UnityUsedStatusEnum.Deleted || string.IsNullOrEmpty(pro.coordinate))
            {
                continue;
            }
            string[] xy = pro.coordinate.Split('_');
            string[] size = (pro.realSize ?? "").Split('_');
            double x = math.StringToFloat(xy[0]), y = xy.Length > 1 ? math.StringToFloat(xy[1]) : 0;
            double length = math.StringToFloat(size[0]), width = size.Length > 1 ? math.StringToFloat(size[1]) : 0, height = size.Length > 2 ? math.StringToFloat(size[2]) : 0;
            double rad = pro.angle * Math.PI / 180;
            double ux = Math.Cos(rad) * length / 2, uy = Math.Sin(rad) * length / 2;
            double vx = -Math.Sin(rad) * width / 2, vy = Math.Cos(rad) * width / 2;
            cad.ProductsList.Add(new CAD_Product
            {
                PointX = x, PointY = y,
                Line1BeginX = x - ux, Line1BeginY = y - uy, Line1EndX = x + ux, Line1EndY = y + uy, Line1CenterX = x, Line1CenterY = y,
                Line2BeginX = x - vx, Line2BeginY = y - vy, Line2EndX = x + vx, Line2EndY = y + vy, Line2CenterX = x, Line2CenterY = y,
                Length = length, Width = width, Height = height, Angle = pro.angle,
                ProductID = pro.productID, textureID = pro.MakeupID, isMiniPro = pro.isMiniVersion, categoryID = pro.categoryID,
            });
            if (request.FurnitureDimensionMap && pro.gUID != null)
            {
                cad.CommentsLineList[pro.gUID] = new List<CAD_LineData> { Line(x - ux, y - uy, x + ux, y + uy), Line(x - vx, y - vy, x + vx, y + vy) };
            }
        }
        foreach (RoomDto room in plan.RoomList)
        {
            if (room == null || room.DeleteStatus == (int)UnityUsedStatusEnum.Deleted)
            {
                continue;
            }
            List<RoomPointDto> corners = new List<RoomPointDto>();
            foreach (string g in room.PointGUIDList)
            {
                RoomPointDto p;
                if (points.TryGetValue(g ?? "", out p))
                {
                    corners.Add(p);
                }
            }
            if (corners.Count == 0)
            {
                continue;
            }
            double area = 0, perimeter = 0, cx = 0, cy = 0;
            for (int i = 0; i < corners.Count; i++)
            {
                RoomPointDto a = corners[i], b = corners[(i + 1) % corners.Count];
                area += a.x * b.y - b.x * a.y;
                perimeter += Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
                cx += a.x / corners.Count;
                cy += a.y / corners.Count;
            }
            cad.RoominfoList.Add(new CAD_RoomInfo { PointX = cx, PointY = cy, Name = room.name, Area = Math.Abs(area) / 2 / 1000000, Circumference = (int)perimeter });
        }
        return cad;
    }

    /// <summary>An opening of a wall from a to b: its centre distanceFromStart along the wall, as wide as its real size's length.</summary>
    static CAD_DoorWinHole Opening(CAD_DoorWinHoleType type, string realSize, double distanceFromStart, double marginFloor, RoomPointDto a, RoomPointDto b)
    {
        MathD math = DrawRoomScript.drawRoomScript.shareMathD;
        string[] size = (realSize ?? "").Split('_');
        double length = math.StringToFloat(size[0]), width = size.Length > 1 ? math.StringToFloat(size[1]) : 0, height = size.Length > 2 ? math.StringToFloat(size[2]) : 0;
        double wall = Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
        double dx = wall > 0 ? (b.x - a.x) / wall : 0, dy = wall > 0 ? (b.y - a.y) / wall : 0;
        double x = a.x + dx * distanceFromStart, y = a.y + dy * distanceFromStart;
        return new CAD_DoorWinHole
        {
            PointX = x, PointY = y, StartPointX = x - dx * length / 2, StartPointY = y - dy * length / 2, EndPointX = x + dx * length / 2, EndPointY = y + dy * length / 2,
            Length = length, Width = width, Height = height, FloorHeight = marginFloor, Angle = Math.Atan2(dy, dx) * 180 / Math.PI, Type = type,
        };
    }

    /// <summary>A line with its centre (where its dimension text goes).</summary>
    static CAD_LineData Line(double x1, double y1, double x2, double y2)
    {
        return new CAD_LineData { StartPointX = x1, StartPointY = y1, EndPointX = x2, EndPointY = y2, CenterPointX = (x1 + x2) / 2, CenterPointY = (y1 + y2) / 2 };
    }

    static void CommitedBack(string result)
    {
        CADCommitAndDownloadPanel panel = UIBaseManger.GetWindow<CADCommitAndDownloadPanel>();
        if (panel != null)
        {
            panel.CommitedBack(result);
        }
        else
        {
            ZFTools.CloseLoadingPanel();
        }
    }
}
