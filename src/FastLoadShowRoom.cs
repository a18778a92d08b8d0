using UnityEngine;

/// <summary>
/// "Quick copy" of a show room into the plan: the host sends a show room (or one group of it) and
/// the user drags it into place; isFastLoad is true while that is going on, so the plan tools
/// leave taps and drags to it.
/// </summary>
public class FastLoadShowRoom : MonoBehaviour
{
    public static FastLoadShowRoom current;

    /// <summary>True while a show room is being copied into the plan.</summary>
    [HideInInspector]
    public bool isFastLoad;

    /// <summary>The show-room data the host sent last (LoadQuickCopy / CreateUseSingleGroup).</summary>
    [HideInInspector]
    public string quickCopyJson;

    void Awake()
    {
        current = this;
    }

    /// <summary>Starts copying the show room in json into the plan.</summary>
    public void LoadQuickCopy(string json)
    {
        quickCopyJson = json;
        isFastLoad = true;
        ShareMethods.shareMethods.AddLogStrMessage("FastLoadShowRoom.LoadQuickCopy", false);
    }

    /// <summary>Starts copying one group of a show room.</summary>
    public void CreateUseSingleGroup(string json)
    {
        quickCopyJson = json;
        isFastLoad = true;
        ShareMethods.shareMethods.AddLogStrMessage("FastLoadShowRoom.CreateUseSingleGroup", false);
    }

    /// <summary>The copy was placed: the quick-copy mode ends.</summary>
    public void QuickCopyShowroomChangeComplete()
    {
        isFastLoad = false;
        quickCopyJson = null;
    }

    /// <summary>The quick copy was cancelled: the mode ends.</summary>
    public void CancelSuDa()
    {
        isFastLoad = false;
        quickCopyJson = null;
    }

    /// <summary>
    /// Empties a room before a generated layout replaces it (or before the room is restored when
    /// one is cancelled): its products are marked deleted and their 2D and 3D objects destroyed, so
    /// the room's products are made again from the data. Doors, windows and openings belong to the
    /// walls and stay.
    /// </summary>
    public void ClearChooseRoomAllProduct(RoomDto room)
    {
        ShareMethods.shareMethods.AddLogStrMessage("FastLoadShowRoom.ClearChooseRoomAllProduct " + (room != null ? room.gUID : ""), false);
        if (room == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proDto != null && proDto.DeleteStatus != 1 && !string.IsNullOrEmpty(proDto.RoomDtoGuid) && proDto.RoomDtoGuid.Contains(room.gUID))
            {
                ShareMethods.shareMethods.deleteDefaultLightByProGUID(proDto.gUID);
                ShareMethods.shareMethods.removeProToUsed(proDto.productID);
                proDto.DeleteStatus = 1;
                GameObject obj2D = ShareMethods.GetProductGObj(proDto.gUID);
                if (obj2D != null)
                {
                    if (FurnitureSize2D.Instance != null)
                    {
                        FurnitureSize2D.Instance.DestroyLabel(obj2D.name);
                    }
                    DestroyImmediate(obj2D);
                }
                GameObject obj3D = ShareMethods.GetProduct3DGObj(proDto.gUID);
                if (obj3D != null)
                {
                    DestroyImmediate(obj3D);
                }
            }
        }
        room.RoomProductDtoGUIDList.Clear();
    }
}
