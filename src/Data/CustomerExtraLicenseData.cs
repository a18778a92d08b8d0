/*
 * Serializable extra license: company ID, name and mini logo path, and a license code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CustomerExtraLicenseData
{
    public int CompanyID { get; set; }
    public string CompanyMiniLogoPath { get; set; }
    public string CompanyName { get; set; }
    public string LicenseCode { get; set; }
}
