/*
 * Converts one server subgroup record into the local ProductModelSubGroups in a single object
 * initializer. The int ID becomes a string, and the ModelID argument replaces the record's own int
 * ModelID, which is not read.
 */
using UnityEngine;

/// <summary>
    /// 服务器端子组  类
    /// </summary>
    public class ServiceResponseProductModelSubGroupData {
        public int ID { get; set; }

        public int ModelID { get; set; }

        public string Code { get; set; }

        public string ShaderUrl { get; set; }

        public int ShaderFileSizeByte { get; set; }

        public ProductModelSubGroups serverDataToLocalData (string proID, string ModelID) {
            return new ProductModelSubGroups () { ID = this.ID.ToString (), ProductID = proID, ModelID = ModelID, Code = this.Code, ShaderUrl = this.ShaderUrl, ShaderFileResourceSize = ShaderFileSizeByte };
        }
    }
