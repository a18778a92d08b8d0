/*
 * Serializable customer info request: customer ID, device type and language code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetCustomerInfoRequestData
{
    public int CustomerID { get; set; }
    public int DeviceType { get; set; }
    public string LanguageCode { get; set; }
}
