/*
 * Collects static helpers shared across the app. They cover settings and flags kept in
 * PlayerPrefs, device identification, low-disk warnings after file writes, input checks with
 * localized alerts, UI raycasts and layout sizes, texture loading and scaling, and server calls
 * for favorites that report through toasts and callbacks. Most state lives in PlayerPrefs under
 * fixed string keys, so getters return 0 or an empty string until the matching setter has run.
 * GetAllDrive must run before FileWrite can warn about low space, because checkDriveFreeSpace only
 * knows drives that its background thread has put into the shared dictionary. SetCusotmerID and
 * GetCurSelectClientDataJsonStr keep the customer ID, the selected-client JSON and the temporary
 * text file consistent by clearing client data tied to another account.
 */
using Assets.Scripts.Consts;
using DaVinci;
using Destmath;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System.Collections;

// ZF通用工具类
// 处理各种通用功能，如文件操作、网络请求、UI操作、数据处理等
public partial class ZFTools
{
    #region 静态变量
    // 全局磁盘信息
    private static Dictionary<string, DriveInfo> allDriveFreeDiskSpace = new Dictionary<string, DriveInfo>();
    // 是否已获取所有磁盘信息
    private static bool isCallGetAllDrive = false;
    
    // 异步获取所有磁盘信息
    public static void GetAllDrive()
    {
        // Only the first call does any work. The flag is raised before enumeration starts, so
        // later calls return at once even while the drive dictionary is still empty. The job is
        // handed to Loom, whose main-thread callback starts a dedicated thread running
        // GetAllDriveByThread.
        if (!isCallGetAllDrive)
        {
            isCallGetAllDrive = true;
            // 在线程中异步获取磁盘信息
            Loom.RunAsync(() =>
            {
                Loom.QueueOnMainThread(() =>
                {
                    // 创建新线程获取磁盘详细信息
                    new System.Threading.Thread(GetAllDriveByThread).Start();
                });
            });
        }
    }

    // 线程中获取磁盘信息
    private static void GetAllDriveByThread()
    {
        // 遍历系统所有驱动器
        foreach (var item in DriveInfo.GetDrives())
        {
            // 检查驱动器是否可用
            if (item.IsReady)
            {
                // 提取驱动器名称
                var arr = item.Name.Split(':');
                // 如果字典中没有该驱动器信息则添加
                if (!allDriveFreeDiskSpace.ContainsKey(arr[0]))
                {
                    // Keys are the text before the colon of the drive name, so a drive named C:\
                    // is stored under C. That is the same form FileWrite cuts from a full path
                    // before calling checkDriveFreeSpace. Drives that are not ready are skipped,
                    // and a key already present is never replaced.
                    allDriveFreeDiskSpace.Add(arr[0], item);
                }
            }
        }
    }

    /// <summary>
    /// 手机号码正则验证
    /// </summary>
    /// <param name="str_telephone"></param>
    /// <returns></returns>
    public static bool ValidateionPhone(string str_telephone)
    {
        // Accepts exactly eleven digits whose first digit is 1 to 9. Ten or twelve digits, a
        // leading 0 or any non-digit fails, and a null argument makes Regex.IsMatch throw.
        return new Regex("^[123456789]\\d{10}$").IsMatch(str_telephone);
    }

    // 客户身份标识
    public static CustomerIdentity PersonIdentity;

    /// <summary>
    /// 设置客户身份标识
    /// </summary>
    /// <param name="value">身份类型ID</param>
    public static void SetCutomerIdentity(int? value)
    {
        // A null value maps to identity 0. Any other int is cast straight to CustomerIdentity
        // without a range check, so an unknown number keeps its raw value.
        PersonIdentity = (CustomerIdentity)(value.HasValue ? value.Value : 0);
    }

    //是否显示输入尺寸按钮的提示
    public static void setShowWallSelectAlertStringStatus(int status)
    {
        // Works as a one-way switch: the first call ever stores 1 whatever status is passed, and
        // after that only status 0 is written. The flag can go from 1 to 0 but never back.
        // Example: set(0) on a fresh install stores 1, and a second set(0) stores 0.
        if (PlayerPrefs.HasKey("WallSelectAlertString"))
        {
            if (status == 0)
                PlayerPrefs.SetInt("WallSelectAlertString", status);
        }
        else
        {
            PlayerPrefs.SetInt("WallSelectAlertString", 1);
        }
    }

    public static int getShowWallSelectAlertStringStatus()
    {
        // Returns 0 when the key has never been written, which reads the same as the switched-off
        // state.
        return PlayerPrefs.GetInt("WallSelectAlertString");
    }

    //操作区小提示
    public static void setMobileGuidStringStatus(int status)
    {
        // Same one-way pattern as the wall-size tip: the first call stores 1, and later calls only
        // ever store 0.
        if (PlayerPrefs.HasKey("MobileGuidString"))
        {
            if (status == 0)
                PlayerPrefs.SetInt("MobileGuidString", status);
        }
        else
        {
            PlayerPrefs.SetInt("MobileGuidString", 1);
        }
    }

    public static int getMobileGuidStringStatus()
    {
        return PlayerPrefs.GetInt("MobileGuidString");
    }

    //锚点放置时的小提示
    public static void setMobileFasSetAnchorTipStringStatus(int status)
    {
        // Only status 1 can create the key, and only while it does not exist yet. Once it exists,
        // status 1 is ignored, and any status up to 3, including 0 and negatives, overwrites it,
        // while values above 3 are dropped. Before the key exists, other statuses do nothing, so
        // set(2) on a fresh install leaves the getter at 0.
        if (!PlayerPrefs.HasKey("MobileFasSetAnchorTipString") && status == 1)
        {
            PlayerPrefs.SetInt("MobileFasSetAnchorTipString", 1);
        }
        else if (status != 1)
        {
            if (PlayerPrefs.HasKey("MobileFasSetAnchorTipString") && status <= 3)
            {
                PlayerPrefs.SetInt("MobileFasSetAnchorTipString", status);
            }
        }
    }

    public static int getMobileFasSetAnchorTipStringStatus()
    {
        // Reads 0 both for a missing key and for a stored 0, so callers cannot tell the two apart.
        return PlayerPrefs.GetInt("MobileFasSetAnchorTipString");
    }

    //第一种悬浮菜单
    public static void setMobileFasGuidStringStatus(int status)
    {
        // Same rule as the anchor tip flag: the key is created only by status 1, then updated only
        // by values other than 1 that are at most 3.
        if (!PlayerPrefs.HasKey("MobileFasGuidString") && status == 1)
        {
            PlayerPrefs.SetInt("MobileFasGuidString", 1);
        }
        else if (status != 1)
        {
            if (PlayerPrefs.HasKey("MobileFasGuidString") && status <= 3)
            {
                PlayerPrefs.SetInt("MobileFasGuidString", status);
            }
        }
    }

    public static int getMobileFasGuidStringStatus()
    {
        return PlayerPrefs.GetInt("MobileFasGuidString");
    }

    //提示可删除物品小红色
    public static void setMobileMatStringStatus(int status)
    {
        // One-way 1-to-0 flag, following the same pattern as the wall-size tip.
        if (PlayerPrefs.HasKey("MobileMatString"))
        {
            if (status == 0)
                PlayerPrefs.SetInt("MobileMatString", status);
        }
        else
        {
            PlayerPrefs.SetInt("MobileMatString", 1);
        }
    }

    public static int getMobileMatStringStatus()
    {
        return PlayerPrefs.GetInt("MobileMatString");
    }

    //是否显示右侧保存按钮设计标签
    public static void setFirstDesignStatus(int status)
    {
        // One-way 1-to-0 flag: the first call stores 1 regardless of status, and later only 0 is
        // written.
        if (PlayerPrefs.HasKey("FirstDesignStatus"))
        {
            if (status == 0)
                PlayerPrefs.SetInt("FirstDesignStatus", status);
        }
        else
        {
            PlayerPrefs.SetInt("FirstDesignStatus", 1);
        }
    }

    public static int getFirstDesignStatus()
    {
        return PlayerPrefs.GetInt("FirstDesignStatus");
    }

    //是否显示设置CAD邮箱的提示
    public static void setCADEmailAddress(string email)
    {
        // Stores the address as given, with no format check; IsCorrectEmialAddress is a separate
        // call.
        PlayerPrefs.SetString("CADEmailAddress", email);
    }

    public static string getCADEmailAddress()
    {
        return PlayerPrefs.GetString("CADEmailAddress");
    }

    //SolutionNum
    public static void setSolutionNum(int num)
    {
        PlayerPrefs.SetInt("SolutionNum", num);
    }

    public static int getSolutionNum()
    {
        return PlayerPrefs.GetInt("SolutionNum");
    }

    //锚点移动按钮首次对话框
    public static void setMobileAnchorFirstResetStatus(int status)
    {
        // Same create-with-1, then update-to-at-most-3 rule as the other anchor dialog flags.
        if (!PlayerPrefs.HasKey("MobileAnchorFirstReset") && status == 1)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstReset", 1);
        }
        else if (status != 1)
        {
            if (PlayerPrefs.HasKey("MobileAnchorFirstReset") && status <= 3)
            {
                PlayerPrefs.SetInt("MobileAnchorFirstReset", status);
            }
        }
    }

    public static int getMobileAnchorFirstResetStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstReset");
    }

    //画完墙放置锚点时首次对话框
    public static void setMobileAnchorFirstDrawEndStatus(int status)
    {
        // Same create-with-1, then update-to-at-most-3 rule; status 1 on an existing key is
        // ignored.
        if (!PlayerPrefs.HasKey("MobileAnchorFirstDrawEnd") && status == 1)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstDrawEnd", 1);
        }
        else if (status != 1)
        {
            if (PlayerPrefs.HasKey("MobileAnchorFirstDrawEnd") && status <= 3)
            {
                PlayerPrefs.SetInt("MobileAnchorFirstDrawEnd", status);
            }
        }
    }

    public static int getMobileAnchorFirstDrawEndStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstDrawEnd");
    }

    //重新设置锚点首次对话框
    public static void setMobileAnchorFirstSetStatus(int status)
    {
        // Same create-with-1, then update-to-at-most-3 rule as the two anchor dialog flags above.
        if (!PlayerPrefs.HasKey("MobileAnchorFirstSet") && status == 1)
        {
            PlayerPrefs.SetInt("MobileAnchorFirstSet", 1);
        }
        else if (status != 1)
        {
            if (PlayerPrefs.HasKey("MobileAnchorFirstSet") && status <= 3)
            {
                PlayerPrefs.SetInt("MobileAnchorFirstSet", status);
            }
        }
    }

    public static int getMobileAnchorFirstSetStatus()
    {
        return PlayerPrefs.GetInt("MobileAnchorFirstSet");
    }

    //获得临时文件的存放路径
    public static string GetTemporaryTxtPath()
    {
        // Built from Application.persistentDataPath, so the file is per user and survives
        // restarts. deleteTemporyTxt and SetCusotmerID both depend on this single path.
        return Application.persistentDataPath + "/APP/Person/temporary.txt";
    }

    /// <summary>
    /// SetCusotmerID calls this when the stored customer ID changes to a different non-zero
    /// account, so the new account does not read the previous one's temporary file.
    /// </summary>
    public static void deleteTemporyTxt()
    {
        FileInfo temporaryFile = new FileInfo(GetTemporaryTxtPath());
        if (temporaryFile.Exists)
        {
            temporaryFile.Delete();
        }
    }

    //设置CustomerId
    public static void SetCusotmerID(int value)
    {
        //之前设计需要在修改UserId的时候请调用该方法
        //清空登录库
        //清空项目购物车数据
        //清空方案购物车数据

        PCDatabase.pcDatabase.ClearLogInfo();

        // The previous ID is read before the new one is stored. A stored 0 (no earlier login)
        // skips cleanup, and the same ID keeps the client data. A different non-zero ID deletes
        // the selected-client JSON and the temporary file. Example: stored 12 and value 15 clears
        // both; stored 0 and value 15 clears neither.
        int originCustomerID = GetCustomerID();
        if (originCustomerID != 0)
        {
            if (originCustomerID != value)
            {
                //不是在离线状态下，切换了账号
                DeleteCurSelectClientData();
                deleteTemporyTxt();
            }
        }

        //设置CurSelectClient
        ClientsResponseData clientResponseData = ZFTools.GetCurSelectClientDataJsonStr();
        // This read still sees the old customer ID in PlayerPrefs, so the getter's own mismatch
        // check runs against the previous account. The check below then drops any client whose
        // non-zero CustomerID differs from the new value; a client with CustomerID 0 is kept.
        if (clientResponseData != null && clientResponseData.CustomerID != 0)
        {
            if (clientResponseData.CustomerID != value)
                ZFTools.SetCurSelectClientDataJsonStr(null);
        }

        // Stored last, since every comparison above depends on GetCustomerID still returning the
        // previous account.
        PlayerPrefs.SetInt("CustomerID", value);
    }

    /// <summary>
    /// 获得CustomerID
    /// </summary>
    /// <returns></returns>
    public static int GetCustomerID()
    {
        // Returns 0 when no customer has been stored, which SetCusotmerID and the client checks
        // treat as no previous login.
        return PlayerPrefs.GetInt("CustomerID");
    }

    /// <summary>
    /// 获得当前时间字符串
    /// </summary>
    /// <returns></returns>
    public static string GetNowTime()
    {
        // Formats local time as year-month-day, then two spaces, then 24-hour
        // hours:minutes:seconds.
        return DateTime.Now.ToString("yyyy-MM-dd") + "  " + DateTime.Now.ToString("HH:mm:ss");
    }

    /// <summary>
    /// 设置登录GUID
    /// </summary>
    /// <param name="value"></param>
    public static void SetLoginGUID(string value)
    {
        PlayerPrefs.SetString("LoginGUID", value);
    }

    /// <summary>
    /// 获得登录GUID
    /// </summary>
    /// <returns></returns>
    public static string GetLoginGUID()
    {
        return PlayerPrefs.GetString("LoginGUID");
    }

    /// <summary>
    /// 判断当前设备是否可以访问网络
    /// </summary>
    /// <returns></returns>
    public static bool IsConnectInternet()
    {
        // Only a local-area connection counts; a carrier data connection returns false, as does no
        // reachability. Application.internetReachability reports the kind of connection available,
        // not whether any server answers.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }

        return false;
    }


    //设置CurSelectClient
    public static void SetCurSelectClientDataJsonStr(ClientsResponseData data)
    {
        // A null client is stored as an empty string, which GetCurSelectClientDataJsonStr reads
        // back as null.
        string jsonStr = "";
        if (data != null)
        {
            jsonStr = JsonConvert.SerializeObject(data);
        }
        PlayerPrefs.SetString("CurSelectClientDataJsonStr", jsonStr);

    }

    public static ClientsResponseData GetCurSelectClientDataJsonStr()
    {
        string jsonStr = null;
        jsonStr = PlayerPrefs.GetString("CurSelectClientDataJsonStr");
        ClientsResponseData clientResponData = null;
        if (!string.IsNullOrEmpty(jsonStr))
        {
            // Missing or empty JSON yields null without parsing. A parsed client with a non-zero
            // CustomerID different from the stored customer is erased from PlayerPrefs and null is
            // returned. CustomerID 0 is accepted for any account.
            clientResponData = JsonConvert.DeserializeObject<ClientsResponseData>(jsonStr);
            //防止Clien数据和UserId 不符合
            if (clientResponData.CustomerID != 0)
            {
                if (clientResponData.CustomerID != ZFTools.GetCustomerID())
                {
                    clientResponData = null;
                    ZFTools.SetCurSelectClientDataJsonStr(null);
                }
            }
        }

        return clientResponData;

    }

    //设置CurSelectClient
    public static void SetSingleItemClientJsonStr(string value)
    {
        // Stores the string verbatim; unlike the selected-client JSON, nothing here ties it to the
        // customer ID or clears it when SetCusotmerID switches accounts.
        PlayerPrefs.SetString("SingleItemClientJsonStr", value);
    }

    public static string GetSingleItemClientJsonStr()
    {


        return PlayerPrefs.GetString("SingleItemClientJsonStr");

    }


    //清除设计师信息
    public static void DeleteCurSelectClientData()
    {
        // Removes the key entirely, so the next GetCurSelectClientDataJsonStr reads an empty
        // string and returns null.
        PlayerPrefs.DeleteKey("CurSelectClientDataJsonStr");
    }

    /// <summary>
    /// 获得当前设备硬件的唯一标示 但本方法得到的唯一标示会根据不同的显卡,内存等等硬件发生变化,最稳妥的是得到IP
    ///  以下根据 SystemInfo.deviceUniqueIdentifier 跟 GetMyPCMACAddress 获取
    /// </summary>
    /// <returns></returns>
    public static string GetMyDeviceUniqueIdentifier()
    {
        // The identifier is Unity's device ID followed directly by the MAC text from
        // GetMyPCMACAddress, with no separator. An empty MAC leaves just the device ID.
        var id = SystemInfo.deviceUniqueIdentifier;
        var mac = GetMyPCMACAddress();

        return id + mac;
    }

    public static string GetMyDeviceUniqueIdentifier_old()
    {
        var id = SystemInfo.deviceUniqueIdentifier;
        // Combines the device ID with GetMyPCMACAddress_old, which takes the first non-empty
        // adapter address instead of the stored default. The two identifiers therefore match only
        // when those addresses agree.
        var mac = GetMyPCMACAddress_old();

        return id + mac;
    }

    /// <summary>
    /// 设置deviceID
    /// </summary>
    public static void SetDeviceID()
    {
        var id = GetMyDeviceUniqueIdentifier();
        // Persists the composite ID so GetDeviceID returns the same text later. GetDeviceID
        // returns an empty string until this has run.
        PlayerPrefs.SetString("DeviceIDStr", id);
    }

    //V1。6。0 使用以下方法获取MAC地址 保持和以往的一致
    static string GetMyPCMACAddress_old()
    {
        // Takes the first adapter, in enumeration order, whose address text is non-empty. An
        // adapter that throws is skipped, and an empty address does not stop the search. With no
        // usable adapter the result is empty.
        var nis = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        var strMacAddress = string.Empty;
        foreach (var ni in nis)
        {
            if (strMacAddress == string.Empty)
            {
                try
                {
                    strMacAddress = ni.GetPhysicalAddress().ToString();
                }
                catch (Exception)
                {

                }
            }
        }
        return strMacAddress;
    }

    static string GetMyPCMACAddress()
    {
        // Keeps the MAC stable across runs by remembering the first lookup under DefMacAddress. On
        // later runs a stored non-empty value is returned whether or not that adapter is still
        // present; only a stored empty value triggers a fresh read. No adapters, or any exception,
        // gives an empty string.
        string strMacAddress = "";

        var nis = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

        if (nis.Length != 0)
        {
            try
            {
                //获取默认网卡地址
                if (PlayerPrefs.HasKey("DefMacAddress"))
                {
                    string defMacAddress = PlayerPrefs.GetString("DefMacAddress");

                    foreach (var ni in nis)
                    {
                        string tempMac = ni.GetPhysicalAddress().ToString();
                        if (!string.IsNullOrEmpty(tempMac) && defMacAddress == tempMac)
                        {
                            strMacAddress = tempMac;
                            break;
                        }
                    }

                    //没有找到就获取默认的
                    if (string.IsNullOrEmpty(strMacAddress))
                    {
                        //获取保存的默认网卡地址
                        if (!string.IsNullOrEmpty(defMacAddress))
                        {
                            strMacAddress = defMacAddress;
                        }
                        else
                        {
                            // Reached only when DefMacAddress holds an empty string, for example
                            // after the first adapter reported no address. The first adapter is
                            // then read again and its result stored.
                            strMacAddress = nis[0].GetPhysicalAddress().ToString();

                            PlayerPrefs.SetString("DefMacAddress", strMacAddress);
                        }
                    }
                }
                else
                {
                    // First run: the first adapter in enumeration order becomes the stored
                    // default, even if its address text is empty.
                    strMacAddress = nis[0].GetPhysicalAddress().ToString();

                    PlayerPrefs.SetString("DefMacAddress", strMacAddress);
                }
            }
            catch (Exception)
            {
            }
        }

        return strMacAddress;
    }

    static string GetMyPCMachineGUID()
    {
        // Prefers MachineGuid from the 64-bit registry view, then from the 32-bit view. It falls
        // back to GetMyPCMACAddress when both are missing or any step throws, as on a system
        // without these registry keys.
        string machineGuidStr = "";

        try
        {

            string resultStr = string.Empty;
            RegistryKey rkBaseKeyReg32 = null;
            RegistryKey rkBaseKeyReg64 = null;

            //需要获取32位程序重定向之后的注册表和64位注册表两个注册表中的值
            //不确定应用程序是32位还是64位，所以将两个注册表中的值都获取出来，然后判断哪个有后边是default的就使用哪个，
            //优先考虑64位注册表。
            rkBaseKeyReg32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            rkBaseKeyReg64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

           
            RegistryKey regKey = rkBaseKeyReg64.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography", RegistryKeyPermissionCheck.ReadSubTree);
            RegistryKey regKey1 = rkBaseKeyReg32.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography", RegistryKeyPermissionCheck.ReadSubTree);
     
            // "default" is the fallback GetValue returns when the value is absent, so the
            // comparison below tells a missing value apart from a real one.
            object machineGuid = regKey.GetValue("MachineGuid", "default");
            object machineGuid1 = regKey1.GetValue("MachineGuid", "default");

            regKey.Close();
            regKey1.Close();
            rkBaseKeyReg64.Close();
            rkBaseKeyReg32.Close();
          
            regKey.Dispose();
            regKey1.Dispose();
            rkBaseKeyReg64.Dispose();
            rkBaseKeyReg32.Dispose();
            regKey = null;
            regKey1 = null;
            rkBaseKeyReg32 = null;

            if (machineGuid != null && machineGuid.ToString() != "default")
            {
                machineGuidStr = machineGuid.ToString();
            }
            else if (machineGuid1 != null && machineGuid1.ToString() != "default")
            {
                machineGuidStr = machineGuid1.ToString();
            }
        }
        catch (Exception)
        {
        }

        // Logs the registry result before the MAC fallback, so an empty logged value shows that
        // the fallback was taken.
        Debug.Log("MachineGUIDStr = " + machineGuidStr);

    
        if (string.IsNullOrEmpty(machineGuidStr))
        {
            machineGuidStr = GetMyPCMACAddress(); 
        }
        return machineGuidStr;

    }

    /// <summary>
    /// 获得当前设备的   DeviceID
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceID()
    {
        return PlayerPrefs.GetString("DeviceIDStr");
    }

    /// <summary>
    /// 获得IP地址
    /// </summary>
    /// <returns></returns>
    public static string GetIPAddress()
    {
        //返回默认值
        return "0.0.0.0";
    }

    //D3LoginUserData
    public static void SetLoginD3UserDataJsonStr(string value)
    {
        // Stores the text unchanged; the getter returns an empty string until this has run.
        PlayerPrefs.SetString("LoginD3UserDataJsonStr", value);
    }

    public static string GetLoginD3UserDataJsonStr()
    {

        return PlayerPrefs.GetString("LoginD3UserDataJsonStr");

    }

    //D3CustomerInfoData

    public static void SetCustomerInfoDataJsonStr(string value)
    {
        // Stores the text unchanged; GetCustomerInfoDataJsonStr returns an empty string until this
        // has run.
        PlayerPrefs.SetString("CustomerInfoDataJsonStr", value);
    }

    public static string GetCustomerInfoDataJsonStr()
    {

        return PlayerPrefs.GetString("CustomerInfoDataJsonStr");

    }

    //忽略档期时间变化的情况

    //PC忽略时间变化 V1。5。3
    public static int getPCIgnoreProfileStatus()
    {
        // Reads 0 when the flag was never set.
        return PlayerPrefs.GetInt("PCIgnoreProfile");
    }

    public static void setPCIgnoreProfileStatus(int status)
    {
        PlayerPrefs.SetInt("PCIgnoreProfile", status);
    }

    public static bool JudgeInput(InputField input, long minValue, long maxValue)
    {
        // Whole-number check with inclusive bounds. Text that does not parse as a long, and a
        // value outside the range, both show the localized range alert for 3 seconds and clear the
        // field. Example with 1 and 100: "100" passes, while "101" and "1.5" fail and empty the
        // input.
        long writeValue;


        if (long.TryParse(input.text, out writeValue))
        {

            if (writeValue < minValue || writeValue > maxValue)
            {
                // The message is the localized range prefix followed by min-max, so bounds 1 and
                // 100 append 1-100.
                string tipsMessage = string.Format(string.Format("{0}{1}-{2}", MultilingualController.GetLocalizationStringByKey("输入限制范围"), minValue, maxValue));
                PCController.pcController.showAlertMessage(tipsMessage, 3);

                input.text = string.Empty;
                return false;
            }

            return true;
        }
        else
        {
            string tipsMessage = string.Format(string.Format("{0}{1}-{2}", MultilingualController.GetLocalizationStringByKey("输入限制范围"), minValue, maxValue));
            PCController.pcController.showAlertMessage(tipsMessage, 3);

            input.text = string.Empty;
            return false;
        }

    }

    public static bool JudgeInput(InputField input, double minValue, double maxValue, string alertTypeStr)
    {

        double writeValue;

        // Empty text is rejected first with the labelled range alert, leaving the field as is.
        // Unlike the whole-number overload, text that does not parse is alerted without being
        // cleared, while an out-of-range number is cleared. Bounds are inclusive, so 0.5 passes
        // for 0.5 to 10.
        if (string.IsNullOrEmpty(input.text))
        {
            string tipsMessage = string.Format(string.Format("{0}:{1}{2}-{3}", alertTypeStr, MultilingualController.GetLocalizationStringByKey("输入限制范围"), minValue, maxValue));
            PCController.pcController.showAlertMessage(tipsMessage, 3);
            return false;
        }

        if (double.TryParse(input.text, out writeValue))
        {
            if (writeValue < minValue || writeValue > maxValue)
            {
                string tipsMessage = string.Format(string.Format("{0}:{1}{2}-{3}", alertTypeStr, MultilingualController.GetLocalizationStringByKey("输入限制范围"), minValue, maxValue));
                PCController.pcController.showAlertMessage(tipsMessage, 3);
                input.text = string.Empty;
                return false;
            }

            return true;
        }
        else
        {
            string tipsMessage = string.Format(string.Format("{0}:{1}{2}-{3}", alertTypeStr, MultilingualController.GetLocalizationStringByKey("输入限制范围"), minValue, maxValue));
            PCController.pcController.showAlertMessage(tipsMessage, 3);

            return false;
        }
    }

    public static bool JudgeInput(InputField input, double minValue, string alertTypeStr)
    {

        double writeValue;


        // Only a lower bound is checked, inclusively. A number below it is cleared with the
        // localized at-least alert; text that does not parse, including empty text, is alerted but
        // kept.
        if (double.TryParse(input.text, out writeValue))
        {

            if (writeValue < minValue)
            {
                string tipsMessage = string.Format(string.Format("{0}:{1}{2}", alertTypeStr, MultilingualController.GetLocalizationStringByKey("请输入大于等于"), minValue));
                PCController.pcController.showAlertMessage(tipsMessage, 3);

                input.text = string.Empty;
                return false;
            }

            return true;
        }
        else
        {
            string tipsMessage = string.Format(string.Format("{0}:{1}{2}", alertTypeStr, MultilingualController.GetLocalizationStringByKey("请输入大于等于"), minValue));
            PCController.pcController.showAlertMessage(tipsMessage, 3);
            return false;
        }
    }
    public static double RoomHeight(string roomGuid)
    {
        // Scales the height returned for the given room by 1000 with no fallback, so an unknown
        // room gives whatever returnRoomHeight yields for its DTO.
        return ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(roomGuid)) * 1000d;
    }
    public static double RoomHeight()
    {
        // Uses the currently clicked room; a result of zero or less falls back to 2800. Example:
        // 2.6 becomes 2600, and 0 becomes 2800.
        double roomHeoght = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID)) * 1000f;
        if (roomHeoght <= 0.0f)
        {
            return 2800d;
        }
        return roomHeoght;

    }
    public static List<RaycastResult> GetRaycastHitCout(PointerEventData eventData)
    {
        //获取当前点击点射线检测出的所有UI
        List<RaycastResult> results = new List<RaycastResult>();
        // Collects hits from every raycaster registered with the EventSystem. RaycastAll sorts
        // them with the frontmost first, and an empty list means nothing was hit.
        EventSystem.current.RaycastAll(eventData, results);
        return results;
    }

    //方案定义的主图片
    public static string SolutionMainPhoto()
    {
        string mainPhotoGUID = string.Empty;

        // Returns an empty string when the solution has no textures or none is flagged as main.
        // When several are flagged, the first in list order wins.
        if (ShareMethods.currentProgramData.solutionTextures.Count <= 0)
            return mainPhotoGUID;

        foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
        {
            if (item.isMainPhoto)
            {
                mainPhotoGUID = item.gUID;
                break;
            }

        }

        return mainPhotoGUID;

    }



    //2020.5.17 获取资源Panel

    public static Sprite LoadSprite(string name, string type = "2D")
    {

        // Loads from Resources under PC/<type>/<name>, so the default type looks in PC/2D; a
        // missing asset gives null.
        return Resources.Load<Sprite>("PC/" + type + "/" + name);
    }

    public static void AlertTips(string text, float timer = 1f)
    {
        // The tip is dropped silently when the global tip panel does not exist or is inactive, so
        // nothing is shown before that panel is up.
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(text, timer);
        }
    }

    public static void HideAlert()
    {
        // Same guard as AlertTips: an absent or inactive panel is left alone.
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.Close();
        }
    }

    public static GameObject CurrentClickUIName()
    {
        // Builds a pointer event at the current mouse position. It returns the frontmost object
        // hit by any raycaster registered with the EventSystem, or null when nothing is hit.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        if (results.Count > 0)
        {
            return results[0].gameObject;
        }
        return null;

    }


    //接入StandAlone PC端判断场景是否被加载
    public static bool IsCurrentScene(int levele)
    {
        // Checks every loaded scene, including additively loaded ones, for the given build index.
        // A scene missing from the build settings reports index -1.
        bool isLoad = false;
        int sceneCout = SceneManager.sceneCount;

        if (sceneCout > 0)
        {
            for (int i = 0; i < sceneCout; i++)
            {
                Scene _scene = SceneManager.GetSceneAt(i);
                if (_scene.buildIndex == levele)
                {
                    isLoad = true;
                    break;
                }
            }
        }
        return isLoad;
    }

    //2020.5.17 判断截图的类型
    public static string ReturnImageType(int type)
    {
        string typeStr = string.Empty;
        // Maps capture-type codes to localized labels. Codes 0 and -1 share the screenshot label,
        // and any code outside -1 to 9 returns an empty string.
        switch (type)
        {
            case 0:
            case -1:
                typeStr = MultilingualController.GetLocalizationStringByKey("截图"); break;
            case 1:
                typeStr = MultilingualController.GetLocalizationStringByKey("预览图"); break;
            case 2:
                typeStr = MultilingualController.GetLocalizationStringByKey("高清图"); break;
            case 3:
                typeStr = MultilingualController.GetLocalizationStringByKey("全景图"); break;
            case 4:
                typeStr = MultilingualController.GetLocalizationStringByKey("4k图"); break;
            case 5:
                typeStr = MultilingualController.GetLocalizationStringByKey("全屋漫游"); break;
            case 6:
                typeStr = MultilingualController.GetLocalizationStringByKey("CAD图"); break;
            case 7:
                typeStr = MultilingualController.GetLocalizationStringByKey("480p"); break;
            case 8:
                typeStr = MultilingualController.GetLocalizationStringByKey("720p"); break;
            case 9:
                typeStr = MultilingualController.GetLocalizationStringByKey("1080p"); break;


        }
        return typeStr;
    }

    //打开Loading 加强版项目中，系统会收到Loading Panel 不显示，真正显示的是Loading Message 两者虽然都是显示等待的加载动作
    //但两者的逻辑不一样，但在其他没有出现过一个Scene 多个Loading Message的情况，但PC项目中不一样，比如闲逛图片截图的时候，需要操作三个界面
    //截图Message   压缩Message       保存Message     这样就会出现一个Screen 显示了多个Message 不符合逻辑
    //所以 新添加一个Loadnig Panel单独控制加载界面加载的显示，修改 PCController类里相应的代码

    public static void OpenLoadingPanel(string message = "")
    {
        // Does nothing unless the loading panel exists and its GameObject is active. An empty
        // message uses the panel's parameterless openLoading.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            if (string.IsNullOrEmpty(message))
            {
                LoadingPanel.loadingPanel.openLoading();
            }
            else
            {
                LoadingPanel.loadingPanel.openLoading(message);
            }
        }
    }
    public static void CloseLoadingPanel()
    {
        // Same guard as OpenLoadingPanel, so an inactive panel is not closed here.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
    }

    /// <summary>
    /// Writes the menu text to PCController.clientMenuPath. For an existing file, empty content is
    /// not written, and the left menu is told to reload when scene 1 is loaded. For a missing file,
    /// the content is written even when empty, and no reload is triggered.
    /// </summary>
    public static void SaveLeftMenuTxt(string content)
    {
        //得到存储路径
        string fullPath = PCController.clientMenuPath;

        if (File.Exists(fullPath))
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);

            if (bytes.Length != 0)
            {
                FileWrite(fullPath, bytes);
            }
            //读取分类标签
            if (IsCurrentScene(1))
            {
                if (UIBaseManger.GetWindow<LeftMenuManger>() != null)
                {
                    UIBaseManger.GetWindow<LeftMenuManger>().ReadSuccess();
                }
            }

        }
        //不存在
        else
        {
            FileInfo file = new FileInfo(fullPath);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(content);
            FileWrite(fullPath, bytes);
        }


    }

    //升级V1。5。3   获取电脑磁盘文件的剩余空间大小

    public static void FileWrite(string path, byte[] bytes)
    {
        try
        {

            File.WriteAllBytes(path, bytes);

            // After each successful write, the text before the first colon is checked for low
            // space. A path without a colon passes the whole path, which matches no drive key, so
            // no warning appears.
            checkDriveFreeSpace(path.Split(':')[0]);
        }
        catch (Exception err)
        {

            // Write failures, such as a missing directory, are caught here and surfaced only
            // through AlertTips for 3 seconds, so callers never see the exception.
            AlertTips(MultilingualController.GetLocalizationStringByKey("磁盘信息读取失败") + ": " + err.Message, 3f);
        }
    }


    public static void checkDriveFreeSpace(string drive_name)
    {
        // Only drives collected by GetAllDriveByThread are known. Before that thread has added a
        // drive, or for a name not in the dictionary, nothing is checked.
        if (!string.IsNullOrEmpty(drive_name) && allDriveFreeDiskSpace.ContainsKey(drive_name))
        {
            // TotalFreeSpace is in bytes, and two integer divisions by 1024 give whole megabytes,
            // so 99.9 MB counts as 99. The tip fires below 100. Example: 52,428,800 bytes gives
            // 50, and the tip names the drive, 50MB and the cleanup request.
            var free_size = allDriveFreeDiskSpace[drive_name].TotalFreeSpace;

            //小于100MB的时候提示清理

            if ((free_size / 1024 / 1024) < 100)
            {

                AlertTips(string.Format("{0}{1}:{2}{3}MB,{4}", MultilingualController.GetLocalizationStringByKey("磁盘"), drive_name, MultilingualController.GetLocalizationStringByKey("剩余空间"), (free_size / 1024 / 1024), MultilingualController.GetLocalizationStringByKey("请及时清理,否则会导致程序运行不稳定")), 3f);

            }

        }

    }

    /// <summary>
    /// 返回系统安装目录剩余空间
    /// </summary>
    /// <returns></returns>
    public static string GetInstallationDirectorySpace()
    {
        var space_str = "";

        // Takes the drive letter from the working directory, not the executable folder. It reports
        // the free megabytes of the last ready drive whose name contains that letter. The drive
        // name and directory are always appended, so the result is never empty even when no drive
        // matched.
        var current_dir_str = Environment.CurrentDirectory;

        var drive_name = current_dir_str.Split(':')[0];

        if (!string.IsNullOrEmpty(drive_name))
        {

            foreach (var item in DriveInfo.GetDrives())
            {

                if (item.IsReady && item.Name.Contains(drive_name))
                {
                    var free_size = item.TotalFreeSpace;

                    space_str = string.Format("{0}盘剩余空间{1}MB", drive_name, (free_size / 1024 / 1024));
                }
            }

        }

        space_str = space_str + " drive_name = " + drive_name + " CurrentDirectory = " + current_dir_str;

        return space_str;

    }
    #endregion

    #region 版本号

    /// <summary>
    /// 获得版本号
    /// </summary>
    public static string Verison
    {
        get
        {
            // Returns Application.version as set in the player settings.
            return Application.version;
        }
    }

    public static void SetMobileVerison(string mobileVer)
    {
        PlayerPrefs.SetString("MobileVerison", mobileVer);
    }

    public static string GetMobileVerison()
    {
        return PlayerPrefs.GetString("MobileVerison");
    }
    //网页版需要特殊处理 (这个值是用于更新提示的 ,PVERSION 是int类型的 1.2 =》12 资中将.)
    public static int InterVersion
    {
        get
        {
            // Removes every dot and parses the rest, so 1.2 becomes 12 and 1.5.3 becomes 153. Any
            // non-digit besides the dots throws FormatException.
            return int.Parse(Verison.Replace(".", ""));
        }
    }


    public static void SetMobileInterVersion(int mobileInterVersion)
    {
        PlayerPrefs.SetInt("MobileInterVersion", mobileInterVersion);
    }

    public static int GetMobileInterVersion()
    {
        return PlayerPrefs.GetInt("MobileInterVersion");
    }
    #endregion

    #region 到期时间

    /// <summary>
    /// Starts true and is replaced only by SetYZAppMemberShipState; IsVip reads its inverse.
    /// </summary>
    public static bool IsMemberShipOn = true;//默认存为会员

    public static bool IsProductModerTester = false;

    /// <summary>
    /// 获取是否会员，不是会员时是体验用户
    /// </summary>
    /// <param name="timer"></param>
    /// <param name="isShipOn"></param>
    public static void SetYZAppMemberShipState(string timer, bool isShipOn)
    {
        // Updates the in-memory membership flag, which resets to true on restart, and persists
        // only the expiry text in PlayerPrefs.
        IsMemberShipOn = isShipOn;
        SetMemberShipExpireDate(timer);
    }

    public static void SetMemberShipExpireDate(string value)
    {
        PlayerPrefs.SetString("MemberShipExpireDate", value);
    }

    public static string GetLicenseExpireDate()
    {
        // Reads the value written by SetMemberShipExpireDate; empty until that has run.
        return PlayerPrefs.GetString("MemberShipExpireDate");
    }

    public static bool IsVip
    {
        get
        {
            // True exactly when IsMemberShipOn is false, so with the default of true it reads
            // false.
            return !(IsMemberShipOn);
        }
    }
    #endregion

    #region Other

    public static void HideMarkLine()
    {
        //隐藏显示的分割线
        DrawLineTo2D.current.currentDrawLine2DProductObj = null;
        //同时 隐藏修改长度的操作
        DrawRoomScript.drawRoomScript.ontapGObj = null;
    }
    #endregion

    /// <summary>
    /// 获取省市区三级地址
    /// </summary>
    /// <param name="proviceList"></param>
    /// <param name="cityList"></param>
    /// <param name="countryList"></param>
    public static void GetAddressFromJson(Dropdown proviceList, Dropdown cityList, Dropdown countryList)
    {
        // Fills three cascading dropdowns from the province dictionary. Provinces follow the
        // dictionary's key order. Cities are chosen by the province caption, and districts by the
        // province and city captions. A caption that is not a key throws KeyNotFoundException.
        Dictionary<string, Dictionary<string, List<string>>> allAddress = RoomStyleAndType.Instance.proviceDic; ;

        //先添加省份
        proviceList.ClearOptions();
        List<string> proviceStrList = new List<string>();
        foreach (string t in allAddress.Keys)
        {
            proviceStrList.Add(t);
        }
        proviceList.AddOptions(proviceStrList);
        //添加市
        cityList.ClearOptions();
        List<string> tempCitysStrs = new List<string>();

        // Uses the caption the province dropdown shows after AddOptions. That caption depends on
        // its current value index rather than on any selection made here.
        foreach (KeyValuePair<string, List<string>> kvp in allAddress[proviceList.captionText.text])
        {
            tempCitysStrs.Add(kvp.Key);
        }
        cityList.AddOptions(tempCitysStrs);
        //添加区
        List<string> countryStrs = allAddress[proviceList.captionText.text][cityList.captionText.text];
        countryList.ClearOptions();
        countryList.AddOptions(countryStrs);
    }


    //通用读取方法
    public static string GeneralPath
    {
        get
        {
            // Root for per-user files such as the Logos folders; GetTemporaryTxtPath builds on the
            // same folder.
            return Application.persistentDataPath + "/APP/Person";
        }
    }
    //获取外网IP
    public static string GetExtenalIpAddress_0()
    {
        // Returns this fixed not-found message, rather than null, when anything fails.
        string fullExternalIp = "未获取到外网ip";
        try
        {
            WebClient webClient = new WebClient();
            webClient.Encoding = System.Text.Encoding.Default;
            string texts = webClient.DownloadString("http://1111.ip138.com/ic.asp");
            ((System.ComponentModel.Component)webClient).Dispose();
            int begin = texts.IndexOf("[");
            int end = texts.IndexOf("]");
            fullExternalIp = texts.Substring(begin + 1, end - 1 - begin);
        }
        catch (Exception)
        {
        }
        return fullExternalIp;
    }
    //获取外网IP
    public static string GetExtenalIpAddress()
    {

        using (WebClient webClient = new WebClient())
        {
            try
            {

                webClient.Credentials = CredentialCache.DefaultCredentials;
                // Any download or decoding failure returns null from the catch below.
                byte[] byteContent = webClient.DownloadData("http://pv.sohu.com/cityjson?ie=utf-8");
                var content = System.Text.Encoding.UTF8.GetString(byteContent);
                ((System.ComponentModel.Component)webClient).Dispose();
                // Returns the first IPv4-looking run in the response, with two or three digits
                // required in the first group. Match.Value is an empty string when nothing
                // matches.
                return Regex.Match(content, @"\d{2,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Value;

            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// 获得Layout各向优先尺寸
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Vector2 GetPreferredSize(GameObject obj)
    {
        // Forces an immediate layout rebuild so LayoutUtility reads sizes that reflect the current
        // content. The object needs a RectTransform and a ContentSizeFitter.
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj.GetComponent<RectTransform>());
        return new Vector2(HandleSelfFittingAlongAxis(0, obj), HandleSelfFittingAlongAxis(1, obj));
    }

    private static float HandleSelfFittingAlongAxis(int axis, GameObject obj)
    {
        // Axis 0 is horizontal and 1 vertical. MinSize returns the minimum size; every other fit
        // mode, including Unconstrained, returns the preferred size.
        ContentSizeFitter.FitMode fitting = (axis == 0 ? obj.GetComponent<ContentSizeFitter>().horizontalFit : obj.GetComponent<ContentSizeFitter>().verticalFit);

        if (fitting == ContentSizeFitter.FitMode.MinSize)
        {
            return LayoutUtility.GetMinSize(obj.GetComponent<RectTransform>(), axis);
        }
        else
        {
            return LayoutUtility.GetPreferredSize(obj.GetComponent<RectTransform>(), axis);
        }
    }
    public static Color GrayColor
    {
        get
        {
            // Opaque gray with every channel at 163 of 255, about 0.64.
            return new Color(163f / 255f, 163f / 255f, 163f / 255f, 1.0f);
        }
    }
    public static bool ChangeInputTxt(string value)
    {
        bool isNormal = false;
        // Returns true when value is empty or is not an integer at all. Any text that parses as an
        // int, whether positive, zero or negative, leaves the result false.
        if (string.IsNullOrEmpty(value))
        {
            isNormal = true;
        }
        else
        {
            int num;
            if (int.TryParse(value, out num))
            {
                if (num > 0)
                {
                    isNormal = false;
                }
            }
            else
            {
                isNormal = true;
            }
        }

        return isNormal;
    }

    /// <summary>
    /// 设置位置信息
    /// </summary>
    /// <param name="str"></param>
    public static void SetLocateInfo(string str = "")
    {
        // An omitted argument stores an empty string, which GetLocateInfo returns exactly like a
        // never-set key.
        PlayerPrefs.SetString("Locate", str);
    }

    public static string GetLocateInfo
    {
        get
        {
            return PlayerPrefs.GetString("Locate");
        }
    }
    #region implementation accessory class

    /// <summary>
    /// 封装下。在挂有该脚本的对象的父级里查找对象，如果是包含的子级会导致错误
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        // Starts with go itself, then climbs parent by parent, returning the nearest component of
        // type T. Returns null when go is null or when neither go nor any ancestor has one.
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }

    #endregion
    //扣费方法使用的截取
    public static void GetChineseByNumber(string inputNum, out string value)
    {
        // Each character becomes a digit by subtracting 48, the code of '0', and is followed by
        // the unit for its position counted from the right. Example "305": 三 plus 百, 零 plus 十, 五
        // plus nothing gives 三百零十五. Input must be digits only and at most nine characters, or the
        // array lookups throw.
        string[] NumberList = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        string[] ChineseList = new string[10] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        string[] Unit = { "", "十", "百", "千", "万", "十", "百", "千", "亿" };
        char[] inputTemp = inputNum.ToString().ToCharArray();
        string Result = "";
        for (int j = 0; j < inputTemp.Length; j++)
        {
            Result = Result + ChineseList[inputTemp[j] - 48];
            Result = Result + Unit[inputTemp.Length - 1 - j];
        }
        value = Result;
    }


    //验证邮箱
    public static bool IsCorrectEmialAddress(string email)
    {
        // Accepts letters, digits, underscore, dot and hyphen before the @. Then come
        // dot-separated labels of letters, digits and hyphens, ending in a final part of 2 to 6
        // letters or digits. A null argument throws.
        return new Regex("^[a-zA-Z0-9_.-]+@[a-zA-Z0-9-]+(\\.[a-zA-Z0-9-]+)*\\.[a-zA-Z0-9]{2,6}$").IsMatch(email);
    }

    //判断文件是否存在  国外版需要
    public static bool isExit(string path)
    {
        var flag = false;
        // File.Exists returns false for directories, unreadable paths and null, so this is false
        // in all those cases.
        if (File.Exists(path))
        {
            flag = true;
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    // 个人收藏相关（Favorite） 产品，空间搭配，风格标签，方案

    public static Coroutine GetProductFavrioutState(string idsValue, Action<int> callback)
    {
        //当收藏数据是NA，Bundle ID 不存在的时候需要单独掉收藏数据
        List<string> pids = new List<string>();
        // Requests one product's details and maps the answer to a state. The state is 0 when the
        // customer has favorited the product and 1 when not. It is 2 when the request failed or
        // returned no product, and then an error toast is shown.
        pids.Add(idsValue);

        int state = 0;
        return PCController.pcController.GetProductDetailController(pids, (flag, data) =>
        {
            if (flag && data.IsOperationSuccess && data.Result.Products.Count > 0)
            {
                state = data.Result.Products[0].IsCustomerFavorite ? 0 : 1;
            }
            else
            {
                state = 2;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }

            // The callback is skipped whenever scene 0 is loaded, so callers there never receive a
            // state.
            if (!ZFTools.IsCurrentScene(0))
                callback?.Invoke(state);
        });
    }
    /// <summary>
    /// 收藏数据，类型：产品，
    /// </summary>
    /// <param name="id"></param>
    /// <param name="state"></param>
    public static void SetFavrioutState(int id, bool state, Action<bool> callback, int type = 1)
    {
        string tips = "";
        if (state)
        {
            // A true state adds the favorite and a false state removes it; each branch reports
            // through callback and a 1.5-second tip.
            PCController.pcController.personAddFavorite(ZFTools.GetCustomerID(), type, id, (n, data) =>
            {

                if (n && data.IsOperationSuccess)
                {
                    tips = MultilingualController.GetLocalizationStringByKey("收藏成功");
                    // The left-menu insertion is wrapped so that a failure there cannot stop
                    // callback(true) from running.
                    try
                    {
                        //修改截图时直接收藏, 进入左侧菜单手收藏的产品还在原分类下
                        if (ZFTools.IsCurrentScene(1) && UIBaseManger.GetWindow<LeftMenuManger>() != null)
                        {
                            UIBaseManger.GetWindow<LeftMenuManger>().addFavoriteEndInsertCategory(id.ToString());
                        }
                    }
                    catch (Exception)
                    {
                    }

                    callback(true);
                }
                else
                {
                    callback(false);
                    tips = data.ErrorMessage;
                }
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(tips, 1.5f);
            });
            return;
        }

        PCController.pcController.personDelFavorite(ZFTools.GetCustomerID(), type, id, (n, data) =>
        {
            // Only the removal branch closes the loading panel. It treats ActionResult.Result
            // equal to Success as success, whereas adding checks IsOperationSuccess.
            CloseLoadingPanel();
            if (n && data.ActionResult.Result.Equals("Success"))
            {
                tips = MultilingualController.GetLocalizationStringByKey("取消收藏成功");
                callback(true);
            }
            else
            {
                tips = MultilingualController.GetLocalizationStringByKey("出现错误");
                callback(false);
            }
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(tips, 1.5f);
        });

    }
    /// <summary>
    /// 收藏组合，历史记录或回显
    /// </summary>
    /// <param name="jsonValue"></param>
    /// <param name="callback"></param>
    public static void FavrioutGroups(string jsonValue, Action<bool, FavoriteGroupsResultData> callback)
    {
        // Returns without calling callback when the JSON is empty or either list in it is empty.
        // Otherwise it converts the group data to request objects, builds a thumbnail atlas from
        // the products' local button images, uploads both, and reports through callback and
        // toasts.
        if (string.IsNullOrEmpty(jsonValue))
            return;
        FavoritesGroup groupData = JsonConvert.DeserializeObject<FavoritesGroup>(jsonValue);
        if (groupData.groupList.Count == 0 || groupData.groupProList.Count == 0)
            return;

        RequestFavoriteGroupsData data = new RequestFavoriteGroupsData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.groupList = new List<RequestGroupsData>();
        data.groupProList = new List<RequestGroupsProductsData>();
        List<string> filesPath = new List<string>();
        List<int> allPids = new List<int>();

        //填充Group数据
        foreach (var item in groupData.groupList)
        {
            RequestGroupsData gItem = new RequestGroupsData();
            gItem.angel = item.angel;
            gItem.coordinate = item.coordinate;
            gItem.FlipStatus = item.FlipStatus;
            gItem.key = item.key;
            // ImageKey starts empty for every group and is filled in after the thumbnail atlas has
            // been written.
            gItem.ImageKey = "";
            gItem.Level = item.Level;
            gItem.ParentGUID = item.ParentGUID;
            gItem.realSize = item.realSize;
            gItem.GUID = item.GUID;
            gItem.GroupRelaionGUID = item.FavoriteGroupGUID;
            gItem.marginFloor = item.marginFloor;
            data.groupList.Add(gItem);
        }
        foreach (var item in groupData.groupProList)
        {
            RequestGroupsProductsData gItem = new RequestGroupsProductsData();
            gItem.angle = item.angle;
            gItem.categoryID = item.categoryID;
            gItem.coordinate = item.coordinate;
            gItem.FlipStatus = item.FlipStatus;
            gItem.GroupGUID = item.GroupGUID;
            gItem.GUID = item.gUID;
            // Flags stored as 1 become true; any other number becomes false.
            gItem.isMaterial = item.isMaterial == 1 ? true : false;
            gItem.isPendant = item.isPendant == 1 ? true : false;
            gItem.isUserCreate = item.isUserCreate;
            gItem.lightness = item.lightness;//无，数据不便
            gItem.lightRange = item.lightRange;
            // Numeric IDs arrive as strings. An empty string maps to 0, and non-numeric text
            // throws FormatException from int.Parse, ending the method before any request is sent.
            gItem.MakeupID = string.IsNullOrEmpty(item.MakeupID) ? 0 : int.Parse(item.MakeupID);
            gItem.marginFloor = item.marginFloor;
            gItem.ModelID = string.IsNullOrEmpty(item.ModelID) ? 0 : int.Parse(item.ModelID);
            gItem.originalSize = item.originalSize;
            gItem.price = item.price;//无，收藏时为空
            gItem.PriceOptionalDetailGUID = item.PriceOptionalDetailGUID;
            gItem.PriceOptionDetailID = string.IsNullOrEmpty(item.PriceOptionDetailID) ? 0 : int.Parse(item.PriceOptionDetailID);
            gItem.productCompanyID = string.IsNullOrEmpty(item.productCompanyID) ? 0 : int.Parse(item.productCompanyID);
            gItem.productID = string.IsNullOrEmpty(item.productID) ? 0 : int.Parse(item.productID);
            // productOverdue becomes true for any non-zero value.
            gItem.productOverdue = (item.productOverdue == 0 ? false : true);
            gItem.productPriceID = string.IsNullOrEmpty(item.productPriceID) ? 0 : int.Parse(item.productPriceID);
            gItem.productRootID = string.IsNullOrEmpty(item.productRootID) ? 0 : int.Parse(item.productRootID);
            gItem.realSize = item.realSize;

            gItem.ProductDtoTextureURL = string.IsNullOrEmpty(item.ProductDtoTextureURL) ? "" : item.ProductDtoTextureURL;
            gItem.RelationProductID = item.RelationProductID;
            // This reuses the productID parsed above, so an empty productID is added as 0.
            allPids.Add(gItem.productID);

            data.groupProList.Add(gItem);

        }
        //查找组合花园模式物体的图片 需添加缩略图
        List<ServiceResponseProductData> productArray = PCDatabase.pcDatabase.GetProduct(allPids);
        List<Texture2D> texArray = new List<Texture2D>();
        foreach (var item in productArray)
        {


            var path = ShareMethods.ReturnChoosePath(item.ButtonImageUrl, item.ID.ToString()).Replace("file://", "");

            Texture2D tex = null;


            tex = ReadTexture(path);
            if (tex != null)
                texArray.Add(tex);
        }
        // An empty texture list makes Imagekeys return an empty string, so level-1 groups get an
        // empty key and an empty path is sent in filesPath.
        var keyPath = Imagekeys(texArray.ToArray(), "");

        //填充Image
        foreach (var item in data.groupList)
        {
            // Only groups at Level 1 carry the atlas key, the file name without .jpg; every other
            // level gets an empty key.
            if (item.Level == 1)
            {
                item.ImageKey = Path.GetFileNameWithoutExtension(keyPath);
            }
            else
            {
                item.ImageKey = "";
            }
        }
        filesPath.Add(keyPath);
        //请求服务器
        ZFTools.OpenLoadingPanel();
        PCController.pcController.personFavrioutGroups(data, filesPath, (n, cdata) =>
        {
            ZFTools.CloseLoadingPanel();
            if (n && cdata.ActionResult.Result == "Success")
            {
                // callback receives the server's group relation before the new GUID is written
                // into the first group and passed on to CUserInterface.
                callback(true, cdata.GroupRelation);
                //不回显
                groupData.groupList[0].FavoriteGroupGUID = cdata.GroupRelation.GUID;
                var json = JsonConvert.SerializeObject(groupData.groupList[0]);
                CUserInterface.userInterface.fnFavoriteGroupEnd(json);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("收藏组合成功"), 1);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(cdata.ErrorMessage, 0);
                callback(false, null);
            }
            //在个人账户中收藏组合，从左侧菜单手动收藏，
            if (UIBaseManger.GetWindow<LeftMenuManger>().isFavrioutZuhe)
            {
                // Runs after success and failure alike: when the left menu is in its
                // group-favorite mode, its group toggle is switched on.
                UIBaseManger.GetWindow<LeftMenuManger>().favrioutGroBtn.isOn = true;
            }
        });

        if (File.Exists(keyPath))
            File.Delete(keyPath);
    }

    private static string Imagekeys(Texture2D[] tex, string path)
    {
        // Returns an empty string for no textures. Otherwise it packs them into one atlas and
        // encodes it as JPEG under persistentDataPath/APP/Furnitures with a fresh GUID file name.
        // It returns that full path; the path argument is overwritten.
        if (tex.Length == 0)
            return "";
        int width = 4, height = 4;
        // The starting size is 4 plus the summed sizes of at most the first three non-null
        // textures, never including the last one. With five textures only indexes 0 to 2 are
        // added; with a single texture it stays 4 by 4.
        for (int i = 0; i < tex.Length - 1; i++)
        {
            if (tex[i] == null)
                continue;
            if (i > 2)
                break;
            width += tex[i].width;
            height += tex[i].height;
        }

        Texture2D comTex = new Texture2D(width, height);
        // PackTextures packs all textures without padding into this texture and may resize it,
        // capped at 1024 per side, so the starting size is only an initial value.
        comTex.PackTextures(tex, 0, 1024);
        comTex.Apply();

        byte[] imgData = comTex.EncodeToJPG();
        path = Application.persistentDataPath + "/APP/Furnitures";
        DirectoryInfo assetFile = new DirectoryInfo(path);
        if (!assetFile.Exists)
        {
            assetFile.Create();
        }
        path = Path.Combine(path, Guid.NewGuid().ToString() + ".jpg");
        ZFTools.FileWrite(path, imgData);
        // The atlas texture is destroyed once its bytes are written, leaving only the file on
        // disk.
        UnityEngine.Object.DestroyImmediate(comTex);

        return path;
    }
    /// <summary>
    /// 先请求服务器 status = 1,再执行代码
    /// </summary>
    /// <param name="jsonValue"></param>
    public static void CancleFavrioutGroup(string guid, Action<bool> callback)
    {
        // An empty GUID shows a toast and returns without invoking callback.
        if (string.IsNullOrEmpty(guid))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("数据不存在"), 0);
            return;
        }
        ZFTools.OpenLoadingPanel();
        PCController.pcController.personRemoveFavrioutGroups(guid, (n, data) =>
        {
            ZFTools.CloseLoadingPanel();
            if (n && data.ActionResult.Result == "Success")
            {
                // An empty string tells CUserInterface that no group is favorited any more.
                CUserInterface.userInterface.fnFavoriteGroupEnd("");
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("取消收藏组合成功"), 1);
                callback(true);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ActionResult.Message, 0);
                callback(false);
            }
            //在个人账户中收藏组合，从左侧菜单手动收藏，
            if (UIBaseManger.GetWindow<LeftMenuManger>().isFavrioutZuhe)
            {
                UIBaseManger.GetWindow<LeftMenuManger>().favrioutGroBtn.isOn = true;
            }
        });
    }
    /// <summary>
    /// 样板间
    /// </summary>
    /// <param name="state"></param>
    public static void RoomSolutionState(bool state, string guid, Action<bool> callback)
    {
        ZFTools.OpenLoadingPanel();
        // A true state favorites the sample room and a false state removes it. The success tip
        // follows state, and failures show the server's message for 2.5 seconds.
        PCController.pcController.personFavrioutRoomSolution(guid, state, (n, data) =>
        {
            CloseLoadingPanel();
            if (n && data.IsOperationSuccess)
            {
                AlertTips(state ? MultilingualController.GetLocalizationStringByKey("收藏样板间成功") : MultilingualController.GetLocalizationStringByKey("取消收藏成功"), 1);
                callback(true);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
                callback(false);
            }
        });
    }

    //升级PC项目 收藏支持单个字段文件浏览
    public static Texture2D ReadTexture(string url)
    {

        // Returns null for a missing file. Otherwise it reads all bytes and lets LoadImage decode
        // them, which replaces the 2 by 2 starting size with the image's own size.
        if (File.Exists(url) == false)
        {
            return null;
        }


        FileStream files = new FileStream(url, FileMode.Open);

        files.Seek(0, SeekOrigin.Begin);


        byte[] bytes = new byte[files.Length];
        files.Read(bytes, 0, bytes.Length);
        files.Close();
        files.Dispose();

        Texture2D texture = new Texture2D(2, 2);

        texture.LoadImage(bytes);
        texture.Apply();


        return texture;
    }
    /// <summary>
    /// //截图，起始反射组件
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static Sprite DisplaySprite(string url)
    {
        Sprite sprite = null;

        Texture2D _bg = ReadTexture(url);
        if (_bg != null)
        {
            // The sprite spans the whole texture with its pivot in the centre. Each call creates a
            // new texture and sprite that the caller owns.
            sprite = Sprite.Create(_bg, new Rect(0, 0, _bg.width, _bg.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }

        return sprite;
    }

    /// <summary>
    /// 存储公司LOGO
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="bytes"></param>
    public static void PathWay(int id, string name, byte[] bytes)
    {
        // Ensures GeneralPath/Logos/<id> exists, then writes the bytes under the given name
        // through FileWrite, which also reports write errors. Other files already in that folder
        // are left in place.
        if (!Directory.Exists(GeneralPath + "/Logos/" + id))
        {
            Directory.CreateDirectory(GeneralPath + "/Logos/" + id);
        }
        var fullPath = GeneralPath + "/Logos/" + id + "/" + name;
        try
        {
            if (File.Exists(fullPath))
            {
                FileWrite(fullPath, bytes);
            }
            //不存在
            else
            {
                FileInfo file = new FileInfo(fullPath);
                FileWrite(fullPath, bytes);
            }
        }
        catch (Exception)
        {
        }
    }
    //获取公司LOGO
    public static string GetLogoPath(string id)
    {
        string spath = "";
        // Returns the path of the first file found in the company's logo folder, or an empty
        // string when the folder is missing or empty. The file name is not checked against any
        // logo URL.
        if (Directory.Exists(GeneralPath + "/Logos/" + id))
        {
            DirectoryInfo folder = new DirectoryInfo(GeneralPath + "/Logos/" + id);
            FileInfo[] files = folder.GetFiles();
            if (files != null && files.Length >= 1)
            {
                spath = GeneralPath + "/Logos/" + id + "/" + files[0].Name;
            }
        }
        return spath;
    }
    //检查公司LOGO
    public static List<MiniLogosData> CheckLogo(List<MiniLogosData> LogosData)
    {
        List<MiniLogosData> resultLogo = new List<MiniLogosData>();
        // Returns the logos that still need downloading. A null or empty list returns at once
        // without touching the folders or GetCompanyLogoSuccess.
        if (LogosData == null || LogosData.Count == 0)
        {
            return resultLogo;
        }
        if (!Directory.Exists(ZFTools.GeneralPath + "/Logos"))
        {
            Directory.CreateDirectory(ZFTools.GeneralPath + "/Logos");
        }
        DirectoryInfo folder = new DirectoryInfo(GeneralPath + "/Logos");
        DirectoryInfo[] dirInfos;
        //遍历 删除
        try
        {
            // Deletes, with all contents, every company folder whose name matches no CompanyID in
            // the list. An error ends this sweep silently, and the per-logo check below still
            // runs.
            dirInfos = folder.GetDirectories();
            for (int j = 0; j < dirInfos.Length; j++)
            {
                DirectoryInfo temDic = dirInfos[j];
                MiniLogosData item = null;

                foreach (var itemLogo in LogosData)
                {
                    if (itemLogo.CompanyID.ToString() == temDic.Name)
                    {
                        item = itemLogo;
                        break;
                    }
                }
                if (item == null)
                {
                    temDic.Delete(true);
                }
            }
        }
        catch (Exception)
        {
        }

        foreach (var item in LogosData)
        {
            // A company without a folder gets one created and is queued for download.
            if (!Directory.Exists(GeneralPath + "/Logos/" + item.CompanyID))
            {
                Directory.CreateDirectory(GeneralPath + "/Logos/" + item.CompanyID);
                resultLogo.Add(item);
                continue;
            }

            // A folder lacking the file named by the URL's last path segment is emptied of every
            // file, and the company is queued.
            string logoFileName = Path.GetFileName(item.LogoUrl);
            if (!File.Exists(GeneralPath + "/Logos/" + item.CompanyID + "/" + logoFileName))
            {

                folder = new DirectoryInfo(GeneralPath + "/Logos/" + item.CompanyID);
                if (folder.GetFiles() != null)
                {
                    FileInfo[] files = folder.GetFiles();
                    for (int j = 0; j < files.Length; j++)
                    {
                        files[j].Delete();
                    }
                }
                resultLogo.Add(item);
            }
        }
        // Publishes the count of queued logos; the field stays -1 until a non-empty list has been
        // checked.
        GetCompanyLogoSuccess = resultLogo.Count;
        return resultLogo;
    }
    public static int GetCompanyLogoSuccess = -1;

    public static string URL = "https://restapi.amap.com/v3/ip?key=YOUR_AMAP_KEY&ip=";

    [HideInInspector]
    public static Color BrandGreen = new Color(0.34901962f, 0.6392157f, 0.28235295f, 1f);

    [HideInInspector]
    public static Color ThemBlack = new Color(0.2f, 0.2f, 0.2f, 1f);

    [HideInInspector]
    public static int FrapsLimit = 144;

    public static List<EnterKeyEventTrigger> Entertriggers = new List<EnterKeyEventTrigger>();

    public static void SaveWebGLlogos(byte[] bytes, string name)
    {
        // Decodes the bytes into a new texture and adds it under name. Dictionary.Add throws
        // ArgumentException when that name is already present, so each name can be saved only
        // once.
        Texture2D logoTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        logoTexture.LoadImage(bytes);
        logoTexture.Apply();

        WebLogos.Add(name, logoTexture);
    }

    public static Dictionary<string, Texture2D> WebLogos = new Dictionary<string, Texture2D>();


    public static string GetFileNameFromUrl(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            // Returns the text after the last slash: a/b/c.png gives c.png, and a trailing slash
            // gives an empty string. No slash, or an empty input, logs an error and returns null.
            int index = url.LastIndexOf('/');
            if (index != -1)
            {
                return url.Substring(index + 1);
            }
            else
            {
                Debug.LogError("URL is not valid!");
                return null;
            }
        }
        else
        {
            Debug.LogError("URL is null or empty!");
            return null;
        }
    }


    #region PC 生命LT LCD ZIP签名读取 读取方法

    public static void DebugInfo(string value)
    {
    }

    #endregion

    #region 
    //设置墙壁尺寸
    public static void _UserSetWallSize(string value, bool openInputNumberPanel)
    {
        try
        {
            // Nothing happens unless the input panel, the wall-size controller and its label all
            // exist. facText is hidden first; the panel opens only when openInputNumberPanel is
            // true, capped at changePointWallMaxNum.
            if (InputNumberPanel.Instance != null && WallSizeController.Instance != null && WallSizeController.Instance.myLabel != null)
            {
                if (InputNumberPanel.Instance.facText != null && InputNumberPanel.Instance.facText.activeSelf) {
                    InputNumberPanel.Instance.facText.SetActive(false);
                }
                if (openInputNumberPanel)
                {
                    InputNumberPanel.Instance.Open((n) => {
                        // The confirm callback passes the entered value on to fnSetWallSize.
                        CUserInterface.userInterface.fnSetWallSize(n);
                    }, value, (n) =>
                    {
                        if (WallSizeController.Instance != null && WallSizeController.Instance.myLabel != null) {
                            WallSizeController.Instance.myLabel.text = n;
                            GameObject bgGameObject = ShareMethods.GetSubGameObjectBySubName(WallSizeController.Instance.myLabel.gameObject, "bg");
                            if (bgGameObject != null && bgGameObject.GetComponent<UIWidget>() != null) {
                                // The label background widens with the text, to at least three
                                // characters' worth of wallLabelwidth. Example: 4500 gives 4 times
                                // the width, and 12 gives 3 times.
                                bgGameObject.GetComponent<UIWidget>().width = (n.Length > 2 ? n.Length : 3) * PlatformDefaultValue.wallLabelwidth;
                            }
                        }
                    }, WallSizeController.Instance.changePointWallMaxNum);
                }

            }
        }
        catch
        {
            // Any exception during this setup is reported as a localized failure toast instead of
            // propagating.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("设置墙壁尺寸失败,请重新尝试."), 0);
        }

    }

    /// <summary>
    /// 外边线
    /// </summary>
    /// <param name="value"></param>
    public static void _UserSetMargineLineDistance(string value)
    {
        // IsChangeWall is cleared before the panel opens. The confirmed value goes to
        // fnSetMargineLineDistance, and each change updates the margin label.
        InputNumberPanel.Instance.IsChangeWall = false;

        InputNumberPanel.Instance.Open((n) =>
        {
            DrawLineTo2D.current.fnSetMargineLineDistance(n);
        }, value, (n) =>
        {
            FurnitureMarginLine.Instance.MargineLineLabel.text = n;
        });
    }
    //家具
    public static void _UserSetMargineLineDistance(string value, UILabel label = null)
    {
        // C# overload resolution prefers the one-string overload above, so this overload runs only
        // when a label argument is passed. label is only tested for null; the text goes to
        // FurnitureMarginLine's label, not to label itself.
        InputNumberPanel.Instance.IsChangeWall = false;

        InputNumberPanel.Instance.Open((n) =>
        {
            DrawLineTo2D.current.fnSetFurniturAndWallDistance(n);
        }, value, (n) =>
        {
            if (label != null)
            {
                FurnitureMarginLine.Instance.MargineLineLabel.text = n;
            }
        });
    }


    /// <summary>
    /// 设置墙线与其他墙面的距离
    /// </summary>
    public static void _UserSetWallLineDistance(string value)
    {
        // Same flow as the margin-line setter, but the confirmed value goes to
        // fnSetWallLineDistance.
        InputNumberPanel.Instance.IsChangeWall = false;

        InputNumberPanel.Instance.Open((n) =>
        {
            DrawLineTo2D.current.fnSetWallLineDistance(n);
        }, value, (n) =>
        {
            FurnitureMarginLine.Instance.MargineLineLabel.text = n;
        });
    }
    /// <summary>
    /// 转换一个表示为V2的值
    /// </summary>
    /// <param name="value">123_12   x,y</param>
    /// <returns></returns>
    public static Vector2 ConventStringToVector2(string value)
    {
        Vector2 v2 = Vector2.zero;

        if (string.IsNullOrEmpty(value))
            return v2;

        // Splits on underscore, so "123_12" gives (123, 12). Extra parts are ignored. A missing
        // second part or non-numeric text throws, and an empty or null string returns
        // Vector2.zero.
        string[] arr = value.Split('_');

        var x = float.Parse(arr[0]);
        var y = float.Parse(arr[1]);

        v2 = new Vector2(x, y);

        return v2;

    }
    /// <summary>
    /// 重新计算家具尺寸
    /// </summary>
    /// <param name="target"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void ReCaculateFurnitureSize(GameObject target, out float width, out float height)
    {
        width = 0;
        height = 0;
        if (target != null)
        {
            var realSize = ShareMethods.get2DGObjBoxColliderFourCorners(target);

            // Width is the distance from corner 0 to corner 2, and height from corner 0 to corner
            // 1, of the corners returned by get2DGObjBoxColliderFourCorners. A null target leaves
            // both at 0.
            width = (realSize[2] - realSize[0]).magnitude;
            height = (realSize[1] - realSize[0]).magnitude;
        }

    }

    //获取当前设备的系统基础信息（型号、内存等）
    public static string GetCurDeviceInfo()
    {
        // Builds a tab-prefixed, newline-separated report of SystemInfo values with Chinese
        // labels.
        return "\tTitle:当前系统基础信息：" +
   "\n设备模型：" + SystemInfo.deviceModel +
   "\n设备名称：" + SystemInfo.deviceName +
   "\n设备类型：" + SystemInfo.deviceType.ToString() +
   "\n设备唯一标识符：" + SystemInfo.deviceUniqueIdentifier +
   "\n显卡设备名称：" + SystemInfo.graphicsDeviceName +
   "\n显卡支持版本:" + SystemInfo.graphicsDeviceVersion +
   "\n显存（M）：" + SystemInfo.graphicsMemorySize.ToString() +
   "\n显卡支持Shader层级：" + SystemInfo.graphicsShaderLevel.ToString() +
   "\n支持最大图片尺寸：" + SystemInfo.maxTextureSize.ToString() +
   "\nnpotSupport：" + SystemInfo.npotSupport.ToString() +
   "\n操作系统：" + SystemInfo.operatingSystem +
   "\nCPU处理核数：" + SystemInfo.processorCount.ToString() +
   "\nCPU类型：" + SystemInfo.processorType.ToString() +
   "\n内存大小：" + SystemInfo.systemMemorySize.ToString();
    }


    //升级PC项目资源管理控制

    //尺寸改变 图片拉伸
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight, bool mipChain = true)
    {
        // Resamples with bilinear filtering into a new texture of the target size and the source's
        // format. Each pixel index maps to x = px % targetWidth and y = px / targetWidth, and incX
        // and incY reduce to 1 / targetWidth and 1 / targetHeight. Example with a 4 by 4 target:
        // px 6 samples at u 0.5, v 0.25. The source must be readable for GetPixelBilinear.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, mipChain);

        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / (float)source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / (float)source.height) * ((float)source.height / targetHeight);

        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * ((float)Mathf.Floor(px / targetWidth)));
        }

        result.SetPixels(rpixels, 0);
        result.Apply();

        return result;
    }

    public static Texture2D SetTextureUseMipMap(Texture2D WWWtexture)
    {
        if (WWWtexture != null)
        {
            // Copies the raw level-0 data into a new texture with a mip chain. Apply(true, true)
            // then generates the mip levels and makes the copy non-readable, so later GetPixels
            // calls on it fail. The input texture is destroyed, so callers must switch to the
            // returned one; null returns null.
            Texture2D mipmapTex = new Texture2D(WWWtexture.width, WWWtexture.height, WWWtexture.format, true);

            mipmapTex.SetPixelData<byte>(WWWtexture.GetRawTextureData<byte>(), 0, 0);

            mipmapTex.Apply(true, true);

            UnityEngine.Object.Destroy(WWWtexture);

            return mipmapTex;
        }
        return null;

    }

    //WEB项目使用
    //windows资源保存路径
    public static string GetWindowsSaveFilePath()
    {

        string path = null;

        // Editors use an AssetBundles folder beside the project's Assets folder, with backslashes
        // on the Windows editor. Standalone players use persistentDataPath/APP/, and every other
        // platform gets null.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = (Application.dataPath.Replace("Assets", "AssetBundles") + "/");
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            path = (Application.dataPath.Replace("Assets", "") + "AssetBundles\\");
            //修复路径显示的问题
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.persistentDataPath + "/APP/";
        }
        return path;

    }

    //Windows删除之前的资源
    public static void DeleteAssetsFile(string path)
    {
        // Deletes the file at path only when it exists; a directory path is not a file, so nothing
        // is removed.
        FileInfo temporaryFile = new FileInfo(path);
        if (temporaryFile.Exists)
        {
            temporaryFile.Delete();
        }
    }

    //属性赋值
    public static void CopyProps<T>(T src, T dst)
    {
        // Copies every property of the compile-time type T that has both a getter and a setter, so
        // properties declared only on a derived runtime type are skipped. Reference values are
        // assigned, leaving src and dst sharing them.
        foreach (var item in typeof(T).GetProperties())
        {
            if (item.CanRead && item.CanWrite)
                item.SetValue(dst, item.GetValue(src, null), null);//用目标对象赋值
        }
    }

    /// <summary>
    /// 公共的WWW 加载方法
    /// </summary>
    /// <param name="url"></param>
    /// <param name="act"></param>
    /// <returns></returns>
    public static IEnumerator LoadWWW(string url, Action<WWW> act)
    {
        // Coroutine: yields until the request finishes and calls act only when there is no error.
        // Otherwise it shows a 3-second localized alert and uploads a diagnostic. The loading
        // panel is closed in both cases.
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            act(www);
        }
        else
        {
            string TIPS = MultilingualController.GetLocalizationStringByKey("加载失败,请重试");
            PCController.pcController.showAlertMessage(TIPS, 3);
            //使用 ErrorType
            PCExampleClass pcClass = new PCExampleClass();
            pcClass.UploadAppDiagnosisForError("ZPTools - LoadWWW ErrorMessage: " + TIPS);

        }
        CloseLoadingPanel();
    }
    /// <summary>
    /// 字符串16进制颜色值转换颜色
    /// </summary>
    /// <param name="hex"></param>
    /// <returns></returns>
    public static Color HexToColor(string hex)
    {
        var color = new Color();

        if (!string.IsNullOrEmpty(hex))
        {

            // A leading # is stripped, then each pair of hex digits becomes one channel divided by
            // 255. Example FF8000: 255, 128 and 0 give about (1, 0.502, 0) with alpha 1, and eight
            // digits add alpha from the last pair. Fewer than six digits throws; empty or null
            // returns a default Color with all components 0.
            if (hex.Substring(0, 1) == "#")
                hex = hex.Substring(1, hex.Length - 1);
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            float nr = r / 255f;
            float ng = g / 255f;
            float nb = b / 255f;
            if (hex.Length == 8)
            {
                float na = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
                color = new Color(nr, ng, nb, na);
            }
            else
            {
                color = new Color(nr, ng, nb);
            }
        }

        return color;
    }
    #endregion

    #region 删掉切换的鼠标事件
    /// <summary>
    /// 删掉切换的鼠标事件
    /// </summary>
    public static void CleanCursStatus()
    {
        // A null texture restores the system default cursor.
        Cursor.SetCursor(null, new Vector2(10, 10), CursorMode.Auto);
    }
    #endregion
}
