using System;
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>H4: CAD drawings of the design.</summary>
public class DesignCadTests : SaveRenderTest
{
    /// <summary>H4: "CAD" → the layer choices → confirm: the service makes the drawing of the design's walls and the export is kept as a CAD picture of the design.</summary>
    [Fact]
    public void CadExportIsMadeFromTheDesignAndKeptAsACadPicture()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            int customer = SaveRenderSteps.OpenPlan(program);
            var menu = SaveRenderSteps.OpenBottomMenu(program);
            Assert.True(UIPointer.Click(menu.CADBtn), "CAD button not clickable");
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CADCommitAndDownloadPanel>(), 120), "CAD panel not shown");
            UIPointer.Click(ProgramHarness.Find<CADCommitAndDownloadPanel>().ConfirmBtn);
            Assert.True(program.RunUntil(() => program.Server.Store.All<CadExport>("cadexports").Count == 1, 300), "no CAD export made; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var export = program.Server.Store.All<CadExport>("cadexports")[0];
            Assert.Equal(customer, export.CustomerID);
            Assert.Equal(FurnishSteps.PlanGUID, export.SolutionGUID);
            Assert.True(export.LineCount >= 4, "the drawing has not the room's walls");
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.Type == 6 && t.id == export.ID.ToString()), 120), "the export is not among the design's pictures");
            Assert.True(program.RunUntil(() => !ProgramHarness.Shown<CADCommitAndDownloadPanel>(), 60), "the CAD panel stays open; tip: " + SaveRenderSteps.Tip());
        }
    }
}
