using System.Collections.Generic;

/// <summary>
    /// Price 价格数据类
    /// </summary>
    public class ServiceResponseProductPriceData {

        /// <summary>
        /// 价格 ID 唯一性索引
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 所属产品ID
        /// </summary>
        public int ProductID { get; set; }

        /// <summary>
        /// 最终价格
        /// </summary>
        public double FinallyPrice { get; set; }

        /// <summary>
        /// 划线价格
        /// </summary>
        public double CrossedPrice { get; set; }

        /// <summary>
        /// StockCount, ProductCode and the fields below are not copied by serviceDataToLocalData.
        /// </summary>
        public int StockCount { get; set; }

        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a missing volume, weight or package count stays distinct from zero.
        /// </summary>
        public double? VolumeCubicMeter { get; set; }

        public double? WeightKG { get; set; }

        /// <summary>
        /// 包装数量
        /// </summary>
        public int? PackageCount { get; set; }

        public string MaterialDescription { get; set; }

        /// <summary>
        /// Only ProductID, ID and FinallyPrice are carried over; details starts empty and has to be
        /// filled separately.
        /// </summary>
        public ProductPriceDto serviceDataToLocalData () {
            return new ProductPriceDto () {
                productID = this.ProductID,
                    ID = this.ID,
                    FinallyPrice = this.FinallyPrice,
                    details = new List<ProductPriceDetailDto> ()
            };
        }
    }

    /// <summary>
    /// Price 价格详情
    /// </summary>
    public class ServiceResponseProductPriceDetailData {

        public int ID { get; set; }

        /// <summary>
        /// 所属价格ID
        /// </summary>
        public int PriceID { get; set; }

        /// <summary>
        /// PriceOptionDetailID, not PriceOptionID, is the key used to look up the bind type.
        /// </summary>
        public int PriceOptionID { get; set; }

        /// <summary>
        /// 价格详情ID
        /// </summary>
        public int PriceOptionDetailID { get; set; }

        /// <summary>
        /// 产品价格选项详情标题 -- 本地化已转换
        /// </summary>
        public string PriceOptoinDetailTitle { get; set; }



        /// <summary>
        /// The bind type comes from the global PCDatabase.allProductPriceOptionsDetailDic, keyed by
        /// the detail ID as a string, so that dictionary must be loaded first.
        /// </summary>
        public ProductPriceDetailDto serviceDataToLocalData () {

            ProductPriceDetailDto productPriceDetailDto = new ProductPriceDetailDto ();
            productPriceDetailDto.ID = this.ID;
            productPriceDetailDto.title = this.PriceOptoinDetailTitle;

            //添加Bind信息
            if (PCDatabase.allProductPriceOptionsDetailDic.ContainsKey (PriceOptionDetailID.ToString ())) {
                // When the key is missing BindType keeps its default, so a detail converted before
                // the dictionary is loaded gets no bind information.
                var priceOptionDetailData = PCDatabase.allProductPriceOptionsDetailDic[PriceOptionDetailID.ToString ()];
                productPriceDetailDto.BindType = (int) priceOptionDetailData.BindType;
            }

            return productPriceDetailDto;
        }
    }

    /// <summary>
    /// Price 价格选项详情数据类
    /// </summary>
    public class ServiceResponseProductPriceOptionDetailData {

        public int ID { get; set; }

        /// <summary>
        /// 所属价格选项ID
        /// </summary>
        public int PriceOptionID { get; set; }

        /// <summary>
        /// 所属产品ID 
        /// </summary>
        public int ProductID { get; set; }

        /// <summary>
        /// 价格详情选择类型
        /// </summary>
        public int DisplayType { get; set; }

        /// <summary>
        /// 价格详情绑定类型
        /// </summary>
        public ProductPriceOptionDetailDtoBindType BindType { get; set; }

        /// <summary>
        /// 关联贴图ID 
        /// </summary>
        public int? TextureID { get; set; }

        /// <summary>
        /// 关联子产品ID
        /// </summary>
        public int? ChildProductID { get; set; }

        /// <summary>
        /// 产品价格选项详情标题 -- 本地化已转换
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Not copied anywhere in the code shown.
        /// </summary>
        public string TitleImageURL { get; set; }
    }

    /// <summary>
    /// Price 价格选项数据类
    /// </summary>
    public class ServiceResponseProductPriceOptionData {

        public int ID { get; set; }

        /// <summary>
        /// 所属产品ID 
        /// </summary>
        public int ProductID { get; set; }

        public int DisplayType { get; set; }

        /// <summary>
        /// 产品价格选项标题 -- 本地化已转换
        /// </summary>
        public string Title { get; set; } 
    }
