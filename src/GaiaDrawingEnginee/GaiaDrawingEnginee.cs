using System;
using System.Collections.Generic;
using UnityEngine;

// The model of the accurate-drawing engine (Gaia): points, walls with their double-face
// attachments (doors, windows, passes) and wall marks, and the rooms the walls close. The engine
// that edits this model (AccurateDrawCreateGObj.drawingEnginee) keeps it; the program reads it.
namespace GaiaDrawingEnginee
{
    /// <summary>A plan point, X/Y in plan units.</summary>
    [Serializable]
    public class GaiaPoint
    {
        public string GUID { get; set; }
        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>The point on the floor plane of the 3D scene: (X, 0, Y).</summary>
        public Vector3 ToVector3()
        {
            return new Vector3((float)X, 0f, (float)Y);
        }

        public Vector2 ToVector2()
        {
            return new Vector2((float)X, (float)Y);
        }
    }

    /// <summary>A wall from StartingPoint to EndingPoint, with the attachments set into it.</summary>
    [Serializable]
    public class GaiaWall
    {
        public string GUID { get; set; }
        public GaiaPoint StartingPoint { get; set; }
        public GaiaPoint EndingPoint { get; set; }
        /// <summary>The room this wall belongs to (null while it closes none).</summary>
        public GaiaRoom Room { get; set; }
        /// <summary>Set once the wall has been placed.</summary>
        public bool isSetted { get; set; }
        public List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> DoubleFaceAttachments = new List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment>();

        public List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            return DoubleFaceAttachments ?? new List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment>();
        }

        /// <summary>The wall after this one in its room's order (the first after the last when the room is closed).</summary>
        public GaiaWall GetNextWall()
        {
            return Neighbour(1);
        }

        /// <summary>The wall before this one in its room's order (the last before the first when the room is closed).</summary>
        public GaiaWall GetLastWall()
        {
            return Neighbour(-1);
        }

        private GaiaWall Neighbour(int step)
        {
            if (Room == null)
            {
                return null;
            }
            List<GaiaWall> walls = Room.GetWalls();
            int i = walls.IndexOf(this);
            if (i < 0)
            {
                return null;
            }
            int j = i + step;
            if (j < 0 || j >= walls.Count)
            {
                if (!Room.IsClosed)
                {
                    return null;
                }
                j = (j + walls.Count) % walls.Count;
            }
            return walls[j];
        }
    }

    /// <summary>A room: its walls in order around the outline.</summary>
    [Serializable]
    public class GaiaRoom
    {
        public string GUID { get; set; }
        /// <summary>True when the walls close the outline.</summary>
        public bool IsClosed { get; set; }
        public List<GaiaWall> Walls = new List<GaiaWall>();

        public List<GaiaWall> GetWalls()
        {
            return Walls ?? new List<GaiaWall>();
        }

        /// <summary>The outline's corners: each wall's starting point, in order.</summary>
        public List<GaiaPoint> GetPoints()
        {
            List<GaiaPoint> points = new List<GaiaPoint>();
            foreach (GaiaWall wall in GetWalls())
            {
                if (wall != null && wall.StartingPoint != null)
                {
                    points.Add(wall.StartingPoint);
                }
            }
            return points;
        }
    }
}

namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>What a double-face attachment is (first-use order; no numbers in the code).</summary>
    public enum AttachmentType
    {
        Door,
        Window,
        FrenchWindow,
        BayWindow,
        LBayWindow,
        Pass,
    }

    /// <summary>Kinds of wall marks (first-use order; no numbers in the code).</summary>
    public enum WallMarkType
    {
        AirConditionVent,
        HangingStove,
        Switch,
        Radiator,
        ForceElectricityBox,
        NaturalGasMeter,
        WeekElectricityBox,
        ThreeHoles,
        WaterMeter,
        NetWorkSocket,
        FineHoles,
        CableTV,
        WallBeam,
        WallColumn,
        Flue,
    }

    /// <summary>
    /// Something set through a wall and seen from both faces (door, window, pass): its place along
    /// each face's wall line, its height above the floor, its size string and mirroring.
    /// </summary>
    [Serializable]
    public class DoubleFaceAttachment
    {
        public string GUID { get; set; }
        public AttachmentType Type { get; set; }
        public Specification3 Specification { get; set; }
        public string AttachedWallFaceGUID { get; set; }
        public string AttachedWallBackGUID { get; set; }
        public GaiaWall faceWall { get; set; }
        public GaiaWall backWall { get; set; }
        public double OffsetOfFaceWallLineStartingPoint { get; set; }
        public double OffsetOfBackWallLineStartingPoint { get; set; }
        /// <summary>Null when the attachment sits on the floor at its type's default height.</summary>
        public double? HeightFromGround { get; set; }
        public bool mirrorX { get; set; }
        public bool mirrorZ { get; set; }
    }

    /// <summary>A mark (vent, socket, column …) on a wall.</summary>
    [Serializable]
    public class WallMark
    {
        public string GUID { get; set; }
        public GaiaWall Wall { get; set; }
        public WallMarkType WallMarkType { get; set; }
        public bool isSetted { get; set; }
    }
}
