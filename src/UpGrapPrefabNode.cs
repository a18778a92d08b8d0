/*
 * Holds references to one upgrade-list entry's toggle, image and texts.
 */
using UnityEngine.UI;
using UnityEngine;
public class UpGrapPrefabNode : MonoBehaviour
{
    public Toggle toggle;
    public Image image;
    public Text PropText;
    public Text CoinText;
}
