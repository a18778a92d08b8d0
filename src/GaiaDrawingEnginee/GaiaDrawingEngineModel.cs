using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// The accurate-drawing engine's model as the program reads it through
    /// AccurateDrawCreateGObj.drawingEnginee: Result.Rooms, Result.DataContext.Get…() and
    /// ClearRedoUndoStacks. Every plan has one (setCur2DDisplayScale and the plan load read
    /// Result.Rooms for all plans); a plan drawn without the accurate drawing (provider version 1)
    /// has an empty one. The engine's editing steps (AddBeam, AddWallMark …) are not in the
    /// sources.
    /// </summary>
    public class GaiaDrawingModel
    {
        public readonly GaiaDrawingResult Result = new GaiaDrawingResult();

        /// <summary>Forgets the engine's own undo/redo steps (the model stays).</summary>
        public void ClearRedoUndoStacks()
        {
        }
    }

    public class GaiaDrawingResult
    {
        public readonly GaiaDataContext DataContext = new GaiaDataContext();

        /// <summary>The rooms the walls close.</summary>
        public List<GaiaRoom> Rooms
        {
            get { return DataContext.GetRooms(); }
        }
    }

    /// <summary>The records of the model: rooms, walls, wall marks, attachments, beams, floor marks.</summary>
    public class GaiaDataContext
    {
        public readonly List<GaiaRoom> RoomList = new List<GaiaRoom>();
        public readonly List<WallMark> WallMarkList = new List<WallMark>();
        public readonly List<Beam> BeamList = new List<Beam>();
        public readonly List<RoomFloorMark> FloorMarkList = new List<RoomFloorMark>();

        public List<GaiaRoom> GetRooms()
        {
            return RoomList;
        }

        /// <summary>The walls of every room.</summary>
        public List<GaiaWall> GetWalls()
        {
            return RoomList.SelectMany(r => r.GetWalls()).Distinct().ToList();
        }

        public List<WallMark> GetWallMarks()
        {
            return WallMarkList;
        }

        public WallMark GetWallMark(string guid)
        {
            return WallMarkList.FirstOrDefault(m => m != null && m.GUID == guid);
        }

        /// <summary>The doors, windows and passes on the walls.</summary>
        public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            return GetWalls().SelectMany(w => w.GetDoubleFaceAttachments()).Distinct().ToList();
        }

        public List<Beam> GetBeams()
        {
            return BeamList;
        }

        public List<RoomFloorMark> GetRoomFloorMarks()
        {
            return FloorMarkList;
        }
    }
}
