/*
 * Converts one server material record into the local ProductMaterial. The product and model IDs
 * are supplied as ints by the caller rather than read from this record. Name, color, HSV, UV and
 * image-and-color strings are copied unchanged.
 */
using UnityEngine;

/// <summary>
    /// 服务器端材质 类
    /// </summary>
    public class ServiceResponseProductModelMaterialData {
        public int ID { get; set; }

        public string Name { get; set; }

        public int? ModelTextureID { get; set; }

        public string RGBAColor { get; set; }

        public string HSVString { get; set; }

        public string TextureUVString { get; set; }

        /// <summary>
        /// 材质信息 cadbuildtester
        /// </summary>
        public string UseImageAndColor { get; set; }

        public ProductMaterial serverDataToLocalData (int proID, int ModelID) {
            ProductMaterial productMaterial = new ProductMaterial ();
            productMaterial.ID = this.ID;
            productMaterial.ProductID = proID;
            productMaterial.ModelID = ModelID;
            productMaterial.Name = this.Name;
            // A missing texture ID is stored as 0, not null, so downstream code sees 0 for a
            // material without a texture: null → 0, 42 → 42.
            if (ModelTextureID.HasValue)
            {
                productMaterial.ModelTextureID = new int?(ModelTextureID.Value);
            } else
            {
                productMaterial.ModelTextureID = new int?(0);
            }
            productMaterial.RGBAColor = this.RGBAColor;
            productMaterial.HSVString = this.HSVString;
            productMaterial.TextureUVString = this.TextureUVString;
            productMaterial.UseImageAndColor = this.UseImageAndColor;
            return productMaterial;
        }
    }
