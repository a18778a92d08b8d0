/// <summary>
/// Imported with "using static" by UploadRequestAgent.cs; nothing of it is used there, so it has
/// no members.
/// </summary>
public static class UploadDataManager
{
}
