/*
 * Holds the input fields and delete button of one payment-information row and classifies the row
 * for saving, telling apart a row whose fields are all empty, a row whose required fields are all
 * filled, and a row that is only partly filled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 付款、说明预设节点
/// </summary>
public class QuotationPaymentPrefabNode : MonoBehaviour
{
    /// <summary>
    /// 收款方输入框
    /// </summary>
    public InputField NameFieild;
    /// <summary>
    /// 银行名称输入框
    /// </summary>
    public InputField BankFieild;
    /// <summary>
    /// 开户点行地址输入框
    /// </summary>
    public InputField AddressFieild;
    /// <summary>
    /// 账号输入框
    /// </summary>
    public InputField CardFieild;
    /// <summary>
    /// 备注
    /// </summary>
    public InputField RemarkFieild;

    /// <summary>
    /// 删除按钮
    /// </summary>
    public Button DeleteBtn;
    private void Awake()
    {

    }
    /// <summary>
    /// 检测是否全部都为空，如果是则不保存
    /// </summary>
    /// <returns></returns>
    public int CheckCanSave()
    {
        // Returns 0 when all five fields are empty, 1 when name, bank, address and card are all
        // filled (the remark may stay empty), and 2 otherwise; for example, a row with only a card
        // number gives 2.
        int iResult = 0;
        if (string.IsNullOrEmpty(NameFieild.text) && string.IsNullOrEmpty(BankFieild.text) && string.IsNullOrEmpty(AddressFieild.text) && string.IsNullOrEmpty(CardFieild.text) && string.IsNullOrEmpty(RemarkFieild.text))
        {
            iResult = 0;
        }
        else
        {
            if (!string.IsNullOrEmpty(NameFieild.text) && !string.IsNullOrEmpty(BankFieild.text) && !string.IsNullOrEmpty(AddressFieild.text) && !string.IsNullOrEmpty(CardFieild.text))
            {
                iResult = 1;//不为空则保存
            }
            else
            {
                iResult = 2;//部分为空，则弹提示
            }
        }
        return iResult;
    }
}
