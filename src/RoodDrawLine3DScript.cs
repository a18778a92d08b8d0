/// <summary>
/// Imported with "using static" by DrawRoomScript.4.cs; nothing of it is used there, so it has no
/// members.
/// </summary>
public static class RoodDrawLine3DScript
{
}
