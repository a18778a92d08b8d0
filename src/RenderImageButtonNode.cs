/*
 * Holds the widgets of one render-image entry and passes a click on its button to CallBack with
 * this entry's index. Nothing in this class reads SelectCallBack or the other references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RenderImageButtonNode : MonoBehaviour
{
    public Action<int> CallBack;
    public Action<int, bool> SelectCallBack;
    public int index;
    public GameObject item;
    public Image ImageShow;
    public GameObject Loading;
    public Button button;
    public Text timerText;
    public Text nameText;
    public Sprite defautSprite;
    public Sprite selectSprite;
    public GameObject panoalert;
    public Text renderPackageText;
    void Start()
    {
        item = transform.gameObject;
        button.onClick.AddListener(() =>
        {
            if (CallBack != null)
            {
                CallBack(index);
            }
        });
    }
}
