/*
 * Edits the remark lines and remittance accounts attached to quotation orders. Open only requests
 * the saved data; GetRemarkCallback then opens the panel, builds one prefab row per note and per
 * account, and keeps their JSON as OrginNotes and OrginBanks. GetNotes and GetBanks read the rows
 * back, and the cancel button compares that JSON with the originals to decide whether to ask about
 * saving. Both save paths refuse when GetBanks reports IsHole as false. SaveChange sends notes and
 * accounts to the server, and SaveCallback closes the panel on success. Close destroys every row
 * and clears the originals, so each Open starts from fresh server data.
 */
using System.Collections.Generic;
using Ju.Localization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class EditQuotationRemarkPanel : UIView
{
    /// <summary>
    /// Tracks the live remark rows in display order. Each row is removed from this list before it
    /// is destroyed, so GetNotes never reads a destroyed node.
    /// </summary>
    public List<QuotationRemarkPrefabNode> RemarkPrefabNodes = new List<QuotationRemarkPrefabNode>();
    public List<QuotationPaymentPrefabNode> PaymentPrefabNodes = new List<QuotationPaymentPrefabNode>();
    public Button CancelBtn;
    public Button ConfirmBtn;
    public Button RemarkAddBtn;
    public Button PaymentAddBtn;
    public Transform RemarkContent;
    public Transform PaymentContent;
    public GameObject RemarkPrefab;
    public GameObject PaymentPrefab;

    /// <summary>
    /// JSON of the notes as loaded, set only when at least one note came back. Otherwise it stays
    /// empty, which counts as matching an empty note list.
    /// </summary>
    public string OrginNotes = "";
    public string OrginBanks = "";
    public override void Init()
    {
        // IsHole and CurBanks are captured here and reused by the prompt's callback, so a save
        // sends the rows as they were when cancel was pressed.
        CancelBtn.onClick.AddListener(delegate
        {
            bool IsHole;
            List<string> CurNotes = GetNotes();
            int Length;
            List<OrderNoteAndBankInfoBanks> CurBanks = GetBanks(out IsHole, out Length);
            // Unchanged means the JSON matches what was loaded, or nothing was loaded and nothing
            // was entered. Because GetNotes skips empty fields, the blank row added when no notes
            // exist still counts as unchanged. Typing a single note "a" produces ["a"], which
            // differs from an empty original.
            if ((string.IsNullOrEmpty(OrginNotes) && CurNotes.Count == 0) || JsonConvert.SerializeObject(CurNotes) == OrginNotes)
            {
                if ((string.IsNullOrEmpty(OrginBanks) && CurBanks.Count == 0) || JsonConvert.SerializeObject(CurBanks) == OrginBanks)
                {
                    Close();
                    return;
                }
            }
            // Declining discards the edits and closes. Accepting saves only when the accounts pass
            // the IsHole check; otherwise it shows the incomplete-account alert and leaves the
            // panel open.
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("您已做出修改，是否保存?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool n)
            {
                if (n)
                {
                    if (IsHole)
                    {
                        SaveChange(CurNotes, CurBanks);
                    }
                    else
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("您的汇款账号信息填写不完整，请核对后保存"), 2f);
                    }
                }
                else
                {
                    Close();
                }
            });
        });
        // Saves even when nothing changed, as long as no account row fails the IsHole check.
        ConfirmBtn.onClick.AddListener(delegate
        {
            bool IsHole;
            List<string> CurNotes = GetNotes();
            int Length;
            List<OrderNoteAndBankInfoBanks> CurBanks = GetBanks(out IsHole, out Length);
            if (!IsHole)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("您的汇款账号信息填写不完整，请核对后保存"), 2f);
            }
            else
            {
                SaveChange(CurNotes, CurBanks);
            }
        });
        RemarkAddBtn.onClick.AddListener(delegate
        {
            AddRemark();
        });
        PaymentAddBtn.onClick.AddListener(delegate
        {
            AddPayment();
        });
    }

    /// <summary>
    /// This button caps remarks at 20. Rows loaded by GetRemarkCallback are not limited, but once
    /// 20 or more exist, no more can be added here.
    /// </summary>
    public void AddRemark()
    {
        if (RemarkPrefabNodes.Count >= 20)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("备注数量已达上限"), 1f);
            return;
        }
        GameObject Temp = GameObject.Instantiate(RemarkPrefab, RemarkContent);
        QuotationRemarkPrefabNode node = Temp.transform.GetComponent<QuotationRemarkPrefabNode>();
        if (node != null)
        {
            RemarkPrefabNodes.Add(node);
            // node is a local, so each handler removes only its own row. An empty row is deleted
            // without asking; a row with text needs confirmation.
            node.DeleteBtn.onClick.AddListener(delegate
            {
                if (string.IsNullOrEmpty(node.Fieild.text))
                {
                    RemarkPrefabNodes.Remove(node);
                    GameObject.DestroyImmediate(node.transform.gameObject);
                    // Rebuilds the layout at once so the content height shrinks in the same frame
                    // the row is destroyed.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                }
                else
                {
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该备注?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool n)
                    {
                        if (n)
                        {
                            RemarkPrefabNodes.Remove(node);
                            GameObject.DestroyImmediate(node.transform.gameObject);
                            LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                        }
                    });
                }
            });
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
    }
    /// <summary>
    /// Same pattern as AddRemark, with a cap of 10 accounts.
    /// </summary>
    public void AddPayment()
    {
        if (PaymentPrefabNodes.Count >= 10)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("汇款账号数量已达上限"), 1f);
            return;
        }
        GameObject Temp = GameObject.Instantiate(PaymentPrefab, PaymentContent);
        QuotationPaymentPrefabNode node = Temp.transform.GetComponent<QuotationPaymentPrefabNode>();
        if (node != null)
        {
            PaymentPrefabNodes.Add(node);
            node.DeleteBtn.onClick.AddListener(delegate
            {
                // A row counts as empty only when all five fields are empty.
                if (string.IsNullOrEmpty(node.NameFieild.text) && string.IsNullOrEmpty(node.BankFieild.text) && string.IsNullOrEmpty(node.AddressFieild.text) && string.IsNullOrEmpty(node.CardFieild.text) && string.IsNullOrEmpty(node.RemarkFieild.text))
                {
                    PaymentPrefabNodes.Remove(node);
                    GameObject.DestroyImmediate(node.transform.gameObject);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                }
                else
                {
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该汇款账号?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool n)
                    {
                        if (n)
                        {
                            PaymentPrefabNodes.Remove(node);
                            GameObject.DestroyImmediate(node.transform.gameObject);
                            LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                        }
                    });
                }
            });
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
    }
    /// <summary>
    /// Does not call base.Open; the panel becomes visible only in GetRemarkCallback, and only when
    /// the request succeeds.
    /// </summary>
    public override void Open()
    {
        PCController.pcController.personGetQuotationOrderNoteAndBankInfo(GetRemarkCallback);
    }
    /// <summary>
    /// Success needs both the transport flag and IsOperationSuccess. A null Result opens the panel
    /// with no rows.
    /// </summary>
    public void GetRemarkCallback(bool isSuceess, GetQuotationOrderNoteAndBankInfoResponseData data)
    {
        if (isSuceess && data.IsOperationSuccess)
        {
            base.Open();
            if (data.Result != null)
            {
                // With no saved notes, AddRemark supplies a single blank row.
                if (data.Result.Notes.Count > 0)
                {
                    OrginNotes = JsonConvert.SerializeObject(data.Result.Notes);
                    foreach (string item in data.Result.Notes)
                    {
                        GameObject Temp = GameObject.Instantiate(RemarkPrefab, RemarkContent);
                        QuotationRemarkPrefabNode node = Temp.transform.GetComponent<QuotationRemarkPrefabNode>();
                        if (node != null)
                        {
                            RemarkPrefabNodes.Add(node);
                            node.Fieild.text = item;
                            // This handler matches the one AddRemark attaches, so delete behaves
                            // the same for loaded and newly added rows.
                            node.DeleteBtn.onClick.AddListener(delegate
                            {
                                if (string.IsNullOrEmpty(node.Fieild.text))
                                {
                                    RemarkPrefabNodes.Remove(node);
                                    GameObject.DestroyImmediate(node.transform.gameObject);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                                }
                                else
                                {
                                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该备注?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool n)
                                    {
                                        if (n)
                                        {
                                            RemarkPrefabNodes.Remove(node);
                                            GameObject.DestroyImmediate(node.transform.gameObject);
                                            LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                                        }
                                        
                                    }
                                    );
                                }
                            });
                        }
                    }
                }
                else
                {
                    AddRemark();
                }

                // Account fields map in order to CustomerName, BankName, BankBranchName,
                // BankAccountNumber and BankNote; GetBanks reads them back with the same mapping.
                if (data.Result.Banks.Count > 0)
                {
                    OrginBanks = JsonConvert.SerializeObject(data.Result.Banks);
                    foreach (OrderNoteAndBankInfoBanks item in data.Result.Banks)
                    {
                        GameObject Temp = GameObject.Instantiate(PaymentPrefab, PaymentContent);
                        QuotationPaymentPrefabNode node = Temp.transform.GetComponent<QuotationPaymentPrefabNode>();
                        if (node != null)
                        {
                            PaymentPrefabNodes.Add(node);
                            node.NameFieild.text = item.CustomerName;
                            node.BankFieild.text = item.BankName;
                            node.AddressFieild.text = item.BankBranchName;
                            node.CardFieild.text = item.BankAccountNumber;
                            node.RemarkFieild.text = item.BankNote;
                            node.DeleteBtn.onClick.AddListener(delegate
                            {
                                if (string.IsNullOrEmpty(node.NameFieild.text) && string.IsNullOrEmpty(node.BankFieild.text) && string.IsNullOrEmpty(node.AddressFieild.text) && string.IsNullOrEmpty(node.CardFieild.text) && string.IsNullOrEmpty(node.RemarkFieild.text))
                                {
                                    PaymentPrefabNodes.Remove(node);
                                    GameObject.DestroyImmediate(node.transform.gameObject);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                                }
                                else
                                {
                                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该汇款账号?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", delegate (bool n)
                                    {
                                        if (n)
                                        {
                                            PaymentPrefabNodes.Remove(node);
                                            GameObject.DestroyImmediate(node.transform.gameObject);
                                            LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                                        }
                                    }
                                    );
                                    
                                }
                            });
                        }
                    }
                }
                else
                {
                    AddPayment();
                }

                // Rebuilt once after all rows are created, so both lists take their full height
                // right away.
                LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
            }
        }
        else
        {
            // On failure the panel never opens.
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("获取备注信息失败，请重试"), 1f);
        }
    }
    /// <summary>
    /// Rows with empty text are skipped, so blank remark rows never reach the server or the change
    /// check.
    /// </summary>
    public List<string> GetNotes()
    {
        List<string> Notes = new List<string>();
        foreach (QuotationRemarkPrefabNode item in RemarkPrefabNodes)
        {
            if (!string.IsNullOrEmpty(item.Fieild.text))
            {
                Notes.Add(item.Fieild.text);
            }
        }
        return Notes;
    }
    /// <summary>
    /// IsHole starts true, and only a CheckCanSave result of 2 clears it. Rows returning 0 are left
    /// out; any other result includes the row. i counts every row visited, including skipped ones.
    /// Example: results 0, 1, 2 give two banks, IsHole false and i equal to 3.
    /// </summary>
    public List<OrderNoteAndBankInfoBanks> GetBanks(out bool IsHole, out int i)
    {
        IsHole = true;
        i = 0;
        List<OrderNoteAndBankInfoBanks> Banks = new List<OrderNoteAndBankInfoBanks>();
        foreach (QuotationPaymentPrefabNode item in PaymentPrefabNodes)
        {
            i++;
            int result = item.CheckCanSave();
            if (result != 0)
            {
                OrderNoteAndBankInfoBanks bank = new OrderNoteAndBankInfoBanks();
                bank.CustomerName = item.NameFieild.text;
                bank.BankName = item.BankFieild.text;
                bank.BankBranchName = item.AddressFieild.text;
                bank.BankAccountNumber = item.CardFieild.text;
                bank.BankNote = item.RemarkFieild.text;
                Banks.Add(bank);
                if (result == 2)
                {
                    IsHole = false;
                }
            }
        }
        return Banks;
    }
    /// <summary>
    /// Sends false as the first argument along with both lists; the reply goes to SaveCallback.
    /// </summary>
    public void SaveChange(List<string> Notes, List<OrderNoteAndBankInfoBanks> Banks)
    {
        PCController.pcController.personSaveQuotationOrderNoteAndBankInfo(false, Notes, Banks, SaveCallback);
    }
    public void SaveCallback(bool isSuceess, defaultAddData data)
    {
        if (isSuceess && data.IsOperationSuccess)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("备注信息保存成功"), 1f);
            Close();
        }
        else
        {
            // A failed save leaves the panel and its rows intact for another try.
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("备注信息保存失败，请重试"), 1f);
        }
    }
    /// <summary>
    /// Rows are destroyed before the lists are cleared, so no GameObject outlives its entry.
    /// base.Close is not called here, so hiding the panel depends on the UiappearAnmiEvent
    /// component.
    /// </summary>
    public override void Close()
    {
        foreach (QuotationRemarkPrefabNode item in RemarkPrefabNodes)
        {
            GameObject.DestroyImmediate(item.transform.gameObject);
        }
        foreach (QuotationPaymentPrefabNode item in PaymentPrefabNodes)
        {
            GameObject.DestroyImmediate(item.transform.gameObject);
        }
        RemarkPrefabNodes.Clear();
        PaymentPrefabNodes.Clear();
        OrginNotes = "";
        OrginBanks = "";
        // this != null uses Unity's destroyed-object check, so a destroyed panel skips the
        // animation.
        if (this != null && GetComponent<UiappearAnmiEvent>() != null)
        {
            GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
    }
}
