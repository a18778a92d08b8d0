/*
 * Represents one plan point by GUID, coordinates and delete status. The relation helpers scan the
 * global wall list in ShareMethods.currentProgramData and pick walls that start or end at this
 * point. They return either the far endpoints or the wall GUIDs. Two static factories build points
 * from scanning and LIDAR inputs, and the LIDAR one rescales and mirrors y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoomPointDto
{
    public string id { get; set; }
    public string gUID { get; set; }


    public double x { get; set; }

    public double y { get; set; }

    public string RoomDtoGuid { get; set; }
    public int DeleteStatus { get; set; }

    /// <summary>
    /// Only a DeleteStatus of exactly 1 counts as deleted.
    /// </summary>
    public bool IsNullOrDeleted()
    {
        if (this == null || this.DeleteStatus == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every field is a string, number or bool, so the shallow copy can be changed without
    /// affecting this point.
    /// </summary>
    public RoomPointDto Clone()
    {
        return (RoomPointDto)this.MemberwiseClone();
    }


    /// <summary>
    /// Collects the far endpoint of each non-deleted wall touching this point, without duplicates.
    /// Example: walls A-B, B-C and C-B give [A, C] for point B.
    /// </summary>
    public List<string> GetAllRelationPointGUIDs()
    {
        List<string> vs = new List<string>();
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if (item != null && item.DeleteStatus != (int)DeleteStatus_Enum.Deleted)
            {
                if (item.BeginPointGUID == this.gUID)
                {
                    if (!vs.Contains(item.EndPointGUID))
                    {
                        vs.Add(item.EndPointGUID);
                    }
                }
                else if (item.EndPointGUID == this.gUID)
                {
                    if (!vs.Contains(item.BeginPointGUID))
                    {
                        vs.Add(item.BeginPointGUID);
                    }
                }
            }
        }
        return vs;
    }
    /// <summary>
    /// Returns GUIDs of the non-deleted walls that start or end at this point, each listed once.
    /// </summary>
    public List<string> GetAllRelationWallGUIDs()
    {
        List<string> vs = new List<string>();
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if (item != null && item.DeleteStatus != (int)DeleteStatus_Enum.Deleted)
            {
                if (item.BeginPointGUID == this.gUID)
                {
                    if (!vs.Contains(item.gUID))
                    {
                        vs.Add(item.gUID);
                    }
                }
                else if (item.EndPointGUID == this.gUID)
                {
                    if (!vs.Contains(item.gUID))
                    {
                        vs.Add(item.gUID);
                    }
                }
            }
        }
        return vs;
    }




    public static RoomPointDto CreatePointByScaningPoint(ScanningPointDtoV2 v2)
    {
        RoomPointDto roomPointDto = new RoomPointDto()
        {
            x = v2.x,
            y = v2.y,
            gUID = v2.gUID,
            DeleteStatus = (int)DeleteStatus_Enum.Not_Deleted,
        };
        return roomPointDto;
    }
    public static RoomPointDto CreatePointByLIDARPoint(LIDARPointDto v2)
    {
        // Coordinates are multiplied by 100 and y is negated, so LIDAR (1.25, 0.5) becomes (125,
        // -50).
        RoomPointDto roomPointDto = new RoomPointDto()
        {
            x = v2.x * 100,
            y = -v2.y * 100,
            gUID = v2.gUID,
            DeleteStatus = (int)DeleteStatus_Enum.Not_Deleted,
        };
        return roomPointDto;
    }

    /// <summary>
    /// Narrows the double coordinates to float, so very large or precise values lose digits.
    /// </summary>
    public Vector2 MyV2()
    {
        return new Vector2((float)x,(float)y);
    }
    public bool changeXnum { get; set; }
    public bool changeYnum { get; set; }
}
