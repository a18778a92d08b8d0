/*
 * Holds one product as received from the server, with its models, prices, price options and
 * images, plus several properties the client fills in itself. serviceDataToLocalData builds the
 * local Products object. It copies scalar fields and asks the local database for the product's
 * sort value. It then converts each entry of Models through
 * ServiceResponseProductModelData.serverDataToLocalData, which in turn converts materials,
 * textures and subgroups. Finally it takes the floor texture and around-corner URLs and sizes from
 * the first texture of the first model. Of the lists, only Models reaches the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


    /// <summary>
    /// 服务器 产品信息类
    /// </summary>
    public class ServiceResponseProductData
    {
        /// <summary>
        /// The only list converted by serviceDataToLocalData; a null or empty list gives a Products
        /// with an empty ModelList.
        /// </summary>
        public List<ServiceResponseProductModelData> Models;
        /// <summary>
        /// Prices and the other price and image lists are not read by serviceDataToLocalData; the
        /// price item classes carry their own converters.
        /// </summary>
        public List<ServiceResponseProductPriceData> Prices;
        public List<ServiceResponseProductPriceDetailData> PriceDetails;
        public List<ServiceResponseProductPriceOptionData> PriceOptions;
        public List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails;
        public List<ServiceResponseProductImageData> ProductImages;

        /// <summary>
        /// 产品ID 主项
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 类别ID
        /// </summary>
        public int CategoryID { get; set; }

        /// <summary>
        /// 发布时，提交用户ID
        /// </summary>
        public int CustomerID { get; set; }

        /// <summary>
        /// 企业代码
        /// </summary>
        public int ProductCompanyID { get; set; }

        /// <summary>
        /// 默认最终价格
        /// </summary>
        public double DefaultFinallyPrice { get; set; }

        /// <summary>
        /// 默认价格ID
        /// </summary>
        public int DefaultPriceID { get; set; }

        /// <summary>
        /// 是否是材料
        /// </summary>
        public bool IsMaterial { get; set; }

        /// <summary>
        /// 是否可卖
        /// </summary>
        public bool CanSell { get; set; }

        /// <summary>
        /// Length, Width and Height are not copied to Products; the conversion uses ModelLength,
        /// ModelWidth and ModelHeight instead.
        /// </summary>
        public int Length { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// 是否是客户最爱的产品
        /// </summary>
        public bool IsCustomerFavorite { get; set; }

        /// <summary>
        /// 是否已经下载完成 前端自定义属性
        /// </summary>
        public bool isfinished { get; set; }

        /// <summary>
        /// 是不是选中状态 前端在使用该属性的时候请首先确认当前的产品对象是否是从全局的缓存信息类PCDatabase，如果是不要勾选该属性，因为如果勾选了
        /// 缓存类就会缓存所有的产品信息 导致缓存类太大 
        /// </summary>
        public bool ischeck { get; set; }

        /// <summary>
        /// 产品在前端缓存的状态  前端自定义 这里的状态是根据用户缓存信息得到的 而不是用的服务器端的下载状态
        /// 0 未开始缓存
        /// 1 模型已经缓存
        /// 2 缓存已经缓存
        /// 3 全部已经缓存
        /// </summary>
        public int downloadStatus { get; set; }

        /// <summary>
        /// count and allPrice are not copied into Products by serviceDataToLocalData.
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 计算数量价格时 使用的总计价格
        /// </summary>
        public double allPrice { get; set; }

        /// <summary>
        /// 产品最终类别ID 因为产品    前端自定义属性
        /// </summary>
        public int ProductFilterID { get; set; }

        /// <summary>
        /// 默认划线价格
        /// </summary>
        public double DefaultCrossedPrice { get; set; }

        /// <summary>
        /// 用来做图片下载排序 当下载图片前把这个字段填入本地数据库ProductType的ID就可以
        /// </summary>
        public int MyCategoryID { get; set; }

        public string Name { get; set; }

        public string ImageURL { get; set; }
        public string MiddleImageURL { get; set; }
        public string SmallImageURL { get; set; }
        public string PublishDate { get; set; }

        public string BrandName { get; set; }

        public string ProductHtml { get; set; }

        public string priceDesction { get; set; }
        

        public string fanganGUID { get; set; }

        public string PinhuaModelType { get; set; }

        public string Meterial { get; set; }

        public string Style { get; set; }


        public string Title { get; set; }

        /// <summary>
        /// 木地板的文本的附加属性
        /// </summary>
        public string ButtonImageUrl { get; set; }

        public string Unit { get; set; }

        public string extraIDs { get; set; }

        /// <summary>
        /// 产品尺寸信息   /3d/updatemodelsizetype.aspx  input   ID  workType="getall"  output 返回值
        /// 返回    modelType1_246*2_34_234$modelType2_246*2$modelType3_532_42
        /// </summary>
        public string productSizeInfo { get; set; }

        /// <summary>
        /// 默认的产品的代码 制造商产品编号
        /// </summary>
        public string DefaultProductCode { get; set; }

        /// <summary>
        /// 在产品发布时，需要填写
        /// </summary>
        public string htmlFilename { get; set; }


        /// <summary>
        /// 产品html描述是否全部缓存 false 表示没有 true 表示有  每次从服务器端接收时 此参数都是false  不需要存储到本地sqlite数据库
        /// </summary>
        public bool HtmlFinishedCach { get; set; }

        /// <summary>
        /// 产品的材料描述
        /// </summary>
        public string MeterialDescription { get; set; }
        /// <summary>
        /// 产品的默认规格
        /// </summary>
        public string DefaultSpecification { get; set; }

        /// <summary>
        /// 是否显示 VIP翻改标签
        /// </summary>
        public int isShowVipFag { get; set; }

        public double? AreaSizeSquareMeters { get; set; }

        public bool CanUseIn3D { get; set; }

        public string CanSellTootips { get; set; }

        public int BrandID { get; set; }

        public int SeriesID { get; set; }
        public int ColorID { get; set; }

        public string SeriesName { get; set; }

        public int productMenuID { get; set; }

        /// <summary>
        /// 当前产品坐在房间的唯一索引
        /// </summary>
        public string RoomGUID { get; set; }

        public string RoomName { get; set; }

        /// <summary>
        /// 产品多材质描述  先判断数量 然后决定是否走多材质换色
        /// </summary>
        public int IsMoreMaterial { get; set; }

        public string CategoryCName { get; set; }

        public bool CanShow { get; set; }

    public int ModelQCStatus { get; set; }

    /// <summary>
    /// 是否是精简版
    /// </summary>
    public bool IsMiniVersion { get; set; }

    /// <summary>
    /// 渲染时该模型能让光穿透 true
    /// </summary>
    public bool RenderCanPassLight { get; set; }

    /// <summary>
    /// 模型长度 用于排序
    /// </summary>
    public Int32 ModelLength { get; set; }

    /// <summary>
    /// 模型宽度  对应方案排序中的排序3
    /// </summary>
    public Int32 ModelWidth { get; set; }

    /// <summary>
    /// 模型高度  对应方案排序中的排序1
    /// </summary>
    public Int32 ModelHeight { get; set; }

        /// <summary>
        /// Product fields not assigned below, such as Title, Style or SeriesID, do not reach the
        /// local object.
        /// </summary>
        public Products serviceDataToLocalData() {
            Products pro = new Products ();
            // Stored as the decimal string of the int ID, e.g. 305 → "305"; the same string is
            // handed to each model converter below.
            pro.ID = this.ID.ToString ();
            // Always starts at 0, whatever downloadStatus this server object holds.
            pro.downloadStatus = 0;
            pro.categoryName = this.CategoryCName;
            pro.ProductCompanyID = this.ProductCompanyID;
            pro.ModelLength=(int)this.ModelLength;
            pro.ModelWidth=(int)this.ModelWidth;
            pro.ModelHeight=(int)this.ModelHeight;
            pro.DefaultSpecification = this.DefaultSpecification;
            pro.DefaultPriceID = this.DefaultPriceID;
            pro.DefaultFinallyPrice = this.DefaultFinallyPrice;
            pro.DefaultCrossedPrice = this.DefaultCrossedPrice;
            pro.CategoryID = this.CategoryID;
            pro.Name = this.Name;
            pro.Unit = this.Unit;
            pro.IsMaterial = this.IsMaterial;
            pro.ImageURL = this.ImageURL;
            pro.SmallImageURL = this.SmallImageURL;
            pro.ButtonImageUrl = this.ButtonImageUrl;
            // The bool is stored as an int: true → 1, false → 0.
            pro.CanUseIn3D = this.CanUseIn3D ? 1 : 0;
            pro.isMiniVersion = this.IsMiniVersion;
            pro.RenderCanPassLight = this.RenderCanPassLight;

            // The sort value is looked up through the static PCDatabase.pcDatabase instance by ID
            // string and CategoryID, so that instance has to exist before any product is
            // converted.
            pro.proSort = PCDatabase.pcDatabase.fnGetProductSort (this.ID.ToString (), this.CategoryID);
            //临时处理
            pro.FloorTexturedownloadURL = "";
            // These empty-string and zero values remain when no model or no texture is found
            // below.
            pro.FloorTextureResourceSize = 0;
            pro.AroundCornerURL = "";
            pro.AroundCornerResourceSize = 0;
            pro.CanSell = this.CanSell;
            // A null area leaves pro.AreaSizeSquareMeters unassigned.
            if (this.AreaSizeSquareMeters.HasValue)
                pro.AreaSizeSquareMeters = this.AreaSizeSquareMeters.Value;

            pro.BrandName = this.BrandName;
            //处理模型
            if (pro.ModelList == null) {
                // Guarantees a list to add to, so a product without models ends up with an empty
                // ModelList.
                pro.ModelList = new List<ProductModels> ();
            }
            if (this.Models != null) {
                foreach (ServiceResponseProductModelData model in this.Models) {
                    // Passing pro.ID lets the model converter int.Parse it back for its materials:
                    // 305 → "305" → 305.
                    pro.ModelList.Add (model.serverDataToLocalData (pro.ID));
                }
                //临时处理

                if (pro.ModelList.Count > 0) {
                    // Only the first model's first texture feeds the floor and around-corner
                    // fields; with two models of three textures each, the values come from
                    // Models[0].Textures[0].
                    ProductModels model = pro.ModelList [0];
                    // A first model with no textures leaves the empty-string and zero defaults in
                    // place.
                    if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0) {
                        ProductModelTextures tex = model.ModelMakeUPList [0];
                        pro.FloorTexturedownloadURL = tex.ImageU3DUrl;
                        pro.FloorTextureResourceSize = tex.ImageU3DFileResourceSize;
                        pro.AroundCornerURL = tex.AroundCornerU3DUrl;
                        pro.AroundCornerResourceSize = tex.AroundCornerU3DFileResourceSize;
                    }
                }
            }

            // The returned object shares no list with this one, because ModelList and everything
            // under it are newly built.
            return pro;
        }
    
}
