using UnityEngine;

/// <summary>
    /// 客户端信息对象
    /// </summary>
    public class ClientData {

        /// <summary>
        /// GUID identifies the client record; CreateCustomResponseData returns an int Result
        /// instead.
        /// </summary>
        public string GUID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 客户姓名称谓
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// 房屋名称
        /// </summary>
        public string HouseName { get; set; }

        /// <summary>
        /// 房屋地址
        /// </summary>
        public string HouseAddress { get; set; }

        /// <summary>
        /// 房屋面积
        /// </summary>
        public int? HouseAreaSquareMeter { get; set; }

        /// <summary>
        /// 户型
        /// </summary>
        public string HouseType { get; set; }

        /// <summary>
        /// 微信号
        /// </summary>
        public string WeiXin { get; set; }

        /// <summary>
        /// 联系方式
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 提醒时间
        /// </summary>
        public string ReminderTime { get; set; }

        /// <summary>
        /// 提醒内容
        /// </summary>
        public string ReminderContent { get; set; }

        /// <summary>
        /// Dates are kept as strings, so their format is whatever the server sends.
        /// </summary>
        public string CreatedOn { get; set; }

        public string Country { get; set; }

        /// <summary>
        /// The spelling Provience must match the server field name.
        /// </summary>
        public string Provience { get; set; }

        public string City { get; set; }
    }
