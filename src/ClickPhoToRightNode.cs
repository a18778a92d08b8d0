using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Holds one selectable photo entry; imageID and RoomGuid tie the toggle back to its room image
/// data.
/// </summary>
public class ClickPhotoRightNode : MonoBehaviour
{
    /// <summary>
    /// 选中切换
    /// </summary>
    public Toggle SelectToggle;
    /// <summary>
    /// 眼镜图片
    /// </summary>
    public Image image;
    /// <summary>
    /// 图片类型
    /// </summary>
    public Text TypeText;
    /// <summary>
    /// 当前渲染下标
    /// </summary>
    public int Renderindex;
    /// <summary>
    /// 图片数据
    /// </summary>
    public RoomImage roomImage;
    /// <summary>
    /// 图片唯一标识
    /// </summary>
    public string imageID;
    /// <summary>
    /// 空间guid
    /// </summary>
    public string RoomGuid;
}
