/*
 * Shows the BG object as an offline notice whenever ZFTools.IsConnectInternet reports no
 * connection, rechecking every tenth physics step. It keeps one instance that survives scene
 * loads. It also holds a Windows connectivity query through wininet, a ping helper, and a counter
 * that turns repeated slow or failed ping results into an alert.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using Ping = System.Net.NetworkInformation.Ping;
using UnityEngine.UI;

public class IntenetTipPanel : MonoBehaviour
{

    public Text internetTipMsg;
    public GameObject BG;
    public static IntenetTipPanel Instance;

    /// <summary>
    /// Number of FixedUpdate calls between checks; at Unity's default 0.02 s fixed step, that is
    /// every 0.2 s.
    /// </summary>
    private int maxNum = 10;
    private int alertPingErrorNum = 5;
    
    private int curCheckNum = 0;
    private int pingErrorNum = 0;
    private int pingNum = 0;
    public Text text;
    
    private bool beginPing;
    private const int INTERNET_CONNECTION_MODEM = 1;
    private const int INTERNET_CONNECTION_LAN = 2;

    [DllImport("winInet.dll")]
    private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

    private void OnEnable()
    {

        CheckInit();
    }
    void Awake()
    {
        CheckInit();
    }

    /// <summary>
    /// The first instance to wake becomes Instance, and later copies destroy themselves. Because it
    /// runs from both Awake and OnEnable, the second call does nothing for the kept instance.
    /// </summary>
    void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
            return;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

    }
    void Init()
    {
        CheckState();
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);

    }

    void FixedUpdate()
    {
        curCheckNum++;
        if (curCheckNum >= maxNum)
        {
            curCheckNum = 0;
            CheckState();
        }
    }

    /// <summary>
    /// Counts one result per call, and counts an error when the time is negative or over 1000 ms.
    /// Five errors raise the alert and reset both counters. Otherwise the window resets once more
    /// than ten results pass, so the 5 errors must fall within 11 results.
    /// </summary>
    private void pintReturn(int ms)
    {
        pingNum++;

        beginPing = false;
        if (ms < 0 || ms > 1000)
        {
            pingErrorNum++;
        }

        if (pingErrorNum >= alertPingErrorNum)
        {
            pingNum = 0;
            pingErrorNum = 0;
            PCController.pcController.showAlertMessage("前方拥挤 •﹏•，等会儿再来试试 [B5001]");
        }
        else
        {
            if (pingNum > 10)
            {
                pingNum = 0;
                pingErrorNum = 0;
            }
        }
    }



    void CheckState()
    {
        if (ZFTools.IsConnectInternet() == false)
        {
            BG.SetActive(true);
        }
        else
        {
            BG.SetActive(false);
        }
    }
    /// <summary>
    /// 网络
    /// </summary>
    /// <param name="strNetAdderss"></param>
    /// <returns></returns>
    public static int GetNetConnectedState(string strNetAdderss)
    {
        int netStatue = 0;
        int dwFlag = 0;

        if (!InternetGetConnectedState(ref dwFlag, 0))
        {
            netStatue = 1;
        }
        return netStatue;
    }

    /// <summary>
    /// 请求指定的url（Ping操作）
    /// </summary>
    /// <param name="strNetAdd">需要请求的url地址</param>
    /// <returns></returns>
    static bool PingNetAddress(string strNetAdd)
    {
        bool blnPing = false;
        System.Net.NetworkInformation.Ping myPing = new Ping();
        try
        {
            PingReply pingReply = myPing.Send(strNetAdd, 3000);
            if (pingReply.Status == IPStatus.TimedOut)
            {
                blnPing = false;
            }
            if (pingReply.Status == IPStatus.Success)
            {
                blnPing = true;
            }
            else
            {
                blnPing = false;
            }
        }
        catch
        {
            blnPing = false;
        }
        return blnPing;
    }



    public void SetTipMsg(string msg)
    {
        internetTipMsg.text = msg;
    }
}
