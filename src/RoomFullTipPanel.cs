/*
 * Panel that, once Init has run its base setup, opens the VIP request panel when its contact
 * button is clicked.
 */
using Capstones.UnityEditorEx;
using Capstones.UnityEngineEx;
using UnityEngine;
using UnityEngine.UI;

public class RoomFullTipPanel : UIBase
{

    public Button ContactBtn;
    public override void Init()
    {
        base.Init();
        ContactBtn.onClick.AddListener(() =>
        {  
            VipRequestPanel.Instance.Open();

    });
    }


}
