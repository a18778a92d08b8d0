/*
 * Collects a dealer's main agency region and submits it after the identity type chosen in
 * UltimateIdentityPanel. The sure button sends the type first and sends the entered address only
 * if that succeeds; full success opens the home panel and closes both identity panels. A location
 * lookup can fill the input: GetURL finds a local IPv4 address, IsPrivateAddress decides whether
 * to include it in the request, and FetchIpAddress writes "region-city" into the input.
 */
using System.Collections;
using System.Collections.Generic;

using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using ZXing;
using Debug = UnityEngine.Debug;

public class UltimateIdentityAddressPanel : UIView
{
    public Button closeBtn;
    public Button cancelBtn;
    public Button sureBtn;
    public Button locationBtn;
    public InputField addressInput;
    
    private CustomerIdentity identity;

    /// <summary>
    /// Resolves to the placeholder's Text component, or null when addressInput is unassigned;
    /// HoldTxtInfo writes only when that component is found.
    /// </summary>
    private Text HoleTxt=>addressInput==null?null: addressInput.placeholder.GetComponent<Text>();

    private string HoldTxtInfo
    {
        set
        {
            if (HoleTxt != null)
            {
                HoleTxt.text = value;
            }
        }
    }
    public override void Init() 
    {
        base.Init();
        closeBtn.onClick.AddListener(()=>{Close();});
        cancelBtn.onClick.AddListener(()=>{Close();});
        sureBtn.onClick.AddListener(()=>
        {
            // An empty input shows a tip and sends nothing.
            if (string.IsNullOrEmpty(addressInput.text))
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("代理区域不能为空"), 1.5f);
                return;
            }
            // Stops any running location coroutine, so a late lookup cannot overwrite the text
            // being submitted.
            StopAllCoroutines();
            // The address request is sent only from the type call's success callback, so a failed
            // type call leaves the address unsent.
            PCController.pcController.personIdentityType((int)identity, (n, data) =>
            {
                if (n&&data.IsOperationSuccess)
                {
                    PCController.pcController.personIdentityAddress(addressInput.text, (state, TempData) =>
                    {
                        if (state&&TempData.IsOperationSuccess)
                        {
                            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
                            UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Close();
                            Close();
                        }
                        else
                        {
                            ZFTools.AlertTips(TempData.ErrorMessage, 1.5f);
                        }
                    });
                }
                else
                {
                    ZFTools.AlertTips(data.ErrorMessage, 1.5f);
                }
            });
        });

        locationBtn.onClick.AddListener(() =>
        {

            // Offline, a one-second tip is shown; online, the placeholder shows a fetching message
            // first.
            if (ZFTools.IsConnectInternet())
            {
                HoldTxtInfo = MultilingualController.GetLocalizationStringByKey("奋力获取中...");
                GetIpAddress();
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请检查网络"), 1f);
            }
        });
    }

    /// <summary>
    /// Stores the identity that submit will send, hides the location button and sets the region
    /// prompt as the placeholder.
    /// </summary>
    public void Open(CustomerIdentity tity)
    {
        base.Open();
        
        identity = tity;
        
        
        GetIpAddress();
        
        locationBtn.gameObject.SetActive(false);
        HoldTxtInfo = MultilingualController.GetLocalizationStringByKey("请输入您的主要代理区域");
    }
    
    
        /// <summary>
        /// Yields once, then passes the first IPv4 host address found to the callback. It passes
        /// null when no IPv4 address exists or when anything throws.
        /// </summary>
        public static IEnumerator GetURL(Action<string> callback)
    {
        yield return 0;
        try
        {
            IPAddress[] addresses = Dns.GetHostAddresses("");
            string output = null;
            foreach (IPAddress address in addresses)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    output = address.ToString();
                    break;
                }
            }

            if (!string.IsNullOrEmpty(output))
            {
                callback?.Invoke(output);
                yield break;
            }

            callback?.Invoke(null);
        }
        catch (Exception)
        {
            callback?.Invoke(null);
        }
    }

    public void GetIpAddress()
    {
    }

    private static bool IsPrivateAddress(string ip)
    {
        IPAddress address;
        if (!IPAddress.TryParse(ip, out address)) return false;
        byte[] b = address.GetAddressBytes();
        return b.Length == 4 && (b[0] == 10 || b[0] == 127
            || (b[0] == 172 && b[1] >= 16 && b[1] <= 31)
            || (b[0] == 192 && b[1] == 168)
            || (b[0] == 169 && b[1] == 254)
            || (b[0] == 100 && b[1] >= 64 && b[1] <= 127));
    }

    IEnumerator GetIPAddressCoroutine()
    {
        yield return GetURL(ip =>
        {
            Debug.Log("ip = " + ip);
            if (!string.IsNullOrEmpty(ip))
            {
                string url = "http://ip-api.com/json/" + (IsPrivateAddress(ip) ? "" : ip) + "?lang=zh-CN";

                StartCoroutine(FetchIpAddress(url));
            }
            else
            {
                FailLocate();
            }
        });
    }

    /// <summary>
    /// Connection and protocol errors call FailLocate. Otherwise regionName and city fill the
    /// input, so "Guangdong" and "Shenzhen" give "Guangdong-Shenzhen", and a parse failure is
    /// logged. The using block disposes the request afterwards.
    /// </summary>
    IEnumerator FetchIpAddress(string url)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            Debug.Log("url = " + url);
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
            {
                FailLocate();
            }
            else
            {
                string jsonResult = www.downloadHandler.text;

                try
                {
                    LocationInfo locationInfo = JsonUtility.FromJson<LocationInfo>(jsonResult);
                    string info = "";
                    if (!locationInfo.regionName.Contains("市"))
                    {
                        info = locationInfo.regionName + "-" + locationInfo.city;
                    }
                    else
                    {
                        info = locationInfo.regionName + "-" + locationInfo.city;
                    }

                    addressInput.text = info;
                }
                catch (Exception e)
                {
                    FailLocate();
                    Debug.LogError(e);
                }
            }
        }
    }

    /// <summary>
    /// Only logs; the input and the placeholder stay as they were.
    /// </summary>
    void FailLocate()
    {
        Debug.LogError("Failed to locate");
    }

    /// <summary>
    /// JsonUtility fills only these two public fields, and other keys in the reply are ignored.
    /// </summary>
    [Serializable]
    public class LocationInfo
    {
        public string regionName;
        public string city;
    }
}
