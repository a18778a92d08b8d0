using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CAD (DWG/PDF) exports of the design: the exports still being made on the service
/// (CadExportingIDs, registered again when a design is read) and the one CADExportPanel waits
/// for (CadExportingID).
/// </summary>
public class CreateCADdata : MonoBehaviour
{
    public static CreateCADdata createCADdata;

    /// <summary>The export whose files CADExportPanel is waiting for (0: none).</summary>
    [HideInInspector]
    public int CadExportingID;

    /// <summary>Exports still being made on the service.</summary>
    [HideInInspector]
    public List<int> CadExportingIDs = new List<int>();

    void Awake()
    {
        createCADdata = this;
    }

    /// <summary>The awaited export is finished: it leaves the list and the next pending one (if any) is awaited.</summary>
    public void CadExportingEnd()
    {
        CadExportingIDs.Remove(CadExportingID);
        CadExportingID = CadExportingIDs.Count > 0 ? CadExportingIDs[0] : 0;
    }

    /// <summary>
    /// Builds the CAD export data of the plan from the engine's request. That conversion is done
    /// by code that is not in the sources; the request is logged.
    /// </summary>
    public void Create(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateCADdata.Create " + json, false);
    }
}
