/*
 * Collects a name for the factory identity and submits it after the identity type. The sure button
 * sends the type chosen in UltimateIdentityPanel, then the name on success. Full success opens the
 * home panel and closes the identity panel and this one.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UltimateIdentityName : UIView
{
    public Button closeBtn;
    public Button cancelBtn;
    public Button sureBtn;
    public InputField mInput;
    
    private CustomerIdentity identity;
    public override void Init() 
    {
        base.Init();
        sureBtn.onClick.AddListener(() =>
        {
            // An empty name shows a tip and sends nothing.
            if (!string.IsNullOrEmpty(mInput.text))
            {
                
                PCController.pcController.personIdentityType((int) identity, (n, data) =>
                {
                    if (n && data.IsOperationSuccess)
                    {
                        PCController.pcController.personIdentityName(mInput.text, (state, TempData) =>
                        {
                            if (state && TempData.IsOperationSuccess)
                            {
                                // Each panel step has its own try-catch, so a failure is uploaded
                                // as a diagnostic with its message while the other step and Close
                                // still run.
                                try
                                {
                                    UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
                                }
                                catch (Exception e)
                                {
                                    
                                    PCExampleClass upLoadHelper = new PCExampleClass();
                                    upLoadHelper.UploadAppDiagnosisForError("UltimateIdentityName PersonHomePanel error ; " + e.Message);
                                }

                                try
                                {
                                    UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Close();
                                }
                                catch (Exception e)
                                {
                                    PCExampleClass upLoadHelper = new PCExampleClass();
                                    upLoadHelper.UploadAppDiagnosisForError("UltimateIdentityName UltimateIdentityPanel error ; " + e.Message);
                                }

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
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("姓名不能为空"), 1.5f);
            }

        });
        closeBtn.onClick.AddListener(()=>{Close();});
        cancelBtn.onClick.AddListener(()=>{Close();});
    }

    /// <summary>
    /// Stores the identity for submit and focuses the input so typing can start at once.
    /// </summary>
    public void Open(CustomerIdentity tity)
    {

        base.Open();
        identity = tity;
        mInput.Select();
    }

    /// <summary>
    /// Clears the input so the next Open starts empty; the close and cancel buttons also go through
    /// here.
    /// </summary>
    public override void Close()
    {
        mInput.text = "";
        base.Close();
    }
}
