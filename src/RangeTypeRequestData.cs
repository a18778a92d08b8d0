/*
 * Request body for switching a customer to another range type, given as the int ToRangeType.
 */
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 切换渠道数据
/// </summary>
public class RangeTypeRequestData
{
	public int CustomerID { get; set; }
    public int ToRangeType { get; set; }
	public string LanguageCode { get; set; }

}
