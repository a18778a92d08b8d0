using System;

/// <summary>
/// The design scene's working mode (DrawRoomScript.AppCurrentMode, set on the scene's object):
/// HomeMode is the owner's whole-home view (bird's-eye group, no left catalogue or bottom-right
/// panel), RoomMode the room-by-room design with the catalogue, StylingMode the styling of one room.
/// The code only compares the mode with these values.
/// </summary>
[Serializable]
public enum AppMode
{
    HomeMode,
    RoomMode,
    StylingMode,
}
