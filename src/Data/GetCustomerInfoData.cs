/*
 * Serializable customer profile: ID, image URL, membership expiry text, phone number, nickname,
 * personal company name and logo URL, and license data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetCustomerInfoData
{
    public int CustomerID { get; set; }
    public string ImageUrl { get; set; }
    public string MemberShipExpiredOn { get; set; }
    public string MobilePhoneNumber { get; set; }
    public string NickName { get; set; }
    public string PersonalCompanyLogoUrl { get; set; }
    /// <summary>
    /// Extra licenses as a list that starts empty; LicenseCode below is a separate single value.
    /// </summary>
    public List<CustomerExtraLicenseData> CustomerExtraLicenseList = new List<CustomerExtraLicenseData>();
    public string LicenseCode { get; set; }
    public string PersonalCompanyName { get; set; }
}
