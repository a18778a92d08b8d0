using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Drawing walls and rectangular rooms in 2D, and their undo and redo, through the
/// person's mouse and keys on the plan (PlanMouseSteps): the wall tool's taps, the rectangle tool's
/// press-drag-release, Ctrl+Z / Ctrl+Y, and the saved design's JSON.
/// </summary>
public class Plan2DDrawTests
{
    // plan points (cm) in a part of the screen that no panel covers
    static Vector2 P(float x, float y) { return new Vector2(1500 + x, 1000 + y); }

    static readonly Vector2[] Corners = { P(0, 0), P(400, 0), P(400, 300), P(0, 300) };

    [Fact]
    public void WallsTappedAtFourCornersAndBackToTheFirstCloseARoomWithItsFloorAndAreSaved()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var requests = SaveRenderSteps.Requests(program);
            PlanMouseSteps.EmptyPlan(program);
            UIPointer.Click(PlanMouseSteps.Top.drawWallBtn);
            PlanMouseSteps.TapAll(program, Corners);
            Assert.Equal(4, PlanMouseSteps.Points.Length);
            Assert.Equal(3, PlanMouseSteps.Walls.Length);
            Assert.Empty(PlanMouseSteps.Rooms);

            PlanMouseSteps.Tap(program, Corners[0] + new Vector2(20, -15));   // a few pixels off the first corner: the cursor snaps onto it
            Assert.Equal(4, PlanMouseSteps.Points.Length);
            Assert.Equal(4, PlanMouseSteps.Walls.Length);
            var room = Assert.Single(PlanMouseSteps.Rooms);
            Assert.Equal(4, room.WallGUIDList.Count);
            Assert.Equal(12, room.floorMaterialArea, 3);            // 4 m x 3 m
            var floor = ShareMethods.GetFloorGObj(room.gUID);
            Assert.NotNull(floor);
            Assert.True(floor.CompareTag("Floor") && floor.GetComponent<Collider>() != null, "the floor cannot be tapped");
            Assert.All(PlanMouseSteps.Walls, w => Assert.NotNull(ShareMethods.GetWallGObj(w).GetComponent<Collider>()));
            Assert.Null(DrawRoomScript.drawRoomScript._lastPoint);   // the closed outline ends

            PlanMouseSteps.RightClick(program, Corners[0]);                 // no point pending: the wall tool ends
            Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
            SaveRenderSteps.ClickSave(program, requests);
            SavedDesign stored = null;
            string guid = ShareMethods.currentProgramData.gUID;
            Assert.True(program.RunUntil(() => (stored = SaveRenderSteps.Stored(program, guid)) != null, 600), "the server stored no design");
            int at = stored.JsonUrl.IndexOf("/files/", StringComparison.Ordinal);
            var saved = JObject.Parse(File.ReadAllText(program.Server.Store.FilePath(string.Join("/", stored.JsonUrl.Substring(at + 7).Split('/').Select(Uri.UnescapeDataString))), Encoding.UTF8));
            var savedWalls = saved["WallList"].Where(w => (int)w["DeleteStatus"] != 1).Select(w => (string)w["gUID"]).ToList();
            Assert.Equal(PlanMouseSteps.Walls.Select(w => w.gUID).OrderBy(g => g), savedWalls.OrderBy(g => g));
            var savedRoom = Assert.Single(saved["RoomList"].Where(r => (int)r["DeleteStatus"] != 1));
            Assert.Equal(room.gUID, (string)savedRoom["gUID"]);
        }
    }

    [Fact]
    public void AfterTheWallToolEndsTheRectangleToolDrawsARoomByPressDragRelease()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            UIPointer.Click(PlanMouseSteps.Top.drawWallBtn);
            program.Frames(2);
            PlanMouseSteps.RightClick(program, Corners[0]);                 // the wall tool ends: its cursor object goes
            Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);

            UIPointer.Click(PlanMouseSteps.Top.drawRoomBtn);
            program.Frames(5);
            PlanMouseSteps.Drag(program, P(-200, -100), P(300, 250));
            var room = Assert.Single(PlanMouseSteps.Rooms);
            Assert.Equal(4, PlanMouseSteps.Walls.Length);
            Assert.Equal(5 * 3.5, room.floorMaterialArea, 1);
            Assert.NotNull(ShareMethods.GetFloorGObj(room.gUID));
            Assert.Empty(SaveRenderSteps.Errors);                      // no frame threw while the tools changed
        }
    }

    /// <summary>A room drawn with the rectangle tool has the new plan's height (2.8 m): its panel shows
    /// 2800 and its confirm takes the chosen function.</summary>
    [Fact]
    public void ADrawnRoomsPanelShowsTheHouseHeightAndItsConfirmWorks()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            PlanMouseSteps.Drag(program, Corners[0], Corners[2]);
            var room = Assert.Single(PlanMouseSteps.Rooms);
            UIPointer.Click(PlanMouseSteps.Top.drawRoomBtn);                 // the rectangle tool ends
            var panel = DesignSteps.ClickRoom(program, room);
            Assert.Equal("2800", panel.heigtInput.text);
            program.RunUntil(() => panel.functionDrop.options.Count > 1, 300);
            UIPointer.Choose(panel.functionDrop, panel.functionDrop.options.FindIndex(o => o.text == "卧室"));
            UIPointer.Click(panel.sureBtn);
            program.Frames(5);
            Assert.False(ProgramHarness.Shown<RoomChickMessage2DPanel>(), SaveRenderSteps.Tip());
            Assert.Equal("卧室", room.name);
            Assert.Equal("卧室", ShareMethods.GetFloorGObj(room.gUID).transform.Find("NameLabel").GetComponent<UILabel>().text);   // on the plan at once
            Assert.Equal(2800, room.RoomHeight);
        }
    }

    [Fact]
    public void CtrlZAndCtrlYTakeBackAndBringAgainADrawnWall()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            UIPointer.Click(PlanMouseSteps.Top.drawWallBtn);
            PlanMouseSteps.TapAll(program, Corners[0], Corners[1], Corners[2]);
            Assert.Equal(2, PlanMouseSteps.Walls.Length);
            var second = PlanMouseSteps.Walls.Single(w => (w.MyEPV2() - Corners[2]).magnitude < 10 || (w.MyBPV2() - Corners[2]).magnitude < 10);

            PlanMouseSteps.Ctrl(program, KeyCode.Z);
            Assert.Single(PlanMouseSteps.Walls);
            Assert.Equal(2, PlanMouseSteps.Points.Length);
            Assert.Null(ShareMethods.GetWallGObj(second));

            PlanMouseSteps.Ctrl(program, KeyCode.Y);
            Assert.Equal(2, PlanMouseSteps.Walls.Length);
            Assert.NotNull(ShareMethods.GetWallDataByGUID(second.gUID));
            Assert.NotNull(ShareMethods.GetWallGObj(second));

            PlanMouseSteps.Tap(program, Corners[3]);                        // drawing goes on from the wall brought back
            PlanMouseSteps.Tap(program, Corners[0]);
            Assert.Single(PlanMouseSteps.Rooms);
        }
    }

    /// <summary>
    /// A wall drawn across a room divides it into two rooms; a non-member's third room is
    /// refused with RoomFullTipPanel and taken back, and cannot be brought again.
    /// </summary>
    [Fact]
    public void AWallAcrossARoomDividesItAndANonMembersThirdRoomIsRefused()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            Assert.True(DrawRoomScript.drawRoomScript.isDrawRectRoom);   // free drawing begins with the rectangle tool
            PlanMouseSteps.Drag(program, Corners[0], Corners[2]);
            Assert.Single(PlanMouseSteps.Rooms);

            UIPointer.Click(PlanMouseSteps.Top.drawWallBtn);
            PlanMouseSteps.TapAll(program, P(200, 0), P(200, 300));
            Assert.Equal(2, PlanMouseSteps.Rooms.Length);
            Assert.All(PlanMouseSteps.Rooms, r => Assert.Equal(6, r.floorMaterialArea, 1));
            Assert.False(ProgramHarness.Shown<RoomFullTipPanel>());

            PlanMouseSteps.TapAll(program, P(0, 150), P(200, 150));
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<RoomFullTipPanel>(), 30), "a third room was not refused");
            Assert.True(program.RunUntil(() => PlanMouseSteps.Rooms.Length == 2, 60), "the third room was not taken back");
            PlanMouseSteps.Ctrl(program, KeyCode.Y);
            Assert.Equal(2, PlanMouseSteps.Rooms.Length);
        }
    }

    /// <summary>
    /// After three corners the wall tool suggests ways to close the outline; a tap on the button of
    /// the right-angled way round closes the room along it (two walls through the missing corner).
    /// </summary>
    [Fact]
    public void ATapOnASuggestedClosingPathClosesTheRoomAlongIt()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            PlanMouseSteps.EmptyPlan(program);
            UIPointer.Click(PlanMouseSteps.Top.drawWallBtn);
            PlanMouseSteps.TapAll(program, Corners[0], Corners[1], Corners[2]);
            Assert.Equal(2, DrawHouseImage.current.ClosePaths.Count);   // straight back, and round by (0, 300)

            PlanMouseSteps.Tap(program, P(50, 300));              // the button halfway along (400,300)-(0,300)-(0,0)
            var room = Assert.Single(PlanMouseSteps.Rooms);
            Assert.Equal(4, PlanMouseSteps.Walls.Length);
            Assert.Equal(12, room.floorMaterialArea, 1);
            Assert.Empty(DrawHouseImage.current.ClosePaths);
        }
    }
}
