/// <summary>
/// Imported with "using static" by DrawRoomScript.PinchAndTap.cs; nothing of it is used there, so it has no
/// members.
/// </summary>
public static class RoodDrawLine3DScript
{
}
