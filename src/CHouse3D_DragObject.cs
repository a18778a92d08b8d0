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

    /// <summary>
    /// The materials of a mini-version model: each of the product's materials (ModelMaterialList)
    /// takes the texture it names (ModelTextureID in the first model's ModelMakeUPList), downloaded
    /// through DownloadManage and put on the parts whose material has the material's name (all parts
    /// when the model names none). The texture bundles are encrypted and not decoded, so what is put
    /// on is DownloadManage's blank placeholder.
    /// </summary>
    public void SetMiniVersion3DProTexture(GameObject obj3D, Products product)
    {
        ProductModels model = product != null && product.ModelList != null && product.ModelList.Count > 0 ? product.ModelList[0] : null;
        if (obj3D == null || model == null)
        {
            return;
        }
        foreach (ProductMaterial material in model.ModelMaterialList)
        {
            ProductModelTextures texture = model.ModelMakeUPList.Find(t => material.ModelTextureID.HasValue && t.ID == material.ModelTextureID.Value.ToString());
            if (texture == null)
            {
                continue;
            }
            string name = material.Name;
            DownloadManage.downloadManage.downloadTestureAsset2(texture.ImageU3DUrl, texture.ImageU3DFileResourceSize, null, 0, null, 0,
                (tex, obj, pro, url) => PutTexture(obj, tex, name), obj3D, product);
        }
    }

    /// <summary>
    /// The textures of a loaded product model: the first makeup of its first model
    /// (ModelMakeUPList[0]) is downloaded through DownloadManage and put on every part of the
    /// model. The bundles are encrypted and not decoded: the blank placeholder is what is put on.
    /// </summary>
    public IEnumerator DownLoadTexture(GameObject obj3D, Products product)
    {
        ProductModels model = product != null && product.ModelList != null && product.ModelList.Count > 0 ? product.ModelList[0] : null;
        if (obj3D == null || model == null || model.ModelMakeUPList.Count == 0)
        {
            yield break;
        }
        ProductModelTextures texture = model.ModelMakeUPList[0];
        bool done = false;
        DownloadManage.downloadManage.downloadTestureAsset2(texture.ImageU3DUrl, texture.ImageU3DFileResourceSize, null, 0, null, 0,
            (tex, obj, pro, url) => { PutTexture(obj, tex, null); done = true; }, obj3D, product);
        while (!done)
        {
            yield return null;
        }
    }

    /// <summary>The texture on the parts of obj whose material is named materialName (every part when null).</summary>
    static void PutTexture(GameObject obj, Texture2D tex, string materialName)
    {
        if (obj == null || tex == null)
        {
            return;
        }
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
        {
            if (r.material != null && (string.IsNullOrEmpty(materialName) || r.material.name.Replace(" (Instance)", "") == materialName))
            {
                r.material.mainTexture = tex;
            }
        }
    }

    // The members below add extra objects to 3D products. Their work is done by code that is not in
    // the sources; each logs the request.

    /// <summary>
    /// A column's skirting ("…_TiJiaoXian") or crown ("…_DingXian") line: a band round the column
    /// object where it stands, height cm high, the skirting from the column's foot, the crown down
    /// from its top (its real height, mm); under the skirting or crown parent, tagged TiJiaoXian /
    /// DingXian (a double tap opens its height panel), with the line product's texture.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianGObjToZhuZi(RoomProductDto pillar, string name, GameObject pillarObj, Products lineProduct, double height)
    {
        if (pillar == null || pillarObj == null)
        {
            return;
        }
        bool isDingXian = name.EndsWith("_DingXian");
        GameObject parent = isDingXian ? GlobalObject.dingxianParent : GlobalObject.tijiaoxianParent;
        GameObject band = ShareMethods.GetSubGameObjectBySubName(parent, name);
        if (band == null)
        {
            band = DownloadAndCreateAssect.LineBandObject(name, isDingXian ? "DingXian" : "TiJiaoXian", parent);
        }
        string[] size = (pillar.realSize ?? "").Split('_');
        float top = (size.Length > 2 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]) : 0f) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        float lineHeight = (float)height / ShareMethods.exceptNum;
        DownloadAndCreateAssect.SetColumnBand(band, pillar, pillarObj, isDingXian ? top - lineHeight : 0f, isDingXian ? top : lineHeight);
        DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(lineProduct, band);
    }

    public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage image, bool isLoad, bool isSelect)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_DragObject.CreateCustomImageTo3D", false);
        yield break;
    }
}
