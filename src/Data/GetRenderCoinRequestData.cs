/*
 * Request parameters naming the customer, the client OS type and the language code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRenderCoinRequestData
{
    public int ClientOSType { get; set; }
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
}
