/*
 * Serializable request for updating a customer's info: the customer ID, a language code, a
 * nickname, a company name and the keys of a logo and a head image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UpdateCustomerInfoRequestData
{
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
    public string Nickname { get; set; }
    public string PersonalCompanyLogoKey { get; set; }
    public string PersonalCompanyName { get; set; }
    public string PersonalHeadImageKey { get; set; }
}
