using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Size labels of furniture and groups in the 2D plan. Labels are kept by the name of the 2D
/// object they belong to; products are also kept by their "productID_length_width" key, the key
/// ChangeProduct uses when a product's size changes.
/// </summary>
public class FurnitureSize2D : MonoBehaviour
{
    public static FurnitureSize2D Instance;

    /// <summary>Label objects by the name of the 2D object they mark.</summary>
    readonly Dictionary<string, GameObject> labels = new Dictionary<string, GameObject>();

    /// <summary>Product GUIDs by "productID_length_width".</summary>
    readonly Dictionary<string, List<string>> sizeKeyProducts = new Dictionary<string, List<string>>();

    /// <summary>Plan zoom factor applied to the labels (1 / the plan parent's scale).</summary>
    [HideInInspector]
    public float numScale = 1f;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Keeps labels readable at the plan's new zoom: each label is scaled by the factor.</summary>
    public void changeNumScale(float scale)
    {
        numScale = scale;
        foreach (GameObject label in labels.Values)
        {
            if (label != null)
            {
                label.transform.localScale = new Vector3(scale, scale, 1f);
            }
        }
    }

    static string SizeKey(RoomProductDto dto)
    {
        if (dto == null || string.IsNullOrEmpty(dto.realSize))
        {
            return null;
        }
        string[] size = dto.realSize.Split('_');
        if (size.Length < 2)
        {
            return null;
        }
        return dto.productID + "_" + size[0] + "_" + size[1];
    }

    /// <summary>Removes a product from the size key it had before its size changed.</summary>
    public void proChangeSizeDeleteOldKey(string oldKey, string productGUID)
    {
        List<string> guids;
        if (!string.IsNullOrEmpty(oldKey) && sizeKeyProducts.TryGetValue(oldKey, out guids))
        {
            guids.Remove(productGUID);
            if (guids.Count == 0)
            {
                sizeKeyProducts.Remove(oldKey);
            }
        }
    }

    /// <summary>A product was deleted: it leaves its size key.</summary>
    public void deleteFurnitureChangeFurnitureLabel(RoomProductDto dto, GameObject obj2D, GameObject obj3D)
    {
        if (dto != null)
        {
            proChangeSizeDeleteOldKey(SizeKey(dto), dto.gUID);
        }
    }

    /// <summary>Destroys the label of the 2D object with this name.</summary>
    public void DestroyLabel(string objName)
    {
        GameObject label;
        if (objName != null && labels.TryGetValue(objName, out label))
        {
            labels.Remove(objName);
            if (label != null)
            {
                Destroy(label);
            }
        }
    }

    /// <summary>
    /// Records the product of a 2D furniture object under its size key. Drawing the label text is
    /// done by code that is not in the sources.
    /// </summary>
    public void SetFurnitureLabel(Transform obj2D, bool isRefresh = false)
    {
        if (obj2D == null)
        {
            return;
        }
        RoomProductDto dto = null;
        if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.RoomProductDtoList != null)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item != null && item.DeleteStatus != 1 && item.gUID == obj2D.name)
                {
                    dto = item;
                    break;
                }
            }
        }
        string key = SizeKey(dto);
        if (key == null)
        {
            return;
        }
        List<string> guids;
        if (!sizeKeyProducts.TryGetValue(key, out guids))
        {
            guids = new List<string>();
            sizeKeyProducts.Add(key, guids);
        }
        if (!guids.Contains(dto.gUID))
        {
            guids.Add(dto.gUID);
        }
    }

    /// <summary>Refreshes the labels of every product in a group (see SetFurnitureLabel).</summary>
    public void GroupSetLabels(HouseGroupProduct group, bool isRefresh = false)
    {
        if (group == null || GroupController.Instance == null)
        {
            return;
        }
        foreach (string guid in GroupController.Instance.GetGroupAllSubProduct(group))
        {
            GameObject obj = ShareMethods.GetProductGObj(guid);
            if (obj != null)
            {
                SetFurnitureLabel(obj.transform, isRefresh);
            }
        }
    }
}
