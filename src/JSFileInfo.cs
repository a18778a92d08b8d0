/// <summary>
/// Plain data holder pairing a path string with a file name.
/// </summary>
public class JSFileInfo
{
    public string Path { get; set; }

    public string FileName { get; set; }
}
