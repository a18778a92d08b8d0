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
            H13bSteps.Click(program, 1000, 750);
            Console.WriteLine("room1 " + ShareMethods.currentClickRoomGUID);
            H13bSteps.DoubleClick(program, 1000, 750);
            Console.WriteLine("room2 " + ShareMethods.currentClickRoomGUID+ " " +ProgramHarness.Shown<RoomChickMessage2DPanel>());
            H17Steps.To3D(program);
            Console.WriteLine("room " + ShareMethods.currentClickRoomGUID);
            UIPointer.Click(SaveRenderSteps.Top.worldRenderVideoBtn);
            program.Frames(200);
            var rp = ProgramHarness.Find<RenderVideoPanel>().renderVideoRightPanel;
            Console.WriteLine("DBG cas " + (rp.CameraAngleSlider != null) + " fov " + (rp.CameraAngleSlider?.fovImage != null) + " img " + (rp.CameraAngleSlider?.fovImage?.GetComponent<UnityEngine.UI.Image>() != null) + " cur " + (rp.curDragCam != null));
            Console.WriteLine("DBG fovpath " + rp.CameraAngleSlider.fovImage.transform.parent.name + "/" + rp.CameraAngleSlider.name + " parent " + rp.CameraAngleSlider.transform.parent.name + " comps " + string.Join(",", rp.CameraAngleSlider.fovImage.GetComponents<Component>().Select(c => c.GetType().Name)));
            var cam = ProgramHarness.Find<RenderVideoPanel>().GetComponentsInChildren<RenderVideoCamera2dAncDrag>(true);
            foreach (var c in cam) Console.WriteLine("DBG cam " + c.name + " ac " + (c.angleController != null) + " fi " + (c.angleController?.fovImage != null) + (c.angleController?.fovImage?.GetComponent<UnityEngine.UI.Image>() != null));
            Console.WriteLine("errors: " + SaveRenderSteps.LastErrors());
            Console.WriteLine("select " + ProgramHarness.Shown<SelectVideoRecordPanel>() + " render " + ProgramHarness.Shown<RenderVideoPanel>());
            lock (requests) Console.WriteLine(string.Join("\n", requests.Skip(Math.Max(0, requests.Count - 15))));
        }
    }
}
