/*
 * Login request parameters: app, device and OS identification, the internal and display versions,
 * the license code, the login type, and a flag for switching license mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LoginParameterData
{
    public int AppID { get; set; }
    public string DeviceID { get; set; }
    public int DeviceType { get; set; }
    public int InternalVersion { get; set; }
    public string LicenseCode { get; set; }
    public int LoginType { get; set; }
    public int OSType { get; set; }
    public bool SwitchLicenseMode { get; set; }
    public string Version { get; set; }
}
