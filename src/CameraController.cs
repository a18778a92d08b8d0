/// <summary>
/// Imported with "using static" by ShareMethods.Utilities.cs; nothing of it is used there, so it has no
/// members.
/// </summary>
public static class CameraController
{
}
