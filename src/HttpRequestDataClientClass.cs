/// <summary>
    /// API - 客户端 - 创建客户端
    /// </summary>
    public class CreateCustomRequestData {

        /// <summary>
        /// int
        /// 整型，登录用户的ID
        /// </summary>
        public int CustomerID { get; set; }

        /// <summary>
        /// The client record to create; its GUID and fields travel inside this request.
        /// </summary>
        public ClientData ClientData { get; set; }

        /// <summary>
        /// int
        /// 终端类型
        /// 1=Win客户端
        /// 2=android客户端
        /// 3=ios客户端
        /// 4=WindowsPhone客户端
        /// 5=云渲染客户端
        /// 6=视云通客户端_PC端
        /// 7=视云通客户端_Android端
        /// 8=视云通客户端_iOS端
        /// </summary>
        public int ClientOSType { get; set; }

        /// <summary>
        /// LanguageCode
        /// 语言代码（多语言支持）
        /// </summary>
        public string LanguageCode { get; set; }
    }

    /// <summary>
    /// API - 客户端 - 创建客户端
    /// </summary>
    public class CreateCustomResponseData : defaultData {
        /// <summary>
        /// Result is an int, probably the new client's ID, not its GUID.
        /// </summary>
        public int Result { get; set; }
    }

    /// <summary>
    /// API - 客户端 - 删除客户端
    /// </summary>
    public class DeleteCustomerRequestData {

        /// <summary>
        /// int
        /// 整型，登录用户的ID
        /// </summary>
        public int CustomerID { get; set; }

        /// <summary>
        /// Nullable; sending null passes no client ID to the server.
        /// </summary>
        public int? ClientID { get; set; }

        /// <summary>
        /// int
        /// 终端类型
        /// 1=Win客户端
        /// 2=android客户端
        /// 3=ios客户端
        /// 4=WindowsPhone客户端
        /// 5=云渲染客户端
        /// 6=视云通客户端_PC端
        /// 7=视云通客户端_Android端
        /// 8=视云通客户端_iOS端
        /// </summary>
        public int ClientOSType { get; set; }

        /// <summary>
        /// LanguageCode
        /// 语言代码（多语言支持）
        /// </summary>
        public string LanguageCode { get; set; }
    }

    /// <summary>
    /// API - 客户端 - 删除客户端
    /// </summary>
    public class DeleteCustomerResponseData : defaultData { }
