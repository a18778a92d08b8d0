using System.Collections;
using UnityEngine;

/// <summary>
/// Dresses and adds objects in the 3D view: textures of loaded product models, user images put on
/// walls by dragging, and skirting/top lines around pillars. isSolution is true while a saved
/// plan is being read (DrawRoomScript sets it around the read).
/// </summary>
public class CHouse3D_DragObject : MonoBehaviour
{
    public static CHouse3D_DragObject current;

    /// <summary>True while a saved plan is being read.</summary>
    public static bool isSolution;

    /// <summary>Screen point where dragging a user image began (fingerBeginEventCreateUserCustomImage).</summary>
    [HideInInspector]
    public Vector2 customImageBeginPos;

    [HideInInspector]
    public bool isDragCustomImage;

    void Awake()
    {
        current = this;
    }

    /// <summary>Starts dragging a user image into the 3D view at a screen point.</summary>
    public void fingerBeginEventCreateUserCustomImage(Vector2 pos)
    {
        customImageBeginPos = pos;
        isDragCustomImage = true;
    }

    /// <summary>
    /// Drops the dragged user image (id) at a screen point. Placing it on the wall under the point
    /// is done by code that is not in the sources; the drop is logged.
    /// </summary>
    public void fingerUpEventCreateUserCustomImage(Vector2 pos, string imageID)
    {
        isDragCustomImage = false;
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_DragObject.fingerUpEventCreateUserCustomImage " + imageID, false);
    }

    // The members below put textures and extra objects on 3D products. Their work is done by code
    // that is not in the sources; each logs the request.

    public void SetMiniVersion3DProTexture(GameObject obj3D, Products product)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_DragObject.SetMiniVersion3DProTexture " + (product != null ? product.ID : ""), false);
    }

    public IEnumerator DownLoadTexture(GameObject obj3D, Products product)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_DragObject.DownLoadTexture " + (product != null ? product.ID : ""), false);
        yield break;
    }

    public void CreateTiJiaoXianAndDingXianGObjToZhuZi(RoomProductDto pillar, string name, GameObject pillarObj, Products lineProduct, double height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_DragObject.CreateTiJiaoXianAndDingXianGObjToZhuZi " + name, false);
    }

    public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage image, bool isLoad, bool isSelect)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_DragObject.CreateCustomImageTo3D", false);
        yield break;
    }
}
