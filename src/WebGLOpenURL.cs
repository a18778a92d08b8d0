using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;

public class WebGLOpenURL : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void OpenURLInBrowser(string url);

    public static void OpenWebPage(string url)
    {
        Process.Start(url);
    }
}
