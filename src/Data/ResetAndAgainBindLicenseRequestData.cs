/*
 * Request carrying the old license string with customer ID, language code and login parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ResetAndAgainBindLicenseRequestData
{
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
    public LoginParameterData LoginParameter { get; set; }
    public string OldLicense { get; set; }
}
