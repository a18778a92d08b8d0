using System.Collections;
using System.Collections.Generic;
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
        float lineHeight = (float)(height > 0 ? height : DownloadAndCreateAssect.LineProductHeight(lineProduct)) / ShareMethods.exceptNum;
        DownloadAndCreateAssect.SetColumnBand(band, pillar, pillarObj, isDingXian ? top - lineHeight : 0f, isDingXian ? top : lineHeight);
        DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(lineProduct, band);
    }

    /// <summary>
    /// A user's picture (HouseUsedCustomImage) in the 3D house: a flat quad named by its GUID
    /// (tag CustomImage, which the 3D taps and the render request look for; its four corners are its
    /// mesh's first vertices), with the picture's texture downloaded onto it (the user image's
    /// DownloadUrl). On a wall (WallGUID a wall) it lies on the face WallMeshName names ("…B": face
    /// B, else face A): centred (JuZhong) at its coordinate ("x_height_z" in 3D units) with its
    /// Width × Height (in mm, as products' sizes), tiled or stretched over the whole face otherwise.
    /// Otherwise (WallGUID naming a room's floor or ceiling) it lies on that room's floor or under
    /// its ceiling at its coordinate. One made before is made again. isSelect: it becomes the
    /// chosen object of the 3D view. (isLoad: the callers' loading flag; nothing here depends on it.)
    /// </summary>
    public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage image, bool isLoad, bool isSelect)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_DragObject.CreateCustomImageTo3D", false);
        if (image == null || image.State == 1 || string.IsNullOrEmpty(image.gUID) || string.IsNullOrEmpty(image.WallGUID) || CHouse3D.cHouse3D == null)
        {
            yield break;
        }
        float mmTo3D = 1f / ShareMethods.furnitureScale / ShareMethods.exceptNum;
        float w = (float)image.Width * mmTo3D;
        float h = image.Height * mmTo3D;
        string[] c = string.IsNullOrEmpty(image.coordinate) ? new string[0] : image.coordinate.Split('_');
        float[] at = new float[c.Length];
        for (int i = 0; i < c.Length; i++)
        {
            at[i] = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(c[i]);
        }
        Vector3[] corners = null;
        GameObject parent = null;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(image.WallGUID);
        RoomPointDto begin = null;
        RoomPointDto end = null;
        if (wall != null)
        {
            ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        }
        if (wall != null && begin != null && end != null && ShareMethods.GetWall3DGObj(wall) != null)
        {
            parent = ShareMethods.GetWall3DGObj(wall);
            Vector2 a = begin.MyV2() / ShareMethods.exceptNum;
            Vector2 b = end.MyV2() / ShareMethods.exceptNum;
            float length = Vector2.Distance(a, b);
            if (length <= 0f)
            {
                yield break;
            }
            Vector2 dir = (b - a) / length;
            Vector2 left = new Vector2(-dir.y, dir.x);
            // face A looks into room WallmeshARoomGuid (as CHouse3D.CreateWinAndDoorWallMesh builds it)
            bool aOnLeft = true;
            RoomDto roomA = ShareMethods.GetRoomDtoDataByGUID(wall.WallmeshARoomGuid);
            if (roomA != null)
            {
                List<Vector2> outline = new List<Vector2>();
                foreach (string pointGUID in roomA.PointGUIDList)
                {
                    RoomPointDto p = ShareMethods.GetPointDataByGUID(pointGUID);
                    if (p != null)
                    {
                        outline.Add(p.MyV2() / ShareMethods.exceptNum);
                    }
                }
                aOnLeft = !DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(outline, (a + b) / 2f + left * 0.01f);
            }
            bool faceB = image.WallMeshName != null && image.WallMeshName.ToLower().Contains("b");
            Vector2 side = (aOnLeft != faceB) ? left : left * -1f;
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(faceB ? wall.WallmeshBRoomGuid : wall.WallmeshARoomGuid);
            float roomHeight = ShareMethods.returnRoomHeight(room);
            float along = length / 2f;
            float y = roomHeight / 2f;
            if (image.ShowType == CustomImageType.JuZhong && at.Length >= 3)
            {
                along = Vector2.Dot(new Vector2(at[0], at[2]) - a, dir);
                y = at[1];
            }
            else if (image.ShowType != CustomImageType.JuZhong)
            {
                w = length;
                h = roomHeight;
            }
            // just off the face, half the thickness from the centre line (as the faces stand)
            Vector2 centre = a + dir * along + side * ((float)wall.thickness / ShareMethods.exceptNum + 0.002f);
            Vector2 half = dir * (w / 2f);
            corners = new[]
            {
                new Vector3(centre.x - half.x, y - h / 2f, centre.y - half.y),
                new Vector3(centre.x - half.x, y + h / 2f, centre.y - half.y),
                new Vector3(centre.x + half.x, y + h / 2f, centre.y + half.y),
                new Vector3(centre.x + half.x, y - h / 2f, centre.y + half.y),
            };
        }
        else
        {
            RoomDto room = null;
            foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
            {
                if (r != null && r.DeleteStatus != 1 && !string.IsNullOrEmpty(r.gUID) && image.WallGUID.Contains(r.gUID))
                {
                    room = r;
                    break;
                }
            }
            if (room == null || at.Length < 2)
            {
                yield break;
            }
            parent = CHouse3D.cHouse3D.gameObject;
            float y = image.WallGUID.Contains("Ceil") ? ShareMethods.returnRoomHeight(room) - 0.002f : 0.002f;
            float x = at[0];
            float z = at.Length >= 3 ? at[2] : at[1];
            corners = new[]
            {
                new Vector3(x - w / 2f, y, z - h / 2f),
                new Vector3(x - w / 2f, y, z + h / 2f),
                new Vector3(x + w / 2f, y, z + h / 2f),
                new Vector3(x + w / 2f, y, z - h / 2f),
            };
        }
        Transform old = parent.transform.Find(image.gUID);
        GameObject obj = old != null ? old.gameObject : new GameObject(image.gUID, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
        obj.transform.SetParent(parent.transform, false);
        obj.tag = "CustomImage";
        Mesh mesh = new Mesh();
        mesh.name = image.gUID;
        mesh.vertices = corners;
        mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3, 0, 2, 1, 0, 3, 2 };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        obj.GetComponent<MeshFilter>().mesh = mesh;
        obj.GetComponent<MeshCollider>().sharedMesh = mesh;
        UserCustomImage picture = CSencesController.Instance.fnGetUserCustomImageLocal(image.ImageGUID);
        if (picture != null && !string.IsNullOrEmpty(picture.DownloadUrl))
        {
            DownloadManage.downloadManage.downloadTestureAsset2(picture.DownloadUrl, 0, null, 0, null, 0, (tex, o, p, url) =>
            {
                if (tex != null && o != null && o.GetComponent<Renderer>() != null)
                {
                    o.GetComponent<Renderer>().material.mainTexture = tex;
                }
            }, obj, null);
        }
        if (isSelect)
        {
            CHouse3D.cHouse3D.currentChooseProduct = obj;
        }
        yield return null;
    }
}
