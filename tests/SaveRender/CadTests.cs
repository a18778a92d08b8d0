using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>CAD drawings of the design.</summary>
public class DesignCadTests : SaveRenderTest
{
    /// <summary>
    /// "CAD" → the furniture-size layer on → confirm: the service makes the drawing of the
    /// design's walls with the sofa's length and width dimension lines, and the export is kept as a
    /// CAD picture of the design; again with only the wall layer: the drawing has no furniture dimensions.
    /// </summary>
    [Fact]
    public void CadExportIsMadeFromTheDesignWithTheChosenLayersAndKeptAsACadPicture()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program, false, FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "2000_1000"));
            var withSizes = Export(program, furniture: true);
            Assert.Equal(customer, withSizes.CustomerID);
            Assert.Equal(FurnishSteps.PlanGUID, withSizes.SolutionGUID);
            Assert.Equal(4, withSizes.LineCount);                                    // the room's walls
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.Type == 6 && t.id == withSizes.ID.ToString()), 120), "the export is not among the design's pictures");
            Assert.Equal(4 + 2, DimensionLines(program, withSizes));                // the walls' and the sofa's two
            Assert.Equal(4, DimensionLines(program, Export(program, furniture: false)));
        }
    }

    /// <summary>The bottom menu's "CAD" (the panel opens with a map chosen), the furniture-size layer on or off (the wall layer on when it is off), confirm; returns the export made.</summary>
    static CadExport Export(ProgramHarness program, bool furniture)
    {
        int before = program.Server.Store.All<CadExport>("cadexports").Count;
        Assert.True(UIPointer.Click(SaveRenderSteps.OpenBottomMenu(program).CADBtn), "CAD button not clickable");
        var cad = ProgramHarness.Find<CADCommitAndDownloadPanel>();
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<CADCommitAndDownloadPanel>(), 120), "CAD panel not shown");
        Assert.True(cad.WallAllethicMapTog.isOn || cad.FurnitureDimensionMapTog.isOn, "no map chosen");   // its toggles keep one on
        if (!furniture && !cad.WallAllethicMapTog.isOn) UIPointer.Click(cad.WallAllethicMapTog);
        if (cad.FurnitureDimensionMapTog.isOn != furniture) UIPointer.Click(cad.FurnitureDimensionMapTog);
        UIPointer.Click(cad.ConfirmBtn);
        Assert.True(program.RunUntil(() => program.Server.Store.All<CadExport>("cadexports").Count == before + 1, 300), "no CAD export made; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
        Assert.True(program.RunUntil(() => !ProgramHarness.Shown<CADCommitAndDownloadPanel>(), 60), "the CAD panel stays open; tip: " + SaveRenderSteps.Tip());
        program.Frames(30);
        return program.Server.Store.All<CadExport>("cadexports").OrderBy(x => x.ID).Last();
    }

    /// <summary>The dimension lines (LINE entities on layer DIM) of the export's DXF.</summary>
    static int DimensionLines(ProgramHarness program, CadExport export)
    {
        string dxf = File.ReadAllText(program.Server.Store.FilePath(Uri.UnescapeDataString(export.DxfUrl.Substring(export.DxfUrl.IndexOf("/files/") + 7))));
        return Regex.Matches(dxf, "LINE\r\n8\r\nDIM\r\n").Count;
    }
}
