/*
 * Runs a CAD export from the 3D menu through to a downloaded PDF. The export must appear on the
 * in-process server as exactly one record, and in the program data as a Type 6 picture with that
 * export's id at progress 100. That picture is then opened from the library's CAD tab. In the same
 * CAD panel, PDF is chosen over DWG and the folder dialog is answered from the queue. The test
 * waits for a file named after the export id and checks that it starts with the PDF header.
 */
using System.IO;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A CAD export's picture in the library and its files downloaded from there.</summary>
public class CadPictureTests : SaveRenderTest
{
    /// <summary>
    /// From the 3D menu: "CAD" → confirm; once the service has made the drawing, its picture
    /// shows in the library's CAD tab; opened there, "download" → the PDF format → confirm → a
    /// folder chosen in the dialog: the drawing's PDF is written there.
    /// </summary>
    [Fact]
    public void CadExportFromThe3DMenuIsListedAndItsFilesDownloaded()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            SaveRenderSteps.Requests(program);
            FurnishedRoomSteps.MemberInRoom(program, 0);
            FurnishedRoomSteps.To3D(program);
            var menu = UIBaseManger.GetWindow<RightBottomPanel>();
            // The menu toggle is clicked only when it is off.
            if (!menu.menuTog.isOn) UIPointer.Click(menu.menuTog);
            program.Frames(5);
            var menu3D = menu.menu3dPanel.GetComponent<RightBottom3DPanel>();
            Assert.True(UIPointer.Click(menu3D.CADBtn), "CAD button not clickable");
            var cad = ProgramHarness.Find<CADCommitAndDownloadPanel>();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CADCommitAndDownloadPanel>(), 120), "CAD panel not shown");
            UIPointer.Click(cad.ConfirmBtn);
            Assert.True(program.RunUntil(() => program.Server.Store.All<CadExport>("cadexports").Count == 1, 300), "no CAD export made; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var export = program.Server.Store.All<CadExport>("cadexports")[0];
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.Type == 6 && t.id == export.ID.ToString() && t.CloudRenderProgress == 100), 1200),
                "the CAD picture was not made; " + SaveRenderSteps.LastErrors());
            program.Frames(30);

            var photo = SaveRenderSteps.OpenLibraryPicture(program, l => l.CADshotBtn, l => l.cadImageContent);

            UIPointer.Click(photo.DownloadBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<CADCommitAndDownloadPanel>() && cad.formatTrans.activeInHierarchy, 120), "no format choice");
            // Each format toggle is clicked only if it is in the wrong state, leaving DWG off and
            // PDF on.
            if (cad.formatDwgTog.isOn) UIPointer.Click(cad.formatDwgTog);
            if (!cad.formatPDFTog.isOn) UIPointer.Click(cad.formatPDFTog);
            string folder = Path.Combine(program.Folder, "cad-download");
            Directory.CreateDirectory(folder);
            SFB.StandaloneFileBrowser.Answers.Enqueue(folder);
            UIPointer.Click(cad.ConfirmBtn);
            string pdf = null;
            // pdf is set inside the condition, so the found path is kept once the wait ends.
            Assert.True(program.RunUntil(() => (pdf = Directory.GetFiles(folder, export.ID + "-*.pdf").FirstOrDefault()) != null, 600),
                "the drawing was not downloaded; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
        }
    }
}
