/*
 * Collects a name and a contact for a membership enquiry and sends them to the server, then
 * switches from the form to a confirmation view on success. The contact field is validated as an
 * email for any language other than "zh-hans" and as a phone number otherwise.
 */
using UnityEngine;
using CynelorFramework.Scripts.DataManager;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using CynelorFramework.Scripts.DataManager.Interface;

public class VipRequestPanel : MonoBehaviour
{
    private static VipRequestPanel  instance;

	public InputField NameInput;
	public InputField PhoneInput;
	public Text phoneTitle;
	public Button CancelBtn;
	public Button SureBtn;
	public Button OKBtn;
	public GameObject commitPanel;
	public GameObject SurePanel;
	/// <summary>
	/// Loads the prefab on first access, keeps it across scene loads and sets its CanvasScaler to
	/// scale from a 1920x1080 reference, expanding to fit the screen.
	/// </summary>
	public static VipRequestPanel Instance
	{
		get
		{
			if (instance == null)
			{

				var go  = Resources.Load<GameObject>("PC/3D/VipRequestPanel");
                GameObject obj = Instantiate(go);

                instance = obj.GetComponent<VipRequestPanel>();
				DontDestroyOnLoad(instance);

				var lxa = obj.GetComponent<CanvasScaler>();
				lxa.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
				lxa.referenceResolution = new Vector2(1920, 1080);
				lxa.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

			}
			return instance;
		}
	}

	public void Awake()
	{
		CancelBtn.onClick.AddListener(() =>
		{
			Close();
		});



		SureBtn.onClick.AddListener(() =>
		{
			// A loading panel stays open until CommitCallback closes it, whether the call succeeds
			// or fails.
			if (!string.IsNullOrEmpty(NameInput.text) && !string.IsNullOrEmpty(PhoneInput.text) && Validateion)
			{
				ZFTools.OpenLoadingPanel("");
				PCController.pcController.personOMCustomerEnquiry(PhoneInput.text, NameInput.text, CommitCallback);
				return;
			}
			ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请正确填写信息"), 1);
		});

		OKBtn.onClick.AddListener(() =>
		{
			Close();
		});
	}

	bool Validateion
	{
		get
		{
			// Contacts shorter than two characters are rejected before the language-specific check
			// runs.
			if (PhoneInput.text.Length < 2)
			{
				return false;
			}
			if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
			{
				return ShareMethods.IsEmail(PhoneInput.text);
			}
			return ZFTools.ValidateionPhone(PhoneInput.text);
		}
	}








	public void CommitCallback(bool  state, defaultData data)
    {
        ZFTools.CloseLoadingPanel();
        // Only a successful state plus a successful operation swaps to the confirmation view.
        // Otherwise the form stays open with an alert.
        if (state && data.IsOperationSuccess)
        {
            commitPanel.SetActive(false);
            SurePanel.SetActive(true);
        }
        else
        {
			ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("提交失败,请重试"), 1);
        }
    }

	public void Open()
	{
		gameObject.SetActive(true);
		commitPanel.SetActive(true);
		SurePanel.SetActive(false);

		// For languages other than "zh-hans" the field becomes an email field, prefilled from the
		// stored login data's PhoneNumber value when that data exists.
		if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
		{
			phoneTitle.text = MultilingualController.getMultilingualByKey("邮箱");
			string LoginD3UserStr = ZFTools.GetLoginD3UserDataJsonStr();
			if (!string.IsNullOrEmpty(LoginD3UserStr))
			{
				Debug.Log("loginD3UserStr = " + LoginD3UserStr);
				var data = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(LoginD3UserStr);
				PhoneInput.text =  data.PhoneNumber;
				Debug.Log("data.PhoneNumber =" + data.PhoneNumber);
			}
		}
        else
        {
			phoneTitle.text = MultilingualController.getMultilingualByKey("手机联系方式");
		}
	}

	/// <summary>
	/// Clears both inputs and resets to the form view, so the next Open starts empty.
	/// </summary>
	public void Close()
	{
		NameInput.text = null;
		PhoneInput.text = null;
		commitPanel.SetActive(true);
		SurePanel.SetActive(false);
		gameObject.SetActive(false);
	}
}
