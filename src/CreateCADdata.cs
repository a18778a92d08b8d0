using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// CAD (DWG/PDF) exports of the design: the exports still being made on the service
/// (CadExportingIDs, registered again when a design is read), asked after until their pictures
/// are made, and the one CADExportPanel waits for (CadExportingID).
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

    float _elapsed;
    bool _asking;

    void Awake()
    {
        createCADdata = this;
    }

    /// <summary>
    /// While exports are being made, the service is asked every 5 seconds for their pictures
    /// (GetHouseLayoutSolutionCADImage, one question at a time).
    /// </summary>
    void Update()
    {
        if (CadExportingIDs.Count == 0 || _asking)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed > 5f)
        {
            _elapsed = 0;
            _asking = true;
            PCController.pcController.personGetCADImage(new List<int>(CadExportingIDs), CADImageBack);
        }
    }

    /// <summary>
    /// A finished export (status 3) gets its pictures on the design's CAD picture, which is done
    /// (progress 100), and leaves the exports being made; the library, when open, shows the
    /// picture (setCurRenderProgress by the picture's GUID). A failed one (-1) leaves them too.
    /// </summary>
    void CADImageBack(bool state, GetCADImageResponseData data)
    {
        _asking = false;
        if (!state || data == null || !data.IsOperationSuccess || data.Result == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        foreach (GetCADImageResponseResult result in data.Result)
        {
            if (result == null || (result.status != 3 && result.status != -1))
            {
                continue;
            }
            CadExportingIDs.Remove(result.ID);
            if (CadExportingID == result.ID)
            {
                CadExportingID = CadExportingIDs.Count > 0 ? CadExportingIDs[0] : 0;
            }
            if (result.status != 3)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CAD export failed: " + result.ID, false);
                continue;
            }
            foreach (D3ProductScreenshotRelationshipDto picture in ShareMethods.currentProgramData.solutionTextures)
            {
                if (picture != null && picture.Type == (int)PictureType.Dwg && picture.id == result.ID.ToString())
                {
                    picture.SmallImageUrl = result.ExportSmallImageUrl;
                    picture.downLoadAllUrl = result.ExportImageUrl;
                    picture.CloudRenderProgress = 100;
                    PictureLibraryPanel library = UIBaseManger.GetWindow<PictureLibraryPanel>();
                    if (library != null && library.gameObject.activeSelf)
                    {
                        library.setCurRenderProgress(picture.gUID, result.status, new SetRenderProgressData { RenderProgress = 100, ImageURL = result.ExportImageUrl, SmallImageURL = result.ExportSmallImageUrl });
                    }
                    break;
                }
            }
        }
    }

    /// <summary>The awaited export is finished: it leaves the list and the next pending one (if any) is awaited.</summary>
    public void CadExportingEnd()
    {
        CadExportingIDs.Remove(CadExportingID);
        CadExportingID = CadExportingIDs.Count > 0 ? CadExportingIDs[0] : 0;
    }

    /// <summary>
    /// CAD 导出提交 (CADCommitAndDownloadPanel.CommitCAD: the wall-transparency and furniture-size
    /// layer choices): the service makes the drawing from the design (ExportHouseLayoutSolutionToDWGWithID
    /// with the plan JSON and the CAD e-mail address); its export ID is kept as a CAD picture (type 6,
    /// id = export ID, in progress until its files are asked for) in the design's pictures and among
    /// the exports being made, and the panel is answered with the ID ("0" when refused).
    /// </summary>
    public void Create(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateCADdata.Create " + json, false);
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (plan == null)
        {
            CommitedBack("0");
            return;
        }
        CAD_RequestData request = string.IsNullOrEmpty(json) ? new CAD_RequestData() : JsonConvert.DeserializeObject<CAD_RequestData>(json);
        string email = !string.IsNullOrEmpty(request.Email) ? request.Email : ZFTools.getCADEmailAddress();
        string planJson = JsonConvert.SerializeObject(plan);
        PCController.pcController.persoonExportCAD(plan.gUID, plan.ClientGUID, email, request.Format, planJson, (bool state, ExportCADResponseData data) =>
        {
            if (!state || data == null || !data.IsOperationSuccess || data.Result == 0)
            {
                CommitedBack("0");
                return;
            }
            int exportID = data.Result;
            AddScreenshotRelationship picture = new AddScreenshotRelationship();
            picture.gUID = Guid.NewGuid().ToString();
            picture.Type = (int)PictureType.Dwg;
            picture.CloudRenderProgress = 0;
            CSencesController.Instance.fnAddEffectPictureLibrary(JsonConvert.SerializeObject(picture));
            foreach (D3ProductScreenshotRelationshipDto texture in ShareMethods.currentProgramData.solutionTextures)
            {
                if (texture != null && texture.gUID == picture.gUID)
                {
                    texture.id = exportID.ToString();
                    break;
                }
            }
            if (!CadExportingIDs.Contains(exportID))
            {
                CadExportingIDs.Add(exportID);
            }
            if (CadExportingID == 0)
            {
                CadExportingID = exportID;
            }
            CommitedBack(exportID.ToString());
        });
    }

    static void CommitedBack(string result)
    {
        CADCommitAndDownloadPanel panel = UIBaseManger.GetWindow<CADCommitAndDownloadPanel>();
        if (panel != null)
        {
            panel.CommitedBack(result);
        }
        else
        {
            ZFTools.CloseLoadingPanel();
        }
    }
}
