using System;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// Download handler that writes a resumable download straight to disk (DownlaodFile.StartDownload):
/// bytes go to savePath + ".tmp", whose length (DownedLength) is the Range the request resumes
/// from; when the content is complete the file is moved to savePath. Listeners get the total
/// length, the progress (0 to 1), completion (url, path) or an error (url, path, message).
/// </summary>
public class _DownloadHandler : DownloadHandlerScript
{
    readonly string savePath;
    readonly string tempPath;
    FileStream fileStream;
    long totalLength;
    long receivedThisRequest;

    Action<int> totalLengthBack;
    Action<float> progressBack;
    Action<string, string> completeBack;
    Action<string, string, string> errorBack;

    /// <summary>Bytes already on disk from earlier attempts.</summary>
    public long DownedLength { get; private set; }

    public _DownloadHandler(string savePath) : base(new byte[1024 * 200])
    {
        this.savePath = savePath;
        tempPath = savePath + ".tmp";
        string dir = Path.GetDirectoryName(savePath);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        fileStream = new FileStream(tempPath, FileMode.OpenOrCreate, FileAccess.Write);
        DownedLength = fileStream.Length;
        fileStream.Position = DownedLength;
    }

    public void RegisteReceiveTotalLengthBack(Action<int> back) { totalLengthBack = back; }

    public void RegisteProgressBack(Action<float> back) { progressBack = back; }

    public void RegisteCompleteBack(Action<string, string> back) { completeBack = back; }

    public void RegisteErrorBack(Action<string, string, string> back) { errorBack = back; }

    protected override void ReceiveContentLengthHeader(ulong contentLength)
    {
        // The header gives what is left to send; the total includes what is already on disk.
        totalLength = (long)contentLength + DownedLength;
        if (totalLengthBack != null)
        {
            totalLengthBack((int)totalLength);
        }
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (data == null || dataLength <= 0 || fileStream == null)
        {
            return false;
        }
        fileStream.Write(data, 0, dataLength);
        receivedThisRequest += dataLength;
        if (progressBack != null && totalLength > 0)
        {
            progressBack((float)(DownedLength + receivedThisRequest) / totalLength);
        }
        return true;
    }

    protected override float GetProgress()
    {
        return totalLength > 0 ? (float)(DownedLength + receivedThisRequest) / totalLength : 0f;
    }

    protected override void CompleteContent()
    {
        CloseFile();
        if (DownedLength + receivedThisRequest <= 0)
        {
            if (errorBack != null)
            {
                errorBack(savePath, savePath, MultilingualController.GetLocalizationStringByKey("下载失败"));
            }
            return;
        }
        try
        {
            if (File.Exists(savePath))
            {
                File.Delete(savePath);
            }
            File.Move(tempPath, savePath);
        }
        catch (Exception e)
        {
            if (errorBack != null)
            {
                errorBack(savePath, savePath, e.Message);
            }
            return;
        }
        if (completeBack != null)
        {
            completeBack(savePath, savePath);
        }
    }

    void CloseFile()
    {
        if (fileStream != null)
        {
            fileStream.Flush();
            fileStream.Close();
            fileStream = null;
        }
    }

    /// <summary>Stops writing (the download was cancelled); what was written stays for a later resume.</summary>
    public void OnDispose()
    {
        CloseFile();
    }
}
