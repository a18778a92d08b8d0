using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公司牌照
/// </summary>
public class CompanyLicenseItem : MonoBehaviour
{
    /// <summary>
    /// 公司Logo
    /// </summary>
    public RawImage LogoImage;
    /// <summary>
    /// 公司ID
    /// </summary>
    public Text IDText;
    /// <summary>
    /// 公司名称
    /// </summary>
    public Text NameText;
    /// <summary>
    /// 删除按钮
    /// </summary>
    public Button DeleteBtn;
}
