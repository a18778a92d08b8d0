using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomWallDto
{
    public string BeginPointGUID { get; set; }
    public int CreateStatus_MeshA { get; set; }
    public int CreateStatus_MeshB { get; set; }
    public int DeleteStatus { get; set; }
    public string EndPointGUID { get; set; }
    public string RoomDtoGuid { get; set; }
    public List<RoomWallUserCustomImage> WallCustomImageList = new List<RoomWallUserCustomImage>();
    public List<RoomWallDoorDto> WallDoorList = new List<RoomWallDoorDto>();
    public List<RoomWallHoleDto> WallHoleList = new List<RoomWallHoleDto>();
    public int WallMeshADingXianHeight { get; set; }
    public string WallMeshADingXianID { get; set; }
    public MyTextureDto WallMeshATex { get; set; } = new MyTextureDto();
    public int WallMeshATiJiaoXianHeight { get; set; }
    public string WallMeshATiJiaoXianID { get; set; }
    public int WallMeshBDingXianHeight { get; set; }
    public string WallMeshBDingXianID { get; set; }
    public MyTextureDto WallMeshBTex { get; set; } = new MyTextureDto();
    public int WallMeshBTiJiaoXianHeight { get; set; }
    public string WallMeshBTiJiaoXianID { get; set; }
    public List<RoomWallWindowDto> WallWindowList = new List<RoomWallWindowDto>();
    public string WallmeshARoomGuid { get; set; }
    public string WallmeshATextureID { get; set; }
    public string WallmeshAcolor { get; set; }
    public string WallmeshBRoomGuid { get; set; }
    public string WallmeshBTextureID { get; set; }
    public string WallmeshBcolor { get; set; }
    public List<YaoXianDto> YaoXianList = new List<YaoXianDto>();
    public string gUID { get; set; }
    public int isTextureA { get; set; }
    public double thickness { get; set; }

    /// <summary>
    /// The wall's start point as a 2D vector, read from the current design's point list; zero when
    /// the point cannot be found.
    /// </summary>
    public Vector2 MyBPV2()
    {
        RoomPointDto p = ShareMethods.GetPointDataByGUID(BeginPointGUID);
        return p == null ? Vector2.zero : p.MyV2();
    }

    /// <summary>The wall's end point as a 2D vector (zero when the point cannot be found).</summary>
    public Vector2 MyEPV2()
    {
        RoomPointDto p = ShareMethods.GetPointDataByGUID(EndPointGUID);
        return p == null ? Vector2.zero : p.MyV2();
    }

    /// <summary>Distance between the two end points, in data units.</summary>
    public float WallLength()
    {
        return Vector2.Distance(MyBPV2(), MyEPV2());
    }

    public bool IsNullOrDeleted()
    {
        return this == null || this.DeleteStatus == (int)DeleteStatus_Enum.Deleted;
    }

    /// <summary>
    /// Copy for the undo list: the door, window, opening and trim lists are new lists holding
    /// clones, so later edits of the live wall do not reach the copy.
    /// </summary>
    public RoomWallDto Clone()
    {
        RoomWallDto copy = (RoomWallDto)this.MemberwiseClone();
        copy.WallDoorList = new List<RoomWallDoorDto>();
        if (WallDoorList != null)
        {
            foreach (RoomWallDoorDto d in WallDoorList)
            {
                copy.WallDoorList.Add(d == null ? null : d.Clone());
            }
        }
        copy.WallWindowList = new List<RoomWallWindowDto>();
        if (WallWindowList != null)
        {
            foreach (RoomWallWindowDto w in WallWindowList)
            {
                copy.WallWindowList.Add(w == null ? null : w.Clone());
            }
        }
        copy.WallHoleList = new List<RoomWallHoleDto>();
        if (WallHoleList != null)
        {
            foreach (RoomWallHoleDto h in WallHoleList)
            {
                copy.WallHoleList.Add(h == null ? null : h.Clone());
            }
        }
        copy.YaoXianList = YaoXianList == null ? null : new List<YaoXianDto>(YaoXianList);
        copy.WallCustomImageList = WallCustomImageList == null ? null : new List<RoomWallUserCustomImage>(WallCustomImageList);
        return copy;
    }

    /// <summary>A new, live wall between two points, with a fresh GUID.</summary>
    public static RoomWallDto CreateWallByStartAndEndPointGUID(string beginPointGUID, string endPointGUID)
    {
        RoomWallDto wall = new RoomWallDto();
        wall.gUID = Guid.NewGuid().ToString();
        wall.BeginPointGUID = beginPointGUID;
        wall.EndPointGUID = endPointGUID;
        wall.DeleteStatus = (int)DeleteStatus_Enum.Not_Deleted;
        return wall;
    }

    /// <summary>
    /// Sets the rooms on the two faces of the wall: side A takes the first live room whose outline
    /// holds both end points, side B the second one. True when the wall links two rooms.
    /// </summary>
    public bool createRelationRoom()
    {
        if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.RoomList == null)
        {
            return false;
        }
        List<string> rooms = new List<string>();
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room != null && room.DeleteStatus != (int)DeleteStatus_Enum.Deleted && room.PointGUIDList != null
                && room.PointGUIDList.Contains(BeginPointGUID) && room.PointGUIDList.Contains(EndPointGUID))
            {
                rooms.Add(room.gUID);
            }
        }
        if (rooms.Count > 0)
        {
            WallmeshARoomGuid = rooms[0];
            RoomDtoGuid = rooms[0];
        }
        if (rooms.Count > 1)
        {
            WallmeshBRoomGuid = rooms[1];
        }
        return rooms.Count > 1;
    }

}
