/*
 * Holds references to one video record item's buttons, name label and image.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRecordNode : MonoBehaviour
{
    public Button EditBtn;
    public Button DeleteBtn;
    public Button CopyBtn;

    public Text NameText;

    public Image image;
}
