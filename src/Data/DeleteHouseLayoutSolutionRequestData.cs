/*
 * Serializable request to delete a house layout solution: client OS type, customer ID, solution
 * GUID and language code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DeleteHouseLayoutSolutionRequestData
{
    public int ClientOSType { get; set; }
    public int CustomerID { get; set; }
    public string GUID { get; set; }
    public string LanguageCode { get; set; }
}
