using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;

public class WebGLOpenURL : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void OpenURLInBrowser(string url);

    public static void OpenWebPage(string url)
    {
#if UNITY_WEBGL && !UNITY_EDITOR
        OpenURLInBrowser(url);
#else
        Process.Start(url);
#endif
    }
}
