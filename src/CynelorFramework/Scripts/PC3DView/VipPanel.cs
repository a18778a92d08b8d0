/*
 * Drives a membership purchase panel: on opening it slides up, shows the logged-in user's name,
 * masked phone and avatar, and requests the fee options. Three options fill the day, month and
 * year toggles, and the chosen period type is kept in OnClick. Buying requests a payment QR code.
 * Its callback shows the image and registers a once-a-second poll with Updater. The poll checks
 * the query URL, then the manual query URL, until payment completes. Closing the panel or the QR
 * view stops every poll coroutine and removes both Updater hooks through StopAndRemoveFun.
 */
using CynelorFramework.Scripts.DataManager;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DilitechUnityShare;
using Newtonsoft.Json;
using UnityEngine.Networking;
using UnityEngine.UI;
namespace CynelorFramework.Scripts.PC3DView
{
    /// <summary>
    /// 会员面板
    /// </summary>
    public class VipPanel : MonoBehaviour
    {
        /// <summary>
        /// Supplied by Open and invoked first when the close button is pressed.
        /// </summary>
        private System.Action CloseCallBack ;
        private static VipPanel instance;
        public GameObject VipUI;
        /// <summary>
        /// Lazily loads the "PC/3D/VIPPanel" prefab from Resources on first access, instantiates it
        /// and keeps the component across scene loads with DontDestroyOnLoad.
        /// </summary>
        public static VipPanel Instance
        {
            get
            {
                if (instance == null)
                {
                 
                    var go  = Resources.Load<GameObject>("PC/3D/VIPPanel");
                    GameObject obj = Instantiate(go);
                    instance = obj.GetComponent<VipPanel>();
                    DontDestroyOnLoad(instance);
                }
                return instance;
            }
        }
        /// <summary>
        /// Holds the enumerators of running status polls so that StopAndRemoveFun and QCCallBack
        /// can stop them all and clear the list.
        /// </summary>
        [HideInInspector]
        public List<IEnumerator> Coroutines = new List<IEnumerator>();
        public GameObject QcBg;
        public GameObject QcGame;
        

        public Transform PanelParent;
        public Image QcImage;
        public RawImage HeadImage;
        
        public Text TopText;
        public Text DownText;
        public Text CustmerID;
        public Text PhoneNumber;
        public Text TipText;
        public Text BuyBtnText;
        public Button CloseBtn, BuyBtn, QcCloseBtn, RefreshBtn;
        public Toggle DayBtn, YearBtn, MonthBtn;
        public Text date1, money1, render1;
        public Text date2, money2, render2;
        public Text date3, money3, render3;

        private QCReponseData qcReponseData = null;
        /// <summary>
        /// Write-only: ignores null or empty input. For a member it shows the first ten characters
        /// of the expiry string plus the "extended after purchase" note, otherwise the "effective
        /// immediately" note, and it switches the buy button between renew and activate.
        /// </summary>
        string VipText
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                TipText.text = ZFTools.IsVip ? value.Substring(0, 10) + MultilingualController.GetLocalizationStringByKey("到期 购买后有效期自动顺延") : MultilingualController.GetLocalizationStringByKey("购买成功后立即生效");
                BuyBtnText.text = ZFTools.IsVip ? MultilingualController.GetLocalizationStringByKey("立即续费") : MultilingualController.GetLocalizationStringByKey("立即开通");
            }
        }

        /// <summary>
        /// Deserializes the stored login JSON again on every access and returns null when nothing
        /// is stored, so each use in UpdateInfo parses it anew.
        /// </summary>
        public MutilDeviceLoginReponseResultData D3UserData
        {
            get
            {
                var LoginD3UserStr = ZFTools.GetLoginD3UserDataJsonStr();
                if (string.IsNullOrEmpty(LoginD3UserStr))
                {
                    return null;
                }
                var data = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(LoginD3UserStr);
                return data;
            }
        }

        private void UpdateInfo()
        {
            // Falls back to a localized prefix plus the user ID when no nickname is set.
            if (!string.IsNullOrEmpty(D3UserData.NickName))
            {
                CustmerID.text = D3UserData.NickName;
            }
            else
            {
                CustmerID.text = MultilingualController.GetLocalizationStringByKey("喜云-") + D3UserData.ID;
            }

            // Assumes a phone string of at least 11 characters, keeping the first three and the
            // three starting at index 8, e.g. 12345678901 becomes (123*****901 followed by the
            // localized login word).
            PhoneNumber.text = "(" + D3UserData.PhoneNumber.ToString().Substring(0, 3) + "*****" +
                               D3UserData.PhoneNumber.ToString().Substring(8, 3) + " " + MultilingualController.GetLocalizationStringByKey("登录") + ")";
            string expireDate = ZFTools.GetLicenseExpireDate();
            // Expiry strings of three characters or fewer leave the tip and button texts
            // unchanged.
            if (expireDate.Length > 3)
            {
                VipText = expireDate;
            }

            if (D3UserData.ImageUrl != null)
            {
                StartCoroutine(GetTexture(D3UserData.ImageUrl, HeadImage));
            }
        }


        public void Awake()
        {
            // OnClick stays -1 until a fee option is chosen, so no QR request is sent before the
            // fee configuration has loaded.
            BuyBtn.onClick.AddListener(() =>
            {
                if (OnClick != -1)
                {
                    QcBg.SetActive(true);
                    QcGame.SetActive(true);
                    PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), D3UserData.LicenseCode,OnClick, QCCallBack);
                }
            });

            RefreshBtn.onClick.AddListener(() =>
            {
                // Stops the old polls before requesting a fresh QR code, so two polls never run
                // against different codes.
                StopAndRemoveFun();
                PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(),D3UserData.LicenseCode, OnClick, QCCallBack);
            });

            CloseBtn.onClick.AddListener(() =>
            {
                if (CloseCallBack != null)
                {
                    CloseCallBack();
                }
                StopAndRemoveFun();
                // Slides the panel down by 1080 over 0.3 seconds, then restores its position and
                // hides the UI. Open starts again from -1080.
                PanelParent.transform.DOLocalMoveY(-1080, 0.3f).SetEase(Ease.OutCubic).OnComplete((() =>
                {
                    PanelParent.transform.localPosition = Vector3.zero;
                    VipUI.SetActive(false);
                }));

                // Clears the chosen period so a later purchase must wait for the fee options
                // again.
                OnClick = -1;
            });

            QcCloseBtn.onClick.AddListener(() =>
            {
                
                // Ends polling when the QR view is dismissed. RefreshStatus also invokes this
                // listener after payment completes.
                StopAndRemoveFun();
                QcBg.SetActive(false);
                QcGame.SetActive(false);
            });
        }

        private void StopAndRemoveFun()
        {
            foreach (var VARIABLE in Coroutines)
            {
                StopCoroutine(VARIABLE);
            }
            Coroutines.Clear();
            Updater.Instance.RemoveFun(UpdateStatus);
            Updater.Instance.RemoveFun(UpdateSecondStatus);
        }

        public void Open(System.Action callback)
        {
            CloseCallBack = callback;
            VipUI.SetActive(true);
            PanelParent.transform.localPosition = new Vector3(0, -1080, 0);
            PanelParent.transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.OutExpo);
            UpdateInfo();
            // Buying stays disabled until GetFeeConfsCallBack receives exactly three fee options.
            BuyBtn.enabled = false;
            PCController.pcController.personGetFeeConfs(ZFTools.GetCustomerID(), GetFeeConfsCallBack);
        }

        int OnClick = -1;
        void GetFeeConfsCallBack(bool state , GetUpgradeFeeConfsReponseResultData data)
        {
            // The response can arrive after the object is destroyed or the panel is hidden.
            // Unity's overloaded null check and the active check drop it in those cases.
            if (this == null || this.gameObject == null)
            {
                return;
            }
            if (this.gameObject.activeSelf == false)
            {
                return;
            }
            List<GetUpgradeFeeConfsReponseData> Result = data.Result;  
            // Entries 0, 1 and 2 map in order to the day, month and year toggles. Any other count
            // shows an alert with the count and the server error.
            if (data.IsOperationSuccess && Result.Count == 3)
            {
                #region 日月年选择
                date1.text = Result[0].Title;
                money1.text = Result[0].FeeAmount.ToString();
                render1.text = MultilingualController.GetLocalizationStringByKey("赠送") + " " + Result[0].FreeRenderAmount + " " + MultilingualController.GetLocalizationStringByKey("个渲染币");
                DayBtn.onValueChanged.AddListener((a =>
                {
                    if (DayBtn.isOn)
                    {
                        OnClick = Result[0].PeriodType;
                    }
                }));
                // Preselects the first option and sets OnClick directly as well, so a period is
                // chosen even without a toggle event.
                DayBtn.isOn = true;
                OnClick = Result[0].PeriodType;

                date2.text = Result[1].Title;
                money2.text = Result[1].FeeAmount.ToString();
                render2.text = MultilingualController.GetLocalizationStringByKey("赠送") + " " + Result[1].FreeRenderAmount + " " + MultilingualController.GetLocalizationStringByKey("个渲染币");
                MonthBtn.onValueChanged.AddListener((a =>
                {
                    if (MonthBtn.isOn)
                    {
                        OnClick = Result[1].PeriodType;
                    }
                }));

                date3.text = Result[2].Title;
                money3.text = Result[2].FeeAmount.ToString();
                render3.text = MultilingualController.GetLocalizationStringByKey("赠送") + " " + Result[2].FreeRenderAmount + " " + MultilingualController.GetLocalizationStringByKey("个渲染币");
                YearBtn.onValueChanged.AddListener((a =>
                {
                    if (YearBtn.isOn)
                    {
                        OnClick = Result[2].PeriodType;
                    }
                }));
                BuyBtn.enabled = true;
                #endregion
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("会员价格获取失败,请重新尝试.") + ":"+(Result != null ? Result.Count : 0).ToString() + " error = "+data.ErrorMessage,2);
            }
        }
        string tempUrl = string.Empty;
        private void QCCallBack(bool state, MemberShipGetQCUrlReponseResultData data)
        {
            // Stops and discards any polls from an earlier QR code before the new one is handled.
            foreach (var VARIABLE in Coroutines)
            {
                StopCoroutine(VARIABLE);
            }
            Coroutines.Clear();
            if (data.IsOperationSuccess)
            {
                // Keeps the response because the poll methods and RefreshStatus read its query
                // URLs from it.
                QCResult = data.Result;
                QcGame.SetActive(true);
                StartCoroutine(Load(data.Result.QCUrl, QcImage));
                Updater.Instance.AddFun(UpdateStatus);
            }
            else
            {
                ZFTools.AlertTips(data.ErrorMessage,2);
            }
        }

        /// <summary>
        /// Waits until the shared sprite loader has put the QR image into the given Image.
        /// </summary>
        IEnumerator Load(string url,Image image) {
            yield return StartCoroutine(RoomStyleAndType.Instance.LoasSprite(url, image));

        }

        private MemberShipGetQCUrlReponseData QCResult { get; set; }

        string ImageUrl = string.Empty;
        IEnumerator GetTexture(string url, RawImage image)
        {
            // Shows the child named "loadingMask" while downloading, then hides it and assigns the
            // texture when the request succeeds.
            var loadingMask = image.transform.Find("loadingMask");
            if (loadingMask != null && !loadingMask.gameObject.activeSelf)
            {
                loadingMask.gameObject.SetActive(true);
            }

            var www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                var mask = image.transform.Find("loadingMask");
                if (mask != null && mask.gameObject.activeSelf)
                {
                    mask.gameObject.SetActive(false);
                }
                image.texture = www.texture;
            }
        }


        float _elpise = 0;
        /// <summary>
        /// Adds the value Updater passes into _elpise. Once the total exceeds 1, it resets the
        /// total, records the URL in tempUrl and starts a tracked poll of ProcessQueryUrl.
        /// </summary>
        void UpdateStatus(float timer)
        {
            _elpise += timer;
            if (_elpise > 1)
            {
                _elpise = 0;
                tempUrl = QCResult.ProcessQueryUrl;
                Coroutines.Add(LoadUrl(QCResult.ProcessQueryUrl));
                StartCoroutine(Coroutines[Coroutines.Count - 1]);
            }
        }

        /// <summary>
        /// Works like UpdateStatus, but polls ProcessManualQueryUrl. RefreshStatus registers it
        /// once the first URL reports status 1.
        /// </summary>
        void UpdateSecondStatus(float timer)
        {
            _elpise += timer;
            if (_elpise > 1)
            {
                _elpise = 0;
                tempUrl = QCResult.ProcessManualQueryUrl;
                Coroutines.Add(LoadUrl(QCResult.ProcessManualQueryUrl));
                StartCoroutine(Coroutines[Coroutines.Count - 1]);
            }
        }

        private IEnumerator LoadUrl(string url)
        {
            var www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                // Resets the shared timer on each successful response, so the next poll waits a
                // full interval after the reply.
                _elpise = 0;
                var data = JsonConvert.DeserializeObject<QCReponseResultData>(www.text);
                RefreshStatus(data);
            }
        }

        void RefreshStatus(QCReponseResultData data)
        {
            if (data.IsSuccess)
            {
                if (data.JsonResult == null)
                {
                    return;
                }
                qcReponseData = data.JsonResult;
                // Status 0 and status 5 only show a tip, and other values are ignored. Status 1
                // means different things depending on which URL was polled.
                switch (data.JsonResult.Status)
                {
                    case 0:
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("扫码完成"), 2.5f);
                        break;
                    case 1:
                        // Status 1 from the first query URL hands polling over to the manual query
                        // URL and does not yet treat the payment as complete.
                        if (tempUrl.Equals(QCResult.ProcessQueryUrl))
                        {
                            Updater.Instance.RemoveFun(UpdateStatus);
                            _elpise = 0;
                            Updater.Instance.AddFun(UpdateSecondStatus);
                            return;
                        }

                        _elpise = 0;
                        Updater.Instance.RemoveFun(UpdateSecondStatus);
                        var text = MultilingualController.GetLocalizationStringByKey("付款完成,会员到期时间") + ":" +
                                   data.JsonResult.TransResult.MemberShipExpriedOn;

                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(text, 2);
                        qcReponseData = null;
                        tempUrl = string.Empty;
                        // Status 1 from the manual URL completes the payment: it stores the new
                        // expiry, updates the tip text, then closes the QR view, which stops all
                        // polling.
                        ZFTools.SetYZAppMemberShipState(
                            data.JsonResult.TransResult.MemberShipExpriedOn, false);
                        VipText = data.JsonResult.TransResult.MemberShipExpriedOn;

                        QcCloseBtn.onClick.Invoke();
                        break;
                    case 5: //请求有错误
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请求有错误"), 2.5f);
                        break;
                }

            }
        }


    }
}
