/*
 * Keeps a switch in step with its toggle: it shows the open or closed label and slides the dot
 * along local x.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SwitchTogControler : MonoBehaviour
{
    public Toggle toggle;
    public GameObject OpenText;
    public GameObject CloseText;
    public Transform sliderDot;
    public int value = 13;

    public void switchToggle(){
        OpenText.SetActive(toggle.isOn);
        CloseText.SetActive(!toggle.isOn);

        // The target is absolute, not relative: with value 13, on moves the dot to x=13 and off
        // moves it to x=-13, over 0.15 seconds.
        float mvValue = toggle.isOn ? value : -value;
        sliderDot.DOLocalMoveX(mvValue , 0.15f).SetEase(Ease.Flash);
    }
}
