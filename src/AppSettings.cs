/*
 * Loads TCPScanningConfig.xml from streaming assets into static settings; until Init runs, Port is
 * 0 and IsWriteLog is false.
 */
using System.IO;
using System.Xml.Linq;
using UnityEngine;

public class AppSettings
{
    public static int Port { get; set; }

    public static bool IsWriteLog { get; set; }

    public static void Init()
    {
        string file = Path.Combine(Application.streamingAssetsPath, "TCPScanningConfig.xml");
        string xmlText = File.ReadAllText(file);

        XDocument doc = XDocument.Parse(xmlText);
        Port = int.Parse(doc.Root.Element("TcpListenPort").Value);
        // Case-sensitive match: only the exact text "true" turns logging on.
        IsWriteLog = doc.Root.Element("IsWriteLog").Value.Equals("true");
    }
}
