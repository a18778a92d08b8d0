/*
 * Customer info response extending defaultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetCustomerInfoReponseData : defaultData
{
    /// <summary>
    /// A list even though the name is singular; starts empty on construction.
    /// </summary>
    public List<GetCustomerInfoData> Result = new List<GetCustomerInfoData>();
}
