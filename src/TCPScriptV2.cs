/*
 * Runs a TCP server on a background thread that reads one JSON request per connection, checks that
 * the input file it names exists, and passes the parsed request to
 * DrawRoomScript.readScanningData. InitSocket must run first, because it loads the settings, binds
 * the listener and starts the accept loop. Each accepted client becomes myClient, so every reply
 * from _tcpSendMessage goes to the latest connection. _tcpSendMessage also clears
 * beginReadScanning; while that flag is set, new requests are dropped.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using LantaVia.Utility;
using System.Threading;
using System.Net;
using System.Text;
using System.Timers;
using System.IO;
using ZFBase.Common;
using Newtonsoft.Json;

public class TCPScriptV2 : MonoBehaviour
{ 
    private TcpListener objListener;
    /// <summary>
    /// Unity calls this when the application exits, so the accept thread and the listener are shut
    /// down there.
    /// </summary>
    void OnApplicationQuit()
    {
        SocketQuit();

    }


    System.Timers.Timer objTimer;

    Thread connectThread;
    Socket clientSocket;
    /// <summary>
    /// End marker a client may append. _StartClient stops receiving when the bytes end with it, and
    /// strips it before parsing the JSON.
    /// </summary>
    string TCPDATAENDFLAG = "__END__";
    /// <summary>
    /// Order matters: AppSettings.Init fills Port before _InitLicensers binds to it, and the
    /// listener must exist before _Start calls AcceptTcpClient on the new thread.
    /// </summary>
    public void InitSocket()
    {
        //尝试使用 服务器IP地址。查看有看否能够判断是哪台电脑的IP

        string ipv4 = "";
        // Keeps the first IPv4 address of this host, or an empty string if it has none; failure
        // replies append it.
        IPAddress[] addressList = Dns.GetHostAddresses(Dns.GetHostName());

        foreach (IPAddress ipa in addressList)
        {
            if (ipa.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                ipv4 = ipa.ToString();
                break;
            }
        }
        myIP4 = ipv4;
        
        DrawRoomScript.drawRoomScript.tcpStatusStr = "Waiting input json";
        DrawRoomScript.drawRoomScript.tcpInputStr = "Waiting input json";
        DrawRoomScript.drawRoomScript.tcpRetrunStr = "";

        AppSettings.Init();
        _InitLicensers();

        connectThread = new Thread(new ThreadStart(_Start)); //为独立的workThread线程绑定执行方法
        connectThread.Start(); //开始线程
    }

    TcpClient myClient;

    string myIP4;

    public void _tcpSendMessage(bool IsSuccess, string ErrorMessage)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_tcpSendMessage IsSuccess = " + IsSuccess + " ErrorMessage = " + ErrorMessage;
        DrawRoomScript.drawRoomScript.beginReadScanning = false;
        //send tcp message to c#

        ScanImageResult data = new ScanImageResult();
        data.IsSuccess = IsSuccess;

        if (!IsSuccess)
        {
            ErrorMessage =  ErrorMessage + " IP : " + myIP4;
        }

        data.ErrorMessage = ErrorMessage;
        data.ErrorTrace = "";

        string jsonReturn = Newtonsoft.Json.JsonConvert.SerializeObject(data);
        SocketSend(jsonReturn);
    }

    public void SocketSend(string sendStr)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "SocketSend = " + sendStr;
        DrawRoomScript.drawRoomScript.tcpRetrunStr = sendStr;
        myClient.SendTcpData(sendStr);
    }

    /// <summary>
    /// Endless accept loop on connectThread. Clients are served one at a time, so a new connection
    /// waits until _StartClient returns. Any exception while serving is swallowed so that accepting
    /// continues.
    /// </summary>
    void _Start()
    {
        while (true)
        {
            TcpClient client = objListener.AcceptTcpClient();
            try
            {
                string ip = GetSocket(client).RemoteEndPoint.ToString().Split(':')[0];
                int port = Convert.ToInt32(GetSocket(client).RemoteEndPoint.ToString().Split(':')[1]);
                DrawRoomScript.drawRoomScript.tcpInputStr = "Connect with " + ip + ":" + port;
                myClient = client;
                _StartClient(client);
            }
            catch (Exception)
            {
            }
        }
    }

    Socket GetSocket(TcpClient cln)
    {
        return cln.Client;
    }

    /// <summary>
    /// Binds on every IPv4 interface with a backlog of 20, and returns early if a listener already
    /// exists.
    /// </summary>
    void _InitLicensers()
    {
        if (objListener != null)
            return;
        IPAddress objIp = IPAddress.Any;
        objListener = new TcpListener(objIp, AppSettings.Port);
        objListener.Start(20);
    }

    void _StartClient(TcpClient client)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 ";
        // One 100 MB buffer per connection; bytes beyond that size are not read.
        byte[] data = new byte[1024 * 1024 * 100];//Buffer size:100M
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 a ";
        int n = 0;
        int r;
        // Receive blocks until data arrives. The loop also ends when the peer closes (Receive
        // returns 0) or when the buffer fills. Example: a client sending 30 bytes of JSON followed
        // by __END__ gives n = 37; the last 7 bytes match the flag and the loop exits.
        while (n < data.Length && (r = client.Client.Receive(data, n, data.Length - n, SocketFlags.None)) > 0)
        {
            n += r;
            // A message without the end flag ends when nothing more arrives within a second.
            if (n >= TCPDATAENDFLAG.Length && Encoding.UTF8.GetString(data, n - TCPDATAENDFLAG.Length, TCPDATAENDFLAG.Length) == TCPDATAENDFLAG
                || !client.Client.Poll(1000000, SelectMode.SelectRead))
                break;
        }
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 b ";
        string recvStr = Encoding.UTF8.GetString(data, 0, n);
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 2 recvStr =" + recvStr;
        DrawRoomScript.drawRoomScript.tcpInputStr = recvStr + " \r\n\r\ninputTimer : " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        DrawRoomScript.drawRoomScript.tcpRetrunStr = "";


        try
        {
            // While a scan is running, the request is dropped and no reply is sent.
            if (DrawRoomScript.drawRoomScript.beginReadScanning)
            {
                return;
            }

            try
            {
                // Ordinal suffix test: the flag is removed only when present, so a message ended
                // by the quiet period is parsed whole.
                if (recvStr.EndsWith(TCPDATAENDFLAG, StringComparison.Ordinal))
                    recvStr = recvStr.Substring(0, recvStr.Length - TCPDATAENDFLAG.Length);
                DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 3 recvStr =" + recvStr;
                // An empty body, or the text null, deserializes to null. The property access below
                // then throws, and the catch replies with the exception message.
                ExportUnityDataDto exportData = Newtonsoft.Json.JsonConvert.DeserializeObject<ExportUnityDataDto>(recvStr);
                DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4";
                string errMsg = "";
                bool hasError = false;
                //判断能否读取json文件
                if (string.IsNullOrEmpty(exportData.InputJsonFileFullName))
                {
                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 a";
                    errMsg = "InputJsonFileFullName == null";
                    hasError = true;
                }
                else
                {
                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 b";
                    if (!File.Exists(exportData.InputJsonFileFullName))
                    {
                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 c";
                        errMsg = "Not Find File : " + exportData.InputJsonFileFullName;
                        hasError = true;
                    }
                }

                if (hasError)
                {
                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 d";
                    _tcpSendMessage(false, errMsg);
                }
                else
                {
                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 5";
                    DrawRoomScript.drawRoomScript.readScanningData(exportData);
                }
            }
            catch (Exception ex)
            {
                DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 6";
                string errMsg = ex.Message;
                _tcpSendMessage(false, errMsg);
            }
        }
        catch (Exception ex)
        {
            string errMsg = ex.Message;
            _tcpSendMessage(false, errMsg);
        }
    }

    /// <summary>
    /// 切换场景时直接关闭监听线程
    /// </summary>
    private void SocketQuit()
    {
        //关闭线程
        if (connectThread != null)
        {
            connectThread.Interrupt();
            connectThread.Abort();
        }
        //最后关闭服务器
        if (objListener != null)
        {
            objListener.Stop();
            // Clearing the field lets a later _InitLicensers create a fresh listener.
            objListener = null;
        }
    }
}
