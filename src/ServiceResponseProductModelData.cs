/*
 * Converts one server model record of a product into the local ProductModels type, copying its
 * file URL, size and dimensions and converting its materials and textures. Materials get the
 * product and model IDs as ints. Textures get them as strings together with the model's whole
 * SubGroups list, so every texture receives all subgroups.
 */
using System.Collections.Generic;

public class ServiceResponseProductModelData {
    public int ID { get; set; }

    public List<ServiceResponseProductModelMaterialData> Materials;
    public List<ServiceResponseProductModelTextureData> Textures;
    public List<ServiceResponseProductModelSubGroupData> SubGroups;

    public int Length { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public int ProductLength { get; set; }

    public int ProductWidth { get; set; }

    public int ProductHeight { get; set; }
    /// <summary>
    /// 模型文件大小
    /// </summary>
    public int U3DFileSizeByte { get; set; }


    /// <summary>
    /// 模型的URL
    /// </summary>
    public string U3DFileUrl { get; set; }

    /// <summary>
    /// 产品平面图路径
    /// </summary>
    public string PlanformUrl { get; set; }

    public ProductModels serverDataToLocalData (string proID) {
        ProductModels pm = new ProductModels ();
        pm.ID = this.ID.ToString ();
        pm.ProductID = proID;
        pm.U3DFileUrl = this.U3DFileUrl;
        pm.U3DFileResourceSize = this.U3DFileSizeByte;
        pm.PlanformUrl = this.PlanformUrl;
        pm.Length = this.Length;
        // Width goes into the property named Weight, and ProductWidth below goes into
        // ProductWeight.
        pm.Weight = this.Width;
        pm.Height = this.Height;
        pm.ProductLength = this.ProductLength;
        pm.ProductWeight = this.ProductWidth;
        pm.ProductHeight = this.ProductHeight;
        pm.ModelMaterialList = new List<ProductMaterial> ();
        // Null or empty Materials leave an empty list, not null; the same holds for Textures
        // below.
        if (this.Materials != null && this.Materials.Count > 0) {
            foreach (var m in this.Materials) {
                // proID must be a plain integer string, because int.Parse throws FormatException
                // otherwise, e.g. for "12a".
                pm.ModelMaterialList.Add (m.serverDataToLocalData (int.Parse (proID), this.ID));
            }

        }

        pm.ModelMakeUPList = new List<ProductModelTextures> ();
        if (this.Textures != null && this.Textures.Count > 0) {
            foreach (var t in this.Textures) {
                // pm.ID, the model ID as a string, becomes the texture's ModelID.
                pm.ModelMakeUPList.Add (t.serverDataToLocalData (proID, pm.ID, this.SubGroups));
            }
        }

        return pm;

    }

}
