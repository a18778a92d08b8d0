/*
 * Start screen whose two buttons close it and open either the registration panel or the sign-in
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : UIView
{
    private Button registerBtn;
    private Button LoginBtn;

    public override void Init()
    {
        // Buttons are found by child path, so renaming the Bttom object or its children breaks
        // Init.
        registerBtn = transform.Find("Bttom/RegisterBtn").GetComponent<Button>();
        registerBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<RegisterPanel>().Open();
        });
        LoginBtn = transform.Find("Bttom/LoginBtn").GetComponent<Button>();
        LoginBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        });



    }
}
