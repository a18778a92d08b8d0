/*
 * Plain property bag for one product category node, with no behavior of its own; nodes link to one
 * another only through ParentID.
 */
using UnityEngine;

/// <summary>
    /// 产品类别数据类-ABC
    /// </summary>
    public class ProductCategoryABCs {

        public int ID { get; set; }

        public string Value { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Nullable, so a node with no parent carries null rather than a zero ID.
        /// </summary>
        public int? ParentID { get; set; }

        /// <summary>
        /// Sort -168 默认菜单/首页菜单，-999 隐藏菜单，-998产品根菜单，-997产品剩下其他选项根菜单，-996产品其他选项其他菜单（可见），-995菜单垃圾菜单（隐藏），-994产品其他选项垃圾菜单
        /// </summary>
        public double Sort { get; set; }

        public string Code { get; set; }

        public string PathDescription { get; set; }

        /// <summary>
        /// 处理后的Desction
        /// </summary>
        public string LanguageValue { get; set; }

        /// <summary>
        /// 处理后的PathDescription
        /// </summary>
        public string LanguagePathDescription { get; set; }
    }
