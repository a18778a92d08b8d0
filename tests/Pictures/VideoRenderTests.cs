using System;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>G3: a video render's templates, its submission and its playback, for a member.</summary>
public class VideoRenderTests : SaveRenderTest
{
    [Fact]
    public void VideoTemplateIsSavedCopiedDeletedRenderedAndPlayed()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            Application.logMessageReceived += (m, st, t) => { if (t == LogType.Exception) Console.WriteLine("EXC " + m + "\n" + st); };
            int customer = H17Steps.MemberInRoom(program);
            RenderState.AddRenderAllowance(customer, 0, video480p: 1);
            H13bSteps.DoubleClick(program, 1000, 750);
            Console.WriteLine("room2 " + ShareMethods.currentClickRoomGUID + " " + ProgramHarness.Shown<RoomChickMessage2DPanel>());
            H17Steps.To3D(program);
            Console.WriteLine("room " + ShareMethods.currentClickRoomGUID + " " + ProgramHarness.Shown<RoomChickMessage2DPanel>());
            UIPointer.Click(SaveRenderSteps.Top.worldRenderVideoBtn);
            var panel = ProgramHarness.Find<RenderVideoPanel>();
            Assert.True(program.RunUntil(() => panel.ResolutionPrefabNodeList.Count > 0, 600), "no price list");
            UIPointer.Type(panel.NameField, "\b\b\b\bWalk\n");
            Console.WriteLine("name " + panel.NameField.text);
            UIPointer.Click(panel.SaveBtn);
            string guid = ShareMethods.currentProgramData.gUID;
            program.RunUntil(() => SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution") || ProgramHarness.Shown<SaveWithEditPanel>(), 600);
            if (ProgramHarness.Shown<SaveWithEditPanel>()) UIPointer.Click(ProgramHarness.Find<SaveWithEditPanel>().SaveBtn);
            program.RunUntil(() => SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution"), 600);
            Console.WriteLine("savedialog " + ProgramHarness.Shown<SaveWithEditPanel>() + " posted " + SaveRenderSteps.Posted(requests, "SaveHouseLayoutSolution") + " stored " + (SaveRenderSteps.Stored(program, guid) != null));
            Console.WriteLine("saved; img " + ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID).videoModelList[0].ImgUrl);
            UIPointer.Click(panel.CancelBtn);
            program.Frames(30);
            Console.WriteLine("closed " + !ProgramHarness.Shown<RenderVideoPanel>());
            UIPointer.Click(SaveRenderSteps.Top.worldRenderVideoBtn);
            program.Frames(30);
            var select = ProgramHarness.Find<SelectVideoRecordPanel>();
            Console.WriteLine("select " + ProgramHarness.Shown<SelectVideoRecordPanel>() + " rows " + select.VideoRecord_content.GetComponentsInChildren<VideoRecordNode>().Length);
            var row = select.VideoRecord_content.GetComponentsInChildren<VideoRecordNode>()[0];
            Console.WriteLine("row " + row.NameText.text);
            UIPointer.Click(row.CopyBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>(), 300), "copy not opened");
            program.Frames(30);
            Console.WriteLine("copy name " + panel.NameField.text);
            UIPointer.Click(panel.CancelBtn);
            program.Frames(30);
            UIPointer.Click(SaveRenderSteps.Top.worldRenderVideoBtn);
            program.Frames(30);
            var rows = select.VideoRecord_content.GetComponentsInChildren<VideoRecordNode>();
            Console.WriteLine("rows " + string.Join(",", rows.Select(r => r.NameText.text)));
            UIPointer.Click(rows[0].DeleteBtn);
            AccountSteps.Confirm(program);
            program.Frames(30);
            rows = select.VideoRecord_content.GetComponentsInChildren<VideoRecordNode>();
            Console.WriteLine("rows after delete " + string.Join(",", rows.Select(r => r.NameText.text)));
            UIPointer.Click(rows[0].EditBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>() && panel.ResolutionPrefabNodeList.Count > 0, 300), "edit not opened");
            program.Frames(30);
            var res = panel.ResolutionPrefabNodeList.First(n => n.ImageType == 7);
            UIPointer.Click(res.Toggle);
            Console.WriteLine("res on " + res.Toggle.isOn + " begin " + panel.BeginRenderBtn.interactable);
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var task = SaveRenderSteps.RenderTasks(program, customer)[0];
            Console.WriteLine("task type " + task.ExportImageType + " frames " + Newtonsoft.Json.Linq.JObject.Parse(task.InputJson)["videoFramesList"].Count());
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.CloudRenderID == task.ID && t.CloudRenderProgress == 100), 3000), "the render did not finish");
            UIPointer.Click(panel.PotographBtn);
            program.Frames(30);
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            UIPointer.Click(library.VideoBtn);
            program.Frames(60);
            var nodes = library.videoImageContent.GetComponentsInChildren<PictureLibraryNode>();
            Console.WriteLine("video nodes " + nodes.Length);
            UIPointer.Click(nodes[0].button);
            program.Frames(5);
            var video = VideoPreviewPanel.Instance;
            Assert.True(program.RunUntil(() => video.bigStartBtn.gameObject.activeInHierarchy, 600), "the video is not ready: " + video.alertText.text + SaveRenderSteps.LastErrors());
            Console.WriteLine("all " + video.allTime.text + " url " + video.videoURLStr);
            UIPointer.Click(video.bigStartBtn);
            program.Frames(100);
            Console.WriteLine("cur " + video.curTime.text + " slider " + video.progressSlider.value);
            lock (requests) Console.WriteLine(string.Join("\n", requests.Skip(Math.Max(0, requests.Count - 15))));
        }
    }
}
