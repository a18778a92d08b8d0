/*
 * Shows the registration gift dialog, created on first use as a singleton from a Resources prefab,
 * with its texts chosen by the static giftType. Open stores a close callback and fills the texts.
 * The get button asks the server to grant the gift pack, while the close button marks the gift as
 * read and runs the callback. Both buttons destroy the whole canvas, so the cached instance then
 * compares equal to null and the next Instance access creates a fresh copy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RegisterGiftPanel : MonoBehaviour
{
    private Action CloseCallBack;
    private static RegisterGiftPanel instance;
    public static RegisterGiftPanel Instance
    {
        get
        {
            if (instance == null)
            {
                // The panel component sits on the first child of the instantiated canvas, which is
                // why setLevel and both buttons reach the canvas through transform.parent.
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/RegisterGiftCanvas")).transform.GetChild(0).GetComponent<RegisterGiftPanel>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    public Button GetButton;
    public Button CloseButton;
    public Text VIPText;
    public Text RenderText;
    /// <summary>
    /// Must be set before Open. ClientVisitor selects the one-day and ten-coin texts, and every
    /// other source selects the three-day and thirty-coin texts.
    /// </summary>
    public static MutilDeviceLoginReponseResultData.CustomerRegisterFromSourceType giftType;
    public void Awake()
    {
        GetButton.onClick.AddListener(() =>
        {
            // The dialog is destroyed straight after the request, so the reply is handled only by
            // the callback, which shows a message and, on success, runs a fresh auto-login.
            PCController.pcController.personGetRegisterCylelixGiftPack(ZFTools.GetCustomerID(), personGetRegisterCylelixGiftPackCallBack);
            Destroy(gameObject.transform.parent.gameObject);
        });
        CloseButton.onClick.AddListener(() =>
        {
            PCController.pcController.personSetIsReadRegisterCylelixGiftPack(ZFTools.GetCustomerID(), personSetIsReadRegisterCylelixGiftPackCallBack);
            if (CloseCallBack != null)
            {
                CloseCallBack();
            }
            Destroy(gameObject.transform.parent.gameObject);
        });
    }
    public void Open(Action callback)
    {
        CloseCallBack = callback;
        SetGiftType();
    }
    public void setLevel(int num)
    {
        // `this != null` uses Unity's overloaded comparison, so a panel whose canvas has already
        // been destroyed is skipped.
        if (this != null)
        {
            (transform.parent).GetComponent<Canvas>().sortingOrder = num;
        }
    }
    private void personGetRegisterCylelixGiftPackCallBack(bool isSuccess, GetRegisterCylelixGiftPackResultData data)
    {
        if (data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("领取成功 !"));
            PCController.pcController.personNewDeviceAutoLogin(UIManger.Instance.myNewDeviceAutoLoginCallback);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("领取失败") + ":" + data.ErrorMessage);
        }
    }
    private void personSetIsReadRegisterCylelixGiftPackCallBack(bool isSuccess, SetIsReadRegisterCylelixGiftPackResultData data)
    {
    }

    public void SetGiftType()
    {
        if (giftType == MutilDeviceLoginReponseResultData.CustomerRegisterFromSourceType.ClientVisitor)
        {
            VIPText.text = MultilingualController.GetLocalizationStringByKey("1日会员");
            RenderText.text = MultilingualController.GetLocalizationStringByKey("10渲染币");
        }
        else
        {
            VIPText.text = MultilingualController.GetLocalizationStringByKey("3日会员");
            RenderText.text = MultilingualController.GetLocalizationStringByKey("30渲染币");
        }
    }
}
