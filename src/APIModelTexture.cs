/*
 * Converts one server texture record of a product model into the local ProductModelTextures type.
 * The product and model IDs come from the caller as strings instead of from the record's own
 * ProductID and ModelID. The Wrapper object is flattened into four wrapper fields, and the
 * subgroup list handed in is converted into TextureList.
 * ServiceResponseProductModelData.serverDataToLocalData calls this once per texture and passes the
 * model's SubGroups.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
    /// 服务器材质信息类
    /// </summary>
    public class ServiceResponseProductModelTextureData {
        public int ID { get; set; }

        /// <summary>
        /// 模型ID
        /// </summary>
        public int ModelID { get; set; }


        /// <summary>
        /// 产品ID
        /// </summary>
        public int ProductID { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        public int Height { get; set; }
        public string ImageU3DUrl { get; set; }
        public int ImageU3DFileSizeByte { get; set; }
        public string AroundCornerU3DUrl { get; set; }
        public string SmallImageU3DUrl { get; set; }
        public int SmallImageU3DFileSizeByte { get; set; }
        public string NormalU3DUrl { get; set; }
        public int NormalU3DFileSizeByte { get; set; }
        public int AroundCornerU3DSizeByte { get; set; }
        public string ImageUrl { get; set; }
        public int ImageFileSizeByte { get; set; }
        public string SmallImageUrl { get; set; }
        public int SmallImageFileSizeByte { get; set; }
        public ServiceResponseWrapperData Wrapper { get; set; }


        /// <summary>
        /// This record's own ProductID and ModelID properties are not read; proID and ModelID are
        /// stored as given, so the caller decides which IDs the local texture points at.
        /// </summary>
        public ProductModelTextures serverDataToLocalData (string proID, string ModelID, List<ServiceResponseProductModelSubGroupData> SubGroups = null) {
            ProductModelTextures texture = new ProductModelTextures ();
            // The int ID becomes its decimal string, e.g. 57 → "57".
            texture.ID = this.ID.ToString ();
            texture.ProductID = proID;
            texture.ModelID = ModelID;
            texture.Width = this.Width;
            texture.Height = this.Height;
            texture.ImageU3DUrl = this.ImageU3DUrl;
            texture.smallImageU3DUrl = this.SmallImageU3DUrl;
            texture.ImageU3DFileResourceSize = this.ImageU3DFileSizeByte;
            texture.smallImageU3DUrlResourceSize = this.SmallImageU3DFileSizeByte;
            texture.AroundCornerU3DUrl = this.AroundCornerU3DUrl;
            texture.AroundCornerU3DFileResourceSize = this.AroundCornerU3DSizeByte;
            texture.NormalU3DUrl = this.NormalU3DUrl;
            texture.NormalU3DFileSizeByte = this.NormalU3DFileSizeByte;
            texture.ImageTextureUrl = this.ImageUrl;
            texture.ImageTextureFileSizeByte = this.ImageFileSizeByte;
            texture.SmallImageTextureUrl = this.SmallImageUrl;
            texture.SmallImageTextureFileSizeByte = this.SmallImageFileSizeByte;
            // With no Wrapper, the four wrapper fields are simply not assigned here.
            if (Wrapper != null) {
                texture.WrapperUrl = this.Wrapper.ImageUrl;
                texture.WrapperFileSizeByte = this.Wrapper.ImageFileSizeByte;
                texture.SmallWrapperUrl = this.Wrapper.SmallImageUrl;
                texture.SmallWrapperFileSizeByte = this.Wrapper.SmallImageFileSizeByte;
            }

            //制作子组
            texture.TextureList = new List<ProductModelSubGroups> ();
            // A null SubGroups leaves TextureList as an empty list, never null.
            if (SubGroups != null) {
                foreach (ServiceResponseProductModelSubGroupData subgroup in SubGroups) {
                    // Subgroups are converted anew for each texture, so two textures of one model
                    // get separate ProductModelSubGroups objects for the same subgroup records.
                    texture.TextureList.Add (subgroup.serverDataToLocalData (proID, ModelID));
                }
            }
            return texture;
        }
    }

    /// <summary>
    /// 服务器端包覆  类
    /// </summary>
    public class ServiceResponseWrapperData {
        public int ID;
        public int TextureID;
        public int Width;
        public int Height;
        /// <summary>
        /// The texture conversion reads only ImageUrl, ImageFileSizeByte, SmallImageUrl and
        /// SmallImageFileSizeByte; ID, TextureID, Width and Height are not copied.
        /// </summary>
        public string ImageUrl;
        public int ImageFileSizeByte;
        public string SmallImageUrl;
        public int SmallImageFileSizeByte;
    }
