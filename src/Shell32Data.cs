using System.Diagnostics;

/// <summary>Starts the downloaded updater (RawDownload.exe) with the downloaded package as its argument.</summary>
public static class Shell32Data
{
    public static void RunDownLoadExe(string exePath, string arguments)
    {
        ProcessStartInfo info = new ProcessStartInfo(exePath, arguments);
        info.UseShellExecute = true;
        Process.Start(info);
    }
}
