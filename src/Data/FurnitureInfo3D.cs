using System;
using System.Collections.Generic;
using UnityEngine;

public class FurnitureInfo3D : MonoBehaviour
{
    public BoDaXianDto boDaXianDto;
    public List<GameObject> currentOverlapFurs = new List<GameObject>();
    public Products dtoParms;
    public GameObject furniture;
    public bool isNewPinHua;
    public string myProGUID;
    public ProduceSortList myProSort;
    public int myType;
    public GameObject parentWall;
    public YaoXianDto yaoXianDto;

    /// <summary>The product record of this object, or null.</summary>
    public RoomProductDto GetMyProductDto()
    {
        return ShareMethods.GetProductDataByGUID(myProGUID);
    }

    /// <summary>The door record of this object; with containDeleted a deleted one is found too.</summary>
    public RoomWallDoorDto GetMyDoorDto(bool containDeleted)
    {
        RoomWallDoorDto found = ShareMethods.GetDoorDataByGUID(myProGUID);
        if (found == null && containDeleted)
        {
            foreach (RoomWallDto w in AllWalls())
            {
                foreach (RoomWallDoorDto d in w.WallDoorList ?? new List<RoomWallDoorDto>())
                {
                    if (d != null && d.gUID == myProGUID) { return d; }
                }
            }
        }
        return found;
    }

    /// <summary>The window record of this object; with containDeleted a deleted one is found too.</summary>
    public RoomWallWindowDto GetMyWinDto(bool containDeleted)
    {
        RoomWallWindowDto found = ShareMethods.GetWindowDataByGUID(myProGUID);
        if (found == null && containDeleted)
        {
            foreach (RoomWallDto w in AllWalls())
            {
                foreach (RoomWallWindowDto d in w.WallWindowList ?? new List<RoomWallWindowDto>())
                {
                    if (d != null && d.gUID == myProGUID) { return d; }
                }
            }
        }
        return found;
    }

    /// <summary>The opening record of this object; with containDeleted a deleted one is found too.</summary>
    public RoomWallHoleDto GetMyHoleDto(bool containDeleted)
    {
        RoomWallHoleDto found = ShareMethods.GetHoleDataByGUID(myProGUID);
        if (found == null && containDeleted)
        {
            foreach (RoomWallDto w in AllWalls())
            {
                foreach (RoomWallHoleDto d in w.WallHoleList ?? new List<RoomWallHoleDto>())
                {
                    if (d != null && d.gUID == myProGUID) { return d; }
                }
            }
        }
        return found;
    }

    private static List<RoomWallDto> AllWalls()
    {
        List<RoomWallDto> walls = new List<RoomWallDto>();
        if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.WallList != null)
        {
            foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
            {
                if (w != null) { walls.Add(w); }
            }
        }
        return walls;
    }

    /// <summary>
    /// True when the record behind this object is gone or deleted (product, door, window or
    /// opening, by myType: 0 product, 1 door, 2 window, 3 opening).
    /// </summary>
    public bool CheckMyProDeleteStatus()
    {
        switch (myType)
        {
            case 1: return GetMyDoorDto(false) == null;
            case 2: return GetMyWinDto(false) == null;
            case 3: return GetMyHoleDto(false) == null;
            default: return GetMyProductDto() == null;
        }
    }

    /// <summary>Shallow copy (the same scene objects and records).</summary>
    public FurnitureInfo3D Clone()
    {
        FurnitureInfo3D copy = (FurnitureInfo3D)this.MemberwiseClone();
        copy.currentOverlapFurs = currentOverlapFurs == null ? null : new List<GameObject>(currentOverlapFurs);
        return copy;
    }

}
