/*
 * Animates a loading sprite by moving a material's texture offset through the rows of a sprite
 * sheet once per second. It first swaps in a different material when the current language is not
 * "zh-hans".
 */
using UnityEngine;

public class CShowLoading: MonoBehaviour
{
    public int rowNum;

    public int lineNum;

    public int tileNum = 6;

    public float iconwidth;

    public float iconheight;

    public float texWidth;

    public float texHeight;

    [HideInInspector]
    public int achievementIndex = 1;

    private float uWidth;

    private float vHeight;

    // Start is called before the first frame update
    void Start()
    {
        // One frame's size as fractions of the whole texture, later used as the texture scale.
        this.uWidth = this.iconwidth / this.texWidth;
        this.vHeight = this.iconheight / this.texHeight;
        if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
        {
            this.gameObject.GetComponent<Renderer>().material = ShareMethods.shareMethods.loading_ENMat;
        }

        InvokeRepeating("AnimationTexture", 0.0f, 1f);
    }

    private void AnimationTexture()
    {
        // The index runs from 1 to tileNum, then wraps back to 1.
        if (this.achievementIndex > this.tileNum)
        {
            this.achievementIndex = 1;
        }

        // Integer division picks the row. For example, with rowNum 3 and index 4, the row is 1 and
        // v is 1 - vHeight. The horizontal offset stays 0.
        int vIndex = this.achievementIndex / this.rowNum;
        float v = 1 - vIndex * this.vHeight;
        this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, v));
        this.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(this.uWidth, this.vHeight));
        this.achievementIndex += 1;
    }
}
