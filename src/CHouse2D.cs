using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 2D plan's product handling on the "HouseAnchor" object: which room a product stands in,
/// the 3D loading placeholder made for a 2D box, and the host's group and align commands.
/// Plan coordinates are in plan units; the 3D scene uses them divided by ShareMethods.exceptNum.
/// </summary>
public class CHouse2D : MonoBehaviour
{
    public static CHouse2D cHouse2D;

    /// <summary>Prefab of the 2D loading box shown while a product downloads.</summary>
    public GameObject ga2DBox;

    void Awake()
    {
        cHouse2D = this;
    }

    static RoomProductDto FindProduct(string guid)
    {
        if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.RoomProductDtoList == null)
        {
            return null;
        }
        foreach (RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (dto != null && dto.DeleteStatus != 1 && dto.gUID == guid)
            {
                return dto;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves a product's record into a room: it leaves the product list of any other room, joins
    /// the new room's list, and its RoomDtoGuid names the room.
    /// </summary>
    public void SetProductInRoomByGUID(string productGUID, string roomGUID)
    {
        RoomProductDto dto = FindProduct(productGUID);
        if (dto == null || ShareMethods.currentProgramData.RoomList == null)
        {
            return;
        }
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room == null)
            {
                continue;
            }
            if (room.gUID == roomGUID)
            {
                if (!room.RoomProductDtoGUIDList.Contains(productGUID))
                {
                    room.RoomProductDtoGUIDList.Add(productGUID);
                }
            }
            else
            {
                room.RoomProductDtoGUIDList.Remove(productGUID);
            }
        }
        dto.RoomDtoGuid = roomGUID;
    }

    /// <summary>Puts the product of a 2D object (named after its GUID) in the room under it.</summary>
    public void SetProductInRoom(GameObject obj2D)
    {
        if (obj2D == null)
        {
            return;
        }
        Vector3 p = obj2D.transform.localPosition;
        string roomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(p.x, p.y));
        if (!string.IsNullOrEmpty(roomGUID))
        {
            SetProductInRoomByGUID(obj2D.name, roomGUID);
        }
    }

    /// <summary>
    /// A 2D product finished moving: its record takes the new position ("x_y" in plan units) and
    /// the room under it.
    /// </summary>
    public void MoveProductEnd(GameObject obj2D, bool isRecord)
    {
        if (obj2D == null)
        {
            return;
        }
        RoomProductDto dto = FindProduct(obj2D.name);
        if (dto != null)
        {
            Vector3 p = obj2D.transform.localPosition;
            dto.coordinate = p.x.ToString() + "_" + p.y.ToString();
        }
        SetProductInRoom(obj2D);
    }

    /// <summary>
    /// Makes the 3D placeholder shown while a product downloads: an object named name under the
    /// 3D furniture root, at the 2D position (plan units) and height marginFloor, scaled by exceptNum.
    /// The last argument (null at its one caller) is not used.
    /// </summary>
    public void fnStartLoadBoxIn3D(Products product, Vector2 pos2D, GameObject box2D, out GameObject box3D, string name,
        float marginFloor, int modelLength, int modelWidth, int modelHeight, object extra = null)
    {
        box3D = new GameObject(name);
        Transform root = GlobalObject.furniturePanel != null ? GlobalObject.furniturePanel.transform : null;
        if (root != null)
        {
            box3D.transform.parent = root;
        }
        box3D.transform.localPosition = new Vector3(pos2D.x / ShareMethods.exceptNum, marginFloor / ShareMethods.exceptNum, pos2D.y / ShareMethods.exceptNum);
        if (modelLength > 0 && modelWidth > 0 && modelHeight > 0)
        {
            box3D.transform.localScale = new Vector3(modelLength / ShareMethods.exceptNum / ShareMethods.furnitureScale,
                modelHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, modelWidth / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }
    }

    // The members below lay out surround chairs, split groups and align furniture. Their work is
    // done by code that is not in the sources; each logs the request.

    public void changeAroundyiziRotationwith(double mainX, double mainY, double mainLength, double mainWidth, int angle,
        RoomProductDto firstProduct, float aroundSpace, float mainSpace, int aroundType, List<RoomProductDto> products)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse2D.changeAroundyiziRotationwith " + angle, false);
    }

    public void SplitGroupClick()
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse2D.SplitGroupClick", false);
    }

    public void SetFurnitureAlignLocation()
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse2D.SetFurnitureAlignLocation", false);
    }
}
