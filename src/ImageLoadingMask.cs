/*
 * Plays a frame animation on this object's Image by picking the sprite from elapsed time, and
 * clears the parent RawImage texture while shown.
 */
using UnityEngine;
using UnityEngine.UI;

//功能：图片加载动画
[RequireComponent(typeof(Image))]
public class ImageLoadingMask : MonoBehaviour
{
    public Sprite[] sprite;
    private Image tipImage;
    private int spriteLength;
    public float animSpeed = 10f; //动画快慢，sprite播放数=Time.time*animSpeed
    private void Awake()
    {
        Init();
    }

    void Init()
    {
        tipImage = transform.GetComponent<Image>();
        spriteLength = sprite.Length;
        tipImage.sprite = sprite[0];
    }
    void FixedUpdate()
    {
        // With animSpeed 10 and 4 sprites, at 1.25 seconds this picks 12 % 4 = frame 0.
        int i = (int)(Time.time * animSpeed) % spriteLength;//sprite播放数
        tipImage.sprite = sprite[i];
    }

    void OnEnable()
    {
        Init();
        transform.parent.GetComponent<RawImage>().texture = null;
    }
    void OnDisable()
    {
        transform.parent.GetComponent<RawImage>().enabled = true;
    }
}
