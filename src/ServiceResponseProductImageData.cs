/// <summary>
    /// 产品相关图片类
    /// </summary>
    public class ServiceResponseProductImageData {

        public int IDID { get; set; }

        public int IDProductDraftID { get; set; }

        public string ImageUrl { get; set; }

        public string SmallImageUrl { get; set; }

        /// <summary>
        /// Not read by ServiceResponseProductData.serviceDataToLocalData, which leaves the
        /// ProductImages list out of the converted Products.
        /// </summary>
        public bool IDisMainPhoto { get; set; }
    }
