using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A session of changing the materials of one product's parts (ShareMethods.miniModelChangMaterial):
/// opening it keeps each part's colour and texture, so the change can be undone (restoreDefault)
/// or dropped when the session closes without saving. Each part (renderer) is one entry of the
/// list the panels show. A library material put on a part (changeMiniModelMat) is kept in the
/// product's record (miniModelChangeMat) when the session closes with save.
/// </summary>
public class MiniModelChangeMaterial
{
    class PartState
    {
        public Renderer renderer;
        public Color color;
        public Texture texture;
    }

    GameObject curProduct;
    readonly List<PartState> original = new List<PartState>();
    readonly List<RoomProductMiniModelChangeMat> changes = new List<RoomProductMiniModelChangeMat>();
    bool isModified;

    /// <summary>Starts a session on product and lists its parts.</summary>
    public List<MiniModelMaterialData> openMiniModelChangeMat(GameObject product)
    {
        curProduct = product;
        isModified = false;
        original.Clear();
        changes.Clear();
        if (product != null)
        {
            foreach (Renderer r in product.GetComponentsInChildren<Renderer>(true))
            {
                if (r.material != null)
                {
                    original.Add(new PartState { renderer = r, color = r.material.color, texture = r.material.mainTexture });
                }
            }
        }
        return ReturnNowMaterials(product);
    }

    /// <summary>The parts of product as they are now (one entry per part).</summary>
    public List<MiniModelMaterialData> ReturnNowMaterials(GameObject product)
    {
        List<MiniModelMaterialData> result = new List<MiniModelMaterialData>();
        if (product != null)
        {
            foreach (Renderer r in product.GetComponentsInChildren<Renderer>(true))
            {
                if (r.material != null)
                {
                    result.Add(new MiniModelMaterialData { subModelMatName = r.material.name.Replace(" (Instance)", "") });
                }
            }
        }
        return result;
    }

    /// <summary>Whether anything was changed in this session.</summary>
    public bool getMiniModelIsModified()
    {
        return isModified;
    }

    /// <summary>Puts every part back as it was when the session opened.</summary>
    public void restoreDefault()
    {
        foreach (PartState p in original)
        {
            if (p.renderer != null && p.renderer.material != null)
            {
                p.renderer.material.color = p.color;
                p.renderer.material.mainTexture = p.texture;
            }
        }
        changes.Clear();
        isModified = true;
    }

    /// <summary>
    /// Puts a library material on a part (its index in the list of ReturnNowMaterials): the part
    /// shows the material's texture, and the change (the part's material name, the material, its
    /// size as the part's texture size) waits for the session's save.
    /// </summary>
    public void changeMiniModelMat(int part, MaterialLibraryData mat)
    {
        List<Renderer> parts = new List<Renderer>(curProduct.GetComponentsInChildren<Renderer>(true)).FindAll(r => r.material != null);
        Renderer renderer = parts[part];
        string matName = renderer.material.name.Replace(" (Instance)", "");
        changes.RemoveAll(c => c.subModelMatName == matName);
        changes.Add(new RoomProductMiniModelChangeMat { subModelMatName = matName, matLibraryID = mat.ID, sizeWidth = mat.Length, sizeHeight = mat.Width, deffaultSizeWidth = mat.Length, deffaultSizeHeight = mat.Width });
        isModified = true;
        DownloadManage.downloadManage.downloadTestureAsset2(mat.ImageU3DUrl, 0, null, 0, null, 0, (tex, obj, product, url) =>
        {
            if (tex != null && renderer != null)
            {
                renderer.material.mainTexture = tex;
            }
        }, renderer.gameObject, null);
    }

    /// <summary>
    /// Ends the session; with save the product's record keeps the parts' changed materials (one
    /// entry a part's material name), without the parts go back to how they were.
    /// </summary>
    public void closeMiniModelChangeMat(bool save)
    {
        if (!save)
        {
            restoreDefault();
        }
        RoomProductDto record = curProduct != null ? ShareMethods.GetProductDataByGUID(curProduct.name) : null;
        if (record != null)
        {
            foreach (RoomProductMiniModelChangeMat change in changes)
            {
                record.miniModelChangeMat.RemoveAll(c => c.subModelMatName == change.subModelMatName);
                record.miniModelChangeMat.Add(change);
            }
        }
        changes.Clear();
        original.Clear();
        curProduct = null;
        isModified = false;
    }

    /// <summary>Clears the highlight left on the chosen part (nothing is highlighted by this class).</summary>
    public void ResetLightState()
    {
    }

    /// <summary>
    /// Applies a product's saved part materials (its record's RoomProductMiniModelChangeMat list) to
    /// its object: each part whose material has the entry's name (subModelMatName) takes the
    /// entry's texture size, as repeats of the library material's own size over it
    /// (deffaultSize / size), and its offset (texOffset over the size). The library material's
    /// picture is not among the catalogue data here (MaterialLibraryData holds none), so the part
    /// keeps the texture it has.
    /// </summary>
    public void setMiniModelMatByData(GameObject obj, List<RoomProductMiniModelChangeMat> data, string productID, bool isRecord)
    {
        if (obj == null || data == null)
        {
            return;
        }
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
        {
            if (r.material == null)
            {
                continue;
            }
            string matName = r.material.name.Replace(" (Instance)", "");
            RoomProductMiniModelChangeMat change = data.Find(d => d != null && d.subModelMatName == matName);
            if (change == null || change.sizeWidth <= 0 || change.sizeHeight <= 0)
            {
                continue;
            }
            if (change.deffaultSizeWidth > 0 && change.deffaultSizeHeight > 0)
            {
                r.material.mainTextureScale = new Vector2((float)(change.deffaultSizeWidth / change.sizeWidth), (float)(change.deffaultSizeHeight / change.sizeHeight));
            }
            r.material.mainTextureOffset = new Vector2((float)(change.texOffsetX / change.sizeWidth), (float)(change.texOffsetY / change.sizeHeight));
        }
    }
}
