/*
 * Lets the user pick factory or dealer with two toggles, then on the accomplish button opens the
 * name panel for factory or the address panel for dealer, passing the choice on.
 */
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class UltimateIdentityPanel : UIView
{
    public Toggle factoryTog;
    public Toggle dealerTog;
    public ToggleGroup TogGroup;

    public Button AccomplishBtn;
    private CustomerIdentity curIdentity;

    public override void Init()
    {
        // Turning off resets curIdentity to None only if it still holds this toggle's identity, so
        // the old toggle's off event cannot clear a new choice in either event order.
        factoryTog.onValueChanged.AddListener((a) =>
        {
            if (factoryTog.isOn)
            {
                curIdentity = CustomerIdentity.Factory;
            }
            else if(curIdentity == CustomerIdentity.Factory)
            {
                curIdentity = CustomerIdentity.None;
            }
            selectChange();

        });
        
        dealerTog.onValueChanged.AddListener((a) =>
        {
            if (dealerTog.isOn)
            {
                curIdentity = CustomerIdentity.Dealer;
            }
            else if(curIdentity == CustomerIdentity.Dealer)
            {
                curIdentity = CustomerIdentity.None;
            }
            selectChange();
        });

        AccomplishBtn.onClick.AddListener(() =>
        {
            if (curIdentity != CustomerIdentity.None)
            {
                UpdateIdentity(curIdentity);
            }
        });
    }

    void selectChange()
    {
        // The button is enabled only while some toggle in the group is on.
        AccomplishBtn.interactable = TogGroup.AnyTogglesOn();
    }

    /// <summary>
    /// Any identity other than Factory or Dealer opens nothing.
    /// </summary>
    private void UpdateIdentity(CustomerIdentity type)
    {
        switch (type)
        {
            case CustomerIdentity.Factory:
                UIManger.Instance.OpenPanel<UltimateIdentityName>().Open(type);
                break;
            case CustomerIdentity.Dealer:
                UIManger.Instance.OpenPanel<UltimateIdentityAddressPanel>().Open(type);
                break;
        }
        
    }
}
