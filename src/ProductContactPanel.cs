/*
 * A lazily created panel that submits a contact request for a product. OpenPanel fills the brand,
 * the product and its ID, and prefills the phone from the stored login JSON. Ending the phone edit
 * checks the number and shows a tip if it is invalid. Confirming opens a loading panel and sends a
 * '#'-joined string with type 201. The callback closes the loading panel and closes the panel only
 * on a "Success" result. Close clears the product fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductContactPanel : MonoBehaviour {

    private static ProductContactPanel instance;

    public Button cancelBtn;
    public Button ConfirmBtn;
    public Text BrandNameText;
    public Text ProductNameText;
    public InputField PhoneNumberField;
    public int ProductID;
   
    public static ProductContactPanel Instance
    {
        get
        {
            if (instance == null)
            {
                // The first read loads the prefab from Resources, sets the CanvasScaler to scale
                // from 1920x1080 with Expand matching, and keeps the panel across scene loads.
                GameObject go = Instantiate(Resources.Load<GameObject>("PC/3D/ProductContactPanel")) as GameObject;
                instance = go.GetComponent<ProductContactPanel>();
                CanvasScaler canvas = go.GetComponent<CanvasScaler>();
                canvas.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                canvas.referenceResolution = new Vector2(1920, 1080);
                canvas.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    public void Start () 
    {
        cancelBtn.onClick.AddListener(()=>{
            Close();
        });
        ConfirmBtn.onClick.AddListener(()=>{
            ConfirmContact();
        });
        PhoneNumberField.onEndEdit.AddListener(OnCheckPhoneNumber);
    }

    public void ConfirmContact()
    {
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在提交,请稍候..."));
        //type,phonenumber,productID,productName,BrandName
        string parm = PhoneNumberField.text + "#" + ProductID.ToString() + "#" + ProductNameText.text + "#" + BrandNameText.text; 
        PCController.pcController.personUploadFeedBack(parm, 201, FeedbackCallback);
    }

   private void FeedbackCallback(bool isSuceess,UploadFeedBackResponsetData data)
   {
       ZFTools.CloseLoadingPanel();
       // Success requires the call to succeed, a non-null action result and the exact string
       // "Success".
       if (isSuceess && data != null && data.ActionResult != null && data.ActionResult.Result == "Success")
       {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("提交成功"), 1f);
            Close();
       }
       else
       {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("提交失败,请重试"), 1f);
       }
   }

    public void OpenPanel(string brandName,string productName,int productID)
    {
        gameObject.SetActive(true);
        BrandNameText.text = brandName;
        ProductNameText.text = productName;
        ProductID = productID;
        MutilDeviceLoginReponseResultData reponse = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        if (reponse != null && !string.IsNullOrEmpty(reponse.PhoneNumber))
        {
            PhoneNumberField.text = reponse.PhoneNumber;
        }
    }

    private bool Validateion
    {
        get
        {
            // Text shorter than 2 characters fails before ZFTools.ValidateionPhone is asked.
            if (PhoneNumberField.text.Length < 2)
            {
                return false;
            }
            return ZFTools.ValidateionPhone(PhoneNumberField.text);
        }
    }

    private void OnCheckPhoneNumber(string value)
    {
        if (!Validateion)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入正确的手机号"), 1.5f);
        }
    }
    
    public void Close()
    {
        // An active panel closes through its animation; an inactive one is just deactivated.
        // Either way the fields are cleared at once.
        if (gameObject.activeSelf)
        {
            transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        else
        {
            gameObject.SetActive(false);
        }
        BrandNameText.text = "";
        ProductNameText.text = "";
        ProductID = 0;
    }

}
