using UnityEngine;
using DG.Tweening;
using UnityEngine.Networking;
using UnityEngine.UI;
using BestHTTP;

/// <summary>
/// Request shape for a chair array node. Every member is a string, bool or int, so the shallow
/// Clone below gives a copy whose fields can be changed without touching the source.
/// </summary>
public class ChairArrayMessage
{
    /// <summary>
    /// MemberwiseClone copies each field. Strings are immutable, so no edit to the clone can reach
    /// the original.
    /// </summary>
    public ChairArrayMessage Clone()
    {
        return (ChairArrayMessage)this.MemberwiseClone();
    }

    /// <summary>
    /// 阵列节点GUID
    /// </summary>
    public string ChairArrayNodeGUID { get; set; }
    /// <summary>
    /// 是否组合阵列
    /// </summary>
    public bool IsGroup { get; set; }
    /// <summary>
    /// 坐标
    /// </summary>
    public string coordinate { get; set; }
    /// <summary>
    /// 旋转角度
    /// </summary>
    public string Rotation { get; set; }
    /// <summary>
    ///  "SouthWest" 南偏西方向排列: 111.5°      "SouthEast" 南偏东方向排列:68.5°       "North" 正北方向排列:180.0°
    /// </summary>
    public string Direction { get; set; }
    /// <summary>
    /// 翻转状态： None：原方向vetical：垂直翻转horizontal：水平翻转verticalAndHorizontal：水平垂直翻转
    /// </summary>
    public string FlipStatus { get; set; }
    /// <summary>
    ///  是否线性排列：array1代表线性排列，false代表阵列wouldR那种
    /// </summary>
    public bool IsArc { get; set; }
    /// <summary>
    /// 阵列数量
    /// </summary>
    public int ArcNum { get; set; }
    /// <summary>
    /// 阵列间距
    /// </summary>
    public int ArcSpace { get; set; }
    /// <summary>
    /// 旋转角度
    /// </summary>
    public int ArcRadian { get; set; }
    /// <summary>
    /// 直径是否变化
    /// </summary>
    public bool OpenCirDiam { get; set; }
    /// <summary>
    /// 圆心角是否变化：是圆排     不是沙发    done   = true
    /// </summary>
    public int ChangeCirType { get; set; }
    /// <summary>
    /// 圆排数量 (圆排和沙发个数)
    /// </summary>
    public int CirNum { get; set; }
    /// <summary>
    /// 沙发/沙发椅  间距
    /// </summary>
    public int CirSpace { get; set; }
    /// <summary>
    /// 圆周直径
    /// </summary>
    public int CirDiam { get; set; }
}
