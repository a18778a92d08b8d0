/*
 * Request parameters that name only the customer and the language code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRenderFeesRequestData
{
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
}
