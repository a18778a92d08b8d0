using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>A video render's templates, its key-frame path, its submission and its playback, for a member.</summary>
public class VideoRenderTests : SaveRenderTest
{
    /// <summary>
    /// For a member with a 480p video allowance (the service's test hook), in the furnished room
    /// chosen in 2D, in 3D: the video button opens the editor on a new template with the room's
    /// default path (start, middle and end cameras on the map, the middle one at the room's middle)
    /// that the preview plays on the 3D camera, stops and shows where its timeline is dragged; on the
    /// map, used where it shows, the middle camera is dragged, its view widened and turned by its
    /// handle, a segment's length set and a camera added on it and deleted; the template is saved,
    /// copied from the picker, the original deleted and the copy edited (the server's design holds
    /// what each save sent); the copy renders as a 480p video of the path's 13 s with the moved and
    /// turned camera, and the library's video plays its file.
    /// </summary>
    [Fact]
    public void VideoTemplateIsSavedCopiedDeletedRenderedAndPlayed()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            int customer = FurnishedRoomSteps.MemberInRoom(program);
            RenderState.AddRenderAllowance(customer, 0, video480p: 1);
            PlanSteps.DoubleClick(program, 1000, 750);                  // the room is chosen (its panel opens)
            Assert.Equal(FurnishSteps.RoomGUID, ShareMethods.currentClickRoomGUID);
            FurnishedRoomSteps.To3D(program);

            // a new template: the editor with the room's default path; the preview moves the 3D camera along it
            var panel = VideoRenderSteps.OpenEditor(program);
            var path = Assert.Single(panel.RenderLocusNodes);
            Assert.Equal(new[] { 0, 2, 1 }, path.Cameras.Select(c => c.type));           // start, middle, end
            Assert.True(path.Cameras[0].BeginImg.activeSelf && path.Cameras[2].EndImg.activeSelf);
            Assert.True(((Vector2)PlanPoint(panel, Person.ScreenPoint(path.Cameras[1].gameObject)) - new Vector2(20, 15)).magnitude < 0.01f,
                "the middle camera is not at the room's middle");        // the plan's 4000 x 3000 room, in 3D units
            var target = GlobalObject.camera3D.GetComponent<TBOrbit>().target;
            Vector3 before = target.position;
            var preview = panel.pathAnimationController;
            Person.Click(preview.playVideoBtn.gameObject);
            program.Frames(60);
            Assert.True(preview.timelineSlider.value > 0 && (target.position - before).magnitude > 0.01f, "the preview did not play");
            Person.Click(preview.StopVideoBtn.gameObject);
            Assert.True(preview.timelineSlider.value == 0 && !preview.PlayState, "the preview did not stop");
            var timeline = Person.ScreenPoint(preview.timelineSlider.gameObject);
            Person.Drag(timeline, timeline + new Vector2(15, 0));
            Assert.True(preview.timelineSlider.value > 0, "the timeline was not dragged");

            // the middle camera, pressed where it shows on the map, shows its settings; dragged, it takes the plan point under the mouse
            Person.Click(path.Cameras[1].gameObject);
            var settings = panel.renderVideoRightPanel;
            Assert.True(settings.CameraSetView.activeInHierarchy, "the camera's settings are not shown");
            Vector2 from = Person.ScreenPoint(path.Cameras[1].gameObject), to = from + new Vector2(60, -40);
            Person.Drag(from, to);
            Vector3 moved = path.Cameras[1].Vec;
            Assert.True(((Vector2)PlanPoint(panel, to) - new Vector2(moved.x, moved.z)).magnitude < 0.01f, "the camera is not at the plan point under the mouse");
            Person.Click(settings.CameraFovInput.gameObject);           // where it shows (below the map)
            Assert.True(settings.CameraFovInput.isFocused, "the camera's field of view is not reached where it shows");
            UIPointer.Type(settings.CameraFovInput, new string('\b', settings.CameraFovInput.text.Length) + "90\n");
            Assert.Equal(90, path.Cameras[1].fov);
            // its handle, dragged where it shows on the camera's dial, turns it toward the mouse (69° from the map's right)
            Vector2 centre = Person.ScreenPoint(path.Cameras[1].gameObject);
            Person.Drag(Person.ScreenPoint(path.Cameras[1].angleController.Hander.gameObject), centre + new Vector2(30, 80));
            Assert.Equal(69, path.Cameras[1].angle);

            // the second segment, chosen where it shows: 60 s is refused (the whole video is at most 50 s), 8 s kept; a camera added on it and deleted
            Person.Click(Person.ScreenPoint(panel.CameraCtrl.gameObject) + new Vector2(-650, 350));   // an empty spot of the map: nothing chosen
            Person.Click((Vector2)path.content.TransformPoint(path.content.GetComponentsInChildren<RenderPathLineGraphic>().Single(l => l.indexNum == 1).centerV3));
            Assert.True(settings.CutLocusSetView.activeInHierarchy && !settings.CameraSetView.activeInHierarchy, "the segment's settings are not shown alone");
            Person.Click(settings.SecondInput.gameObject);
            UIPointer.Type(settings.SecondInput, "\b60\n");
            Assert.Equal(5, path.Cameras[1].seconds);
            Person.Click(settings.SecondInput.gameObject);
            UIPointer.Type(settings.SecondInput, "\b8\n");
            Assert.Equal(new[] { 5, 8, 0 }, path.Cameras.Select(c => c.seconds));
            Person.Click(settings.CreateCameraBtn.gameObject);
            Assert.Equal(new[] { 5, 4, 4, 0 }, path.Cameras.Select(c => c.seconds));
            Person.Click(path.Cameras[2].gameObject);
            Person.Click(settings.CameraDeleteBtn.gameObject);
            Assert.Equal(new[] { 5, 8, 0 }, path.Cameras.Select(c => c.seconds));
            UIPointer.Type(panel.NameField, new string('\b', panel.NameField.text.Length) + "Walk\n");
            VideoRenderSteps.SaveTemplate(program, requests, panel);
            var walk = Assert.Single(VideoRenderSteps.StoredTemplates(program, FurnishSteps.RoomGUID));
            Assert.Equal("Walk", (string)walk["Name"]);
            Assert.Equal(new[] { 5, 8, 0 }, walk["VideoLocusList"][0]["cameraNodeList"].Select(c => (int)c["seconds"]));
            Assert.Equal(new[] { 60, 90, 60 }, walk["VideoLocusList"][0]["cameraNodeList"].Select(c => (int)c["CameraFieldOfView"]));
            UIPointer.Click(panel.CancelBtn);
            program.Frames(20);

            // the picker: copy (the copy opens in the editor), then delete the original
            VideoRenderSteps.ClickVideoButton(program);
            var picker = ProgramHarness.Find<SelectVideoRecordPanel>();
            Assert.True(ProgramHarness.Shown<SelectVideoRecordPanel>(), "the template picker did not open");
            UIPointer.Click(Assert.Single(VideoRenderSteps.Rows(picker)).CopyBtn);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>(), 300), "the copy did not open");
            VideoRenderSteps.SaveTemplate(program, requests, panel);
            var templates = VideoRenderSteps.StoredTemplates(program, FurnishSteps.RoomGUID);
            Assert.Equal(new[] { "Walk的副本", "Walk" }, templates.Select(t => (string)t["Name"]));
            Assert.StartsWith("http", (string)templates[1]["ImgUrl"]);          // the first save's map thumbnail, uploaded after it
            UIPointer.Click(panel.CancelBtn);
            program.Frames(20);
            VideoRenderSteps.ClickVideoButton(program);
            Assert.True(program.RunUntil(() => VideoRenderSteps.Rows(picker).All(r => r.image.sprite != null), 300), "the templates' map pictures did not load");
            UIPointer.Click(VideoRenderSteps.Rows(picker).Single(r => r.NameText.text == "Walk").DeleteBtn);
            AccountSteps.Confirm(program);
            Assert.True(program.RunUntil(() => !AccountSteps.PopupShown<GlobalAlterPanel>(), 120), "the confirm dialog stays over the picker");

            // the copy edited: renamed and saved, then rendered at 480p
            Person.Click(Assert.Single(VideoRenderSteps.Rows(picker)).EditBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RenderVideoPanel>() && panel.ResolutionPrefabNodeList.Count > 0, 300), "the template did not open");
            UIPointer.Type(panel.NameField, new string('\b', panel.NameField.text.Length) + "Tour\n");
            VideoRenderSteps.SaveTemplate(program, requests, panel);
            Assert.Equal("Tour", (string)Assert.Single(VideoRenderSteps.StoredTemplates(program, FurnishSteps.RoomGUID))["Name"]);
            Person.Click(panel.ResolutionPrefabNodeList.First(n => n.ImageType == 7).gameObject);
            Assert.True(panel.BeginRenderBtn.interactable, "the 480p video cannot be rendered");
            UIPointer.Click(panel.BeginRenderBtn);
            Assert.True(program.RunUntil(() => SaveRenderSteps.RenderTasks(program, customer).Count == 1, 600), "no render task; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
            var task = SaveRenderSteps.RenderTasks(program, customer)[0];
            Assert.Equal(7, task.ExportImageType);
            var frames = JObject.Parse(task.InputJson)["videoFramesList"];
            Assert.Equal(13 * 24, frames.Count());   // the path's 13 s at 24 frames a second, the moved camera's after 5 s
            moved = panel.RenderLocusNodes[0].Cameras[1].Vec;
            Assert.True((new Vector2(moved.x, moved.z) - new Vector2((float)frames[5 * 24]["cameraCoordinate"]["X"], (float)frames[5 * 24]["cameraCoordinate"]["Z"])).magnitude < 0.01f, "the render does not pass the moved camera");
            Assert.Equal(69f, (float)frames[5 * 24]["cameraAngle"]["Y"]);       // turned by its handle
            Assert.True(program.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.CloudRenderID == task.ID && t.CloudRenderProgress == 100), 3000), "the video render did not finish");

            // the library's video plays the file
            UIPointer.Click(panel.PotographBtn);
            var library = ProgramHarness.Find<PictureLibraryPanel>();
            Assert.True(program.RunUntil(() => library.gameObject.activeInHierarchy, 120), "no library");
            UIPointer.Click(library.VideoBtn);
            PictureLibraryNode node = null;
            Assert.True(program.RunUntil(() => (node = library.videoImageContent.GetComponentsInChildren<PictureLibraryNode>().FirstOrDefault()) != null && node.ImageShow.sprite != null, 300), "the video is not listed");
            UIPointer.Click(node.button);
            var video = VideoPreviewPanel.Instance;
            Assert.True(program.RunUntil(() => video.bigStartBtn.gameObject.activeInHierarchy, 600), "the video did not load; " + SaveRenderSteps.LastErrors());
            Assert.Equal("00:13", video.allTime.text);
            UIPointer.Click(video.bigStartBtn);
            program.Frames(100);
            Assert.True(video.progressSlider.value > 0 && video.curTime.text != "00:00", "the video does not play");
            string file = System.IO.Path.Combine(program.Folder, "walk.mp4");             // and is saved to the file the dialog names
            SFB.StandaloneFileBrowser.Answers.Enqueue(file);
            UIPointer.Click(video.downloadBtn);
            Assert.True(program.RunUntil(() => System.IO.File.Exists(file) && new System.IO.FileInfo(file).Length > 0, 600), "the video was not saved; tip: " + SaveRenderSteps.Tip());
            Assert.Equal("ftyp", System.Text.Encoding.ASCII.GetString(System.IO.File.ReadAllBytes(file), 4, 4));      // an MP4 file
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }

    /// <summary>The plan point (3D units) that the map of the video panel shows at the screen point, through its map camera.</summary>
    static Vector3 PlanPoint(RenderVideoPanel panel, Vector2 screen)
    {
        var map = panel.CameraCtrl.imageTrans;
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(map, screen, null, out local);
        var world = panel.Show2DCamera.ScreenToWorldPoint((local - map.rect.min) / map.rect.width * panel.Show2DCamera.targetTexture.width);
        var plan = GlobalObject.houseAnchor.transform.InverseTransformPoint(world) / ShareMethods.exceptNum;
        return new Vector3(plan.x, plan.y);
    }

    /// <summary>The weekly allowance: a member with no 480p video renders left cannot start one (the button is off and nothing is sent).</summary>
    [Fact]
    public void VideoRenderNeedsTheWeeksAllowance()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            int customer = FurnishedRoomSteps.MemberInRoom(program);
            PlanSteps.DoubleClick(program, 1000, 750);
            FurnishedRoomSteps.To3D(program);
            var panel = VideoRenderSteps.OpenEditor(program);
            var p480 = panel.ResolutionPrefabNodeList.First(n => n.ImageType == 7);
            UIPointer.Click(p480.Toggle);
            Assert.Contains(" 0 ", p480.CoinText.text);
            Assert.False(panel.BeginRenderBtn.interactable, "a video render without allowance can be started");
            UIPointer.Click(panel.BeginRenderBtn);
            program.Frames(60);
            Assert.Empty(SaveRenderSteps.RenderTasks(program, customer));
        }
    }

    /// <summary>The video export, started while the preview plays: the preview stops, so only the export moves along the path.</summary>
    [Fact]
    public void ExportStopsThePreview()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishedRoomSteps.MemberInRoom(program);
            PlanSteps.DoubleClick(program, 1000, 750);
            FurnishedRoomSteps.To3D(program);
            var panel = VideoRenderSteps.OpenEditor(program);
            var preview = panel.pathAnimationController;
            Person.Click(preview.playVideoBtn.gameObject);
            program.Frames(30);
            Assert.True(preview.timelineSlider.value > 0, "the preview did not play");
            SFB.StandaloneFileBrowser.Answers.Enqueue(System.IO.Path.Combine(program.Folder, "walk.mp4"));
            Person.Click(preview.DownVideoBtn.gameObject);
            float at = preview.timelineSlider.value;
            program.Frames(60);
            Assert.True(!preview.PlayState && preview.timelineSlider.value == at, "the preview plays on during the export");
        }
    }

    /// <summary>The editor's reset (confirmed) puts the room's default path back on the map, which keeps its picture.</summary>
    [Fact]
    public void ResetPutsTheDefaultPathBack()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishedRoomSteps.MemberInRoom(program);
            PlanSteps.DoubleClick(program, 1000, 750);
            FurnishedRoomSteps.To3D(program);
            var panel = VideoRenderSteps.OpenEditor(program);
            Person.Click(panel.RenderLocusNodes[0].Cameras[1].gameObject);
            UIPointer.Type(panel.renderVideoRightPanel.CameraFovInput, "\b\b90\n");
            var old = panel.RenderLocusNodes[0];
            UIPointer.Click(panel.ResetBtn);
            AccountSteps.Confirm(program);
            program.Frames(10);
            var path = Assert.Single(panel.RenderLocusNodes);
            Assert.True(old == null, "the old path is still on the map");
            Assert.Equal(new[] { 60, 60, 60 }, path.Cameras.Select(c => c.fov));
            Assert.True(panel.CameraCtrl.imageTrans != null && panel.CameraCtrl.arrowParentGObj != null, "the reset took the map's picture or arrows");
            Assert.True(SaveRenderSteps.Errors.Count == 0, SaveRenderSteps.LastErrors());
        }
    }
}
