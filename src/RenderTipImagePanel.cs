/*
 * A UI window holding tip sprites, an image and an animation speed. Opening is skipped while
 * RenderImagePanel's SwitchCamera flag is set, and changeAlertText shows a localized caption.
 */
using UnityEngine;
using UnityEngine.UI;

//动态显示提示背景图的面板
public class RenderTipImagePanel : UIBase
{
    public Sprite[] sprite;
    //动画帧数
    public Image tipImage;
    //动画播放图片

    private Text alertText;

    public float animSpeed = 10;
    //动画播放速度
    private int spriteLength;

    //用于动画的处理
    public override void Init()
    {
        spriteLength = sprite.Length;
    }
    //开启动态背景图的界面
    public override void Open(string str)
    {
        if (!UIBaseManger.GetWindow<RenderImagePanel>().SwitchCamera)
        {
            base.Open(str);
        }
    }
    //更改下方标题文字，传入json格式字符串的key
    public void changeAlertText(string alertStrKey)
    {
        // The first child Text is looked up once and cached. Without one, the call does nothing.
        if (alertText == null)
        {
            alertText = GetComponentInChildren<Text>();
        }
        if (alertText != null)
        {
            alertText.text = MultilingualController.GetLocalizationStringByKey(alertStrKey);
        }
    }

    public override void Update()
    {
    }
}
