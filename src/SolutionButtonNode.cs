/*
 * Binds one plan's list entry. Start sends the entry's index through CallBack when its button is
 * clicked, and the selection marker toggles State and reports the index and new state through
 * SelectCallBack. State swaps the marker between the default and selected sprites.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SolutionButtonNode : MonoBehaviour
{
    public Action<int> CallBack;
    public Action<int, bool> SelectCallBack;

    public int index;

    public GameObject item;
    public Image ImageShow;
    public GameObject Loading;
    public Button button;
    public Sprite defautSprite;
    public Sprite selectSprite;
    public Image selectImage;
    public Text timerText;
    public Text nameText;
    public Text rangeText;

    private bool state = false;
    public bool State
    {
        get { return state; }
        private set
        {
            // Setting the same value is ignored, so the sprite changes only on a real change.
            if (state == value)
            {
                return;
            }
            state = value;
            if (!value)
            {
                selectImage.sprite = defautSprite;
            }
            else
            {
                selectImage.sprite = selectSprite;
            }
        }
    }

    /// <summary>
    /// Shows or hides the marker and always returns it to unchosen; because of State's early
    /// return, the sprite is only reset if it was chosen.
    /// </summary>
    public void SelectImageState(bool flag)
    {
        selectImage.gameObject.SetActive(flag);
        State = false;
    }

    /// <summary>
    /// The selection marker's click (bound in the item's prefab): chooses or unchooses this plan and
    /// tells the list, which deletes the chosen plans.
    /// </summary>
    public void ClickSelect()
    {
        State = !State;
        if (SelectCallBack != null)
        {
            SelectCallBack(index, State);
        }
    }

    public GameObject TimeRemaingObj;
    public Text TimeRemaingText;

    void Start()
    {
        // item is only set here, so it is null before Start runs.
        item = transform.gameObject;
        button.onClick.AddListener(delegate ()
        {
            if (CallBack != null)
            {
                CallBack(index);
            }
        });

    }

}
