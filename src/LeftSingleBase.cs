using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Base for left-side panels, which show and hide by making their GameObject active or inactive.
/// </summary>
public class LeftSingleBase : MonoBehaviour
{
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {

    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
