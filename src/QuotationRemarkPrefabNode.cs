using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 付款、说明预设节点
/// </summary>
public class QuotationRemarkPrefabNode : MonoBehaviour
{
    /// <summary>
    /// Single text field for one order note row; DeleteBtn lets the owning list remove the row.
    /// </summary>
    public InputField Fieild;
    /// <summary>
    /// 删除按钮
    /// </summary>
    public Button DeleteBtn;
    private void Awake()
    {

    }
}
