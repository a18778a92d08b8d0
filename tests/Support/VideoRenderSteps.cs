using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

/// <summary>Steps of the video render test (tests/Pictures/VideoRenderTests.cs): the 3D view's video button, the template editor's save, and the templates the server stored.</summary>
public static class VideoRenderSteps
{
    /// <summary>The 3D top bar's video render button (TopOpratePanel.worldRenderVideoBtn).</summary>
    public static void ClickVideoButton(ProgramHarness program)
    {
        Assert.True(UIPointer.Click(SaveRenderSteps.Top.worldRenderVideoBtn), "the video render button is not clickable");
        program.Frames(10);
    }

    /// <summary>The video render button clicked with no template yet: the editor, its resolutions listed.</summary>
    public static RenderVideoPanel OpenEditor(ProgramHarness program)
    {
        ClickVideoButton(program);
        var panel = ProgramHarness.Find<RenderVideoPanel>();
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>() && panel.ResolutionPrefabNodeList.Count > 0, 600), "no video editor; " + SaveRenderSteps.LastErrors());
        return panel;
    }

    /// <summary>
    /// The template editor's save button: the template and the design are saved (the first save of a
    /// design asks for its name in SaveWithEditPanel: its save button); waits for this save's record.
    /// </summary>
    public static void SaveTemplate(ProgramHarness program, List<string> requests, RenderVideoPanel panel)
    {
        int saves;
        lock (requests) saves = requests.Count(l => l.Contains("/SaveHouseLayoutSolution "));
        Assert.True(UIPointer.Click(panel.SaveBtn), "the template's save button is not clickable");
        Func<bool> saved = () => { lock (requests) return requests.Count(l => l.Contains("/SaveHouseLayoutSolution ")) > saves; };
        program.RunUntil(() => saved() || ProgramHarness.Shown<SaveWithEditPanel>(), 600);
        if (!saved() && ProgramHarness.Shown<SaveWithEditPanel>()) UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
        Assert.True(program.RunUntil(saved, 600), "the design was not saved; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
        program.Frames(10);
    }

    /// <summary>The video templates of the room in the design the server stored (its uploaded JSON).</summary>
    public static List<JObject> StoredTemplates(ProgramHarness program, string roomGuid)
    {
        var stored = SaveRenderSteps.Stored(program, ShareMethods.currentProgramData.gUID);
        int at = stored.JsonUrl.IndexOf("/files/", StringComparison.Ordinal);
        var saved = JObject.Parse(File.ReadAllText(program.Server.Store.FilePath(string.Join("/", stored.JsonUrl.Substring(at + 7).Split('/').Select(Uri.UnescapeDataString))), Encoding.UTF8));
        var room = saved["RoomList"].First(r => (string)r["gUID"] == roomGuid);
        return room["videoModelList"].Cast<JObject>().ToList();
    }

    /// <summary>The template rows of the template picker (SelectVideoRecordPanel).</summary>
    public static VideoRecordNode[] Rows(SelectVideoRecordPanel picker)
    {
        return picker.VideoRecord_content.GetComponentsInChildren<VideoRecordNode>();
    }
}
