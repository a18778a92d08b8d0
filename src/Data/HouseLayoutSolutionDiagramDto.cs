using System;

/// <summary>
/// The traced-over floor-plan image (facsimile) of a design: its file name and download URL, a
/// second (V2) image, and the image's scale against the plan.
/// </summary>
[Serializable]
public class HouseLayoutSolutionDiagramDto
{
    public string facsimileImagename { get; set; }
    public string downLoadUrl { get; set; }
    public string facsimileImagenameV2 { get; set; }
    public string downLoadUrlV2 { get; set; }
    public double scale { get; set; }
}
