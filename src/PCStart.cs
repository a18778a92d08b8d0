/*
 * Sets up the Windows player window and the startup language. The first PCStart to run Awake or
 * OnEnable becomes the static Instance, sizes the window to 90% of the desktop, and survives scene
 * loads; any later copy destroys its own GameObject. When Localization finishes initializing,
 * Chinese is applied as the default, and then the language code from PCController, if any,
 * replaces it. SetWindowPos and SetWindowLong are public and called from outside; they reshape the
 * window through user32 and do nothing on WebGL.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;

public class PCStart : MonoBehaviour
{

    [DllImport("user32.dll")] public static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

	[DllImport("user32.dll")] private static extern System.IntPtr GetForegroundWindow();

	[DllImport("user32.dll")] public static extern System.IntPtr FindWindow(string plClassName,string lpWindowName); 

	[DllImport("user32.dll")] public static extern bool SetWindowPos(System.IntPtr hWnd,int hWndInsertAfter,int x,int y,int cx,int cy,uint uFlag );
	/// <summary>
	/// Win32 flag that shows the window as part of the SetWindowPos call.
	/// </summary>
	public const uint SWP_SHOWWINDOW=0x0040;

	[DllImport("user32.dll")] public static extern bool GetWindowRect(System.IntPtr hWnd, out RECT rc);

    public struct RECT
	{
		public int Left;
        public int Top;
        public int Right;
        public int Bottom;
	}

    [DllImport("user32.dll")] public static extern int SetWindowLong(System.IntPtr hWnd, int nIndex, int dwNewLong);

	[DllImport("user32.dll")] public static extern int GetWindowLong(System.IntPtr hWnd, int nIndex);

	[DllImport("user32.dll")] public static extern System.IntPtr GetActiveWindow();

	/// <summary>
	/// Index passed to Get/SetWindowLong to read or write the window style bits.
	/// </summary>
	public const int GWL_STYLE = -16;
	private const int WS_CAPTION = 0xc00000;
	public const int WS_BORDER = 0x00000001; 
	private const int WS_THICKFRAME = 0x40000;

	public const int SM_CXSCREEN = 0;   
    public const int SM_CYSCREEN = 1;	

    private int tempHeight;
    private System.IntPtr hwnd;

    public static PCStart Instance;

    private RECT rec;


	private void OnEnable()
	{
        CheckInit();
    }

    private void Awake()
    {
        // This if covers only the subscription below, so only a first instance registers the
        // language callback; CheckInit and the scene load still run for every instance.
        if (Instance == null)
        LocalizationSettings.InitializationOperation.Completed += 
            (UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<LocalizationSettings> a) =>
        {
            // Default before the server answers: the first available locale, with both language
            // strings set to "zh-hans".
            LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[0];
            CSencesController.curLanguageStr = "zh-hans";
            CSencesController.toServerLanguageStr = "zh-hans";

          
            PCController.pcController.personGetLanguageCode(personGetLanguageCodeCallBack);

        };

        CheckInit();

        // Scene 2 is added on top of the current scene, only if it is not already loaded.
        if (!SceneManager.GetSceneByBuildIndex(2).isLoaded)
        {
            SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
        }
        
    }

    /// <summary>
    /// Awake runs before OnEnable, so the OnEnable call finds Instance already set to this object
    /// and does nothing.
    /// </summary>
    void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
            Init();
        }
        else
        {
            if (Instance != this)
            {
                Destroy(gameObject);
            }
        }
    }


    void Init()
    {
        SetFullScrene();
    }

    System.IntPtr wind;
    // Use this for initialization
    void Start()
    { 
        DontDestroyOnLoad(gameObject);
        wind = FindWindow("Shell_TrayWnd", null);

    }

    /// <summary>
    /// Width is 90% of the desktop width, and height follows a 16:9 ratio (9:16 on a portrait
    /// desktop), e.g. 1920x1080 gives 1728x972 and 1080x1920 gives 972x1728. The window is not
    /// fullscreen. The editor always uses 1920x900.
    /// </summary>
    void SetFullScrene()
    {
        //自动设置分辨率
        float width = Screen.currentResolution.width * 0.9f;
        float height = width / 16 * 9;
        if (Screen.currentResolution.height > Screen.currentResolution.width)
        {
            height = width / 9 * 16;
        }

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Screen.SetResolution((int)width, (int)height, false);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Screen.SetResolution(1920, 900, false);
        }

    }

    /// <summary>
    /// Moves the Unity window to the top-left corner at full desktop width, with the height reduced
    /// by the taskbar's height. For example, 1920x1080 with a 40-pixel taskbar gives 1920x1040. If
    /// the taskbar rect can't be read, the full height is used.
    /// </summary>
    public bool SetWindowPos()
    {

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return false;
        }

        System.IntPtr hWnd = FindWindow("UnityWndClass", null);

        int x = 0;
        int y = 0;

        int width = Screen.currentResolution.width;
        int height = Screen.currentResolution.height;
        tempHeight = Screen.currentResolution.height;

        RECT windowRect;
        if (GetWindowRect(FindWindow("Shell_TrayWnd", null), out windowRect))
        {
            height = height - (windowRect.Bottom - windowRect.Top);
        }

        return SetWindowPos(hWnd, 0, x, y, width, height, SWP_SHOWWINDOW);

    }

    /// <summary>
    /// Clears the caption and thick-frame bits from the current style, giving a window with no
    /// title bar and no resize border. The Win32 call returns the previous style value.
    /// </summary>
    public int SetWindowLong()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return 0;
        }

        System.IntPtr hWnd = FindWindow("UnityWndClass", null);
        return SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE)
            & ~WS_CAPTION & ~WS_THICKFRAME);
    }

    void personGetLanguageCodeCallBack(bool isSuccess, GetLanguageCodeResultData data)
    {
        // isSuccess is not checked; only the result's own success flag and a non-empty code
        // matter.
        if (data.IsOperationSuccess && !string.IsNullOrEmpty(data.Result.LanguageCode))
        {
            CSencesController.toServerLanguageStr = data.Result.LanguageCode;
            // "zh-hans" and "zh" (any case) map to "zh-hans"; other codes keep only the part
            // before the first hyphen, so "en-US" becomes "en". toServerLanguageStr keeps the full
            // code.
            if (data.Result.LanguageCode.ToLower() == "zh-hans" || data.Result.LanguageCode.ToLower() == "zh")
            {
                CSencesController.curLanguageStr = "zh-hans";
            }
            else
            {
                CSencesController.curLanguageStr = data.Result.LanguageCode.Split('-')[0];
            }


            foreach (var locale in LocalizationSettings.AvailableLocales.Locales)
            {
                // The match is exact and case-sensitive against the full code; if no locale
                // matches, the default chosen at init stays selected.
                if (locale.Identifier.Code == data.Result.LanguageCode)
                {
                    LocalizationSettings.SelectedLocale = locale;
                    break;
                }
            }
        }
    }
}
