/*
 * Holds the UI references and values for one resolution option: labels, toggle, pixel width and
 * height, coin cost, type and aspect code.
 */
using DilitechUnityShare;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionPrefabNode : MonoBehaviour
{
    public Text NameText;//显示分辨率名称
    public Text PixelText;//显示分辨率大小
    public Text CoinText;//金币文本
    public Toggle Toggle;

    public int Width;
    public int Height;
    public int Coin;
    public int Type;
    public int ImageType;//0为16:9，1为4:3，2为9:16，3为3:4

}
